/*
 * Holds the client-side view of training jobs. Only each job's id comes from the server; every
 * other value (costs, rewards, question rates and counts, battle setup, active flag) comes from
 * the master-data record fetched by that id. VTrainingJobData keeps the list in server order and
 * forwards each indexed getter to the matching VTrainingJob after a bounds check. Failed checks
 * give 0, false or OT_START rather than an exception.
 */
using System.Collections.Generic;

/*--------------------------------------------*/
public class VTrainingJob
{
    /// <summary>
    /// The server id is a byte; GetTrainingJobID widens it to ushort.
    /// </summary>
    private byte                   m_training_job_id;

    /// <summary>
    /// Null when construction returned early on null input or the lookup gave null; every getter,
    /// including the id getter, then returns its fallback.
    /// </summary>
    private FTrainingJobData       m_fix;

    //----------------------
    public VTrainingJob( S_RECV_EXEC_TRAINING_DATA _param, int _id )
    {
        // Null input leaves the id 0 and m_fix null.
        if( _param == null ) return;

        // _id indexes the server's id array without a range check; SetData keeps it below
        // m_training_job_num.
        m_training_job_id     = _param.m_training_job_id[_id];

        // The lookup uses the id just copied, so this order matters.
        m_fix                 = DataManager.GetTrainingJob(m_training_job_id);
    }

    //-------------------------------------
    // サーバーデータから取得
    //-------------------------------------
	public ushort GetTrainingJobID()
    {
        if( IsValidData() == true ){
            return m_training_job_id;
        }else{
            return 0;
        }
    }

    //-------------------------------------
    // マスターデータから取得
    //-------------------------------------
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
    public uint GetGetExperienceMitama()
    {
        if( IsValidData() == true ){
            return m_fix.GetExperienceMitama;
        }else{
            return 0;
        }
    }
    public byte GetQuestionBegginerRate()
    {
        if( IsValidData() == true ){
            return m_fix.QuestionBegginerRate;
        }else{
            return 0;
        }
    }
    public byte GetQuestionMediumRate()
    {
        if( IsValidData() == true ){
            return m_fix.QuestionMediumRate;
        }else{
            return 0;
        }
    }
    public byte GetQuestionHighRate()
    {
        if( IsValidData() == true ){
            return m_fix.QuestionHighRate;
        }else{
            return 0;
        }
    }
    public byte GetQuestionWeight()
    {
        if( IsValidData() == true ){
            return m_fix.QuestionWeight;
        }else{
            return 0;
        }
    }
    public byte GetQuestionCount()
    {
        if( IsValidData() == true ){
            return m_fix.QuestionCount;
        }else{
            return 0;
        }
    }
    public ushort GetBattleBgID()
    {
        if( IsValidData() == true ){
            return m_fix.BattleBgID;
        }else{
            return 0;
        }
    }
    public byte GetBelongTrainingRankID()
    {
        if( IsValidData() == true ){
            return m_fix.BelongTrainingRankID;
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
    /// <summary>
    /// _battle is passed to the master record unchecked.
    /// </summary>
    public OniType GetBattleEnemyType( int _battle )
    {
        if( IsValidData() == true ){
            return m_fix.BattleEnemyType(_battle);
        }else{
            return OniType.OT_START;
        }
    }
    /// <summary>
    /// Neither _battle nor _index is checked here.
    /// </summary>
    public ushort GetBattleEnemyID( int _battle, int _index )
    {
        if( IsValidData() == true ){
            return m_fix.BattleEnemyID(_battle,_index);
        }else{
            return 0;
        }
    }
    public byte GetBattleEnemyLevel( int _battle, int _index )
    {
        if( IsValidData() == true ){
            return m_fix.BattleEnemyLevel(_battle,_index);
        }else{
            return 0;
        }
    }
    /// <summary>
    /// Read from master data, not from the server, so it reflects the record's setting for this id.
    /// </summary>
    public bool GetActiveF()
    {
        if( IsValidData() == true ){
            return m_fix.ActiveF;
        }else{
            return false;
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
public class VTrainingJobData : VarBase
{
    /// <summary>
    /// Training jobs in server order; the position is the _id the getters take.
    /// </summary>
    private List<VTrainingJob>      m_arData;

    /*--------------------------------*/
    public VTrainingJobData()
    {
        m_arData = new List<VTrainingJob>();
    }

    //-------------------------------------   
    public int NUM
    {
        get{ return m_arData.Count; }
    }

    //-------------------------------------   
    public VTrainingJob GetData( int _id )
    {
        // Returns the stored object itself, or null for an out-of-range _id.
        if( IsValidData(_id) == true ){
            return m_arData[_id];
        }

        return null;
    }

    //-------------------------------------   
    public ushort GetTrainingJobID( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetTrainingJobID();
        }else{
            return 0;
        }
    }

    //-------------------------------------
    public void SetData( S_RECV_EXEC_TRAINING_DATA _param )
    {
        if( _param == null ) return;

        // Clears first so the list holds only the latest server jobs.
        m_arData.Clear();
        // m_training_job_num sets the count; the id array needs at least that many entries or
        // construction throws.
        for(int i=0; i<_param.m_training_job_num; i++){
            m_arData.Add( new VTrainingJob(_param,i) );
        }
    }

    //-------------------------------------
    // マスターデータから取得
    //-------------------------------------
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
    public uint GetGetExperienceMitama( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetGetExperienceMitama();
        }else{
            return 0;
        }
    }
    public byte GetQuestionBegginerRate( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetQuestionBegginerRate();
        }else{
            return 0;
        }
    }
    public byte GetQuestionMediumRate( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetQuestionMediumRate();
        }else{
            return 0;
        }
    }
    public byte GetQuestionHighRate( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetQuestionHighRate();
        }else{
            return 0;
        }
    }
    public byte GetQuestionWeight( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetQuestionWeight();
        }else{
            return 0;
        }
    }
    public byte GetQuestionCount( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetQuestionCount();
        }else{
            return 0;
        }
    }
    public ushort GetBattleBgID( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetBattleBgID();
        }else{
            return 0;
        }
    }
    public byte GetBelongTrainingRankID( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetBelongTrainingRankID();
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
    public OniType GetBattleEnemyType( int _id, int _battle )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetBattleEnemyType(_battle);
        }else{
            return OniType.OT_START;
        }
    }
    /// <summary>
    /// Only _id is bounded here; _battle and _index go on unchecked to the master record.
    /// </summary>
    public ushort GetBattleEnemyID( int _id, int _battle, int _index )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetBattleEnemyID(_battle,_index);
        }else{
            return 0;
        }
    }
    public byte GetBattleEnemyLevel( int _id, int _battle, int _index )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetBattleEnemyLevel(_battle,_index);
        }else{
            return 0;
        }
    }
    public bool GetActiveF( int _id )
    {
        if( IsValidData(_id) == true ){
            return m_arData[_id].GetActiveF();
        }else{
            return false;
        }
    }

    //-------------------------------------   
    // データが有効かどうかを返す
    //-------------------------------------   
    private bool IsValidData( int _id )
    {
        // Bounds _id to the current list size. Since SetData rebuilds the list, an index kept
        // across calls may no longer be valid.
        if( _id<0 || NUM<=_id ){
            return false;
        }

        return true;
    }
}
