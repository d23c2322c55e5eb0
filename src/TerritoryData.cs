/*
 * Holds the client-side view of territories. Each VTerritory copies one territory's server status
 * and four campaign flags and fetches its master-data record by id; name, still image id, entry
 * areas, position and size are read from that record. VTerritoryData keeps the list plus area-wide
 * special status and flags, all rebuilt together by either SetData overload. Indexed getters check
 * the list bounds and VTerritory checks its master record, so a failure returns 0, false, an empty
 * string or STT_START instead of throwing.
 */
using System.Collections.Generic;
using UnityEngine;

/*--------------------------------------------*/
public class VTerritory
{
    private ushort            m_territory_id;
    private byte              m_status;
    private bool              m_campaign_playpoint_f;
    private bool              m_campaign_haku_f;
    private bool              m_campaign_drop_f;
    private bool              m_campaign_experience_f;

    /// <summary>
    /// Null when the constructor returned early or the lookup gave null; each getter then returns
    /// its fallback, including GetTerritoryID and the server-side flags.
    /// </summary>
    private FTerritoryData    m_fix;

    //-------------------------------------
    public VTerritory( S_RECV_JOB_COMMAND_DATA _param, int _id )
    {
        // Null input leaves every field at its default and m_fix null.
        if( _param == null ) return;

        // _id indexes the per-territory arrays without a range check; SetData keeps it below
        // m_territory_num.
        m_territory_id           = _param.m_territory_id[_id];
        m_status                 = _param.m_territory_status[_id];
        // The server sends flags as bytes, and any value above zero counts as set, so 1 and 255
        // both give true.
        m_campaign_playpoint_f   = ( _param.m_territory_playpoint_f[_id]>0 )? true:false;
        m_campaign_haku_f        = ( _param.m_territory_haku_f[_id]>0 )? true:false;
        m_campaign_drop_f        = ( _param.m_territory_drop_f[_id]>0 )? true:false;
        m_campaign_experience_f  = ( _param.m_territory_experience_f[_id]>0 )? true:false;

        // Looked up after the id is copied, since the lookup uses it.
        m_fix                    = DataManager.GetTerritory(m_territory_id);        
    }

    //-------------------------------------
    // サーバーデータから取得
    //-------------------------------------
	public ushort GetTerritoryID()
    {
        if( IsValidData() == true ){
            return m_territory_id;
        }else{
            return 0;
        }
    } 
    public StatusType GetStatus()
    {
        if( IsValidData() == true ){
            return (StatusType)m_status;
        }else{
            return StatusType.STT_START;
        }
    }
    /// <summary>
    /// Server flags are hidden when the master record is missing, so a territory unknown to master
    /// data reads as having no campaign.
    /// </summary>
    public bool GetCampaignPlaypointF()
    {
        if( IsValidData() == true ){
            return m_campaign_playpoint_f;
        }else{
            return false;
        }
    }
    public bool GetCampaignHakuF()
    {
        if( IsValidData() == true ){
            return m_campaign_haku_f;
        }else{
            return false;
        }
    }
    public bool GetCampaignDropF()
    {
        if( IsValidData() == true ){
            return m_campaign_drop_f;
        }else{
            return false;
        }
    }
    public bool GetCampaignExperienceF()
    {
        if( IsValidData() == true ){
            return m_campaign_experience_f;
        }else{
            return false;
        }
    }

    //-------------------------------------
    // マスターデータから取得
    //-------------------------------------
    public string GetName()
    {
        if( IsValidData() == true ){
            return m_fix.Name;
        }else{
            return string.Empty;
        }
    }
    public ushort GetStillID()
    {
        if( IsValidData() == true ){
            return m_fix.StillID;
        }else{
            return 0;
        }
    }
    public byte GetEntryAreaCount()
    {
        if( IsValidData() == true ){
            return m_fix.EntryAreaCount;
        }else{
            return 0;
        }
    }
    /// <summary>
    /// _index is not checked here; it goes straight to the master record.
    /// </summary>
    public ushort GetEntryAreaID(int _index)
    {
        if( IsValidData() == true ){
            return m_fix.EntryAreaID(_index);
        }else{
            return 0;
        }
    }
    public short GetPosX()
    {
        if( IsValidData() == true ){
            return m_fix.PosX;
        }else{
            return 0;
        }
    }
    public short GetPosY()
    {
        if( IsValidData() == true ){
            return m_fix.PosY;
        }else{
            return 0;
        }
    }
    public ushort GetSizeX()
    {
        if( IsValidData() == true ){
            return m_fix.SizeX;
        }else{
            return 0;
        }
    }
    public ushort GetSizeY()
    {
        if( IsValidData() == true ){
            return m_fix.SizeY;
        }else{
            return 0;
        }
    }

    //-------------------------------------   
    // データが有効かどうかを返す
    //-------------------------------------   
    private bool IsValidData()
    {
        if( m_fix == null ){
            return false;
        }

        return true;
    }
}

/*--------------------------------------------*/
public class VTerritoryData : VarBase
{
    /// <summary>
    /// Territories in server order; the list position is the _id the indexed getters take.
    /// </summary>
    private List<VTerritory>      m_arData;
    /// <summary>
    /// Area-wide values set along with the list and kept apart from the per-territory campaign
    /// flags. No getter checks them, and they read 0 or false until the first SetData.
    /// </summary>
    private byte                  m_special_status;
    private bool                  m_special_guerrilla_f;
    private bool                  m_special_playpoint_f;
    private bool                  m_special_haku_f;
    private bool                  m_special_drop_f;
    private bool                  m_special_experience_f;

    /*--------------------------------*/
    public VTerritoryData()
    {
        m_arData = new List<VTerritory>();
    }

    //-------------------------------------   
    public int NUM
    {
        get{ return m_arData.Count; }
    }

    //-------------------------------------   
    public VTerritory GetData( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id];
        }

        return null;
    }

    //-------------------------------------   
    public ushort GetTerritoryID( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetTerritoryID();
        }else{
            return 0;
        }
    }

    //-------------------------------------
    public StatusType GetStatus( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetStatus();
        }else{
            return StatusType.STT_START;
        }
    }

    //-------------------------------------
    public bool GetCampaignPlaypointF( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetCampaignPlaypointF();
        }else{
            return false;
        }
    }

    //-------------------------------------
    public bool GetCampaignHakuF( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetCampaignHakuF();
        }else{
            return false;
        }
    }

    //-------------------------------------
    public bool GetCampaignDropF( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetCampaignDropF();
        }else{
            return false;
        }
    }

    //-------------------------------------
    public bool GetCampaignExperienceF( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetCampaignExperienceF();
        }else{
            return false;
        }
    }

    //-------------------------------------
    public StatusType SpecialStatus
    {
        get{ return (StatusType)m_special_status; }
    }

    //-------------------------------------
    public bool SpecialGuerrillaF
    {
        get{ return ( m_special_guerrilla_f )? true:false ; }
    }

    //-------------------------------------
    public bool SpecialPlaypointF
    {
        get{ return ( m_special_playpoint_f )? true:false ; }
    }
    public bool SpecialHakuF
    {
        get{ return ( m_special_haku_f )? true:false ; }
    }
    public bool SpecialDropF
    {
        get{ return ( m_special_drop_f )? true:false ; }
    }
    public bool SpecialExperienceF
    {
        get{ return ( m_special_experience_f )? true:false ; }
    }

    //-------------------------------------
    public void SetData( S_RECV_JOB_COMMAND_DATA _param )
    {
        if( _param == null ) return;

        // Clears first so the list matches the latest server data exactly.
        m_arData.Clear();
        // m_territory_num sets the count; each per-territory array needs at least that many
        // entries or the constructor throws.
        for(int i=0; i<_param.m_territory_num; i++){
            m_arData.Add( new VTerritory(_param,i) );
        }

        // Both SetData overloads overwrite these special fields, so the last call of either one
        // wins.
        m_special_status         = _param.m_special_status;
        m_special_guerrilla_f    = (_param.m_special_guerrilla_f>0)? true:false;
        m_special_playpoint_f    = (_param.m_special_playpoint_f>0)? true:false;
        m_special_haku_f         = (_param.m_special_haku_f>0)? true:false;
        m_special_drop_f         = (_param.m_special_drop_f>0)? true:false;
        m_special_experience_f   = (_param.m_special_experience_f>0)? true:false;
    }

    //-------------------------------------
    public void SetData( S_RECV_DB_JOB_OPEN_DATA _param )
    {
        // Does the same work as the overload above for a different message type, so a change to
        // one needs the same change in the other.
        if( _param == null ) return;

        m_arData.Clear();
        for(int i=0; i<_param.m_territory_num; i++){
            m_arData.Add( new VTerritory(_param,i) );
        }

        m_special_status         = _param.m_special_status;
        m_special_guerrilla_f    = (_param.m_special_guerrilla_f>0)? true:false;
        m_special_playpoint_f    = (_param.m_special_playpoint_f>0)? true:false;
        m_special_haku_f         = (_param.m_special_haku_f>0)? true:false;
        m_special_drop_f         = (_param.m_special_drop_f>0)? true:false;
        m_special_experience_f   = (_param.m_special_experience_f>0)? true:false;
    }

    //-------------------------------------
    // マスターデータから取得
    //-------------------------------------
    public string GetName( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetName();
        }else{
            return string.Empty;
        }
    }
    public ushort GetStillID( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetStillID();
        }else{
            return 0;
        }
    }
    public byte GetEntryAreaCount( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetEntryAreaCount();
        }else{
            return 0;
        }
    }
    /// <summary>
    /// Only _id is bounded here; _index is passed on unchecked.
    /// </summary>
    public ushort GetEntryAreaID( int _id, int _index )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetEntryAreaID(_index);
        }else{
            return 0;
        }
    }
    public short GetPosX( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetPosX();
        }else{
            return 0;
        }
    }
    public short GetPosY( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetPosY();
        }else{
            return 0;
        }
    }
    public ushort GetSizeX( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetSizeX();
        }else{
            return 0;
        }
    }
    public ushort GetSizeY( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetSizeY();
        }else{
            return 0;
        }
    }

    //-------------------------------------
    // 引れたIDのTerritoryが保持しているかチェックする
    //-------------------------------------
    public bool IsExistTerritory( int _territory_id )
    {
        // Territories whose master lookup failed report id 0, so checking for 0 is true when any
        // such territory is held.
        for(int i=0; i<NUM; i++){
            if( m_arData[i].GetTerritoryID() == _territory_id ){
                return true;
            }
        }
        return false;
    }

    //-------------------------------------   
    // データが有効かどうかを返す
    //-------------------------------------   
    private bool IsValidData( int _id )
    {
        // Bounds _id to the current list size, which changes on every SetData.
        if( _id<0 || NUM<=_id ){
            return false;
        }

        return true;
    }
}
