
/// <summary>
/// 
/// イベント抽選
/// 
/// </summary>
public class S_RECV_EVENT_LOT_DATA : S_RECV_CHARGE_LOT_DATA
{
}
