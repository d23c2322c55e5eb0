/*
 * Keeps the list of per-player training records from the latest training start data and answers
 * queries by list position. SetData rebuilds the list. Each getter checks the position before
 * delegating to the matching VTrainingPlay method and returns a fallback when the position is out
 * of range. Per-question getters are checked twice: the player position here and the question
 * index inside VTrainingPlay.
 */
using System.Collections.Generic;
using System;

public class VTrainingPlayData : VarBase {
	/// <summary>
	/// A position in this list matches the player slot in the received data, since SetData adds
	/// players in slot order.
	/// </summary>
	private List<VTrainingPlay> m_arData;

	public VTrainingPlayData() {
		m_arData = new List<VTrainingPlay>();
	}
	//こっちの方がarDataで使う時に都合がいい
	public int NUM{
		// Also the upper bound used by IsValidData; it stays 0 until SetData runs with non-null
		// data.
		get{ return m_arData.Count; }
	}

	//===============================================
	//====================get========================
	//===============================================
	//データ全体を返す
	public VTrainingPlay GetData( int _id ) {
		// Returns null for an out-of-range position, so callers must check the result before use.
		if( IsValidData( _id ) == true ) {
			return m_arData[_id];
		}
		return null;
	}
	//===============================================
	//プレイヤー
	//----------------------
	//名前
	public string GetPlayerName( int _id ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetPlayerName();
		}
		return string.Empty;
	}
	//----------------------
	//レベル
	public ushort GetPlayerLevel( int _id ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetPlayerLevel();
		}
		return 0;
	}
	//----------------------
	//最終プレイ日時
	public DateTime GetPlayerPlayTime( int _id ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetPlayerPlayTime();
		}
		// The fallback is the current time at the moment of the call, not a fixed value, so it
		// looks like a valid recent timestamp.
		return DateTime.Now;
	}
	//----------------------
	//設定している魂ID
	public ushort GetPlayerMitamaID( int _id ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetPlayerMitamaID();
		}
		return 0;
	}
	//----------------------
	//魂レベル
	public byte GetPlayerMitamaLevel( int _id ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetPlayerMitamaLevel();
		}
		return 0;
	}
	//----------------------
	//アウェイク回数
	public byte GetPlayerMitamaAwakeCount( int _id ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetPlayerMitamaAwakeCount();
		}
		return 0;
	}
	//----------------------
	//基礎体力
	public uint GetPlayerStaminaBase( int _id ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetPlayerStaminaBase();
		}
		return 0;
	}
	//----------------------
	//基礎攻撃力
	public uint GetPlayerAttackBase( int _id ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetPlayerAttackBase();
		}
		return 0;
	}
	//----------------------
	//スタミナ補正値
	public byte GetPlayerStaminaPlus( int _id ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetPlayerStaminaPlus();
		}
		return 0;
	}
	//----------------------
	//攻撃力補正値
	public byte GetPlayerAttackPlus( int _id ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetPlayerAttackPlus();
		}
		return 0;
	}
	//----------------------
	//コスト補正値
	public byte GetPlayerCostMinus( int _id ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetPlayerCostMinus();
		}
		return 0;
	}
	//===============================================
	//タイム
	public ushort GetQuestionTime( int _id, int _index ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetQuestionTime( _index );
		}
		return 0;
	}
	//===============================================
	//成功失敗
	public bool GetCorrectF( int _id, int _index ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetCorrectF( _index );
		}
		return false;
	}
	//===============================================
	//負けた回数
	public byte GetDefeatCount( int _id, int _index ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetDefeatCount( _index );
		}
		return 0;
	}
	//===============================================
	//===============================================
	//===================set=========================
	//===============================================
	//セットする
	public void SetData( S_RECV_START_TRAINING_DATA _param ) {
		if( _param != null ) {
			// Clearing before the loop replaces earlier data instead of appending to it; null data
			// skips this and leaves the old list in place.
			m_arData.Clear();
			// A player count of 0 leaves the list empty, and every getter then returns its
			// fallback.
			for( int i = 0; i < _param.m_player_num; i++ ) {
				m_arData.Add( new VTrainingPlay( _param, i ) );
			}
		}
	}
	//===============================================
	//===============================================
	//==================チェック=====================
	//===============================================
	//有効なIDかチェック
	private bool IsValidData( int _id ) {
		// Valid positions are 0 to NUM - 1; with 3 players, a position of 3 is rejected.
		if( _id < 0 || NUM <= _id ) {
			return false;
		}
		return true;
	}
}
