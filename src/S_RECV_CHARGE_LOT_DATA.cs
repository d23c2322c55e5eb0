
/// <summary>
/// 
/// 有料抽選
/// 
/// </summary>
public class S_RECV_CHARGE_LOT_DATA : S_RECV_MITAMA_DATA_BASE
{
	// 所持している魂数
	public uint m_hougyoku;
	// 抽選結果の御霊数
	public ushort m_lot_mitama_num;
	// 抽選結果の御霊マスタID
	public ushort []m_lot_mitama_id;
	// 特典付加抽選状態
	public byte []m_mitama_get_f;
	// プレゼントフラグ
	public byte m_presents_f;
	// プレゼント件数
	public ushort m_presents_num;
	// チュートリアルカウンタ
	public byte m_tutorial_counter;
	// コマンドユニークID
	public uint m_command_uid;
}
