
/// <summary>
/// 
/// 御霊一覧情報の取得
/// 
/// </summary>
public class S_RECV_MITAMA_GET_DATA : JSONPack
{
    // プレゼント件数
    public ushort m_presents_num;
    // 御霊数
    public ushort m_mitama_num;
    // 御霊マスタID
    public ushort []m_mitama_id;
    // コレクションボーナス件数
    public ushort m_collections_bonus_num;
    // コレクションボーナスID
    public ushort []m_collections_bonus_id;
}
