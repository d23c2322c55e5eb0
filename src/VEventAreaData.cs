/*
 * Keeps the list of event areas built from a special-command response and exposes each area's
 * values by list position. SetData has to run first: until then NUM is 0 and every position-based
 * getter returns its default. Each getter checks the position, and where given a campaign slot
 * index of 0..2. It then forwards to the matching VEventArea getter, which applies its own
 * fixed-data check on top. IsExistEventArea searches by area ID instead of by position.
 */
using UnityEngine;
using System.Collections.Generic;

/*=============================================================================
 * クラス     : VEventAreaData
 * ファイル名 : VEventAreaData.cs
 * 概要       : イベントエリアデータクラス
 * 作成日     : 2014/12/2
 * 更新日     : 2014/12/2
 * 更新内容   : 作成
 =============================================================================*/
public class VEventAreaData : VarBase
{
	/// <summary> 各エリアの状態 </summary>
	private List<VEventArea> m_arData = null;


	/// <summary> コンストラクタ </summary>
	public VEventAreaData()
	{
		// The list is created once here and afterwards only cleared and refilled, so NUM never
		// meets a null list.
		m_arData = new List<VEventArea>();
		return;
	}


	/// <summary> データ数 </summary>
	public int NUM
	{
		get { return ( m_arData.Count ); }
	}

	/// <summary> エリアデータ </summary>
	public VEventArea GetData( int _id )
	{
		// Returns the stored object itself, and returns null for a position outside 0..NUM-1.
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id] );
		return ( null );
	}

	/// <summary> イベントエリアID </summary>
	public ushort GetEventAreaID( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetEventAreaID() );
		return ( 0 );
	}

	/// <summary> ステータス </summary>
	public StatusType GetStatus( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetStatus() );
		return ( StatusType.STT_START );
	}

	/// <summary> ボーナスフラグ </summary>
	public bool GetBonusStatus( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetBonusStatus() );
		return ( false );
	}

	/// <summary> キャンペーン状態種別 </summary>
	public CampaignType GetCampaignType( int _id, int _index )
	{
		// Both checks apply here, so an index of 3 is rejected before VEventArea repeats the same
		// test.
		if ( IsValidData( _id, _index ) == true ) return ( m_arData[_id].GetCampaignType( _index ) );
		return ( CampaignType.CT_START );
	}

	/// <summary> キャンペーンパラメータ情報 </summary>
	public ushort GetCampaignParam( int _id, int _index )
	{
		if ( IsValidData( _id, _index ) == true ) return ( m_arData[_id].GetCampaignParam( _index ) );
		return ( 0 );
	}

	/// <summary> キャンペーン時間情報 </summary>
	public uint GetCampaignTime( int _id, int _index )
	{
		if ( IsValidData( _id, _index ) == true ) return ( m_arData[_id].GetCampaignTime( _index ) );
		return ( 0 );
	}

	/// <summary> プレイ可能時間情報 </summary>
	public uint GetPlayableTime( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetPlayableTime() );
		return ( 0 );
	}


	#region VEventAreaData public関数

	/// <summary> 取得情報(レスポンス用) </summary>
	public void SetData( S_RECV_SPECIAL_COMMAND_DATA _param )
	{
		// A null packet leaves the previous list in place. Otherwise the list is replaced, not
		// merged.
		if ( _param != null )
		{
			m_arData.Clear();

			// Builds one VEventArea per position 0..m_event_area_num-1. With a count of 0 the list
			// ends up empty.
			for ( int i=0; i<_param.m_event_area_num; i++ )
			{
				m_arData.Add( new VEventArea( _param, i ) );
			}
		}

		return;
	}

	/// <summary> イベント名称 </summary>
	public string GetName( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetName() );
		return ( string.Empty );
	}

	/// <summary> イベント説明文 </summary>
	public string GetExplanation( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetExplanation() );
		return ( string.Empty );
	}

	/// <summary> クライアント静止画ID </summary>
	public ushort GetClientStillID( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetClientStillID() );
		return ( 0 );
	}

	/// <summary> クライアント名称 </summary>
	public string GetClientName( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetClientName() );
		return ( string.Empty );
	}

	/// <summary> 参加可能クエストエントリ数 </summary>
	public byte GetEntryEventJobCount( int _id )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetEntryEventJobCount() );
		return ( 0 );
	}

	/// <summary> 参加可能クエストエントリID </summary>
	public ushort GetEntryEventJobID( int _id, int _index )
	{
		// The slot check uses 0, so _index is not range-checked here and goes straight to the
		// area.
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetEntryEventJobID( _index ) );
		return ( 0 );
	}

	/// <summary> キャンペーンパラメータ情報 </summary>
	public ushort GetCampaignParam( int _id, CampaignType _type )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetCampaignParam( _type ) );
		return ( 0 );
	}

	/// <summary> キャンペーン時間情報 </summary>
	public uint GetCampaignTime( int _id, CampaignType _type )
	{
		if ( IsValidData( _id, 0 ) == true ) return ( m_arData[_id].GetCampaignTime( _type ) );
		return ( 0 );
	}


	/// <summary> 指定エリアID保有判定 </summary>
	public bool IsExistEventArea( int _event_area_id )
	{
		// Linear search by ID. An area without fixed data reports ID 0, so a search for 0 matches
		// it.
		for ( int i=0; i<NUM; i++ )
		{
			if ( m_arData[i].GetEventAreaID() == _event_area_id )
			{
				return ( true );
			}
		}

		return ( false );
	}

	#endregion VEventAreaData public関数


	#region VEventAreaData private関数

	/// <summary> データ正常判定 </summary>
	private bool IsValidData( int _id, int _index = 0 )
	{
		// Positions run from 0 to NUM-1. For example, with NUM 4, position 4 fails.
		if ( ( _id < 0 ) || ( NUM <= _id ) ) return ( false );
		if ( ( _index < 0 ) || ( 3 <= _index ) ) return ( false );
		return ( true );
	}

	#endregion VEventAreaData private関数
}
