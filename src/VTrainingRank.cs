/// <summary>
/// Holds one training rank entry from the training data: the rank id and two unlock flags taken
/// from slot _id, plus the rank data that DataManager returns for that id. Every getter first
/// checks that this lookup produced data, and if it did not, the getter returns a fallback, even
/// for the id and flags stored from _param. Index-based getters pass the index straight to the
/// looked-up data without checking it here.
/// </summary>
public class VTrainingRank {
	private byte m_training_rank_id;	//適性者ランク数値
	private bool m_rankup_f;			//初回ランクアップ実績解除フラグ
	private bool m_master_f;			//名人達成実績解除フラグ

	/// <summary>
	/// Stays null when _param is null or when DataManager returns nothing for the id, and then
	/// every getter returns its fallback.
	/// </summary>
	private FTrainingRankData m_fix;	//FIX参照用キー

	public VTrainingRank( S_RECV_TRAINING_DATA _param, int _id ) {
		if( _param != null ) {
			m_training_rank_id = _param.m_training_rank_id[_id];
			// Any nonzero byte becomes true; only 0 becomes false.
			m_rankup_f = _param.m_training_rank_rankup_f[_id] > 0 ? true : false;
			m_master_f = _param.m_training_rank_master_f[_id] > 0 ? true : false;
			// Must come after m_training_rank_id is set, because the lookup uses it.
			m_fix = DataManager.GetTrainingRank( m_training_rank_id );
		}
	}
	//################################################
	//ゲットのみ
	//################################################
	//-------------------------
	//適性者ランク数値取得
	public byte GetTrainingRankID() {
		// Returns 0 when the lookup produced no data, even though the id itself was received.
		if( IsValidData() == true ) {
			return m_training_rank_id;
		}
		return 0;
	}
	//-------------------------
	//初回ランクアップ適性実績解除フラグ取得
	public bool GetRankupF() {
		if( IsValidData() == true ) {
			return m_rankup_f;
		}
		return false;
	}
	//-------------------------
	//名人達成実績解除フラグ取得
	public bool GetMasterF() {
		if( IsValidData() == true ) {
			return m_master_f;
		}
		return false;
	}
	//-------------------------
	//適性者ランク名称
	public string GetName() {
		if( IsValidData() == true ) {
			return m_fix.Name;
		}
		return string.Empty;
	}
	//-------------------------
	//適性者ランクアップ適性値を返す
	public uint GetNeedTrainingPoint() {
		if( IsValidData() == true ) {
			return m_fix.NeedTrainingPoint;
		}
		return 0;
	}
	//-------------------------
	//このランク時に正解した時に増える適性値配列を返す
	public int GetGetTrainingPoint( int _index ) {
		// The index is passed on unchecked; any range rule belongs to the looked-up data's
		// GetTrainingPoint.
		if( IsValidData() == true ) {
			return m_fix.GetTrainingPoint( _index );
		}
		return 0;
	}
	//-------------------------
	//このランク時にリタイアした時に増える(減算処理の値)適性値を返す
	public int GetGetTrainingRetirePoint() {
		if( IsValidData() == true ) {
			return m_fix.GetTrainingRetirePoint;
		}
		return 0;
	}
	//-------------------------
	//初回ランクアップ時に選択できるようになる職業適性の職業IDを返す
	public byte GetEntryTrainingJobID() {
		if( IsValidData() == true ) {
			return m_fix.EntryTrainingJobID;
		}
		return 0;
	}
	//-------------------------
	//初回ランクアップ達成報酬のプレゼント内容種別を返す
	public PresentType GetRewardRankupType() {
		if( IsValidData() == true ) {
			return m_fix.RewardRankupType;
		}
		// PT_START is the fallback reward type returned when there is no rank data.
		return PresentType.PT_START;
	}
	//-------------------------
	//初回ランクアップ達成報酬のプレゼント内容の値（個数）を返す
	public uint GetRewardRankupParam() {
		if( IsValidData() == true ) {
			return m_fix.RewardRankupParam;
		}
		return 0;
	}
	//-------------------------
	//名人達成報酬のプレゼント内容種別を返す
	public PresentType GetRewardMasterType() {
		if( IsValidData() == true ) {
			return m_fix.RewardMasterType;
		}
		return PresentType.PT_START;
	}
	//-------------------------
	//名人達成報酬のプレゼント内容の値（個数）を返す
	public uint GetRewardMasterParam() {
		if( IsValidData() == true ) {
			return m_fix.RewardMasterParam;
		}
		return 0;
	}//-------------------------
	//職業ランク特権を返す
	public PrivilegeType GetPrivilegeType( int _index ) {
		if( IsValidData() == true ) {
			return m_fix.PrivilegeType( _index );
		}
		return PrivilegeType.PRT_START;
	}
	//-------------------------
	//職業ランク特権の値を返す
	public ushort GetPrivilegeParam( int _index ) {
		if( IsValidData() == true ) {
			return m_fix.PrivilegeParam( _index );
		}
		return 0;
	}
	//-------------------------
	//職業ランク特権が有効か判定
	public bool GetActiveF() {
		if( IsValidData() == true ) {
			return m_fix.ActiveF;
		}
		return false;
	}
	//-------------------------
	//add 条件の適性値を返す
	public int GetTrainingPoint( TrainingOrder _order ) {
		if( IsValidData() == true ) {
			return m_fix.GetTrainingPoint( _order );
		}
		else {
			return 0;
		}
	}
	//################################################
	//チェック
	//################################################
	private bool IsValidData() {
		// Checks only the looked-up data; the received id and flags are not validated.
		if( m_fix == null ) {
			return false;
		}
		return true;
	}
}
