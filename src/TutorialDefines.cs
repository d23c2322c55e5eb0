//=============================================================================
//	TutorialDefines.cs
//  チュートリアル関連の列挙定義
//=============================================================================

//-----------------------------------------------------------------------------
// チュートリアルの進行（遊ぶ順に連続：次の段階は +1）
//-----------------------------------------------------------------------------
public enum eTutorial
{
	START = 0,				// 紹介バトル（サーバーのカウンタ 0）
	TERRITORY_EVENT,		// 地域選択（カウンタ 1）
	SEL_FRIEND,				// 助っ人選択
	BTL_HAYAFURI,
	BTL_SPEED,
	BTL_TAMAFURI,
	BTL_TAMAFURI_AFTER,
	/// <summary>
	/// BTL_MUSUHI has the value 7 but matches counter 2, so a stage value is not its counter value.
	/// </summary>
	BTL_MUSUHI,				// 任務2（カウンタ 2）
	BTL_MUSUHI_AFTER,
	BTL_ATTRIBUTE,
	BTL_BOSS,
	BTL_BOSS_BREAK,
	/// <summary>
	/// GACHA_EV_INTRO, value 12, is the first stage under counter 3, TUTORIAL_GACHA.
	/// </summary>
	GACHA_EV_INTRO,			// ガチャ（カウンタ 3）
	GACHA_SEL_CMD,
	GACHA_GET_HOUGYOKU,
	GACHA_SEL_HOUGYOKU,
	GACHA_USE_HOUGYOKU,
	GACHA_EV_END,
	/// <summary>
	/// MITAMA_SEL_CMD, value 18, is the first stage under counter 4, TUTORIAL_MITAMA.
	/// </summary>
	MITAMA_SEL_CMD,			// 御霊（カウンタ 4）
	MITAMA_EV_INTRO,
	MITAMA_SEL_FORMATION,
	MITAMA_EV_FORMATION,
	MITAMA_RETURN,
	MITAMA_SEL_KYOUKA,
	MITAMA_EV_BASE,
	MITAMA_SEL_BASE,
	MITAMA_EV_MATERIAL,
	MITAMA_SEL_MATERIAL,
	MITAMA_EV_GOUSEI,
	MITAMA_SEL_GOUSEI,
	EV_MITAMA_END,			// カウンタ 5
	/// <summary>
	/// END is 31, while its counter is 6.
	/// </summary>
	END,					// 終了（カウンタ 6）
}

//-----------------------------------------------------------------------------
// サーバーが持つチュートリアルカウンタの値
//-----------------------------------------------------------------------------
public enum eTutorialCounter
{
	/// <summary>
	/// Counters 0, 1, 5 and 6 have no member here.
	/// </summary>
	TUTORIAL_JOB_2 = 2,		// 任務2をまだ遊んでいない
	TUTORIAL_GACHA = 3,		// ガチャのチュートリアル中
	TUTORIAL_MITAMA = 4,	// 御霊のチュートリアル中
}
