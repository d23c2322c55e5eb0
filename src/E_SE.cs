/**
 * @file	SE.cs
 * @brief	全SEの列挙型を定義しているファイル
 */

///-----------------------------------------------
//! @brief	SE列挙型
///-----------------------------------------------
public enum E_SE
{
    START = 0,

	//バトルのSEは0から
	BTL_START					= START,

	BTL_ATK_ZAN_S				= BTL_START+0,	//!<[斬]溜め_小(連撃)
	BTL_ATK_ZAN_M				= BTL_START+1,	//!<[斬]溜め_中()
	BTL_ATK_ZAN_L				= BTL_START+2,	//!<[斬]溜め_大()
	BTL_ATK_TOTSU_S				= BTL_START+3,	//!<[突]溜め_小(連撃)
	BTL_ATK_TOTSU_M				= BTL_START+4,	//!<[突]溜め_中()
	BTL_ATK_TOTSU_L				= BTL_START+5,	//!<[突]溜め_大()
	BTL_ATK_SAI_S				= BTL_START+6,	//!<[打]溜め_小(連撃)
	BTL_ATK_SAI_M				= BTL_START+7,	//!<[打]溜め_中()
	BTL_ATK_SAI_L				= BTL_START+8,	//!<[打]溜め_大()
	BTL_UI_CHOICE				= BTL_START+9,	//!<選択肢
	BTL_UI_TEXT1				= BTL_START+10,	//!<テキスト①
	BTL_UI_MARU					= BTL_START+11,	//!<○
	BTL_UI_BATSU				= BTL_START+12,	//!<×
	BTL_UI_TEXT2				= BTL_START+13,	//!<テキスト②
	BTL_ATK_CURE				= BTL_START+14,	//!<回復魔法
	BTL_ENM_DEFEAT_S			= BTL_START+15,	//!<おにの引かれる音
	BTL_ENM_DEFEAT_L			= BTL_START+16,	//!<ボスの引かれる音(名前の通り音が大きい)
	BTL_ENM_CRASH				= BTL_START+17,	//!<怨霊の首飛び
	BTL_ENM_REBIRTH				= BTL_START+18,	//!<怨霊の引かれた時の音
	BTL_UI_SP_CUTIN				= BTL_START+19,	//!<必殺技出した時のでかい文字
	BTL_RANBU_START				= BTL_START+20,	//!<乱舞開始
	BTL_RANBU_MARU				= BTL_START+21,	//!<乱舞合わせ
	BTL_RANBU_CUTIN				= BTL_START+22,	//!<乱舞開始
	BTL_RANBU_ATK				= BTL_START+23,	//!<乱舞攻撃

	BTL_SP_POWERUP				= BTL_START+24,	//!<[特殊]パワーアップ
	BTL_ENM_HIT					= BTL_START+25,	//!<通常攻撃するときの攻撃SE
	BTL_UI_MITAMA				= BTL_START+26,	//!<魂
	BTL_UI_MITAMA_01			= BTL_START+27,	//!<魂0~1

	BTL_UI_SET					= BTL_START+28,	//!<三魂セット

	BTL_UI_3CHAIN				= BTL_START+29,	//!<3連バン成功
	BTL_UI_5CHAIN				= BTL_START+30,	//!<5連バン成功
	BTL_UI_10CHAIN				= BTL_START+31,	//!<10連バン成功

	BTL_UI_SOKUTOU				= BTL_START+32,	//!<弱点MAXで発生する高音のやつ(即闘)

	BTL_ATK_BURN				= BTL_START+33,	//!<燃えている時のダメージ

	BTL_ENM_FIREBALL			= BTL_START+34,	//!<炎弾発射音
	BTL_ENM_FIREBALL01			= BTL_START+35,	//!<炎弾着弾音
	BTL_ENM_SPIDERBALL			= BTL_START+36,	//!<絡新婦発射音
	BTL_ENM_SPIDERBALL01		= BTL_START+37,	//!<絡新婦着弾音

	BTL_SP_REFLECT				= BTL_START+38,	//!<必殺技[反射]
	BTL_SP_SORT					= BTL_START+39,	//!<必殺技[引き入れ]
	BTL_SP_SAI					= BTL_START+40,	//!<必殺技[打]
	BTL_SP_TOTSU				= BTL_START+41,	//!<必殺技[突]
	BTL_SP_ZAN					= BTL_START+42,	//!<必殺技[斬]

	BTL_ENM_APPEAR              = BTL_START+43,	//!<[敵]登場音
	BTL_UI_ACTIVATION           = BTL_START+44,	//!<魂活本

	BTL_SP_GRAVITY              = BTL_START+45,	//!<必殺[引力]
	/// <summary>
	/// ETC_CLEAR is named like a common sound but falls inside the battle range, so range checks
	/// treat it as a battle sound.
	/// </summary>
	ETC_CLEAR                   = BTL_START+46,	//!<クリア

	BTL_ENM_CLEAVE              = BTL_START+47,	//!<攻撃連撃用斬撃

	BTL_ENM_NAIL                = BTL_START+48,	//!<爪攻撃
	BTL_ENM_ROCKBALL            = BTL_START+49,	//!<岩玉投擲
	BTL_ENM_ROCKBALL01          = BTL_START+50,	//!<岩玉命中
	BTL_ENM_WATERBALL           = BTL_START+51,	//!<水玉投擲
	BTL_ENM_WATERBALL01         = BTL_START+52,	//!<水玉命中
	BTL_ENM_ZAN                 = BTL_START+53,	//!<斬撃

	BTL_MUSUHI                  = BTL_START+54,	//!<結び玉
	BTL_MUSUHI_FULL             = BTL_START+55,	//!<結び玉完成
	BTL_PARTS_DESTROY           = BTL_START+56,   //!<悪精パーツ消滅

	BTL_ATK_POISON              = BTL_START+57,   //!<毒ダメージ

	BTL_ENM_ICEBALL             = BTL_START+58,   //!<氷玉投擲
	BTL_ENM_ICEBALL01           = BTL_START+59,   //!<氷玉命中
	BTL_ENM_POISONBALL          = BTL_START+60,   //!<投擲
	BTL_ENM_POISONBALL01        = BTL_START+61,   //!<命中
	BTL_ENM_SHUFFLEBALL01       = BTL_START+62,   //!<目隠玉命中

	BTL_ENM_TAMASEALBALL        = BTL_START+63,   //!<玉封圧縮中
	BTL_ENM_TAMASEALBALL01      = BTL_START+64,   //!<玉封攻撃

	BTL_ENM_THUNDERBALL         = BTL_START+65,   //!<沈雷玉投擲
	BTL_ENM_THUNDERBALL01       = BTL_START+66,   //!<沈雷玉命中

	BTL_SP_BIND					= BTL_START+67,	//!<必殺技[拘束]

	/// <summary>
	/// SE_CMN_BTLCHANGE is named like a common sound but also falls inside the battle range.
	/// </summary>
	SE_CMN_BTLCHANGE			= BTL_START+68,	//!<戦闘画面切り替え
	SE_BTL_MAKIMONO_OPEN		= BTL_START+69,
	SE_BTL_LUCKY				= BTL_START+70,	//!<リザルト：幸運特典

	/// <summary>
	/// Each group runs from its _START value up to, but not including, its _END value. That _END is
	/// also the next group's _START. Adding a battle sound means raising BTL_END, and every later
	/// value moves up with it. For example, the battle group covers 0 to 70 and BTL_END is 71.
	/// </summary>
	BTL_END						= BTL_START+71,//バトルのSE終わり



	//タイトルのSE
	TITLE_START					= BTL_END,

	/// <summary>
	/// CMN_START shares value 71 with TITLE_START, not with COMMON_START, which is 86. Code that
	/// treats CMN_START as the first common UI sound gets the title slot instead.
	/// </summary>
	CMN_START                   = TITLE_START,	//!<共通SEスタート(タイトルのSEがないため実質CMN_STARTにしている）

	/// <summary>
	/// The title group holds one slot, value 71, with no named sound of its own. Because of this,
	/// every later group is shifted by one.
	/// </summary>
	TITLE_END					= TITLE_START+1,//タイトルのSE終わり


	//魂SE
	MITAMA_START				= TITLE_END,

	MTM_GOUSEI_01				= MITAMA_START+0,	//!<合成開始音
	MTM_GOUSEI_02				= MITAMA_START+1,	//!<右玉読み込み開始音
	MTM_GOUSEI_03				= MITAMA_START+2,	//!<右玉読み込み成功音
	MTM_GOUSEI_04				= MITAMA_START+3,	//!<継承

	MITAMA_END					= MITAMA_START+4,//魂SE終わり




	//ガチャSE
	GACHA_START					= MITAMA_END,

	GTY_TENKO_02				= GACHA_START+0,	//!<太鼓ロールリズム版
	GTY_TENKO_03				= GACHA_START+1,	//!<太鼓ロールの初め
	GTY_TENKO_04				= GACHA_START+2,	//!<太鼓ロールの終わり
	GTY_TENKO_05				= GACHA_START+3,	//!<噴水
	GTYA_MTM_01					= GACHA_START+4,	//!<アイテム獲得(4連)
	GTYA_MTM_02					= GACHA_START+5,	//!<アイテム獲得(6連)
	GTYA_MTM_03					= GACHA_START+6,	//!<アイテム獲得(7連)
	GTYA_MTM_05					= GACHA_START+7,	//!<魂カード登場

	GACHA_END					= GACHA_START+8,//ガチャSE終わり



	//職業SE
	JOB_START					= GACHA_END,

	/// <summary>
	/// NINMU_START is a playable sound and also equals JOB_START, which is 84. Renumbering the job
	/// group moves this sound too.
	/// </summary>
	NINMU_START                 = JOB_START,	//!<忍務START
	NINMU_RELEASE               = NINMU_START+1,	//!<解除音

	JOB_END                     = JOB_START+2,//職業SE終わり






	//共通
	COMMON_START				= JOB_END,				//!< UISEのはじまり

	CMN_YES						= COMMON_START+0,		//!<決定音(以前はCMN_DECorCMN_CHNGだったため類似している）
	CMN_NO						= COMMON_START+1,		//!<キャンセル音
	ETC_LVUP					= COMMON_START+2,		//!<義層練磨を育てる時のSE
	MTM_LVUP					= COMMON_START+3,
	CMN_CNTUP					= COMMON_START+4,
	ETC_CNTUP					= COMMON_START+5,
	CMN_ERROR					= COMMON_START+6,		//!<エラー音
	CMN_CHOICE					= COMMON_START+7,		//!< 選択音
	CMN_SCROLL					= COMMON_START+8,		//!<スクロール音
	CMN_CANCEL					= COMMON_START+9,		//!<やめる音
	CMN_SWITCH					= COMMON_START+10,		//!<切り替え音
	CMN_TALK					= COMMON_START+11,		//!<会話音
	/// <summary>
	/// GTY_TENKO_01 and GTYA_MTM_04 sit in the common range, 98 and 99, not in the lottery range
	/// from 76 to 83 with their siblings.
	/// </summary>
	GTY_TENKO_01				= COMMON_START+12,		//!<太鼓ロールリズム版
	GTYA_MTM_04					= COMMON_START+13,		//!<アイテム獲得(星5)

	COMMON_END					= COMMON_START+14,

	/// <summary>
	/// INVALID takes the value of COMMON_END, so it does not collide with any playable entry.
	/// </summary>
	INVALID						= COMMON_END,			//無効値
	/// <summary>
	/// COUNT is COMMON_END+1, so it is one past INVALID. With the current entries INVALID is 100,
	/// COUNT is 101 and NON_SE is 102.
	/// </summary>
	COUNT						= COMMON_END+1,	//サウンドファイルの総数
	NON_SE						= COUNT+1
}
