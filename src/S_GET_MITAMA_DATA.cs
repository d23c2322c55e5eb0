/// <summary>
/// Holds one mitama UID and its acquired flag, treating any nonzero byte as acquired.
/// </summary>
public class S_GET_MITAMA_DATA {
	public ushort m_mitama_uid; 	//ミタマUID
	public bool m_mitama_get_f; 	//取得済みフラグ



    /// <summary>
    /// コンストラクタ
    /// </summary>
    public S_GET_MITAMA_DATA( ushort _uid, byte _get_f ) {
        m_mitama_uid   = _uid;
        m_mitama_get_f = _get_f > 0 ? true : false;
    }


}
