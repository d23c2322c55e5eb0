
/// <summary>
/// 
/// 合同抽選
/// 
/// </summary>
public class S_RECV_UNITE_LOT_DATA : S_RECV_CHARGE_LOT_DATA
{
}
