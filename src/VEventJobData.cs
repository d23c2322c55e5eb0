/*
 * Holds the event quest list for one event area, together with area-wide campaign slots and a
 * playable time. Three SetData overloads feed it. The area response rebuilds everything. A battle
 * result updates the event status of quests with a matching ID. A battle restart replaces the list
 * with the single resumed quest and leaves the campaign values as they were. Position-based
 * getters check the position and forward to VEventJob, whose own fixed-data check can still yield
 * defaults.
 */
using UnityEngine;
using System.Collections.Generic;

/*=============================================================================
 * クラス     : VEventJobData
 * ファイル名 : VEventJobData.cs
 * 概要       : イベントクエストデータクラス
 * 作成日     : 2014/12/2
 * 更新日     : 2014/12/2
 * 更新内容   : 作成
 =============================================================================*/
public class VEventJobData : VarBase
{
	/// <summary> 各クエストの状態 </summary>
	private List<VEventJob> m_arData = null;
	/// <summary> キャンペーン内容種別 </summary>
	private byte[] m_campaign_type = null;
	/// <summary> キャンペーンパラメータ情報 </summary>
	private ushort[] m_campaign_param = null;
	/// <summary> キャンペーン時間情報 </summary>
	private uint[] m_campaign_time = null;
	/// <summary> プレイ可能時間情報 </summary>
	private uint m_playable_time = 0;


	/// <summary> コンストラクタ </summary>
	public VEventJobData()
	{
		// The campaign arrays always have exactly three slots, matching the bound of 3 in
		// IsValidData and in the type-search loops. Before SetData, every slot holds type 0,
		// parameter 0 and time 0.
		m_arData = new List<VEventJob>();
		m_campaign_type = new byte[3];
		m_campaign_param = new ushort[3];
		m_campaign_time = new uint[3];
		for ( int i=0; i<3; i++ )
		{
			m_campaign_type[i] = 0;
			m_campaign_param[i] = 0;
			m_campaign_time[i] = 0;
		}

		return;
	}


	/// <summary> データ数 </summary>
	public int NUM
	{
		get { return ( m_arData.Count ); }
	}

	/// <summary> クエストデータ </summary>
	public VEventJob GetData( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id] );
		return ( null );
	}

	/// <summary> クエストID </summary>
	public ushort GetEventJobID( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetEventJobID() );
		return ( 0 );
	}

	/// <summary> ステータス </summary>
	public StatusType GetStatus( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetStatus() );
		return ( StatusType.STT_START );
	}

	/// <summary> ステータス(イベント用) </summary>
	public byte GetEventStatus( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetEventStatus() );
		return ( 0 );
	}

	/// <summary> ステータス(ボーナス用) </summary>
	public bool GetBonusStatus( int _id, int _index )
	{
		// The slot bound is not checked here. VEventJob tests bit _index of its bonus byte for
		// indexes 0..2: a byte of 5 (binary 101) gives true for 0 and 2 and false for 1.
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetBonusStatus( _index ) );
		return ( false );
	}

	/// <summary> カウンタ </summary>
	public uint GetCounter( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetCounter() );
		return ( 0 );
	}

	/// <summary> キャンペーン状態種別 </summary>
	public CampaignType GetCampaignType( int _index )
	{
		// Passing 0 as the position makes these slot getters depend on the quest list. With NUM 0
		// they return defaults even after SetData stored campaign values. The by-type lookups
		// below do not have this dependency.
		if ( IsValidData( 0, _index ) == true ) return ( (CampaignType)m_campaign_type[_index] );
		return ( CampaignType.CT_START );
	}

	/// <summary> キャンペーンパラメータ情報 </summary>
	public ushort GetCampaignParam( int _index )
	{
		if ( IsValidData( 0, _index ) == true ) return ( m_campaign_param[_index] );
		return ( 0 );
	}

	/// <summary> キャンペーン時間情報 </summary>
	public uint GetCampaignTime( int _index )
	{
		if ( IsValidData( 0, _index ) == true ) return ( m_campaign_time[_index] );
		return ( 0 );
	}

	/// <summary> プレイ可能時間情報 </summary>
	public uint GetPlayableTime()
	{
		// This is unchecked: it returns 0 before any area response and keeps the last value after
		// a restart.
		return ( m_playable_time );
	}


	#region VEventJobData public関数

	/// <summary> 取得情報(レスポンス用) </summary>
	public void SetData( S_RECV_EVENT_AREA_DATA _param )
	{
		if ( _param != null )
		{
			// The list is replaced first. Then all three campaign slots and the playable time are
			// overwritten from the same packet.
			m_arData.Clear();

			for ( int i=0; i<_param.m_event_job_num; i++ )
			{
				m_arData.Add( new VEventJob( _param, i ) );
			}

			for ( int i=0; i<3; i++ )
			{
				m_campaign_type[i] = _param.m_event_campaign_type[i];
				m_campaign_param[i] = _param.m_event_campaign_param[i];
				// Each slot is stored as the truncated realtimeSinceStartup plus the packet value,
				// so 125.7 plus 300 gives 425.
				m_campaign_time[i] = (uint)( Time.realtimeSinceStartup ) + _param.m_event_campaign_time[i];
			}

			m_playable_time = (uint)( Time.realtimeSinceStartup ) + _param.m_event_playable_time;
		}

		return;
	}

	/// <summary> 取得情報(バトル結果用) </summary>
	public void SetData( S_RECV_EVENT_DATA _param )
	{
		if ( _param != null )
		{
			// Results for other job types are ignored. Every quest with the matching ID is
			// updated, not only the first.
			if ( _param.m_job_type == (byte)( JobType.JT_EVENT ) )
			{
				for ( int i=0; i<NUM; i++ )
				{
					if ( m_arData[i].GetEventJobID() == _param.m_job_id )
					{
						// VEventJob ignores this write when it has no fixed data.
						m_arData[i].SetEventStatus( _param.m_event_status );
					}
				}
			}
		}

		return;
	}

	/// <summary> 取得情報(バトル途中再開用) </summary>
	public void SetData( S_RECV_RESTART_BATTLE_DATA _param )
	{
		if ( _param != null )
		{
			if ( _param.m_job_type == (byte)( JobType.JT_EVENT ) )
			{
				// The list shrinks to the one resumed quest, so positions and NUM from the earlier
				// area response no longer apply. Campaign slots and the playable time are not
				// touched.
				m_arData.Clear();
				m_arData.Add( new VEventJob( _param ) );
			}
		}

		return;
	}

	/// <summary> クエスト名称 </summary>
	public string GetName( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetName() );
		return ( string.Empty );
	}

	/// <summary> プレイポイント消費量 </summary>
	public byte GetPlaypointCost( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetPlaypointCost() );
		return ( 0 );
	}

	/// <summary> 獲得ハク量 </summary>
	public uint GetGetHaku( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetGetHaku() );
		return ( 0 );
	}

	/// <summary> 獲得経験値 </summary>
	public uint GetGetExperience( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetGetExperience() );
		return ( 0 );
	}

	/// <summary> 難易度種別 </summary>
	public DifficultyType GetDifficultyType( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetDifficultyType() );
		return ( DifficultyType.DT_START );
	}

	/// <summary> 推奨レベルカテゴリ </summary>
	public LimitCategory GetLimitCategory( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetLimitCategory() );
		return ( LimitCategory.LC_START );
	}

	/// <summary> 属性 </summary>
	public JobAttribute GetJobAttribute( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetJobAttribute() );
		return ( JobAttribute.JA_START );
	}

	/// <summary> 所属イベントエリアID </summary>
	public ushort GetBelongEventAreaID( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetBelongEventAreaID() );
		return ( 0 );
	}

	/// <summary> クエストバトル開始数 </summary>
	public byte GetBattleCount( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetBattleCount() );
		return ( 0 );
	}

	/// <summary> クエストバトル鬼種別 </summary>
	public OniType GetBattleOniType( int _id, int _battle )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetBattleOniType( _battle ) );
		return ( OniType.OT_START );
	}

	/// <summary> クエストバトル鬼ID </summary>
	public ushort GetBattleOniID( int _id, int _battle, int _index )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetBattleOniID( _battle, _index ) );
		return ( 0 );
	}

	/// <summary> クエストバトル鬼レベル </summary>
	public byte GetBattleOniLevel( int _id, int _battle, int _index )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetBattleOniLevel( _battle, _index ) );
		return ( 0 );
	}

	/// <summary> キャンペーンパラメータ情報 </summary>
	public ushort GetCampaignParam( CampaignType _type )
	{
		// The first slot whose type matches wins, and no match gives 0. There is no list check, so
		// this still works while NUM is 0.
		for ( int i=0; i<3; i++ )
		{
			if ( m_campaign_type[i] == (byte)( _type ) )
			{
				return ( m_campaign_param[i] );
			}
		}

		return ( 0 );
	}

	/// <summary> キャンペーン時間情報 </summary>
	public uint GetCampaignTime( CampaignType _type )
	{
		for ( int i=0; i<3; i++ )
		{
			if ( m_campaign_type[i] == (byte)( _type ) )
			{
				return ( m_campaign_time[i] );
			}
		}

		return ( 0 );
	}


	/// <summary> 指定クエストID保有判定 </summary>
	public bool IsExistEventJob( int _event_job_id )
	{
		// A quest without fixed data reports ID 0, so a search for 0 can match it.
		for ( int i=0; i<NUM; i++ )
		{
			if ( m_arData[i].GetEventJobID() == _event_job_id )
			{
				return ( true );
			}
		}

		return ( false );
	}

	#endregion VEventJobData public関数


	#region VEventJobData private関数

	/// <summary> データ正常判定 </summary>
	private bool IsValidData( int _id, int _index = 0 )
	{
		// Both bounds are checked because callers pass either a position or a slot index through
		// this same check.
		if ( ( _id < 0 ) || ( NUM <= _id ) ) return ( false );
		if ( ( _index < 0 ) || ( 3 <= _index ) ) return ( false );
		return ( true );
	}

	#endregion VEventJobData private関数
}
