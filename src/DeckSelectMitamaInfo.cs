/*
 * Unity component that carries per-object data: a PlayerMitama, two flags and a deck number, each
 * behind a plain get/set property that stores and returns its field with no checks.
 */
using UnityEngine;

public class DeckSelectMitamaInfo : MonoBehaviour {

    //  自分の御霊も含めた情報
    PlayerMitama playerMitama;
    public PlayerMitama PlayerMitama {
        get { return playerMitama; }
        set { playerMitama = value; }
    }

    //  他プレイヤーの御霊情報
    bool isFriend;
    public bool IsFriend {
        get { return isFriend; }
        set { isFriend = value; }
    }

    //  自分のデッキのリーダー？
    bool isLeader;
    public bool IsLeader {
        get { return isLeader; }
        set { isLeader = value; }
    }

    //  デッキ番号
    int deckIdx;
    /// <summary>
    /// No range check is made, so any int, including a negative one, is stored as given.
    /// </summary>
    public int DeckIdx {
        get { return deckIdx; }
        set { deckIdx = value; }
    }
}
