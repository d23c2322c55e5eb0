/// <summary>
/// Holds one reward entry, a point value with its type byte, param and count, stored exactly as
/// passed to the constructor.
/// </summary>
public class S_REWARD_POINT_DATA {
	public uint m_reward_point; 
	public byte m_reward_point_type;
	public uint m_reward_point_param;
	public uint m_reward_point_count;



    /// <summary>
    /// コンストラクタ
    /// </summary>
    public S_REWARD_POINT_DATA( uint _point, byte _type, uint _param, uint _count ) {
        m_reward_point     = _point;
        m_reward_point_type   = _type;
        m_reward_point_param = _param;
        m_reward_point_count = _count;
    }


}
