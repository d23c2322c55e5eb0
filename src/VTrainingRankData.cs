/*
 * Keeps the list of training rank entries from the latest training data, indexed by list position.
 * SetData rebuilds the list, and FindByID maps a rank id back to a position. The other getters
 * check the position and delegate to the matching VTrainingRank method, returning the same kind of
 * fallback when the position is out of range. Most values therefore pass two checks: the position
 * here and the rank data lookup inside VTrainingRank.
 */
using System.Collections.Generic;

public class VTrainingRankData : VarBase {
	/// <summary>
	/// Filled in slot order, so position i holds slot i of the received data.
	/// </summary>
	List<VTrainingRank> m_arData;

	public VTrainingRankData() {
		m_arData = new List<VTrainingRank>();
	}
	//こっちの方がarDataで使う時に都合がいい
	public int NUM {
		get { return m_arData.Count; }
	}
	//################################################
	//ここからget
	//################################################
	//配列管理しているようなものならgetを返す
	//アイテムみたいなやつだけ
	public VTrainingRank GetData( int _id ) {
		// Returns null for an out-of-range position; callers must check the result.
		if( IsValidData( _id ) == true ) {
			return m_arData[_id];
		}
		return null;
	}
	//-------------------------
	//適性者ランク数値取得
	public ushort GetTrainingRankID( int _id ) {
		// Widens the byte rank id to ushort; entries whose rank data lookup failed report 0 here.
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetTrainingRankID();
		}
		return 0;
	}
	//-------------------------
	//初回ランクアップ適性実績解除フラグ取得
	public bool GetRankupF( int _id ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetRankupF();
		}
		return false;
	}
	//-------------------------
	//名人達成実績解除フラグ取得
	public bool GetMasterF( int _id ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetMasterF();
		}
		return false;
	}
	//################################################
	//ここからset
	//################################################
	public void SetData( S_RECV_TRAINING_DATA _param ) {
		if( _param != null ) {
			// Clearing first replaces earlier entries; null data skips this and keeps the old
			// list.
			m_arData.Clear();
			// m_training_rank_num sets how many slots are read, so it must not exceed the length
			// of the per-rank arrays in _param.
			for( int i = 0; i < _param.m_training_rank_num; i++ ) {
				m_arData.Add( new VTrainingRank( _param, i ) );
			}
		}
	}
	//-------------------------
	//idをさがして返す
	public int FindByID( int _training_rank_id ) {
		// A linear scan that returns the first position whose rank id matches, so any later
		// duplicate is never found.
		for( int i = 0; i < NUM; i++ ) {
			if( GetTrainingRankID( i ) == _training_rank_id ) {
				return i;
			}
		}
		// Returns 0 both when nothing matches and when position 0 matches, so the result alone
		// does not show a miss. With an empty list it is also 0, and IsValidData then rejects that
		// position.
		return 0;
	}
	//################################################
	//ここから拡張get
	//################################################
	//-------------------------
	//適性者ランク名称
	public string GetName( int _id ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetName();
		}
		return string.Empty;
	}
	//-------------------------
	//適性者ランクアップ適性値を返す
	public uint GetNeedTrainingPoint( int _id ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetNeedTrainingPoint();
		}
		return 0u;
	}
	//-------------------------
	//このランク時に正解した時に増える適性値配列を返す
	public int GetGetTrainingPoint( int _id, int _index ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetGetTrainingPoint( _index );
		}
		return 0;
	}
	//-------------------------
	//このランク時にリタイアした時に増える(減算処理の値)適性値を返す
	public int GetGetTrainingRetirePoint( int _id ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetGetTrainingRetirePoint();
		}
		return 0;
	}
	//-------------------------
	//初回ランクアップ時に選択できるようになる職業適性の職業IDを返す
	public byte GetEntryTrainingJobID( int _id ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetEntryTrainingJobID();
		}
		return 0;
	}
	//-------------------------
	//初回ランクアップ達成報酬のプレゼント内容種別を返す
	public PresentType GetRewardRankupType( int _id ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetRewardRankupType();
		}
		return PresentType.PT_START;
	}
	//-------------------------
	//初回ランクアップ達成報酬のプレゼント内容の値（個数）を返す
	public uint GetRewardRankupParam( int _id ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetRewardRankupParam();
		}
		return 0u;
	}
	//-------------------------
	//名人達成報酬のプレゼント内容種別を返す
	public PresentType GetRewardMasterType( int _id ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetRewardMasterType();
		}
		return PresentType.PT_START;
	}
	//-------------------------
	//名人達成報酬のプレゼント内容の値（個数）を返す
	public uint GetRewardMasterParam( int _id ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetRewardMasterParam();
		}
		return 0u;
	}
	//-------------------------
	//職業ランク特権を返す
	public PrivilegeType GetPrivilegeType( int _id, int _index ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetPrivilegeType( _index );
		}
		return PrivilegeType.PRT_START;
	}
	//-------------------------
	//職業ランク特権の値を返す
	public ushort GetPrivilegeParam( int _id, int _index ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetPrivilegeParam( _index );
		}
		return 0;
	}
	//-------------------------
	//職業ランク特権が有効か判定
	public bool GetActiveF( int _id ) {
		if( IsValidData( _id ) == true ) {
			return m_arData[_id].GetActiveF();
		}
		return false;
	}
	//-------------------------
	//add 条件の適性値を返す
	public int GetTrainingPoint( int _id, TrainingOrder _order ) {
		if( IsValidData( _id ) == true ) {
			// The condition is looked up in the entry's rank data, and an entry without rank data
			// also gives 0.
			return m_arData[_id].GetTrainingPoint( _order );
		}
		else {
			return 0;
		}
	}



	//################################################
	//ここからチェック
	//################################################
	//-------------------------
	//有効なIDかチェック
	private bool IsValidData( int _id ) {
		// Accepts 0 to NUM - 1; for example with 5 entries, both 5 and -1 fail.
		if( _id < 0 || NUM <= _id ) {
			return false;
		}
		return true;
	}
}
