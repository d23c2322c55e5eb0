/*
 * Holds the client-side view of special jobs. Each VSpecialJob copies one job's server values (id,
 * status, bonus bits, counter) and pairs them with a master-data record fetched by that id.
 * VSpecialJobData keeps the list of jobs, three campaign slots and a playable-time deadline. Data
 * enters only through the SetData overloads, which clear and rebuild the list, so an index
 * obtained before a SetData call may point at a different job, or past the end, afterwards. Most
 * getters validate first and return a fixed fallback (0, false, an empty string or the enum's
 * START value) instead of throwing.
 */
using System.Collections.Generic;
using UnityEngine;

/*--------------------------------------------*/
public class VSpecialJob
{
    private ushort            m_special_job_id;
    private byte              m_status;
    /// <summary>
    /// Bit set of bonus flags; only bits 0 to 2 can be read, through GetBonusStatus.
    /// </summary>
    private byte              m_bonus_status;
    private uint              m_counter;

    /// <summary>
    /// Null when the constructor returned early on null input or the lookup gave null; every getter
    /// in this class then returns its fallback, including the server-side ones.
    /// </summary>
    private FSpecialJobData   m_fix;
    
    //-------------------------------------
    public VSpecialJob( S_RECV_SPECIAL_AREA_DATA _param, int _id )
    {
        // With null input all fields keep their defaults and m_fix stays null, so the object
        // reports only fallbacks.
        if( _param == null ) return;

        // _id selects one element of the parallel per-job arrays without a range check; SetData
        // keeps it below m_special_job_num.
        m_special_job_id   = _param.m_special_job_id[_id];
        m_status           = _param.m_special_job_status[_id];
        m_bonus_status     = _param.m_special_job_bonus_status[_id];
        m_counter          = _param.m_special_job_counter[_id];

        // Must run after the id is copied, since the lookup uses it.
        m_fix              = DataManager.GetSpecialJob(m_special_job_id);
    }

    //-------------------------------------
    public VSpecialJob( S_RECV_RESTART_BATTLE_DATA _param )
    {
        // Restart data describes a single job, so no index is needed.
        if( _param == null ) return;

        m_special_job_id   = _param.m_job_id;
        m_status           = _param.m_status;
        m_bonus_status     = _param.m_bonus_status;
        m_counter          = _param.m_counter;

        m_fix              = DataManager.GetSpecialJob(m_special_job_id);
    }

    //-------------------------------------
    // サーバーデータから取得
    //-------------------------------------
	public ushort GetSpecialJobID()
    {
        if( IsValidData() == true ){
            return m_special_job_id;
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
    /// Tests one bit of m_bonus_status. For m_bonus_status 5 (binary 101), index 2 gives flag 4 and
    /// 5&amp;4 equals 4, so the result is true; index 1 gives flag 2 and 5&amp;2 is 0, so it is
    /// false. Indexes outside 0 to 2 fail IsValidData and return false.
    /// </summary>
    public bool GetBonusStatus( int _index )
    {
        if( IsValidData(_index) == true ){
            byte _flag = (byte)( 1<<_index );
            return ( (m_bonus_status&_flag)==_flag )? true:false;
        }else{
            return false;
        }
    }
    public uint GetCounter()
    {
        if( IsValidData() == true ){
            return m_counter;
        }else{
            return 0;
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
    public byte GetPlaypointCost()
    {
        if( IsValidData() == true ){
            return m_fix.PlaypointCost;
        }else{
            return 0;
        }
    }
    public uint GetGetHaku()
    {
        if( IsValidData() == true ){
            return m_fix.GetHaku;
        }else{
            return 0;
        }
    }
    public uint GetGetExperience()
    {
        if( IsValidData() == true ){
            return m_fix.GetExperience;
        }else{
            return 0;
        }
    }
    public DifficultyType GetDifficultyType()
    {
        if( IsValidData() == true ){
            return m_fix.DifficultyType;
        }else{
            return DifficultyType.DT_START;
        }
    }
    public LimitCategory GetLimitCategory()
    {
        if( IsValidData() == true ){
            return m_fix.LimitCategory;
        }else{
            return LimitCategory.LC_START;
        }
    }
    public JobAttribute GetJobAttribute()
    {
        if( IsValidData() == true ){
            return m_fix.JobAttribute;
        }else{
            return JobAttribute.JA_START;
        }
    }
    public ushort GetBelongSpecialAreaID()
    {
        if( IsValidData() == true ){
            return m_fix.BelongSpecialAreaID;
        }else{
            return 0;
        }
    }
    public byte GetBattleCount()
    {
        if( IsValidData() == true ){
            return m_fix.BattleCount;
        }else{
            return 0;
        }
    }
    public OniType GetBattleOniType( int _battle )
    {
        if( IsValidData() == true ){
            return m_fix.BattleOniType(_battle);
        }else{
            return OniType.OT_START;
        }
    }
    public ushort GetBattleOniID( int _battle, int _index )
    {
        if( IsValidData() == true ){
            return m_fix.BattleOniID(_battle,_index);
        }else{
            return 0;
        }
    }
    public byte GetBattleOniLevel( int _battle, int _index )
    {
        if( IsValidData() == true ){
            return m_fix.BattleOniLevel(_battle,_index);
        }else{
            return 0;
        }
    }

    //-------------------------------------   
    // データが有効かどうかを返す
    //-------------------------------------   
    private bool IsValidData( int _index=0 )
    {
        // Calls without an argument pass the default index 0, so for them only this null check
        // matters.
        if( m_fix == null ){
            return false;
        }
        // Limits bonus bit indexes to the three bits GetBonusStatus can read.
        if( _index<0 || 3<=_index ){
            return false;
        }

        return true;
    }
}

/*--------------------------------------------*/
public class VSpecialJobData : VarBase
{
    /// <summary>
    /// Jobs in server order; the position in this list is the _id that every indexed getter takes.
    /// </summary>
    private List<VSpecialJob>      m_arData;
    /// <summary>
    /// Three campaign slots held in parallel arrays; slot i of each array describes the same
    /// campaign.
    /// </summary>
    private byte[]                 m_campaign_type;
    private ushort[]               m_campaign_param;
    /// <summary>
    /// Absolute points on the realtimeSinceStartup clock, written by the special-area SetData.
    /// </summary>
    private uint[]                 m_campaign_time;
    /// <summary>
    /// Same clock; only the special-area SetData writes it, and it reads 0 until then.
    /// </summary>
    private uint                   m_playable_time;

    /*--------------------------------*/
    public VSpecialJobData()
    {
        m_arData              = new List<VSpecialJob>();
        m_campaign_type       = new byte[ 3];
        m_campaign_param      = new ushort[3];
        m_campaign_time       = new uint[3];

        for(int i=0; i<3; i++){
            m_campaign_type[i]    = 0;
            m_campaign_param[i]   = 0;
            m_campaign_time[i]    = 0;
        }
    }

    //-------------------------------------   
    public int NUM
    {
        get{ return m_arData.Count; }
    }

    //-------------------------------------   
    public VSpecialJob GetData( int _id )
    {
        // Returns the stored object itself, or null for an out-of-range _id.
        if( IsValidData(_id) == true ){
            return m_arData[_id];
        }

        return null;
    }

    //-------------------------------------   
    public ushort GetSpecialJobID( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetSpecialJobID();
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
    public bool GetBonusStatus( int _id, int _index )
    {
        // Only _id is checked here; _index is checked by VSpecialJob.GetBonusStatus.
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetBonusStatus(_index);
        }else{
            return false;
        }
    }

    //-------------------------------------
    public uint GetCounter( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetCounter();
        }else{
            return 0;
        }
    }

    //-------------------------------------
    public CampaignType GetCampaignType( int _index )
    {
        // Passing 0 as the job position means these slot reads also need at least one job in the
        // list. With an empty list they return fallbacks even though the slots hold data.
        if( IsValidData(0,_index) == true ){
            return (CampaignType)m_campaign_type[_index];
        }else{
            return CampaignType.CT_START;
        }
    }

    //-------------------------------------
    public ushort GetCampaignParam( int _index )
    {
        if( IsValidData(0,_index) == true ){
            return m_campaign_param[_index];
        }else{
            return 0;
        }
    }

    //-------------------------------------
    public uint GetCampaignTime( int _index )
    {
        if( IsValidData(0,_index) == true ){
            return m_campaign_time[_index];
        }else{
            return 0;
        }
    }

    //-------------------------------------
    public uint GetPlayableTime()
    {
        // Not validated; returns 0 before the first special-area SetData.
        return m_playable_time;
    }

    //-------------------------------------
    public void SetData( S_RECV_SPECIAL_AREA_DATA _param )
    {
        if( _param == null ) return;

        // Clearing first makes the list exactly the server's jobs, with no stale entries from
        // earlier calls.
        m_arData.Clear();
        // m_special_job_num sets the count; each per-job array needs at least that many entries or
        // the constructor throws.
        for(int i=0; i<_param.m_special_job_num; i++){
            m_arData.Add( new VSpecialJob(_param,i) );
        }

        for(int i=0; i<3; i++){
            m_campaign_type[i]    = _param.m_special_campaign_type[i];
            m_campaign_param[i]   = _param.m_special_campaign_param[i];
            // Turns the server's remaining time into an absolute point by adding the current clock
            // truncated to whole seconds. If realtimeSinceStartup is 120.7 and the server sends
            // 300, the stored value is 420.
            m_campaign_time[i]    = (uint)Time.realtimeSinceStartup+_param.m_special_campaign_time[i];
        }
        // Playable time uses the same conversion to an absolute point.
        m_playable_time = (uint)Time.realtimeSinceStartup + _param.m_special_playable_time;
    }

    //-------------------------------------
    public void SetData( S_RECV_RESTART_BATTLE_DATA _param )
    {
        if( _param == null             ) return;
        // Only job type 2 is taken; any other type returns here and leaves the current list
        // unchanged.
        if( _param.m_job_type!=2 ) return;

        // The restart path replaces the list with this one job but keeps the campaign slots and
        // playable time from the last special-area data.
        m_arData.Clear();
        m_arData.Add( new VSpecialJob(_param) );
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
    public byte GetPlaypointCost( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetPlaypointCost();
        }else{
            return 0;
        }
    }
    public uint GetGetHaku( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetGetHaku();
        }else{
            return 0;
        }
    }
    public uint GetGetExperience( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetGetExperience();
        }else{
            return 0;
        }
    }
    public DifficultyType GetDifficultyType( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetDifficultyType();
        }else{
            return DifficultyType.DT_START;
        }
    }
    public LimitCategory GetLimitCategory( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetLimitCategory();
        }else{
            return LimitCategory.LC_START;
        }
    }
    public JobAttribute GetJobAttribute( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetJobAttribute();
        }else{
            return JobAttribute.JA_START;
        }
    }
    public ushort GetBelongSpecialAreaID( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetBelongSpecialAreaID();
        }else{
            return 0;
        }
    }
    public byte GetBattleCount( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetBattleCount();
        }else{
            return 0;
        }
    }
    /// <summary>
    /// _battle, and _index in the next two methods, are not checked in this class; they go straight
    /// to the master-data record.
    /// </summary>
    public OniType GetBattleOniType( int _id, int _battle )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetBattleOniType(_battle);
        }else{
            return OniType.OT_START;
        }
    }
    public ushort GetBattleOniID( int _id, int _battle, int _index )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetBattleOniID(_battle,_index);
        }else{
            return 0;
        }
    }
    public byte GetBattleOniLevel( int _id, int _battle, int _index )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetBattleOniLevel(_battle,_index);
        }else{
            return 0;
        }
    }

    //-------------------------------------
    // UI参照用
    //-------------------------------------
    public ushort GetCampaignParam( CampaignType _type )
    {
        // Linear scan of the three slots in which the first slot whose type matches wins, so a
        // duplicate type in a later slot is never read. Unlike the slot-index overload, this needs
        // no job in the list. Returns 0 when no slot matches.
        for(int i=0; i<3; i++){
            if( m_campaign_type[i] == (byte)_type ){
                return( m_campaign_param[i] );
            }
        }
        return 0;
    }
    public uint GetCampaignTime( CampaignType _type )
    {
        // Same first-match scan; the result is an absolute time on the realtimeSinceStartup clock,
        // or 0 if no slot matches.
        for(int i=0; i<3; i++){
            if( m_campaign_type[i] == (byte)_type ){
                return( m_campaign_time[i] );
            }
        }
        return 0;
    }

    //-------------------------------------
    // 引れたIDのSpecialJobが保持しているかチェックする
    //-------------------------------------
    public bool IsExistSpecialJob( int _special_job_id )
    {
        // Jobs whose master lookup failed report id 0, so asking for 0 returns true whenever such
        // a job is held.
        for(int i=0; i<NUM; i++){
            if( m_arData[i].GetSpecialJobID() == _special_job_id ){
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
        // Bounds _id to the current list, which changes size on every SetData.
        if( _id<0 || NUM<=_id ){
            return false;
        }
        // The campaign slots are fixed at three.
        if( _index<0 || 3<=_index ){
            return false;
        }

        return true;
    }

}
