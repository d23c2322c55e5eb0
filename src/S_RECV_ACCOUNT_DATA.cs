
/// <summary>
/// 
/// 課金ユーザ情報保存
/// 
/// </summary>
public class S_RECV_ACCOUNT_DATA : JSONPack
{
    // 裏コード（16）
    public string m_secret_code;
}
