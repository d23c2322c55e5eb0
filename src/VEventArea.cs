/*
 * Holds one event area's state taken from a special-command response: its ID, status, bonus flag,
 * three campaign slots (type, parameter and time) and a playable time. It also holds fixed data
 * looked up by ID through DataManager. Every getter goes through IsValidData, so if the fixed-data
 * lookup gave null or the packet was null, each getter returns its default (0, false, empty string
 * or the START enum value) instead of the server values. The campaign slots are parallel arrays of
 * length 3, read either by slot index or by searching for a campaign type.
 */
using UnityEngine;

/*=============================================================================
 * クラス     : VEventArea
 * ファイル名 : VEventArea.cs
 * 概要       : イベントエリアデータクラス
 * 作成日     : 2014/12/2
 * 更新日     : 2014/12/2
 * 更新内容   : 作成
 =============================================================================*/
public class VEventArea
{
	/// <summary> イベントエリアID </summary>
	private ushort m_event_area_id = 0;
	/// <summary> ステータス </summary>
	private byte m_status = 0;
	/// <summary> ボーナスフラグ </summary>
	private bool m_bonus_status = false;
	/// <summary> キャンペーン内容種別 </summary>
	private byte[] m_campaign_type = null;
	/// <summary> キャンペーンパラメータ情報 </summary>
	private ushort[] m_campaign_param = null;
	/// <summary> キャンペーン時間情報 </summary>
	private uint[] m_campaign_time = null;
	/// <summary> プレイ可能時間情報 </summary>
	private uint m_playable_time = 0;
	/// <summary> 固定データアクセッサ </summary>
	private FEventAreaData m_fix = null;


	/// <summary> コンストラクタ(イベントエリアステータス情報) </summary>
	public VEventArea( S_RECV_SPECIAL_COMMAND_DATA _param, int _id )
	{
		// With a null packet every field keeps its default and m_fix stays null, so the object
		// reports only defaults. _id indexes each parallel array of the packet without a bounds
		// check here.
		if ( _param != null )
		{
			m_event_area_id = _param.m_event_area_id[_id];
			m_status = _param.m_event_area_status[_id];
			// Any non-zero byte counts as on, so a value of 2 gives true.
			m_bonus_status = ( _param.m_event_area_bonus_status[_id] > 0 ) ? ( true ) : ( false );
			m_campaign_type = new byte[3];
			m_campaign_type[0] = _param.m_event_campaign_type_1[_id];
			m_campaign_type[1] = _param.m_event_campaign_type_2[_id];
			m_campaign_type[2] = _param.m_event_campaign_type_3[_id];
			m_campaign_param = new ushort[3];
			m_campaign_param[0] = _param.m_event_campaign_param_1[_id];
			m_campaign_param[1] = _param.m_event_campaign_param_2[_id];
			m_campaign_param[2] = _param.m_event_campaign_param_3[_id];
			m_campaign_time = new uint[3];
			// Times are stored on the realtimeSinceStartup clock. The float is truncated before
			// the packet value is added, so 125.7 seconds plus 600 gives 725. Anyone comparing
			// these values needs that same truncated clock.
			m_campaign_time[0] = (uint)( Time.realtimeSinceStartup ) + _param.m_event_campaign_time_1[_id];
			m_campaign_time[1] = (uint)( Time.realtimeSinceStartup ) + _param.m_event_campaign_time_2[_id];
			m_campaign_time[2] = (uint)( Time.realtimeSinceStartup ) + _param.m_event_campaign_time_3[_id];
			m_playable_time = (uint)( Time.realtimeSinceStartup ) + _param.m_event_playable_time[_id];
			// This lookup decides validity. If it gives null, IsValidData fails and even the
			// server-sent ID and status above are hidden behind defaults.
			m_fix = DataManager.GetEventArea( m_event_area_id );
		}

		return;
	}


	/// <summary> イベントエリアID </summary>
	public ushort GetEventAreaID()
	{
		if ( IsValidData() == true ) return ( m_event_area_id );
		return ( 0 );
	}

	/// <summary> ステータス </summary>
	public StatusType GetStatus()
	{
		if ( IsValidData() == true ) return ( (StatusType)m_status );
		return ( StatusType.STT_START );
	}

	/// <summary> ボーナスフラグ </summary>
	public bool GetBonusStatus()
	{
		if ( IsValidData() == true ) return ( m_bonus_status );
		return ( false );
	}

	/// <summary> キャンペーン状態種別 </summary>
	public CampaignType GetCampaignType( int _index )
	{
		// An index outside 0..2 fails IsValidData and yields CT_START, for example index 3.
		if ( IsValidData( _index ) == true ) return ( (CampaignType)m_campaign_type[_index] );
		return ( CampaignType.CT_START );
	}

	/// <summary> キャンペーンパラメータ情報 </summary>
	public ushort GetCampaignParam( int _index )
	{
		if ( IsValidData( _index ) == true ) return ( m_campaign_param[_index] );
		return ( 0 );
	}

	/// <summary> キャンペーン時間情報 </summary>
	public uint GetCampaignTime( int _index )
	{
		if ( IsValidData( _index ) == true ) return ( m_campaign_time[_index] );
		return ( 0 );
	}

	/// <summary> プレイ可能時間情報 </summary>
	public uint GetPlayableTime()
	{
		if ( IsValidData() == true ) return ( m_playable_time );
		return ( 0 );
	}

	/// <summary> イベントエリア名称 </summary>
	public string GetName()
	{
		if ( IsValidData() == true ) return ( m_fix.Name );
		return ( string.Empty );
	}

	/// <summary> イベントエリア説明文 </summary>
	public string GetExplanation()
	{
		if ( IsValidData() == true ) return ( m_fix.Explanation );
		return ( string.Empty );
	}

	/// <summary> クライアント静止画ID </summary>
	public ushort GetClientStillID()
	{
		if ( IsValidData() == true ) return ( m_fix.ClientStillID );
		return ( 0 );
	}

	/// <summary> クライアント名称 </summary>
	public string GetClientName()
	{
		if ( IsValidData() == true ) return ( m_fix.ClientName );
		return ( string.Empty );
	}

	/// <summary> 参加可能クエストエントリ数 </summary>
	public byte GetEntryEventJobCount()
	{
		if ( IsValidData() == true ) return ( m_fix.EntryEventJobCount );
		return ( 0 );
	}

	/// <summary> 参加可能クエストエントリID </summary>
	public ushort GetEntryEventJobID( int _index )
	{
		// Only the fixed data is checked here. _index is passed on unchecked, so its allowed range
		// is whatever m_fix.EntryEventJobID accepts.
		if ( IsValidData() == true ) return ( m_fix.EntryEventJobID( _index ) );
		return ( 0 );
	}

	/// <summary> キャンペーンパラメータ情報 </summary>
	public ushort GetCampaignParam( CampaignType _type )
	{
		if ( IsValidData() == true )
		{
			// Scans the three slots in order and returns the parameter of the first slot whose
			// type matches. A type held in two slots reports the first one, and no match gives 0.
			for ( int i=0; i<3; i++ )
			{
				if ( m_campaign_type[i] == (byte)( _type ) )
				{
					return ( m_campaign_param[i] );
				}
			}
		}

		return ( 0 );
	}

	/// <summary> キャンペーン時間情報 </summary>
	public uint GetCampaignTime( CampaignType _type )
	{
		if ( IsValidData() == true )
		{
			for ( int i=0; i<3; i++ )
			{
				// This is the same first-match scan as the parameter lookup. It gives the stored
				// clock value, or 0 when no slot matches.
				if ( m_campaign_type[i] == (byte)( _type ) )
				{
					return ( m_campaign_time[i] );
				}
			}
		}

		return ( 0 );
	}


	/// <summary> データ正常判定 </summary>
	private bool IsValidData( int _index = 0 )
	{
		// The default _index of 0 lets the single-value getters reuse this check, where only the
		// m_fix test can fail.
		if ( m_fix == null ) return ( false );
		if ( ( _index < 0 ) || ( 3 <= _index ) ) return ( false );
		return ( true );
	}
}
