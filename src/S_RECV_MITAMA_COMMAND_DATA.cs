
/// <summary>
/// 
/// 御霊コマンドの実行
/// 
/// </summary>
public class S_RECV_MITAMA_COMMAND_DATA : JSONPack
{
    // キャンペーン数
    public byte m_campaign_num;
    // キャンペーン種類
    public byte []m_campaign_type;
    // 対象マスタデータ種類
    public byte []m_campaign_target;
    // キャンペーン対象のマスタID
    public ushort []m_campaign_param;
    // キャンペーン終了日時
    public uint []m_campaign_time;
}
