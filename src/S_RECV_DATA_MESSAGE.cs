using UnityEngine;

/*メッセージ取得:
"	param[""message_num""]	//プレイヤーメッセージ数
			param[""unique_id""]  //配列
			param[""message""]    //配列
			param[""protect_f""]	//配列
			param[""new_f""]	//配列
			";
 */
public class S_RECV_MESSAGE_GAIN_DATA : S_RECV_PLAYER_DATA_BASE
{
    /// <summary>
    /// The arrays below are parallel and indexed by message. m_new_message_num is kept as a
    /// separate field from this count.
    /// </summary>
    public ushort m_message_num;
    public ushort[] m_unique_id;
    public string[] m_message;
    public byte[] m_protect_f;
    public byte[] m_new_f;
    public uint[] m_time;

    
    public ushort m_new_message_num;
}

/// <summary>
/// 全メッセージ削除
/// </summary>
public class S_RECV_MESSAGE_REMOVE_DATA : S_RECV_MESSAGE_GAIN_DATA
{
}

public class S_RECV_MESSAGE_REMOVE_ALL_DATA : S_RECV_MESSAGE_GAIN_DATA
{
}

/// <summary>
/// メッセージ保護解除・設定
/// </summary>
public class S_RECV_MESSAGE_PROTECT_DATA: JSONPack
{
    /// <summary>
    /// A single message is picked by its id, a ushort like the entries of m_unique_id in the list
    /// reply.
    /// </summary>
    public ushort m_unique_id;
    public byte m_protect_f;
}

/// <summary>
/// メッセージ既読 
/// </summary>
public class S_RECV_MESSAGE_READ_DATA : JSONPack
{
    public ushort m_unique_id;
}

/// <summary>
/// メッセージ送信
/// </summary>
public class S_RECV_MESSAGE_SEND_DATA : JSONPack
{
    
}
