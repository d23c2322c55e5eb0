/*
 * Holds one player's record from the training start data. It covers the profile, the equipped
 * mitama stats and, for each of ten questions, the time, whether the answer was correct and a
 * defeat count. The constructor copies slot _id out of the parallel per-player arrays in _param
 * into a player record and three ten-element arrays, where element 0 holds question 1. The getters
 * then read those copies, and the per-question getters return 0 or false for an index outside 0 to
 * 9 instead of throwing.
 */
using System;

public class VTrainingPlay {
	/// <summary>
	/// Sizes all three per-question arrays and sets the valid index range checked by IsValidData.
	/// </summary>
	public const int QUESTION_NUM = 10;

	/// <summary>
	/// These are filled only when the constructor receives non-null data; otherwise they stay at
	/// their defaults.
	/// </summary>
	private S_PLAYER_DATA m_player;
	private ushort[] m_question_time;
	private bool[] m_question_correct_f;
	private byte[] m_question_defeat_count;

	/// <summary>
	/// _id is the player slot in _param and is not range-checked here; VTrainingPlayData passes
	/// values below m_player_num.
	/// </summary>
	public VTrainingPlay( S_RECV_START_TRAINING_DATA _param, int _id ) {
		if( _param != null ) {
			//===============================================
			//プレイヤー
			m_player = new S_PLAYER_DATA();
			m_player.m_player_id = _param.m_player_id[_id];
			m_player.m_player_name = _param.m_player_name[_id];
			m_player.m_player_level = _param.m_player_level[_id];
			// The received value is a count of elapsed seconds, turned into an absolute time by
			// subtracting it from the current clock; for example 3600 gives one hour before this
			// object was built. The result is fixed at construction and does not move as time
			// passes.
			m_player.m_login_time = DateTime.Now.AddSeconds( -(long)_param.m_login_time[_id] );
			m_player.m_mitama.m_mitama_id = _param.m_mitama_id[_id];
			m_player.m_mitama.m_level = _param.m_level[_id];
			m_player.m_mitama.m_awake_count = _param.m_awake_count[_id];
			m_player.m_mitama.m_stamina = _param.m_stamina[_id];
			m_player.m_mitama.m_attack = _param.m_attack[_id];
			m_player.m_mitama.m_stamina_plus = _param.m_stamina_plus[_id];
			m_player.m_mitama.m_attack_plus = _param.m_attack_plus[_id];
			m_player.m_mitama.m_cost_minus = _param.m_cost_minus[_id];
			//===============================================
			//タイム
			m_question_time = new ushort[QUESTION_NUM];
			m_question_time[0] = _param.m_question_1_time[_id];
			m_question_time[1] = _param.m_question_2_time[_id];
			m_question_time[2] = _param.m_question_3_time[_id];
			m_question_time[3] = _param.m_question_4_time[_id];
			m_question_time[4] = _param.m_question_5_time[_id];
			m_question_time[5] = _param.m_question_6_time[_id];
			m_question_time[6] = _param.m_question_7_time[_id];
			m_question_time[7] = _param.m_question_8_time[_id];
			m_question_time[8] = _param.m_question_9_time[_id];
			m_question_time[9] = _param.m_question_10_time[_id];
			//===============================================
			//成功失敗
			m_question_correct_f = new bool[QUESTION_NUM];
			// Any nonzero byte counts as correct, so 1 and 255 both become true and only 0 becomes
			// false.
			m_question_correct_f[0] = _param.m_question_correct_1_f[_id] > 0 ? true : false;
			m_question_correct_f[1] = _param.m_question_correct_2_f[_id] > 0 ? true : false;
			m_question_correct_f[2] = _param.m_question_correct_3_f[_id] > 0 ? true : false;
			m_question_correct_f[3] = _param.m_question_correct_4_f[_id] > 0 ? true : false;
			m_question_correct_f[4] = _param.m_question_correct_5_f[_id] > 0 ? true : false;
			m_question_correct_f[5] = _param.m_question_correct_6_f[_id] > 0 ? true : false;
			m_question_correct_f[6] = _param.m_question_correct_7_f[_id] > 0 ? true : false;
			m_question_correct_f[7] = _param.m_question_correct_8_f[_id] > 0 ? true : false;
			m_question_correct_f[8] = _param.m_question_correct_9_f[_id] > 0 ? true : false;
			m_question_correct_f[9] = _param.m_question_correct_10_f[_id] > 0 ? true : false;
			//===============================================
			//負けた回数
			m_question_defeat_count = new byte[QUESTION_NUM];
			m_question_defeat_count[0] = _param.m_question_defeat_count_1[_id];
			m_question_defeat_count[1] = _param.m_question_defeat_count_2[_id];
			m_question_defeat_count[2] = _param.m_question_defeat_count_3[_id];
			m_question_defeat_count[3] = _param.m_question_defeat_count_4[_id];
			m_question_defeat_count[4] = _param.m_question_defeat_count_5[_id];
			m_question_defeat_count[5] = _param.m_question_defeat_count_6[_id];
			m_question_defeat_count[6] = _param.m_question_defeat_count_7[_id];
			m_question_defeat_count[7] = _param.m_question_defeat_count_8[_id];
			m_question_defeat_count[8] = _param.m_question_defeat_count_9[_id];
			m_question_defeat_count[9] = _param.m_question_defeat_count_10[_id];
		}
	}

	//===============================================
	//プレイヤー
	//----------------------
	//名前
	public string GetPlayerName() {
		// The player getters do no checks and read straight from the record built in the
		// constructor.
		return m_player.m_player_name;
	}
	//----------------------
	//レベル
	public ushort GetPlayerLevel() {
		return m_player.m_player_level;
	}
	//----------------------
	//最終プレイ日時
	public DateTime GetPlayerPlayTime() {
		return m_player.m_login_time;
	}
	//----------------------
	//設定している魂ID
	public ushort GetPlayerMitamaID() {
		return m_player.m_mitama.m_mitama_id;
	}
	//----------------------
	//魂レベル
	public byte GetPlayerMitamaLevel() {
		return m_player.m_mitama.m_level;
	}
	//----------------------
	//アウェイク回数
	public byte GetPlayerMitamaAwakeCount() {
		return m_player.m_mitama.m_awake_count;
	}
	//----------------------
	//基礎体力
	public uint GetPlayerStaminaBase() {
		return m_player.m_mitama.m_stamina;
	}
	//----------------------
	//基礎攻撃力
	public uint GetPlayerAttackBase() {
		return m_player.m_mitama.m_attack;
	}
	//----------------------
	//スタミナ補正値
	public byte GetPlayerStaminaPlus() {
		return m_player.m_mitama.m_stamina_plus;
	}
	//----------------------
	//攻撃力補正値
	public byte GetPlayerAttackPlus() {
		return m_player.m_mitama.m_attack_plus;
	}
	//----------------------
	//コスト補正値
	public byte GetPlayerCostMinus() {
		return m_player.m_mitama.m_cost_minus;
	}
	//===============================================
	public ushort GetQuestionTime( int _index ) {
		// Out-of-range indexes return 0 rather than throwing, so callers cannot tell that apart
		// from a recorded time of 0.
		if( IsValidData( _index ) == true ) {
			return m_question_time[_index];
		}
		return 0;
	}
	//===============================================
	//成功失敗
	public bool GetCorrectF( int _index ) {
		if( IsValidData( _index ) == true ) {
			return m_question_correct_f[_index];
		}
		return false;
	}
	//===============================================
	//負けた回数
	public byte GetDefeatCount( int _index ) {
		if( IsValidData( _index ) == true ) {
			return m_question_defeat_count[_index];
		}
		return 0;
	}
	//================================================
	//チェック
	private bool IsValidData( int _index = 0 ) {
		// Accepts 0 through QUESTION_NUM - 1; for example an index of 10 fails, and the caller
		// returns its fallback.
		if( _index < 0 || QUESTION_NUM <= _index ) {
			return false;
		}
		return true;
	}
}
