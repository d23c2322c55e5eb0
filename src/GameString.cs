/// <summary>
/// ゲーム内に出すストリングの情報
/// </summary>
public static class GameString
{
	public const char ReplaceUnsupportedFont = '〓';

	public const string UnknownCharaName = "？？？";

	/// <summary>
	/// AppStringの表示文字列
	/// </summary>
	private static string[] appStringLabel =
	{
		"通信中…",
		"ただいまメンテナンス中です",
		"通信環境の良い場所でプレイしてください\nデータが破損する恐れがございます",
		"通信エラーが発生しました\n電波の良い所で\n再度試してください",
		"最新のアプリがあります\nストアでアップデートを\n行ってください",
		"通信エラー",
		"エラーが発生したため、\nタイトルへ戻ります。",
		"確認",
		"はい",
		"いいえ",
		"知恵袋",
		"ご注意",
		"キャッシュクリア",
		"ゲームが進行できなくなったり、\n表示がおかしくなったりした場合、\nキャッシュデータをクリアすることで\n問題が改善される可能性があります\n\n※実行すると一度アプリを終了し、\n\u3000データのダウンロードを行います\n\n※問題が生じてない場合は実行する\n\u3000必要はございません\n\n※キャッシュデータのクリアによる、\n\u3000ゲームの進行データへの影響は\n\u3000ございません",
		"キャッシュデータをクリアすることで\n問題が改善される可能性があります\n\nキャッシュデータをクリアし、\nゲームを終了します\nよろしいですか？\n\n※問題が生じてない場合は実行する\n\u3000必要はございません\n\n※キャッシュデータのクリアによる、\n\u3000ゲームの進行データへの影響は\n\u3000ございません",
		"キャッシュをクリアしています\nアプリを終了せずお待ちください",
		"キャッシュをクリアしました\n一度アプリを終了します",
		"＋",
		"お知らせ",
		"Sandbox1",
		"Sandbox2",
		"Unknown",
	};

	/// <summary>
	/// ヒントの表示文字列
	/// </summary>
	private static string[] tipsStringLabel =
	{
		"同じ属性のミタマを強化合成に使うと\nより多くの経験値が入るぞ！",
		"1日1回ログインすると\nプレゼントがもらえるぞ！",
		"レベルを最大まで上げると\n進化合成ができるミタマがあるぞ！",
		"領域によって\n獲得できるミタマが違うぞ！",
		"曜日ごとに異なる素材を獲得できる\n特殊な任務が受けられるぞ！",
		"大切なミタマは\nお気に入り登録をしておこう！",
		"戦友のミタマを連れていくと\nより多くの友好ptを獲得できるぞ！",
		"鬼や部位をタッチすると\n攻撃の狙いを定められるぞ！",
		"大型“鬼”の部位を破壊すると\nミタマを獲得できることがあるぞ！",
		"天狐のミタマを強化合成に使うと\nたくさんの経験値を獲得できるぞ！",
		"名も無き者たちの力で\nミタマを進化させよう！",
		"大型“鬼”の中には\n特殊な技を使ってくるものもいるぞ！",
		"“鬼”とは人の魂を喰らう\n異形の存在だ",
		"“オオマガドキ”という災厄により\n世界はゆがみ\n“鬼”が大量に出現した",
		"天狐とはモノノフの里に住む動物で\nモフモフした毛並みが特徴だ",
		"中つ国とは現在残っている\n人類の勢力圏のことだ",
		"モノノフには強靭な魂と体を持つ\n選ばれし者のみがなれる",
		"友好ptをためて\n友好ガチャを引こう！",
		"同じ時代のミタマを強化合成に使うと\n大成功・超成功の確率が上がるぞ！",
		"毎日ログインすると\n累計で特別な贈り物が\nもらえるぞ！",
		"速答すると後ろに続くミタマが\n一緒に攻撃するぞ！",
		"速答するとミタマのハヤフリが\n発動するぞ！",
		"特殊任務では\n期間限定の任務を受けられるぞ！",
		"ミタマは過去に“鬼”に喰われ\nゆがんだこの世界に連れてこられた\n英雄の魂だ",
		"修練とは限られた問題数の中で\n討伐数を競う腕試しの場だ",
		"火曜日には特殊任務で\nミタマを進化させる\nモノノフのミタマを入手しよう！",
		"水曜日には特殊任務で\nミタマを進化させる\n将のミタマを入手しよう！",
		"木曜日には特殊任務で\nミタマを進化させる\n僧のミタマを入手しよう！",
		"金曜日には特殊任務で\nミタマを進化させる\n少女のミタマを入手しよう！",
		"土・日曜日は一時間ごとに\n違う進化素材任務が出現するぞ！",
		"修練の「皆伝」とは\n解答可能な問題数と同じだけ\n“鬼”の波を倒すと与えられる",
		"中級に正解でタマフリポイントが２\n上級に正解でタマフリポイントが３\n溜まるぞ！",
		"戦闘では行動中のミタマを長押しすると\nミタマ情報が見れるぞ！",
	};

	/// <summary>
	/// NPCの名前を取得する
	/// </summary>
	public static string GetNPCName(int _nNPC)
	{
		// An NPC id of 0 short-circuits to an empty string without touching DataManager; any other
		// id is looked up and its Name is returned as stored.
		string name = (_nNPC == 0) ? string.Empty : DataManager.GetNPC(_nNPC).Name;
		return name;
	}

	/// <summary>
	/// NPCの別名を取得する
	/// </summary>
	public static string GetNPCAlias(int _nNPC)
	{
		// Same rule as GetNPCName: id 0 yields an empty string, and every other id reads the Alias
		// of the NPC record.
		string alias = (_nNPC == 0) ? string.Empty : DataManager.GetNPC(_nNPC).Alias;
		return alias;
	}

	/// <summary>
	/// 有効なAppStringか判定
	/// </summary>
	private static bool IsValidAppString(AppString str)
	{
		// Only enum values from 0 up to one below MAX_APP_STRING_NUM pass; for example,
		// (AppString)22 or (AppString)(-1) is rejected. This check keeps the array index in
		// GetAppString in range.
		return 0 <= (int)str && (int)str < (int)AppString.MAX_APP_STRING_NUM;
	}

	/// <summary>
	/// AppStringの文字列を取得する
	/// </summary>
	public static string GetAppString(AppString str)
	{
		// Defaults to an empty string, so an out-of-range value gives "" instead of throwing
		// IndexOutOfRangeException.
		string ret = string.Empty;
		if (IsValidAppString(str))
		{
			// The enum value is used directly as the index, so appStringLabel must list its 22
			// labels in exactly the declaration order of AppString.
			ret = appStringLabel[(int)str];
		}
		return ret;
	}

	/// <summary>
	/// ヒントの文字列を取得する
	/// </summary>
	public static string GetTipsString(TipsString str)
	{
		// Tips are looked up by a cast integer. For example, (TipsString)5 returns the sixth entry
		// of tipsStringLabel, and anything outside 0 to 32 returns "".
		string ret = string.Empty;
		if (IsValidTipsString(str))
		{
			ret = tipsStringLabel[(int)str];
		}
		return ret;
	}

	/// <summary>
	/// 有効なヒントか判定
	/// </summary>
	private static bool IsValidTipsString(TipsString str)
	{
		// The upper bound is the hard-coded TIPS_NUM rather than the array length, so adding a tip
		// means raising TIPS_NUM as well.
		return 0 <= (int)str && (int)str < (int)TipsString.TIPS_NUM;
	}

	/// <summary>
	/// FONT_LANG変更で配置が変わるようなAppString
	/// </summary>
	public enum AppString
	{
		START = 0,
		/// <summary>
		/// START and SYNC_CONNECTING both equal 0, and each following member counts up by one.
		/// Inserting a member here shifts every later index, so a label must be inserted at the
		/// same position in appStringLabel.
		/// </summary>
		SYNC_CONNECTING = START,	// 通信中…
		SERVER_MAINTENANCE,			// メンテナンス中
		CONNECT_WARNING,		// 通信環境が良好な場所
		CONNECT_ERROR,			// 通信エラーが発生
		NEW_VERSION,			// アップデートしてね
		CONNECT_ERROR_TITLE,			// 通信エラーウィンドウ
		ERROR_TO_TITLE,			// エラーが発生したため――
		BTN_CONFIRM,			// ボタン確認

		BTN_YES,				// はい
		BTN_NO,					// いいえ

		TIPS_TITLE,				// ヒントのタイトル

		CACHE_CLEAR_WARN,
		CACHE_CLEAR_BUTTON,
		CACHE_CLEAR_EXPLAIN,
		CACHE_CLEAR_ALERT,
		CACHE_CLEAR_NOW,
		CACHE_CLEAR_DONE,

		PLUS,					// 設定画面のプラス
		NOTICE, // タイトルに表示されている「お知らせ」
		SERVER_SANDBOX1,
		SERVER_SANDBOX2,
		SERVER_UNKNOWN,

		/// <summary>
		/// This is the count of real entries (22), used only as the exclusive upper bound. It is
		/// not a valid key and has no label.
		/// </summary>
		MAX_APP_STRING_NUM
	}

	//--------------------------------------------------------

	public enum TipsString
	{
		START = 0,
		/// <summary>
		/// Only the bounds are named. Callers cast plain integers 0 to 32 to this type, and 33 must
		/// match the number of entries in tipsStringLabel.
		/// </summary>
		TIPS_NUM = 33,
	}
}
