
/// <summary>
/// 
/// 無料抽選
/// 
/// </summary>
public class S_RECV_FREE_LOT_DATA : S_RECV_MITAMA_DATA_BASE
{
	// 現在の友好度
	public uint m_friendship;
	// 抽選結果の御霊数
	public ushort m_lot_mitama_num;
	// 抽選結果の御霊マスタID
	public ushort []m_lot_mitama_id;
	// 特典付加抽選状態
	public byte []m_mitama_get_f;
	// コマンドユニークID
	public uint m_command_uid;
}
