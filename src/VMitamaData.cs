/*
 * Keeps the player's VMitama list, the campaign table, and the before/after result of the last
 * collabo or evolution. One SetData overload per received S_RECV_* message keeps them updated.
 * Player-data messages clear and rebuild the list, acquisition messages append to it, and the rest
 * find entries by UID to update or remove them. Getters take a list position, check it with
 * IsValidData, and either forward to that VMitama or return a fixed default. Campaign expiries are
 * kept on the realtimeSinceStartup clock, and GetCampaignRate reads them to scale the price, haku
 * and experience calculations at the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VMitamaData : VarBase
{
    /// <summary>
    /// Entries are kept in arrival order. The _id taken by the getters is a position in this list,
    /// not a UID, so any removal shifts the positions of later entries. FindID maps a UID back to a
    /// position.
    /// </summary>
    private List<VMitama> m_arData;

    /// <summary>
    /// Campaign count as sent by the server. Loops and IsValidCampaign are bounded by this value
    /// rather than by the list counts; SetData(S_RECV_MITAMA_COMMAND_DATA) appends exactly this
    /// many items to each list.
    /// </summary>
    private byte m_campaign_num;
    /// <summary>
    /// The four campaign lists are parallel: index i in each describes the same campaign, so they
    /// are always cleared and appended together.
    /// </summary>
    private List<byte> m_campaign_type;
    private List<byte> m_campaign_target;
    private List<ushort> m_campaign_param;
    /// <summary>
    /// Holds an absolute expiry in whole seconds on the realtimeSinceStartup clock, not the
    /// duration the server sent.
    /// </summary>
    private List<uint> m_campaign_time;

    /// <summary>
    /// Haku and stat snapshots from the last collabo or evolution. Each of those overloads
    /// overwrites only the fields it receives, so the other fields keep earlier values.
    /// </summary>
    private uint m_before_haku;
    private uint m_after_haku;
    private S_MITAMA_EX_DATA m_before;
    private S_MITAMA_EX_DATA m_after;

    /// <summary>
    /// Raw byte of the last collabo result, exposed as SuccessType; evolution does not change it.
    /// </summary>
    private byte m_success_type;

    public VMitamaData()
    {
        m_arData = new List<VMitama>();

        m_campaign_type = new List<byte>();
        m_campaign_target = new List<byte>();
        m_campaign_param = new List<ushort>();
        m_campaign_time = new List<uint>();

        m_before = new S_MITAMA_EX_DATA();
        m_after = new S_MITAMA_EX_DATA();
    }

    public int NUM				{ get { return m_arData.Count; } }

    public List<VMitama> GetDataList()
    {
        return m_arData;
    }

    /// <summary>
    /// Returns the live VMitama object at that position, or null when the position is outside
    /// 0..NUM-1.
    /// </summary>
    public VMitama GetData( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id];
        }
        return null;
    }
    
    public byte CampaignNum				{ get { return m_campaign_num; } }

    /// <summary>
    /// Reads a campaign by position. Out-of-range indices get CT_START, and the other
    /// position-based campaign getters fall back to CAT_START or 0 in the same way.
    /// </summary>
    public CampaignType GetCampaignType( int _index )
    {
        if(IsValidCampaign( _index ) == true)
        {
            return (CampaignType)m_campaign_type[_index];
        }
        return CampaignType.CT_START;
    }

    public CampaignTarget GetCampaignTarget( int _index )
    {
        if(IsValidCampaign( _index ) == true)
        {
           return (CampaignTarget)m_campaign_target[_index];
        }
        return CampaignTarget.CAT_START;
    }

    public ushort GetCampaignParam( int _index )
    {
        if(IsValidCampaign( _index ) == true)
        {
            return m_campaign_param[_index];
        }
        return 0;
    }

    public uint GetCampaignTime( int _index )
    {
        if(IsValidCampaign( _index ) == true)
        {
            return m_campaign_time[_index];
        }
        return 0;
    }

    public uint BeforeHaku				{ get { return m_before_haku; } }
    public uint AfterHaku				{ get { return m_after_haku; } }

    public ushort BeforeMitamaID			{ get { return m_before.m_mitama_id; } }
    public ushort AfterMitamaID			{ get { return m_after.m_mitama_id; } }

    public byte BeforeLevel				{ get { return m_before.m_level; } }
    public byte AfterLevel				{ get { return m_after.m_level; } }

    public uint BeforeExperience			{ get { return m_before.m_experience; } }
    public uint AfterExperience			{ get { return m_after.m_experience; } }

    public byte BeforeAwakeCount			{ get { return m_before.m_awake_count; } }
    public byte AfterAwakeCount			{ get { return m_after.m_awake_count; } }

    public uint BeforeStamina				{ get { return m_before.m_stamina; } }
    public uint AfterStamina				{ get { return m_after.m_stamina; } }

    public uint BeforeAttack				{ get { return m_before.m_attack; } }
    public uint AfterAttack				{ get { return m_after.m_attack; } }

    public byte BeforeStaminaPlus			{ get { return m_before.m_stamina_plus; } }
    public byte AfterStaminaPlus			{ get { return m_after.m_stamina_plus; } }

    public byte BeforeAttackPlus			{ get { return m_before.m_attack_plus; } }
    public byte AfterAttackPlus			{ get { return m_after.m_attack_plus; } }

    public byte BeforeCostMinus			{ get { return m_before.m_cost_minus; } }
    public byte AfterCostMinus			{ get { return m_after.m_cost_minus; } }

    public SuccessType SuccessType		{ get { return (SuccessType) m_success_type; } }

    /// <summary>
    /// Most per-position getters from here on share this shape: IsValidData, then delegate to the
    /// VMitama, else return 0, false, an empty string or the enum's *_START member; the exceptions
    /// are noted where they occur.
    /// </summary>
    public ushort GetUID( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetUID();
        }
        return 0;
    }

    public ushort GetMitamaID( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetMitamaID();
        }
        return 0;
    }

    public byte GetLevel( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetLevel();
        }
        return 0;
    }

    public uint GetExperienceBase( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetExperienceBase();
        }
        return 0;
    }

    public ushort GetCollaboCount( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetCollaboCount();
        }
        return 0;
    }

    public byte GetAwakeCount( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetAwakeCount();
        }
        return 0;
    }

    public uint GetStaminaBase( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetStaminaBase();
        }
        return 0;
    }

    public uint GetAttackBase( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetAttackBase();
        }
        return 0;
    }

    public byte GetStaminaPlus( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetStaminaPlus();
        }
        return 0;
    }

    public byte GetAttackPlus( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetAttackPlus();
        }
        return 0;
    }

    public byte GetCostMinus( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetCostMinus();
        }
        return 0;
    }

    public bool GetFavoriteF( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetFavoriteF();
        }
        return false;
    }

    public bool GetNewF( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetNewF();
        }
        return false;
    }

    /// <summary>
    /// Out of range, this returns the current local time instead of a stored value.
    /// </summary>
    public DateTime GetTime( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetTime();
        }
        return DateTime.Now;
    }

    /// <summary>
    /// Full reload: the list is cleared and rebuilt from m_mitama_num entries, so positions held
    /// from before no longer refer to the same entries.
    /// </summary>
    public void SetData( S_RECV_CREATE_PLAYER_DATA _param )
    {
        if(_param == null) { return; }

        m_arData.Clear();
        for(int i = 0; i < _param.m_mitama_num; ++i)
        {
            m_arData.Add( new VMitama( _param, i ) );
        }
    }

    /// <summary>
    /// Same clear-and-rebuild as the create-player overload.
    /// </summary>
    public void SetData( S_RECV_PLAYER_DATA _param )
    {
        if(_param == null) { return; }

        m_arData.Clear();
        for(int i = 0; i < _param.m_mitama_num; ++i)
        {
            m_arData.Add( new VMitama( _param, i ) );
        }
    }

    /// <summary>
    /// Clears the new flag on every entry whose UID appears in the first four m_mitama_uid slots.
    /// The array must hold at least four values, and a UID held by several entries clears all of
    /// them.
    /// </summary>
    public void SetData( S_RECV_DECK_UPDATE_DATA _param )
    {
        if(_param == null) { return; }

        for(int i = 0; i < 4; ++i)
        {
            ushort uid = _param.m_mitama_uid[i];
            for(int j = 0; j < NUM; ++j)
            {
                if(m_arData[j].GetUID() == uid)
                {
                    m_arData[j].SetNewF( false );
                }
            }
        }
    }

    /// <summary>
    /// Replaces the whole campaign table; old entries are dropped even if they had not expired.
    /// </summary>
    public void SetData( S_RECV_MITAMA_COMMAND_DATA _param )
    {
        if(_param == null) { return; }

        m_campaign_type.Clear();
        m_campaign_target.Clear();
        m_campaign_param.Clear();
        m_campaign_time.Clear();

        m_campaign_num = _param.m_campaign_num;

        for(int i = 0; i < _param.m_campaign_num; ++i)
        {
            m_campaign_type.Add( _param.m_campaign_type[i] );
            m_campaign_target.Add( _param.m_campaign_target[i] );
            m_campaign_param.Add( _param.m_campaign_param[i] );

            // Converts the relative duration into an expiry on the realtimeSinceStartup clock,
            // truncating the current time to whole seconds. Received at 120.7 s with a duration of
            // 600, this stores 720, so GetCampaignRate applies the campaign while now is below
            // 720.
            uint time = (uint)UnityEngine.Time.realtimeSinceStartup + _param.m_campaign_time[i];
            m_campaign_time.Add( time );
        }
    }

    /// <summary>
    /// Removes the sold entries by UID, checking m_mitama_num UIDs; entries after a removed one
    /// move down one position.
    /// </summary>
    public void SetData( S_RECV_SALE_MITAMA_DATA _param )
    {
        if(_param == null) { return; }

        for(int i = 0; i < _param.m_mitama_num; ++i)
        {
            ushort uid = _param.m_mitama_uid[i];
            for(int j = 0; j < NUM; ++j)
            {
                if(m_arData[j].GetUID() == uid)
                {
                    m_arData.Remove( m_arData[j] );
                }
            }
        }
    }
	
	/// <summary>
	/// Applies a collabo result in order: removes the material entries, updates the base entry
	/// through VMitama.SetData, then copies the before/after snapshot and success type read by the
	/// result getters.
	/// </summary>
	public void SetData( S_RECV_COLLABO_DATA _param )
    {
        if(_param == null) { return; }

        // 消滅したみたま設定
        for(int i = 0; i < 5; ++i)
        {
            // A zero UID marks an empty material slot. All five slots are read, so m_material_uid
            // must hold at least five values.
            if( _param.m_material_uid[i] == 0 ) { continue; }

            ushort uid = _param.m_material_uid[i];
            for(int j = 0; j < NUM; ++j)
            {
                if(m_arData[j].GetUID() == uid)
                {
                    m_arData.Remove( m_arData[j] );
                }
            }
        }

        // ベースみたま設定
        for(int i = 0; i < NUM; ++i)
        {
            // The base is looked up after the materials are removed, so the search runs over the
            // shortened list.
            if(m_arData[i].GetUID() == _param.m_base_uid)
            {
                m_arData[i].SetData( _param );
            }
        }

        // 共通結果設定
        m_before_haku = _param.m_before_haku;
        m_after_haku = _param.m_after_haku;

        m_before.m_level = _param.m_before_level;
        m_before.m_awake_count = _param.m_before_awake_count;
        m_before.m_experience = _param.m_before_experience;
        m_before.m_stamina = _param.m_before_stamina;
        m_before.m_attack = _param.m_before_attack;
        m_before.m_stamina_plus = _param.m_before_stamina_plus;
        m_before.m_attack_plus = _param.m_before_attack_plus;
        m_before.m_cost_minus = _param.m_before_cost_minus;

        m_after.m_level = _param.m_after_level;
        m_after.m_awake_count = _param.m_after_awake_count;
        m_after.m_experience = _param.m_after_experience;
        m_after.m_stamina = _param.m_after_stamina;
        m_after.m_attack = _param.m_after_attack;
        m_after.m_stamina_plus = _param.m_after_stamina_plus;
        m_after.m_attack_plus = _param.m_after_attack_plus;
        m_after.m_cost_minus = _param.m_after_cost_minus;

        m_success_type = _param.m_success_type;
    }

    /// <summary>
    /// Evolution uses the same remove-materials-then-update-base order as collabo.
    /// </summary>
    public void SetData( S_RECV_EVOLUTION_DATA _param )
    {
        if(_param == null) { return; }

        // 消滅したみたま設定
        for(int i = 0; i < 5; ++i)
        {
            if( _param.m_material_uid[i] == 0 ) { continue; }

            ushort uid = _param.m_material_uid[i];
            for(int j = 0; j < NUM; ++j)
            {
                if(m_arData[j].GetUID() == uid)
                {
                    m_arData.Remove( m_arData[j] );
                }
            }
        }

        // ベースみたま設定
        for(int i = 0; i < NUM; ++i)
        {
            if(m_arData[i].GetUID() == _param.m_base_uid)
            {
                m_arData[i].SetData( _param );
            }
        }

        // 共通結果設定
        m_before_haku = _param.m_before_haku;
        m_after_haku = _param.m_after_haku;

        // Only mitama ID, level, experience, stamina and attack are copied. Awake count, the plus
        // values, cost minus and success type keep whatever the last collabo stored.
        m_before.m_mitama_id = _param.m_before_mitama_id;
        m_before.m_level = _param.m_before_level;
        m_before.m_experience = _param.m_before_experience;
        m_before.m_stamina = _param.m_before_stamina;
        m_before.m_attack = _param.m_before_attack;

        m_after.m_mitama_id = _param.m_after_mitama_id;
        m_after.m_level = _param.m_after_level;
        m_after.m_experience = _param.m_after_experience;
        m_after.m_stamina = _param.m_after_stamina;
        m_after.m_attack = _param.m_after_attack;
    }

    public void SetData( S_RECV_MITAMA_READ_DATA _param )
    {
        if(_param == null) { return; }

        for(int i = 0; i < NUM; ++i)
        {
            // Marks the entry as read by clearing its new flag; an unknown UID changes nothing.
            if(m_arData[i].GetUID() == _param.m_mitama_uid)
            {
                m_arData[i].SetNewF( false );
            }
        }
    }
	
	public void SetData( S_RECV_MITAMA_FAVORITE_DATA _param )
    {
        if(_param == null) { return; }

        for(int i = 0; i < NUM; ++i)
        {
            if(m_arData[i].GetUID() == _param.m_mitama_uid)
            {
                // Any nonzero m_favorite_f sets the favorite flag; zero clears it.
                m_arData[i].SetFavoriteF( _param.m_favorite_f > 0 ? true : false );
            }
        }
    }

    /// <summary>
    /// Acquisition overloads like this one append without clearing, so existing positions stay
    /// valid and new entries follow them. A UID received again becomes a second entry.
    /// </summary>
    public void SetData( S_RECV_FREE_LOT_DATA _param )
    {
        if(_param == null) { return; }

        for(int i = 0; i < _param.m_mitama_num; ++i)
        {
            m_arData.Add( new VMitama( _param, i ) );
        }
    }

    public void SetData( S_RECV_CHARGE_LOT_DATA _param )
    {
        if(_param == null) { return; }

        for(int i = 0; i < _param.m_mitama_num; ++i)
        {
            m_arData.Add( new VMitama( _param, i ) );
        }
    }

    public void SetData( S_RECV_PRESENTS_RECEIVE_DATA _param )
    {
        if(_param == null) { return; }

        for(int i = 0; i < _param.m_mitama_num; ++i)
        {
            m_arData.Add( new VMitama( _param, i ) );
        }
    }

    public void SetData( S_RECV_PRESENTS_RECEIVE_ALL_DATA _param )
    {
        if(_param == null) { return; }

        for(int i = 0; i < _param.m_mitama_num; ++i)
        {
            m_arData.Add( new VMitama( _param, i ) );
        }
    }

    /// <summary>
    /// New entries are appended before the growth updates run, so a UID in m_after_mitama_uid can
    /// also match an entry added by this same message.
    /// </summary>
    public void SetData( S_RECV_END_BATTLE_DATA _param )
    {
        if(_param == null) { return; }

        for(int i = 0; i < _param.m_mitama_num; ++i)
        {
            m_arData.Add( new VMitama( _param, i ) );
        }

        // 変化した育成情報を更新
        for(int i = 0; i < 4; ++i)
        {
            for(int j = 0; j < NUM; ++j)
            {
                if(m_arData[j].GetUID() == _param.m_after_mitama_uid[i])
                {
                    m_arData[j].SetData( _param, i );
                }
            }
        }
    }

    /// <summary>
    /// Same append-then-update order as the end-battle overload.
    /// </summary>
    public void SetData( S_RECV_END_TRAINING_DATA _param )
    {
        if(_param == null) { return; }

        for(int i = 0; i < _param.m_mitama_num; ++i)
        {
            m_arData.Add( new VMitama( _param, i ) );
        }

        // 変化した育成情報を更新
        for(int i = 0; i < 4; ++i)
        {
            for(int j = 0; j < NUM; ++j)
            {
                if(m_arData[j].GetUID() == _param.m_after_mitama_uid[i])
                {
                    m_arData[j].SetData( _param, i );
                }
            }
        }
    }

    /// <summary>
    /// In-place update of the entry with m_mitama_uid; an unknown UID changes nothing.
    /// </summary>
    public void SetData( S_RECV_DB_MITAMA_LEVEL_DATA _param )
    {
        if(_param == null) { return; }

        for(int i = 0; i < NUM; ++i)
        {
            if(m_arData[i].GetUID() == _param.m_mitama_uid)
            {
                m_arData[i].SetData( _param );
            }
        }
    }
    
    /// <summary>
    /// Appends without clearing, like the other acquisition overloads.
    /// </summary>
    public void SetData( S_RECV_DB_MITAMA_PARTS_DATA _param )
    {
        if(_param == null) { return; }

        for(int i = 0; i < _param.m_mitama_num; ++i)
        {
            m_arData.Add( new VMitama( _param, i ) );
        }
    }

    public void SetData( S_RECV_DB_MITAMA_ALL_DATA _param )
    {
        if(_param == null) { return; }

        for(int i = 0; i < _param.m_mitama_num; ++i)
        {
            m_arData.Add( new VMitama( _param, i ) );
        }
    }

    public void SetData( S_RECV_DB_MITAMA_AWAKE_DATA _param )
    {
        if(_param == null) { return; }

        for(int i = 0; i < NUM; ++i)
        {
            if(m_arData[i].GetUID() == _param.m_mitama_uid)
            {
                m_arData[i].SetData( _param );
            }
        }
    }

    public void SetData( S_RECV_DB_MITAMA_GET_DATA _param )
    {
        if(_param == null) { return; }

        for(int i = 0; i < _param.m_mitama_num; ++i)
        {
            m_arData.Add( new VMitama( _param, i ) );
        }
    }

    public string GetName( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetName();
        }
        return string.Empty;
    }

    public string GetRubi( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetRubi();
        }
        return string.Empty;
    }

    public string GetTitle( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetTitle();
        }
        return string.Empty;
    }

    public ushort GetCharaID( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetCharaID();
        }
        return 0;
    }

    public ushort GetStillID( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetStillID();
        }
        return 0;
    }

    public Attribute GetAttribute( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetAttribute();
        }
        return Attribute.ATT_START;
    }

    public Rarity GetRarity( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetRarity();
        }
        return Rarity.RARITY_START;
    }

    public byte GetCost( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetCost();
        }
        return 0;
    }

    public byte GetLevelMax( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetLevelMax();
        }
        return 0;
    }

    public MitamaType GetMitamaType( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetMitamaType();
        }
        return MitamaType.MT_START;
    }

    public Division GetDivision( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetDivision();
        }
        return Division.DIV_START;
    }

    public BattleStyle GetBattleStyle( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetBattleStyle();
        }
        return BattleStyle.BS_START;
    }

    public GrowthType GetStaminaGrowthType( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetStaminaGrowthType();
        }
        return GrowthType.GT_START;
    }

    public uint GetStaminaMinLevel( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetStaminaMinLevel();
        }
        return 0;
    }

    public uint GetStaminaMaxLevel( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetStaminaMaxLevel();
        }
        return 0;
    }

    public uint GetStamina( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetStamina();
        }
        return 0;
    }

    public GrowthType GetAttackGrowthType( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetAttackGrowthType();
        }
        return GrowthType.GT_START;
    }

    public uint GetAttackMinLevel( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetAttackMinLevel();
        }
        return 0;
    }

    public uint GetAttackMaxLevel( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetAttackMaxLevel();
        }
        return 0;
    }

    public uint GetAttack( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetAttack();
        }
        return 0;
    }

    public ushort GetSpeed( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetSpeed();
        }
        return 0;
    }

    public ushort GetLeaderSkillID( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetLeaderSkillID();
        }
        return 0;
    }

    public ushort GetSkill( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetSkill();
        }
        return 0;
    }

    public byte GetEvolutionRank( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetEvolutionRank();
        }
        return 0;
    }

    public byte GetEvolutionMax( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetEvolutionMax();
        }
        return 0;
    }

    public BaseExperienceType GetBaseExperienceType( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetBaseExperienceType();
        }
        return BaseExperienceType.BET_START;
    }

    public BasePriceType GetBasePriceType( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetBasePriceType();
        }
        return BasePriceType.BPT_START;
    }

    public ushort GetEvolutionMaterialID( int _id, int _index )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetEvolutionMaterialID( _index );
        }
        return 0;
    }

    public ushort GetEvolutionMitamaID( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetEvolutionMitamaID();
        }
        return 0;
    }

    public EvolutionHakuType GetEvolutionHakuType( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetEvolutionHakuType();
        }
        return EvolutionHakuType.EHT_START;
    }

    public int GetPassiveSkillNum( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetPassiveSkillNum();
        }
        return 0;
    }

    /// <summary>
    /// Out of range, this returns 65535 instead of 0, unlike the other getters' defaults.
    /// </summary>
    public ushort GetAwakeCharaID( int _id, int _index )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetAwakeCharaID( _index );
        }
        return 65535;
    }

    public byte GetAwakeRate( int _id, int _index )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetAwakeRate( _index );
        }
        return 0;
    }

    public int CalcAwakeRate( int _id, ushort _chara_id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].CalcAwakeRate( _chara_id );
        }
        return 0;
    }

    public uint GetExperience( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetExperience();
        }
        return 0;
    }

    public uint GetNextExperience( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].GetNextExperience();
        }
        return 0;
    }

    public uint CalcParam( int _id, int _level, ParamKind _kind )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].CalcParam( _level, _kind );
        }
        return 0;
    }

    /// <summary>
    /// Out of range, the computed level is 1, not 0.
    /// </summary>
    public int CalcLevel( int _id, uint _exp )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].CalcLevel( _exp );
        }
        return 1;
    }

    public int CalcPrice( int _id )
    {
        if(IsValidData( _id ) == true)
        {
            return m_arData[_id].CalcPrice();
        }
        return 0;
    }

    /// <summary>
    /// Matches on target alone and ignores expiry, so a campaign that has run out still counts
    /// until the next SetData(S_RECV_MITAMA_COMMAND_DATA).
    /// </summary>
    public bool IsCampaignTarget( CampaignTarget _target )
    {
        for(int i = 0; i < m_campaign_num; ++i)
        {
            if(m_campaign_target[i] == (byte) _target)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the type of the first campaign with this target, expired or not, and CT_START when
    /// none matches.
    /// </summary>
    public CampaignType GetCampaignType( CampaignTarget _target )
    {
        for(int i = 0; i < m_campaign_num; ++i)
        {
            if(m_campaign_target[i] == (byte) _target)
            {
                return (CampaignType)m_campaign_type[i];
            }
        }
        return CampaignType.CT_START;
    }

    /// <summary>
    /// The first campaign matching both type and target wins, with no expiry check; returns 0 when
    /// none matches.
    /// </summary>
    public ushort GetCampaignParam( CampaignType _type, CampaignTarget _target )
    {
        for(int i = 0; i < m_campaign_num; ++i)
        {
            if(m_campaign_type[i] != (byte) _type) { continue; }
            if(m_campaign_target[i] == (byte) _target)
            {
                return m_campaign_param[i];
            }
        }
        return 0;
    }

    public uint GetCampaignTime( CampaignType _type, CampaignTarget _target )
    {
        for(int i = 0; i < m_campaign_num; ++i)
        {
            if(m_campaign_type[i] != (byte) _type) { continue; }
            if(m_campaign_target[i] == (byte) _target)
            {
                return m_campaign_time[i];
            }
        }
        return 0;
    }

    /// <summary>
    /// Starts at 100 and is replaced by the param of each matching campaign whose expiry is still
    /// ahead, so when several matches are active the last one in the list decides. Example: a
    /// CT_HAKU/CAT_SALE entry with param 120 and expiry 720 gives 120 at now 500 and 100 at now
    /// 720.
    /// </summary>
    public int GetCampaignRate( CampaignType _type, CampaignTarget _target )
    {
        int rate = 100;
        // Truncated to whole seconds to compare with the stored expiries, which were built the
        // same way.
        uint now = (uint)UnityEngine.Time.realtimeSinceStartup;

        for(int i = 0; i < m_campaign_num; ++i)
        {
            if(m_campaign_type[i] != (byte) _type) { continue; }
            if(m_campaign_target[i] != (byte) _target) { continue; }
            if(now < m_campaign_time[i])
            {
                rate = m_campaign_param[i];
            }
        }
        return rate;
    }

    /// <summary>
    /// Linear search by UID that returns the first matching position; returns 0 when no entry
    /// matches.
    /// </summary>
    public int FindID( int _uid )
    {
        for(int id = 0; id < NUM; ++id)
        {
            if(GetUID( id ) == _uid)
            {
                return id;
            }
        }
        return 0;
    }

    /// <summary>
    /// Sums the sale price of each nonzero material UID. Each price is scaled by the sale campaign
    /// rate through DataUtil.CalcCampaignValue before it is added, so the scaling is applied per
    /// item rather than to the total.
    /// </summary>
    public int CalcPrice( ushort[] _material )
    {
        // The rate is read once, so every material uses the same campaign state.
        int rate = GetCampaignRate( CampaignType.CT_HAKU, CampaignTarget.CAT_SALE );

        int sale = 0;
        for(int i = 0; i < _material.Length; ++i)
        {
            if( _material[i] == 0 ) { continue; }

            int id = FindID( _material[i] );

            int price = CalcPrice( id );
            price = DataUtil.CalcCampaignValue( price, rate );

            sale += price;
        }
        return sale;
    }

    public int CalcCollaboHaku( int _level, ushort[] _material )
    {
        AdjustParam pAdjParam = DataManager.Instance.adjust_param;

        // Level is offset by one so level 0 still yields one base_haku. At level 4 with a base of
        // 100, each material contributes 500 before the campaign rate.
        int level = (int) ( _level + 1 );
        int base_haku = pAdjParam.GetValue( E_PARAM.MITAMA_KYOUKA_KIHONHAKU );
        int value = level * base_haku;

        int rate = GetCampaignRate( CampaignType.CT_HAKU, CampaignTarget.CAT_COMPOSITION );

        // Each nonzero slot adds the same scaled value, so the total is that value times the count
        // of nonzero UIDs; the materials' own data is not read.
        int haku = 0;
        for(int i = 0; i < _material.Length; ++i)
        {
            if(_material[i] == 0) { continue; }
            haku += DataUtil.CalcCampaignValue( value, rate );
        }

        return haku;
    }

    /// <summary>
    /// For each nonzero material UID, adds a base experience chosen by its BaseExperienceType and
    /// rarity, times its level plus one. That value is raised by the attribute bonus when the
    /// material's attribute equals _attr, then scaled by the composition experience campaign rate.
    /// </summary>
    public uint CalcCollaboExperience( Attribute _attr, ushort[] _material )
    {
        AdjustParam pAdjParam = DataManager.Instance.adjust_param;

        int rate = GetCampaignRate( CampaignType.CT_EXPERIENCE, CampaignTarget.CAT_COMPOSITION );

        uint exp = 0;
        for(int i = 0; i < _material.Length; ++i)
        {
            if(_material[i] == 0) { continue; }

            // 消滅対象情報
            int id = FindID( _material[i] );
            BaseExperienceType type = GetBaseExperienceType( id );
            Rarity rare = GetRarity( id );
            Attribute attr = GetAttribute( id );

            // ベース経験値計算
            int base_exp = 0;
            // The adjust-parameter key is the rarity added to the *_N key, so each rarity's
            // parameter must sit in rarity order right after it. Types other than BET_START and
            // BET_SPECIAL leave base_exp at 0.
            switch(type)
            {
            case BaseExperienceType.BET_START: { base_exp = pAdjParam.GetValue( E_PARAM.MITAMA_KEIKENHI_NORMAL_N + (int) rare ); } break;
            case BaseExperienceType.BET_SPECIAL: { base_exp = pAdjParam.GetValue( E_PARAM.MITAMA_KEIKENHI_ARARE_N + (int) rare ); } break;
            }
            // Material level plus one, so a level 0 material still yields its base once.
            int level = GetLevel( id ) + 1;
            int value = base_exp * level;

            // 属性ボーナス
            if(_attr == attr)
            {
                // Applies a percent bonus with half-up rounding: a value of 123 with a bonus of
                // 150 gives 184.5 + 0.5 = 185 after truncation to int.
                value = (int)( (float)value * (float)pAdjParam.GetValue( E_PARAM.MITAMA_ZOKUSEI_BONUS ) / 100f + 0.5 );
            }

            // キャンペーン込み計算
            value = DataUtil.CalcCampaignValue( value, rate );

            exp += (uint) value;
        }

        return exp;
    }

    /// <summary>
    /// Valid positions are 0..NUM-1. NUM is read live, so a position checked before a removal may
    /// no longer be valid after it.
    /// </summary>
    private bool IsValidData( int _id )
    {
        if(_id < 0 || NUM <= _id) { return false; }
        return true;
    }

    private bool IsValidCampaign( int _index )
    {
        if(_index < 0 || m_campaign_num <= _index) { return false; }
        return true;
    }
}
