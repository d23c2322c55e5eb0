/*
 * Holds the mitama ID, level and 64-bit uniq ID attached to a list button, filled by one of three
 * Init overloads and read back through properties.
 */
using UnityEngine;

/// <summary>
///心珠編成リストボタンのリラース用情報
/// </summary>
public class MitamaButtonInfo : MonoBehaviour
{
    private PlayerMitama _playerMitama;
    private int m_nMitamaID;
    private int m_nLevel;
    private ulong m_uniqID; //心珠のユニークIDが上限超えたので64bitへ

    /// <summary>
    /// Uniq ID 0 marks an entry built from an ID and level only.
    /// </summary>
    public void Init(int _nMitamaID, int _nLevel)
    {
        m_nMitamaID = _nMitamaID;
        m_nLevel = _nLevel;
        m_uniqID = 0;
    }

    public void Init(int _nMitamaID, int _nLevel, ulong uid)
    {
        m_nMitamaID = _nMitamaID;
        m_nLevel = _nLevel;
        m_uniqID = uid;
    }

    /// <summary>
    /// A null PlayerMitama is stored, but it leaves the ID, level and uniq ID from any earlier Init
    /// unchanged.
    /// </summary>
    public void Init(PlayerMitama pMtm)
    {
        _playerMitama = pMtm;
        if (_playerMitama != null)
        {
            m_nMitamaID = _playerMitama.MitamaID;
            m_nLevel = _playerMitama.MitamaLevel;
            m_uniqID = _playerMitama.MitamaUniqID;
        }
    }

    public PlayerMitama playerMitama
    {
        get { return _playerMitama; }
    }

    public int MitamaID
    {
        get { return m_nMitamaID; }
    }

    public int Level
    {
        get { return m_nLevel; }
    }

    public ulong UniqID
    {
        get { return m_uniqID; }
    }
}
