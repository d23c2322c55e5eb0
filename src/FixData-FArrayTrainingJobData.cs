/*
 * Parses one tab-separated training job row into fixed fields and battle grids, and wraps the rows
 * in a store with per-field lookups by job ID. The row layout is fixed by column position: scalars
 * in columns 0 to 12, then an enemy-type block, an enemy-ID block and a level block laid out by
 * enemy slot, then the active flag. Accessors bounds-check their indexes and return 0 or
 * OniType.OT_START when out of range. Store lookups return the same defaults when the job ID is
 * unknown.
 */
using UnityEngine;
using System;

/// <summary>
/// Row type filled once in the constructor from a line and exposed read-only afterwards.
/// </summary>
public class FTrainingJobData : FixBase {
    /// <summary>
    /// 任務数の最大
    /// </summary>
    public const int BATTLE_NUM = 10;
    /// <summary>
    /// 登場モンスター数
    /// </summary>
    public const int ENEMY_NUM = 5;

    /// <summary>
    ///　ドロップの数
    /// </summary>
    public const int DROP_NUM = 2;
    
    private byte m_playpoint_cost;			// 必要プレイポイント
    private uint m_get_haku;				// 白の霊符質
    private uint m_get_experience;			// 奏士経験値
    private uint m_get_experience_mitama;	// 奏玉経験値
    private byte m_question_begginer_rate;	// 奏士初級率
    private byte m_question_medium_rate;	// 奏士中級率
    private byte m_question_high_rate;		// 奏士上級率
    private byte m_question_weight;			// 奏士荷重
    private byte m_question_count;			// 奏士問題数

    private ushort m_battle_bg_id;			// 戦闘背景
    private byte m_belong_training_rank_id;	// 所属する修練ランクのID
    private byte m_battle_count;				// 任務数
    /// <summary>
    /// One enemy type per battle, cast to OniType on read.
    /// </summary>
    private byte[] m_battle_enemy_type;
    private ushort[,] m_battle_enemy_id;		// 登場モンスター
    private byte[,] m_battle_enemy_level;	// 登場モンスターレベル
    private bool m_active_f;				// 開催フラグ


    /// <summary>
    /// コンストラクタ
    /// </summary>
    public FTrainingJobData( string _line )
    {
        // A null line leaves every field at its default, including an ID of 0.
        if ( _line != null ) {
            // Splits on the tab character; empty cells parse to 0 through the base helpers.
            string[] param = _line.Split( "\t"[ 0 ] );

            m_id                     = ParseInt32 ( param, 0 );
            m_playpoint_cost         = ParseByte  ( param, 1 );
            m_get_haku               = ParseUInt32( param, 2 );
            m_get_experience         = ParseUInt32( param, 3 );
            m_get_experience_mitama  = ParseUInt32( param, 4 );
            
            // Column 5 holds the question count, ahead of the three rates and the weight in
            // columns 6 to 9.
            m_question_count         = ParseByte  ( param, 5 );
            m_question_begginer_rate = ParseByte  ( param, 6 );
            m_question_medium_rate   = ParseByte  ( param, 7 );
            m_question_high_rate     = ParseByte  ( param, 8 );
            m_question_weight        = ParseByte  ( param, 9 );
			
            // Column 10 is addressed through BATTLE_NUM, whose value is 10. Every offset after
            // this one is also built from BATTLE_NUM and ENEMY_NUM, so changing either constant
            // shifts the columns the row must have.
            m_battle_bg_id             = ParseUInt16( param, BATTLE_NUM );
            m_belong_training_rank_id = ParseByte  ( param, 11 );
            m_battle_count             = ParseByte  ( param, 12 );
            m_battle_enemy_type = new byte[BATTLE_NUM];
            for(int i=0;i<BATTLE_NUM;++i) {
				// Enemy types occupy columns 13 to 22, one per battle slot.
				m_battle_enemy_type[i] = ParseByte(param,13+i);
			}
            m_battle_enemy_id = new ushort[BATTLE_NUM,ENEMY_NUM];
            for(int i=0;i<BATTLE_NUM;++i) {
				for(int k=0;k<ENEMY_NUM;++k) {
					// IDs are grouped by enemy slot, then by battle, at column 23 + k*10 + i.
					// Battle 2, slot 1 is column 35, and the block spans columns 23 to 72.
					m_battle_enemy_id[i,k] = ParseUInt16(param,13+BATTLE_NUM+ k*BATTLE_NUM + i );
				}
			}
            m_battle_enemy_level = new byte[BATTLE_NUM,ENEMY_NUM];
            for(int i=0;i<BATTLE_NUM;++i) {
				for(int k=0;k<ENEMY_NUM;++k) {
                	// Levels follow the same slot-major order starting at column 73 (13 + 10 +
                	// 50). Battle 2, slot 1 is column 85, and the block ends at column 122.
                	m_battle_enemy_level[i,k] = ParseByte(param,13+BATTLE_NUM+ENEMY_NUM*BATTLE_NUM+k*BATTLE_NUM+i);
				}
			}
            // 13 + 10*11 = 123, the column right after the level block. The factor 11 counts one
            // type block plus five ID blocks and five level blocks, so it matches only while
            // ENEMY_NUM is 5.
            m_active_f = ParseBool    ( param, 13+(BATTLE_NUM*11) );
           
        }
    }

    /// <summary>
    /// 必要プレイポイントを取得
    /// </summary>
    public byte PlaypointCost {
        get{ return m_playpoint_cost; }
    }

    /// <summary>
    /// 白の霊符質を取得
    /// </summary>
    public uint GetHaku {
        get{ return m_get_haku; }
    }

    /// <summary>
    /// 奏士経験値を取得
    /// </summary>
    public uint GetExperience {
        get{ return m_get_experience; }
    }

    /// <summary>
    /// 奏玉経験値を取得
    /// </summary>
    public uint GetExperienceMitama {
        get{ return m_get_experience_mitama; }
    }

    /// <summary>
    /// 奏士初級率を取得
    /// </summary>
    public byte QuestionBegginerRate {
        get{ return m_question_begginer_rate; }
    }

    /// <summary>
    /// 奏士中級率を取得
    /// </summary>
    public byte QuestionMediumRate {
        get{ return m_question_medium_rate; }
    }

    /// <summary>
    /// 奏士上級率を取得
    /// </summary>
    public byte QuestionHighRate {
        get{ return m_question_high_rate; }
    }

    /// <summary>
    /// 奏士荷重を取得
    /// </summary>
    public byte QuestionWeight {
        get{ return m_question_weight; }
    }

    /// <summary>
    /// 奏士問題数を取得
    /// </summary>
    public byte QuestionCount {
        get{ return m_question_count; }
    }

    /// <summary>
    /// 戦闘背景を取得
    /// </summary>
    public ushort BattleBgID {
        get{ return m_battle_bg_id; }
    }

    /// <summary>
    /// 所属する修練ランクのIDを取得
    /// </summary>
    public byte BelongTrainingRankID {
        get{ return m_belong_training_rank_id; }
    }

    /// <summary>
    /// 任務数を取得
    /// </summary>
    public byte BattleCount {
        get{ return m_battle_count; }
    }
    
    public OniType BattleEnemyType( int _battle ) {
        // Battles outside 0 to BATTLE_NUM-1 return OT_START rather than throwing.
        if ( _battle < 0 || BATTLE_NUM <= _battle ) { 
            return OniType.OT_START; 
        }

        return (OniType)m_battle_enemy_type[_battle];
    }

    /// <summary>
    /// 登場モンスターを取得
    /// </summary>
    public ushort BattleEnemyID( int _battle, int _index ) {
        // Both the battle and the enemy slot are checked; either one out of range gives 0.
        if ( _battle < 0 || BATTLE_NUM <= _battle 
          || _index < 0 || ENEMY_NUM <= _index ) { 
            return 0; 
        }

        return m_battle_enemy_id[_battle,_index];
    }

    /// <summary>
    /// 登場モンスターレベルを取得
    /// </summary>
    public byte BattleEnemyLevel( int _battle, int _index ) {
        if ( _battle < 0 || BATTLE_NUM <= _battle || _index < 0 || ENEMY_NUM <= _index ) { 
            return 0; 
        }

        return m_battle_enemy_level[_battle,_index];
    }

    /// <summary>
    /// 開催フラグを取得
    /// </summary>
    public bool ActiveF {
        get{ return m_active_f; }
    }
}

/// <summary>
/// Store of training job rows. Each getter below looks the row up by job ID and returns 0 or
/// OT_START when the row is missing.
/// </summary>
public class FArrayTrainingJobData : FixArrayBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public FArrayTrainingJobData()
    {
    }
	
    /// <summary>
    /// ID指定のデータを取得
    /// </summary>
    public FTrainingJobData FindByID( int _id )
    {
        if ( !m_htData.ContainsKey( _id ) ) {
            return null;
        }

        // The as-cast yields null if the stored row is not a training job row.
        return m_htData[ _id ] as FTrainingJobData;
    }
    
    public byte GetPlaypointCost( int _id )
    {
        FTrainingJobData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.PlaypointCost;
        }
        return 0;
    }

    public uint GetGetHaku( int _id )
    {
        FTrainingJobData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.GetHaku;
        }
        return 0;
    }

    public uint GetGetExperience( int _id )
    {
        FTrainingJobData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.GetExperience;
        }
        return 0;
    }

    public uint GetGetExperienceMitama( int _id )
    {
        FTrainingJobData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.GetExperienceMitama;
        }
        return 0;
    }

    public byte GetQuestionBegginerRate( int _id )
    {
        FTrainingJobData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.QuestionBegginerRate;
        }
        return 0;
    }

    public byte GetQuestionMediumRate( int _id )
    {
        FTrainingJobData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.QuestionMediumRate;
        }
        return 0;
    }

    public byte GetQuestionHighRate( int _id )
    {
        FTrainingJobData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.QuestionHighRate;
        }
        return 0;
    }

    public byte GetQuestionWeight( int _id )
    {
        FTrainingJobData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.QuestionWeight;
        }
        return 0;
    }

    public byte GetQuestionCount( int _id )
    {
        FTrainingJobData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.QuestionCount;
        }
        return 0;
    }

    public ushort GetBattleBgID( int _id )
    {
        FTrainingJobData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.BattleBgID;
        }
        return 0;
    }

    /// <summary>
    /// Widens the row's byte rank ID to ushort.
    /// </summary>
    public ushort GetBelongTrainingRankID( int _id )
    {
        FTrainingJobData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.BelongTrainingRankID;
        }
        return 0;
    }

    public byte GetBattleCount( int _id )
    {
        FTrainingJobData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.BattleCount;
        }
        return 0;
    }

	public OniType GetBattleEnemyType( int _id, int _battle )
	{
        FTrainingJobData fix = FindByID( _id );
        if ( fix != null ) {
            // The battle index is range-checked inside the row, so an unknown job and an
            // out-of-range battle both give OT_START.
            return fix.BattleEnemyType(_battle);
        }
		return OniType.OT_START;
	}

    public ushort GetBattleEnemyID( int _id, int _battle, int _index )
    {
        FTrainingJobData fix = FindByID( _id );
        if ( fix != null ) {
            return fix.BattleEnemyID( _battle, _index );
        }
        return 0;
    }

    public byte GetBattleEnemyLevel( int _id, int _battle, int _index )
    {
        FTrainingJobData fix = FindByID( _id );
        if ( fix != null ) {
            // Both indexes are validated inside the row; only the job ID is checked here.
            return fix.BattleEnemyLevel( _battle, _index );
        }
        return 0;
    }

    /// <summary>
    /// データを作成する
    /// </summary>
    protected override FixBase CreateData( string _line )
    {
        // Called by the base loader for each line after the header.
        return new FTrainingJobData( _line );
    }
}
