/*
 * Builds per-area views from a server territory message. VAreaData.SetData makes one VArea per
 * index below m_area_num. Each VArea copies that index from the message's parallel arrays and
 * looks up its fixed area record with DataManager.GetArea. Getters on both classes validate first
 * and return 0, an empty string, false or a START enum value when an index is out of range or no
 * fixed record was found. Campaign end times are stored as whole seconds since startup plus the
 * server's value, so they can be compared with Time.realtimeSinceStartup.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// View of one area that combines the server's per-area values with its fixed area record.
/// </summary>
public class VArea {
    private ushort m_area_id;							// エリアID
    private byte 	m_status 			= 0;			// 帰還状況 StatusType
    private bool 	m_bonus_status 		= false;		// ボーナス会館中か
    private byte[] 	m_campaign_type  	= null;		// キャンペーン種別 CampaignType
    private ushort[] 	m_campaign_param 	= null;		// キャンペーンPARAM
    private uint[] 	m_campaign_time	= null;		// キャンペーン終了時間

	/// <summary>
	/// Fixed record found by area ID; while it is null, every getter returns its default.
	/// </summary>
	private FAreaData m_fix;

	public VArea(S_RECV_TERRITORY_DATA _param, int _id) {
        // A null message leaves the arrays and m_fix null. Every getter checks m_fix first, so
        // they all return defaults.
        if ( _param != null ) {
            m_area_id				= _param.m_area_id[_id];
            m_status				= _param.m_area_status[_id];
			// Any nonzero bonus byte counts as true.
			m_bonus_status			= _param.m_area_bonus_status[_id] > 0 ? true : false; 

			m_campaign_type		= new byte[3];
			m_campaign_type[0]		= _param.m_campaign_type_1[_id];
			m_campaign_type[1]		= _param.m_campaign_type_2[_id];
			m_campaign_type[2]		= _param.m_campaign_type_3[_id];

			m_campaign_param		= new ushort[3];
			m_campaign_param[0]	= _param.m_campaign_param_1[_id];
			m_campaign_param[1]	= _param.m_campaign_param_2[_id];
			m_campaign_param[2]	= _param.m_campaign_param_3[_id];

			m_campaign_time		= new uint[3];
			// realtimeSinceStartup is truncated to whole seconds before the offset is added. At
			// 125.7 s with an offset of 600, the stored end is 725.
			m_campaign_time[0]		= (uint)Time.realtimeSinceStartup + _param.m_campaign_time_1[_id];
			m_campaign_time[1]		= (uint)Time.realtimeSinceStartup + _param.m_campaign_time_2[_id];
			m_campaign_time[2]		= (uint)Time.realtimeSinceStartup + _param.m_campaign_time_3[_id];

			m_fix = DataManager.GetArea(m_area_id);
		}
	}

	//---------------------------------------------------

	//バリデート済みデータを取得
	public ushort GetAreaID() {
		// The server's area ID is still reported as 0 when no fixed record was found.
		if ( IsValidData() ) {
			return m_area_id;
		}
		return 0;
	}
	public StatusType GetStatus() {
		if ( IsValidData() ) {
			return (StatusType)m_status;
		}
		return StatusType.STT_START;
	}
	public bool GetBonusStatus() {
		if ( IsValidData() ) {
			return m_bonus_status;
		}
		return false;
	}
	public CampaignType GetCampaignType( int _index ) {
		// The campaign slot must be 0, 1 or 2.
		if ( IsValidData(_index) ) {
			return (CampaignType)m_campaign_type[_index];
		}
		return CampaignType.CT_START;
	}
	public ushort GetCampaignParam( int _index ) {
		if ( IsValidData(_index) ) {
			return m_campaign_param[_index];
		}
		return 0;
	}
	public uint GetCampaignTime( int _index ) {
		if ( IsValidData(_index) ) {
			return m_campaign_time[_index];
		}
		return 0;
	}
	public string GetName() {
		if ( IsValidData() ) {
			return m_fix.Name;
		}
		return string.Empty;
	}
	public string GetExplanation() {
		if ( IsValidData() ) {
			return m_fix.Explanation;
		}
		return string.Empty;
	}
	public ushort GetStillID() {
		if ( IsValidData() ) {
			return m_fix.StillID;
		}
		return 0;
	}

	public ushort GetClientStillID() {
		if ( IsValidData() ) {
			return m_fix.ClientStillID;
		}
		return 0;
	}
	
	public string GetClientName() {
		if ( IsValidData() ) {
			return m_fix.ClientName;
		}
		return string.Empty;
	}

	public ushort GetBelongTerritoryID() {
		if ( IsValidData() ) {
			return m_fix.BelongTerritoryID;
		}
		return 0;
	}
	public byte GetEntryJobCount() {
		if ( IsValidData() ) {
			return m_fix.EntryJobCount;
		}
		return 0;
	}
	public ushort GetEntryJobID( int _index ) {
		// Only m_fix is checked here; _index is passed unchecked to the fixed record's EntryJobID.
		if ( IsValidData() ) {
			return m_fix.EntryJobID( _index );
		}
		return 0;
	}
	public short GetPosX() {
		if ( IsValidData() ) {
			return m_fix.PosX;
		}
		return 0;
	}
	public short GetPosY() {
		if ( IsValidData() ) {
			return m_fix.PosY;
		}
		return 0;
	}
	public ushort GetSizeX() {
		if ( IsValidData() ) {
			return m_fix.SizeX;
		}
		return 0;
	}
	public ushort GetSizeY() {
		if ( IsValidData() ) {
			return m_fix.SizeY;
		}
		return 0;
	}


	//--------------------------------------------

    /// <summary>
    /// キャンペーンステータスから パラメータ をサーチして取得
    /// </summary>
	public ushort GetCampaignParam( CampaignType _type ) {
		if ( IsValidData() ) {
			// Returns the param of the first slot whose type matches. With types {2, 5, 5}, asking
			// for 5 gives slot 1's param; no match gives 0.
			for ( int i=0; i<3; ++i ) {
				if (  m_campaign_type[i] == (byte)_type ) {
					return m_campaign_param[i];
				}
			}
		}
		return 0;
	}

    /// <summary>
    /// キャンペーンステータスから 終了時間 をサーチして取得
    /// </summary>
	public uint GetCampaignTime( CampaignType _type ) {
		if ( IsValidData() ) {
			for ( int i=0; i<3; ++i ) {
				if (  m_campaign_type[i] == (byte)_type ) {
					return m_campaign_time[i];
				}
			}
		}
		return 0;
	}
	
    /// <summary>
    /// 取得したデータがNULLでないことを確認する
    /// </summary>
	private bool IsValidData( int _index = 0 ) {
		// Gates all VArea getters: the fixed record must exist and the slot index must be 0 to 2.
		// Calls without an index pass the default 0.
		if ( m_fix == null ) {
			return false;
		}
		
        if ( _index < 0 || 3 <= _index ) { 
            return false;
        }
		return true;
	}
}


/// <summary>
/// List of areas in the order the server sent them. Every getter takes the list index, not the area
/// ID.
/// </summary>
public class VAreaData : VarBase {
	private List<VArea> m_arData = null;

	public VAreaData () {
		m_arData = new List<VArea>();
	}

	//----- member -----
	
    /// <summary>
    /// データの数
    /// </summary>
	public int NUM {
		get { return m_arData.Count; }
	}
	
    /// <summary>
    /// データの取得
    /// </summary>
	public VArea GetData( int _id ) {
		if ( IsValidData( _id ) ) {
			return m_arData[ _id ];
		}
		return null;
	}


	//バリデート済みデータを取得
	public ushort GetAreaID( int _id ) {
		if ( IsValidData( _id ) ) {
			return m_arData[ _id ].GetAreaID();
		}
		return 0;
	}
	public StatusType GetStatus( int _id ) {
		if ( IsValidData( _id ) ) {
			return m_arData[ _id ].GetStatus();
		}
		return StatusType.STT_START;
	}
	public bool GetBonusStatus( int _id ) {
		if ( IsValidData( _id ) ) {
			return m_arData[ _id ].GetBonusStatus();
		}
		return false;
	}
	public CampaignType GetCampaignType( int _id, int _index ) {
		// Checks the slot index here as well as inside VArea, and both guards return the same
		// defaults.
		if ( IsValidData( _id, _index ) ) {
			return m_arData[ _id ].GetCampaignType( _index );
		}
		return CampaignType.CT_START;
	}
	public ushort GetCampaignParam( int _id, int _index ) {
		if ( IsValidData( _id, _index ) ) {
			return m_arData[ _id ].GetCampaignParam( _index );
		}
		return 0;
	}

	//---------------------------------------
	//--- Setter ---

    /// <summary>
    /// サーバーからのデータをセットする
    /// </summary>
    public void SetData( S_RECV_TERRITORY_DATA _param ) {
        // A null message keeps the previous list. Otherwise the list is rebuilt so that position i
        // matches index i of the message's arrays.
        if ( _param != null ) {
            m_arData.Clear();
			for ( int i = 0; i < _param.m_area_num; ++i )
            {
                m_arData.Add( new VArea( _param, i ) );
			}
		}
	}

    public string GetName(int _id) {
		if ( IsValidData( _id ) ) {
			return m_arData[ _id ].GetName();
		}
		return string.Empty;
	}
	public string GetExplanation(int _id) {
		if ( IsValidData( _id ) ) {
			return m_arData[ _id ].GetExplanation();
		}
		return string.Empty;
	}
	
	public ushort GetStillID(int _id) {
		if ( IsValidData( _id ) ) {
			return m_arData[ _id ].GetStillID();
		}
		return 0;
	}
	public ushort GetClientStillID(int _id) {
		if ( IsValidData( _id ) ) {
			return m_arData[ _id ].GetClientStillID();
		}
		return 0;
	}
	public string GetClientName(int _id) {
		if ( IsValidData( _id ) ) {
			return m_arData[ _id ].GetClientName();
		}
		return string.Empty;
	}

	public ushort GetBelongTerritoryID(int _id) {
		if ( IsValidData( _id ) ) {
			return m_arData[ _id ].GetBelongTerritoryID();
		}
		return 0;
	}
	
	public byte GetEntryJobCount(int _id) {
		if ( IsValidData( _id ) ) {
			return m_arData[ _id ].GetEntryJobCount();
		}
		return 0;
	}
	public ushort GetEntryJobID(int _id, int _index) {
		// Only the list index is checked here; _index is passed through to VArea.
		if ( IsValidData( _id ) ) {
			return m_arData[ _id ].GetEntryJobID(_index);
		}
		return 0;
	}
	public short GetPosX(int _id) {
		if ( IsValidData( _id ) ) {
			return m_arData[ _id ].GetPosX();
		}
		return 0;
	}
	public short GetPosY(int _id) {
		if ( IsValidData( _id ) ) {
			return m_arData[ _id ].GetPosY();
		}
		return 0;
	}
	public ushort GetSizeX(int _id) {
		if ( IsValidData( _id ) ) {
			return m_arData[ _id ].GetSizeX();
		}
		return 0;
	}
	public ushort GetSizeY(int _id) {
		if ( IsValidData( _id ) ) {
			return m_arData[ _id ].GetSizeY();
		}
		return 0;
	}
	public ushort GetCampaignParam( int _id, CampaignType _type ) {
		if ( IsValidData( _id ) ) {
			return m_arData[ _id ].GetCampaignParam(_type);
		}
		return 0;
	}
	public uint GetCampaignTime( int _id, CampaignType _type ) {
		if ( IsValidData( _id ) ) {
			return m_arData[ _id ].GetCampaignTime(_type);
		}
		return 0;
	}
	public bool IsExistArea( int _area_id ) {
		for(int i=0;i<NUM;i++) {
			// Linear scan over the list. An area without a fixed record reports ID 0, so it only
			// matches a request for 0.
			if ( m_arData[i].GetAreaID() == _area_id ) {
				return true;
			}
		}
		return false;
	}

    /// <summary>
    /// 取得したデータがNULLでないことを確認する
    /// </summary>
	private bool IsValidData( int _id, int _index = 0 ) {
        // The list index must be within 0 to NUM-1, and the campaign slot within 0 to 2.
        if ( _id < 0 || NUM <= _id ) {
            return false;
        }
		
        if ( _index < 0 || 3 <= _index ) { 
            return false;
        }
		
		return true;
	}
}
