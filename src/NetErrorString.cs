/// <summary>
/// 通信周りの文字列.
/// </summary>
public class NetErrorString
{

	/// <summary>
	/// Indexed directly by NetErrorStringDefs, so entry order must follow that enum.
	/// </summary>
	static string[] strError = 
	{
		"通信に失敗しました\n",														// 先頭にオブジェクト名がつく
		"通信エラーが発生しました\nエラーコード:{0}\n",
		"通信に失敗しました\n電波の良い状態で再度お試しください\n",
		"ただいまメンテナンス中です\n",												// 終端は不必要 アプリ終了を促す為 アプリ終了させる。
		"ユーザーデータの作成に失敗しました\n",										// 終端は不必要
		"リトライしますか？\n",
		"タイトルに戻ります\n",														//  終端 アプリ終了を促す為 アプリ終了させる。
		"App Store に新しいバージョンが\nあります\nアップデートを行ってください\n",	//  終端 アプリ終了を促す為 アプリ終了させる。
		"Google Playに新しいバージョンが\nあります\nアップデートを行ってください\n",
		"タイトルに戻ります\nよろしいですか？\n",
	};

	/// <summary>
	/// 有効な値か判定
	/// </summary>
	private static bool IsValidString(NetErrorStringDefs eDef)
	{
		// The bound 10 is the length of strError; it must change whenever an entry is added or
		// removed.
		return (0 <= (int)eDef && (int)eDef < 10) ? true : false;
	}

	/// <summary>
	/// 文字列を取得する
	/// </summary>
	public static string GetString(NetErrorStringDefs eDef)
	{
		string Ret = string.Empty;
		if (IsValidString(eDef))
		{
			Ret = strError[(int)eDef];
		}

		return Ret;
	}

}
