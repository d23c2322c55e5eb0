/*
 * Keeps the list of VSpecialArea entries built from special-command data and forwards each query,
 * by list position, to the matching entry. SetData clears and rebuilds the list, so positions are
 * valid only until the next call. An out-of-range position, or for slot-indexed campaign reads an
 * out-of-range slot, gives 0, false, an empty string or a START enum value instead of an
 * exception.
 */
using System.Collections.Generic;
using UnityEngine;

/*--------------------------------------------*/
public class VSpecialAreaData : VarBase
{
    /// <summary>
    /// Special areas in server order; the position is the _id taken by the getters.
    /// </summary>
    private List<VSpecialArea> m_arData;

    /*--------------------------------*/
    public VSpecialAreaData()
    {
        m_arData = new List<VSpecialArea>();
    }

    //-------------------------------------   
    public int NUM
    {
        get{ return m_arData.Count; }
    }

    //-------------------------------------   
    public VSpecialArea GetData( int _id )
    {
        // Returns the stored object itself, or null for an out-of-range _id.
        if( IsValidData(_id) == true ){
            return m_arData[_id];
        }

        return null;
    }

    //-------------------------------------   
    public ushort GetSpecialAreaID( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetSpecialAreaID();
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
    public bool GetBonusStatus( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetBonusStatus();
        }else{
            return false;
        }
    }

    //-------------------------------------
    public CampaignType GetCampaignType( int _id, int _index )
    {
        // Both the area position and the campaign slot (0 to 2) are checked here before
        // forwarding.
        if( IsValidData(_id,_index) == true ){
            return m_arData[_id].GetCampaignType(_index);
        }else{
            return CampaignType.CT_START;
        }
    }

    //-------------------------------------
    public ushort GetCampaignParam( int _id, int _index )
    {
        if( IsValidData(_id,_index) == true ){
            return m_arData[_id].GetCampaignParam(_index);
        }else{
            return 0;
        }
    }

    //-------------------------------------
    public uint GetCampaignTime( int _id, int _index )
    {
        if( IsValidData(_id,_index) == true ){
            return m_arData[_id].GetCampaignTime(_index);
        }else{
            return 0;
        }
    }

    //-------------------------------------
    public uint GetPlayableTime( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetPlayableTime();
        }else{
            return 0;
        }
    }

    //-------------------------------------
    public void SetData( S_RECV_SPECIAL_COMMAND_DATA _param )
    {
        if( _param == null ) return;

        // Clearing first keeps only the areas from this message.
        m_arData.Clear();
        // m_special_area_num sets how many entries are built, one per index.
        for(int i=0; i<_param.m_special_area_num; i++){
            m_arData.Add( new VSpecialArea(_param,i) );
        }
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
    public string GetExplanation( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetExplanation();
        }else{
            return string.Empty;
        }
    }
    public ushort GetClientStillID( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetClientStillID();
        }else{
            return 0;
        }
    }
    public string GetClientName( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetClientName();
        }else{
            return string.Empty;
        }
    }
    public byte GetEntrySpecialJobCount( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetEntrySpecialJobCount();
        }else{
            return 0;
        }
    }
    /// <summary>
    /// Only _id is bounded; _index is passed on unchecked.
    /// </summary>
    public ushort GetEntrySpecialJobID( int _id, int _index )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetEntrySpecialJobID(_index);
        }else{
            return 0;
        }
    }
    /// <summary>
    /// Selects the campaign by type rather than by slot, so only _id is checked here.
    /// </summary>
    public ushort GetCampaignParam( int _id, CampaignType _type )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetCampaignParam(_type);
        }else{
            return 0;
        }
    }
    public uint GetCampaignTime( int _id, CampaignType _type )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetCampaignTime(_type);
        }else{
            return 0;
        }
    }

    //-------------------------------------   
    // 指定IDのSpecialAreaが存在しているか
    //-------------------------------------   
    public bool IsExistSpecialArea( int _special_area_id )
    {
        // Linear scan comparing each entry's id with the requested one; it stops at the first
        // match.
        for(int i=0; i<NUM; i++){
            if( m_arData[i].GetSpecialAreaID() == _special_area_id ){
                return true;
            }
        }
        return false;
    }

    //-------------------------------------   
    // データが有効かどうかを返す
    //-------------------------------------   
    private bool IsValidData( int _id, int _index=0 )
    {
        if( _id<0 || NUM<=_id ){
            return false;
        }
        // Campaign slots are limited to three. Calls that pass only _id use the default 0 and
        // always pass this check.
        if( _index<0 || 3<=_index ){
            return false;
        }

        return true;
    }
}
