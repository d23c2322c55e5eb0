/**
 * @file	E_BGM.cs
 * @brief	全BGMの列挙型を定義しているファイル
 */

///-----------------------------------------------
//! @brief	BGM列挙型（SoundManager.PATH_STR_BGM の並び）
///-----------------------------------------------
public enum E_BGM
{
	BATTLE_ROAD = 0,	//!<任務の戦闘
	TRAINING,			//!<修練の戦闘
	GACHA_ANIME,		//!<ガチャ演出
	MAIN,				//!<拠点
	TALK_EVENT,			//!<会話イベント
	QUEST_FAIL,			//!<敗北
	START,				//!<タイトル
	COMPOSITION,		//!<合成演出
	BOSS,				//!<ボス戦
	QUEST_CLEAR,		//!<クリア
	FEVER,				//!<フィーバー
	QUEST_BOSS_BATTLE,	//!<修練のボス戦

	/// <summary>
	/// MAX_BGM_NUM is 12. Add a new track just above it and at the same place in the path list, or
	/// later tracks get the wrong file.
	/// </summary>
	MAX_BGM_NUM,		//!<BGMの総数
	INVALID = -1,		//!<無効値
}
