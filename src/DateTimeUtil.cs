/// <summary>
/// 日時計算用の定数
/// </summary>
public static class DateTimeUtil
{
	public const int SECOND_IN_MIN	= 60;						// 1分の秒数
	public const int SECOND_IN_HOUR	= SECOND_IN_MIN * 60;		// 1時間の秒数
	public const int SECOND_IN_DAY	= SECOND_IN_HOUR * 24;		// 1日の秒数
}
