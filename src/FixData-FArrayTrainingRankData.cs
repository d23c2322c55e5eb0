/*
 * Parses one tab-separated training rank row and wraps the rows in a store keyed by rank ID. A row
 * holds a display name, the cumulative points needed, eight per-order point awards plus a retire
 * award, the entry job, two privilege type/param pairs, and rank-up and master rewards with their
 * counts. Indexed accessors bounds-check and return 0 or PRT_START when out of range, and store
 * lookups return similar defaults for unknown IDs. GetTrainingPoint(TrainingOrder) maps
 * MAX_TRAINING_ORDER to the retire award and lower orders to the eight slots.
 */
using UnityEngine;
using System;

/// <summary>
/// Row type filled once from a tab-separated line; all fields are read-only afterwards.
/// </summary>
public class FTrainingRankData : FixBase {
    /// <summary>最大特典数</summary>
    public const int PRIVILEGE_NUM = 2;

    private string m_name = string.Empty;				// 表示名日本語
    private uint m_need_training_point;						// 到達に必要な累計修練ポイント
    private int[] m_get_training_point;					// 任務後得られる修練ポイント
    private int m_get_training_retire_point;					// 離脱時得られる修練ポイント
    private byte m_entry_training_job_id;						// 挑戦可能な任務ID
    private byte[] m_privilege_type;				// 特典ID
    private ushort[] m_privilege_param;		// 特典整数
    private byte m_reward_rankup_type;						// ランクアップ報酬のTYPE
    private uint m_reward_rankup_param;						// ランクアップ報酬のPARAM
    private uint m_reward_rankup_count;						// ランクアップ報酬の量
    private byte m_reward_master_type;						// 極めし報酬のTYPE
    private uint m_reward_master_param;						// 極めし報酬のPARAM
    private uint m_reward_master_count;						// 極めし報酬の量
    private bool m_active_f = false;					// 開催フラグ



    /// <summary>
    /// コンストラクタ
    /// </summary>
    public FTrainingRankData( string _line )
    {
        if ( _line != null ) {
            string[] param = _line.Split( "\t"[ 0 ] );

            // Column 0 is the rank ID used as the dictionary key.
            m_id  				= ParseInt32 ( param, 0 );
            // The name is taken as raw text without CheckParse, so a row needs at least two
            // columns or this line throws IndexOutOfRangeException.
            m_name  			= param[1];
            m_need_training_point = ParseUInt32( param, 2 );
            // Columns 3 to 10 hold the eight point awards. The size 8 is repeated in the bounds
            // checks of both GetTrainingPoint overloads, so all of them must change together.
            m_get_training_point = new int[8];
            for(int i=0;i<8;i++){
				m_get_training_point[i]  = ParseInt32(param,3+i);
			}
            m_get_training_retire_point = ParseInt32 ( param, 11 );
            m_entry_training_job_id     = ParseByte  ( param, 12 );
            m_privilege_type = new byte[PRIVILEGE_NUM];
            m_privilege_param = new ushort[PRIVILEGE_NUM];
			for(int i=0;i<PRIVILEGE_NUM;i++){
           		// Types sit in columns 13 and 14 and params in 15 and 16 (13 + PRIVILEGE_NUM + i),
           		// so the type block comes first rather than alternating pairs.
           		m_privilege_type[i]  	= ParseByte  ( param, 13+i );
           		m_privilege_param[i]  = ParseUInt16( param, 13+PRIVILEGE_NUM+i );
			}
            // From here the columns are hard-coded and assume PRIVILEGE_NUM is 2. At 3, the params
            // would take columns 16 to 18 and overlap column 17.
            m_reward_rankup_type  = ParseByte  ( param, 17 );
            m_reward_rankup_param = ParseUInt32( param, 18 );
            m_reward_master_type  = ParseByte  ( param, 19 );
            m_reward_master_param = ParseUInt32( param, 20 );
            // The active flag sits in column 21, before the two reward counts in columns 22 and
            // 23. The counts are therefore not next to their types and params.
            m_active_f            = ParseBool  ( param, 21 );
            m_reward_rankup_count = ParseUInt32( param, 22 );
            m_reward_master_count = ParseUInt32( param, 23 );



        }
    }


    /// <summary>
    /// 表示名日本語を取得
    /// </summary>
    public string Name {
        get{ return m_name; }
    }
		
    /// <summary>
    /// 到達に必要な累計修練ポイントを取得
    /// </summary>
    public uint NeedTrainingPoint {
        get{ return m_need_training_point; }
    }

    /// <summary>
    /// 任務後得られる修練ポイントを取得
    /// </summary>
    public int GetTrainingPoint(int _index) {
        // Slots outside 0 to 7 give 0.
        if ( _index < 0 || 8 <= _index ) {
            return 0;
        }
        return m_get_training_point[_index];
    }

    /// <summary>
    /// 離脱時得られる修練ポイントを取得
    /// </summary>
    public int GetTrainingRetirePoint {
        get{ return m_get_training_retire_point; }
    }

    /// <summary>
    /// 挑戦可能な任務IDを取得
    /// </summary>
    public byte EntryTrainingJobID {
        get{ return m_entry_training_job_id; }
    }

    /// <summary>
    /// 特典TYPEを取得
    /// </summary>
    public PrivilegeType PrivilegeType( int _index ) {
        if ( _index < 0 || PRIVILEGE_NUM <= _index ) { 
            // global:: names the enum type explicitly, since this method shares its name.
            return global::PrivilegeType.PRT_START; 
        }

        return (PrivilegeType)m_privilege_type[_index];
    }

    /// <summary>
    /// 特典PARAMを取得
    /// </summary>
    public ushort PrivilegeParam( int _index ) {
        if ( _index < 0 || PRIVILEGE_NUM <= _index ) { 
            return 0; 
        }

        return m_privilege_param[_index];
    }

    /// <summary>
    /// ランクアップ報酬のTYPEを取得
    /// </summary>
    public PresentType RewardRankupType {
        // Stored as a byte and cast to PresentType on every read.
        get{ return (PresentType)m_reward_rankup_type; }
    }

    /// <summary>
    /// ランクアップ報酬のPARAMを取得
    /// </summary>
    public uint RewardRankupParam {
        get{ return m_reward_rankup_param; }
    }

    /// <summary>
    /// ランクアップ報酬の量を取得
    /// </summary>
    public uint RewardRankupCount {
        get{ return m_reward_rankup_count; }
    }

    /// <summary>
    /// 極めし報酬のTYPEを取得
    /// </summary>
    public PresentType RewardMasterType {
        get{ return (PresentType)m_reward_master_type; }
    }

    /// <summary>
    /// 極めし報酬のPARAMを取得
    /// </summary>
    public uint RewardMasterParam {
        get{ return m_reward_master_param; }
    }

    /// <summary>
    /// 極めし報酬の量を取得
    /// </summary>
    public uint RewardMasterCount {
        get{ return m_reward_master_count; }
    }

    /// <summary>
    /// 開催フラグを取得
    /// </summary>
    public bool ActiveF {
        get{ return m_active_f; }
    }

    public int GetTrainingPoint( TrainingOrder _order ) {
        // MAX_TRAINING_ORDER selects the retire award, not a slot.
        if ( _order == TrainingOrder.MAX_TRAINING_ORDER ) {
            return GetTrainingRetirePoint;
        }
        // Orders below 8 index the award array. Negative values pass this test, but
        // GetTrainingPoint(int) returns 0 for them, and 8 or above, other than MAX, also gives 0.
        if ( (int)_order < 8 ) {
            return GetTrainingPoint((int)_order);
        }
        return 0;
    }
}

/// <summary>
/// Store of training rank rows. Each getter looks up the rank by ID and returns 0, an empty string,
/// false, PRT_START or PT_START when it is absent.
/// </summary>
public class FArrayTrainingRankData : FixArrayBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public FArrayTrainingRankData()
    {
    }
	
    /// <summary>
    /// ID指定のデータを取得
    /// </summary>
    public FTrainingRankData FindByID( int _id )
    {
        if ( !m_htData.ContainsKey( _id ) ) {
            return null;
        }

        // The as-cast yields null if the stored row is not a training rank row.
        return m_htData[ _id ] as FTrainingRankData;
    }

    public string GetName( int _id )
    {
        FTrainingRankData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.Name;
        }
        return string.Empty;
    }

    public uint GetNeedTrainingPoint( int _id )
    {
        FTrainingRankData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.NeedTrainingPoint;
        }
        return 0;
    }

    /// <summary>
    /// The index is checked against 0 to 7 inside the row.
    /// </summary>
    public int GetGetTrainingPoint( int _id, int _index )
    {
        FTrainingRankData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.GetTrainingPoint(_index);
        }
        return 0;
    }

    public int GetGetTrainingRetirePoint( int _id )
    {
        FTrainingRankData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.GetTrainingRetirePoint;
        }
        return 0;
    }

    public byte GetEntryTrainingJobID( int _id )
    {
        FTrainingRankData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.EntryTrainingJobID;
        }
        return 0;
    }

    public PrivilegeType GetPrivilegeType( int _id, int _index )
    {
        FTrainingRankData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.PrivilegeType( _index );
        }
        return PrivilegeType.PRT_START;
    }

    public ushort GetPrivilegeParam( int _id, int _index )
    {
        FTrainingRankData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.PrivilegeParam( _index );
        }
        return 0;
    }

    public PresentType GetRewardRankupType( int _id )
    {
        FTrainingRankData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.RewardRankupType;
        }
        return PresentType.PT_START;
    }

    public uint GetRewardRankupParam( int _id )
    {
        FTrainingRankData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.RewardRankupParam;
        }
        return 0;
    }

    public uint GetRewardRankupCount( int _id )
    {
        FTrainingRankData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.RewardRankupCount;
        }
        return 0;
    }

    public PresentType GetRewardMasterType( int _id )
    {
        FTrainingRankData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.RewardMasterType;
        }
        return PresentType.PT_START;
    }

    public uint GetRewardMasterParam( int _id )
    {
        FTrainingRankData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.RewardMasterParam;
        }
        return 0;
    }

    public uint GetRewardMasterCount( int _id )
    {
        FTrainingRankData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.RewardMasterCount;
        }
        return 0;
    }

    public bool GetActiveF( int _id )
    {
        FTrainingRankData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.ActiveF;
        }
        return false;
    }
    
    /// <summary>
    /// Same lookup as the (int, int) overload but by TrainingOrder, which also reaches the retire
    /// award.
    /// </summary>
    public int GetGetTrainingPoint( int _id, TrainingOrder _order) {
        FTrainingRankData fix = FindByID(_id);
        if ( fix != null ) {
            return fix.GetTrainingPoint(_order);
        }
        return 0;
    }
    
    
    /// <summary>
    /// データを作成する
    /// </summary>
    protected override FixBase CreateData( string _line )
    {
        // Called by the base loader for each line after the header.
        return new FTrainingRankData( _line );
    }
}
