/*
 * Turns server packets about branch areas and jobs into objects that pair received IDs and
 * statuses with master data fetched through DataManager. VBranchAreaData.SetData rebuilds its list
 * with one VBranchArea per packet index. VBranchJobData.SetData rebuilds its VBranchJob list and
 * stores area-wide campaign slots, while its event and restart-battle overloads patch or replace
 * that list. Remaining times from the server are stored as deadlines by adding the whole seconds
 * of UnityEngine.Time.realtimeSinceStartup at receipt. The list classes range-check the entry
 * index and forward to the entry, and getters fall back to 0, an empty string or a *_START value
 * on a bad index or missing master data.
 */
using System.Collections.Generic;

//-------------------------
// 汎用エリアデータ
//-------------------------
public class VBranchArea
{
	/// <summary>
	/// Received area ID, and also the key used to fetch m_fix in the constructor.
	/// </summary>
	private ushort	m_branch_area_id;

	/// <summary>
	/// Raw status byte, which GetStatus exposes by casting it to StatusType.
	/// </summary>
	private byte	m_status;
	/// <summary>
	/// True when the packet's bonus byte is any nonzero value.
	/// </summary>
	private bool	m_bonus_status;

	/// <summary>
	/// The three campaign arrays are parallel slots: the type, parameter and deadline at the same
	/// index describe one campaign. Lookups by CampaignType scan them in slot order.
	/// </summary>
	private byte[]		m_campaign_type;
	private ushort[]	m_campaign_param;
	/// <summary>
	/// Holds a deadline in whole seconds since startup, not the remaining time. For example,
	/// realtimeSinceStartup 120.7 truncates to 120, and adding a received 3600 gives 3720.
	/// Subtracting the current realtimeSinceStartup gives what is left.
	/// </summary>
	private uint[]		m_campaign_time;

	/// <summary>
	/// Same deadline form as m_campaign_time, used for the listing period.
	/// </summary>
	private uint			m_playable_time;

	/// <summary>
	/// Master data for this area; when it is null, every getter of this class returns its default.
	/// </summary>
	private FBranchAreaData	m_fix;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public VBranchArea(S_RECV_SPECIAL_COMMAND_DATA _param, int _id)
	{
		// A null packet leaves every field at its default, including m_fix and the arrays, so the
		// object reports only default values.
		if(_param != null){
			// _id selects the same position in each per-area packet field, and it is not
			// range-checked here.
			m_branch_area_id	= _param.m_branch_area_id[_id];

			m_status			= _param.m_branch_area_status[_id];
			m_bonus_status		= (_param.m_branch_area_bonus_status[_id] > 0)? true : false;

			m_campaign_type		= new byte[3];
			m_campaign_type[0]	= _param.m_branch_campaign_type_1[_id];
			m_campaign_type[1]	= _param.m_branch_campaign_type_2[_id];
			m_campaign_type[2]	= _param.m_branch_campaign_type_3[_id];

			m_campaign_param	= new ushort[3];
			m_campaign_param[0]	= _param.m_branch_campaign_param_1[_id];
			m_campaign_param[1]	= _param.m_branch_campaign_param_2[_id];
			m_campaign_param[2]	= _param.m_branch_campaign_param_3[_id];

			m_campaign_time		= new uint[3];
			// The float clock is truncated before adding, so each deadline can be up to just under
			// one second earlier than the exact sum.
			m_campaign_time[0]	= (uint)UnityEngine.Time.realtimeSinceStartup + _param.m_branch_campaign_time_1[_id];
			m_campaign_time[1]	= (uint)UnityEngine.Time.realtimeSinceStartup + _param.m_branch_campaign_time_2[_id];
			m_campaign_time[2]	= (uint)UnityEngine.Time.realtimeSinceStartup + _param.m_branch_campaign_time_3[_id];

			m_playable_time		= (uint)UnityEngine.Time.realtimeSinceStartup + _param.m_branch_playable_time[_id];

			// Looked up last, once the ID is known; every getter's validity check depends on this
			// result.
			m_fix				= DataManager.GetBranchArea(m_branch_area_id);
		}
	}

	/*===================================================================*/
	/*  ゲッター関数.                                                    */
	/*===================================================================*/
	/// <summary>
	/// 汎用エリアIDを返すゲッター
	/// </summary>
	public ushort GetBranchAreaID()
	{
		// Returns 0 when master data is missing, even if the packet carried a nonzero ID;
		// IsExistBranchArea compares against this value.
		if(IsValidData() == true){
			return m_branch_area_id;
		}
		return 0;
	}

	/// <summary>
	/// ステータスを返すゲッター
	/// </summary>
	public StatusType GetStatus()
	{
		if(IsValidData() == true){
			return (StatusType)m_status;
		}
		return StatusType.STT_START;
	}

	/// <summary>
	/// ボーナスステータスを返すゲッター
	/// </summary>
	public bool GetBonusStatus()
	{
		if(IsValidData() == true){
			return m_bonus_status;
		}
		return false;
	}

	/// <summary>
	/// キャンペーンタイプを返すゲッター
	/// </summary>
	public CampaignType GetCampaignType(int _index)
	{
		// _index must be 0 to 2, one per campaign slot; outside that range the CT_START fallback
		// is returned.
		if(IsValidData(_index) == true){
			return (CampaignType)m_campaign_type[_index];
		}
		return CampaignType.CT_START;
	}

	/// <summary>
	/// キャンペーンパラメータを返すゲッター
	/// </summary>
	public ushort GetCampaignParam(int _index)
	{
		if(IsValidData(_index) == true){
			return m_campaign_param[_index];
		}
		return 0;
	}

	/// <summary>
	/// キャンペーンの残り時間を返すゲッター
	/// </summary>
	public uint GetCampaignTime(int _index)
	{
		// Returns the stored deadline, not a countdown; see m_campaign_time.
		if(IsValidData(_index) == true){
			return m_campaign_time[_index];
		}
		return 0;
	}

	/// <summary>
	/// 掲示期間の残り時間を返すゲッター
	/// </summary>
	public uint GetPlayableTime()
	{
		if(IsValidData() == true){
			return m_playable_time;
		}
		return 0;
	}

	/// <summary>
	/// 汎用エリア名を返すゲッター
	/// </summary>
	public string GetName()
	{
		if(IsValidData() == true){
			return m_fix.Name;
		}
		return string.Empty;
	}

	/// <summary>
	/// 汎用エリア解説を返すゲッター
	/// </summary>
	public string GetExplanation()
	{
		if(IsValidData() == true){
			return m_fix.Explanation;
		}
		return string.Empty;
	}

	/// <summary>
	/// 汎用エリア背景画像IDを返すゲッター
	/// </summary>
	public ushort GetClientStillID()
	{
		if(IsValidData() == true){
			return m_fix.ClientStillID;
		}
		return 0;
	}

	/// <summary>
	/// 汎用エリア背景画像アドレスを返すゲッター
	/// </summary>
	public string GetClientName()
	{
		if(IsValidData() == true){
			return m_fix.ClientName;
		}
		return string.Empty;
	}

	/// <summary>
	/// 依頼可能ジョブ総数を返すゲッター
	/// </summary>
	public byte GetEntryBranchJobCount()
	{
		if(IsValidData() == true){
			return m_fix.EntryBranchJobCount;
		}
		return 0;
	}

	/// <summary>
	/// 依頼可能ジョブIDを返すゲッター
	/// </summary>
	public ushort GetEntryBranchJobID(int _index)
	{
		if(IsValidData() == true){
			// Only the presence of master data is checked. IsValidData runs with its default index
			// 0, so _index reaches the master data unvalidated.
			return m_fix.EntryBranchJobID(_index);
		}
		return 0;
	}

	/// <summary>
	/// キャンペーンパラメータを返すゲッター
	/// </summary>
	public ushort GetCampaignParam(CampaignType _type)
	{
		// Scans the slots in order and returns the parameter of the first slot whose type matches.
		// For example, slot types {2, 0, 2} queried with type 2 return slot 0's parameter. If no
		// slot matches, the result is 0.
		if(IsValidData() == true){
			for(int i = 0; i < 3; ++ i){
				if(m_campaign_type[i] == (byte)_type){
					return m_campaign_param[i];
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// キャンペーンの残り時間を返すゲッター
	/// </summary>
	public uint GetCampaignTime(CampaignType _type)
	{
		// Uses the same first-match scan as the CampaignType overload of GetCampaignParam,
		// returning that slot's deadline or 0.
		if(IsValidData() == true){
			for(int i = 0; i < 3; ++ i){
				if(m_campaign_type[i] == (byte)_type){
					return m_campaign_time[i];
				}
			}
		}
		return 0;
	}

	/*===================================================================*/
	/*  その他の関数.                                                    */
	/*===================================================================*/
	private bool IsValidData(int _index = 0)
	{
		// Shared guard: master data must be present, and _index must address one of the three
		// campaign slots. Calls without an index use 0, which always passes the range test.
		if(m_fix == null){ return false; }
		if(_index < 0 || 3 <= _index){ return false; }
		return true;
	}
}

//-------------------------
// 汎用エリアリストデータ
//-------------------------
public class VBranchAreaData : VarBase
{
	/// <summary>
	/// Entries are kept in packet order, and an entry's position is the _id used by every indexed
	/// getter.
	/// </summary>
	private List<VBranchArea>	m_arData;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public VBranchAreaData()
	{
		m_arData	= new List<VBranchArea>();
	}

	/*===================================================================*/
	/*  プロパティ.                                                      */
	/*===================================================================*/
	public int NUM
	{
		get{
			// Number of areas from the last SetData, or 0 before the first call.
			return m_arData.Count;
		}
	}

	/*===================================================================*/
	/*  ゲッター関数.                                                    */
	/*===================================================================*/
	/// <summary>
	/// 汎用エリア情報を返すゲッター
	/// </summary>
	public VBranchArea GetData(int _id)
	{
		// An out-of-range _id yields null, so callers need to check the result before using the
		// entry.
		if(IsValidData(_id) == true){
			return m_arData[_id];
		}
		return null;
	}

	/// <summary>
	/// 汎用エリアIDを返すゲッター
	/// </summary>
	public ushort GetBranchAreaID(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetBranchAreaID();
		}
		return 0;
	}

	/// <summary>
	/// ステータスを返すゲッター
	/// </summary>
	public StatusType GetStatus(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetStatus();
		}
		return StatusType.STT_START;
	}

	/// <summary>
	/// ボーナスステータスを返すゲッター
	/// </summary>
	public bool GetBonusStatus(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetBonusStatus();
		}
		return false;
	}

	/// <summary>
	/// キャンペーンタイプを返すゲッター
	/// </summary>
	public CampaignType GetCampaignType(int _id, int _index)
	{
		// Both the list position and the campaign slot are checked here, before the entry checks
		// its own master data.
		if(IsValidData(_id, _index) == true){
			return m_arData[_id].GetCampaignType(_index);
		}
		return CampaignType.CT_START;
	}

	/// <summary>
	/// キャンペーンパラメータを返すゲッター
	/// </summary>
	public ushort GetCampaignParam(int _id, int _index)
	{
		if(IsValidData(_id, _index) == true){
			return m_arData[_id].GetCampaignParam(_index);
		}
		return 0;
	}

	/// <summary>
	/// キャンペーンの残り時間を返すゲッター
	/// </summary>
	public uint GetCampaignTime(int _id, int _index)
	{
		if(IsValidData(_id, _index) == true){
			return m_arData[_id].GetCampaignTime(_index);
		}
		return 0;
	}

	/// <summary>
	/// 掲示期間の残り時間を返すゲッター
	/// </summary>
	public uint GetPlayableTime(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetPlayableTime();
		}
		return 0;
	}

	/*===================================================================*/
	/*  セッター関数.                                                    */
	/*===================================================================*/
	public void SetData(S_RECV_SPECIAL_COMMAND_DATA _param)
	{
		// A null packet keeps the previous list. Otherwise the list is cleared and rebuilt with
		// m_branch_area_num entries, so any VBranchArea references held elsewhere are no longer
		// part of it.
		if(_param != null){
			m_arData.Clear();
			for(int i = 0; i < _param.m_branch_area_num; ++ i){
				m_arData.Add(new VBranchArea(_param, i));
			}
		}
	}

	/*===================================================================*/
	/*  その他の関数.                                                    */
	/*===================================================================*/
	/// <summary>
	/// 汎用エリア名を返すゲッター
	/// </summary>
	public string GetName(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetName();
		}
		return string.Empty;
	}

	/// <summary>
	/// 汎用エリア解説を返すゲッター
	/// </summary>
	public string GetExplanation(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetExplanation();
		}
		return string.Empty;
	}

	/// <summary>
	/// 汎用エリア背景画像IDを返すゲッター
	/// </summary>
	public ushort GetClientStillID(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetClientStillID();
		}
		return 0;
	}

	/// <summary>
	/// 汎用エリア背景画像アドレスを返すゲッター
	/// </summary>
	public string GetClientName(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetClientName();
		}
		return string.Empty;
	}

	/// <summary>
	/// 依頼可能ジョブ総数を返すゲッター
	/// </summary>
	public byte GetEntryBranchJobCount(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetEntryBranchJobCount();
		}
		return 0;
	}

	/// <summary>
	/// 依頼可能ジョブIDを返すゲッター
	/// </summary>
	public ushort GetEntryBranchJobID(int _id, int _index)
	{
		// _index is not validated at this level or in VBranchArea; it reaches the master data as
		// given.
		if(IsValidData(_id) == true){
			return m_arData[_id].GetEntryBranchJobID(_index);
		}
		return 0;
	}

	/// <summary>
	/// キャンペーンパラメータを返すゲッター
	/// </summary>
	public ushort GetCampaignParam(int _id, CampaignType _type)
	{
		// Forwards the type lookup after checking only the list position; slot matching happens in
		// the entry.
		if(IsValidData(_id) == true){
			return m_arData[_id].GetCampaignParam(_type);
		}
		return 0;
	}

	/// <summary>
	/// キャンペーンの残り時間を返すゲッター
	/// </summary>
	public uint GetCampaignTime(int _id, CampaignType _type)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetCampaignTime(_type);
		}
		return 0;
	}

	/// <summary>
	/// 指定汎用エリアIDが有効か返すゲッター
	/// </summary>
	public bool IsExistBranchArea(int _branch_area_id)
	{
		// Linear scan in list order. Because the comparison goes through GetBranchAreaID, an entry
		// without master data reads as 0, so a query for 0 matches such an entry.
		for(int i = 0; i < NUM; ++ i){
			if(m_arData[i].GetBranchAreaID() == _branch_area_id){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// データが有効か返すゲッター
	/// </summary>
	private bool IsValidData(int _id, int _index = 0)
	{
		// Unlike VBranchArea's guard, this one does not look at master data; that check is left to
		// the entry getters.
		if(_id < 0 || NUM <= _id){ return false; }
		if(_index < 0 || 3 <= _index){ return false; }
		return true;
	}
}

//-------------------------
// 汎用ジョブデータ
//-------------------------
public class VBranchJob
{
	/// <summary>
	/// Received job ID, and the key used to fetch m_fix.
	/// </summary>
	private ushort	m_branch_job_id;

	private byte	m_status;
	/// <summary>
	/// Event status, the only field changed after construction, through SetEventStatus.
	/// </summary>
	private byte	m_event_status;

	/// <summary>
	/// Bit mask of bonus flags; GetBonusStatus(n) reads bit n for n from 0 to 2.
	/// </summary>
	private byte	m_bonus_status;

	private uint	m_counter;

	/// <summary>
	/// Master job data; when it is null, the getters return defaults and SetEventStatus does
	/// nothing.
	/// </summary>
	private FBranchJobData	m_fix;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public VBranchJob(S_RECV_BRANCH_AREA_DATA _param, int _id)
	{
		// Builds the entry at position _id of the area packet's per-job fields; a null packet
		// leaves m_fix null.
		if(_param != null){
			m_branch_job_id		= _param.m_branch_job_id[_id];

			m_status			= _param.m_branch_job_status[_id];
			m_event_status		= _param.m_branch_job_event_status[_id];

			m_bonus_status		= _param.m_branch_job_bonus_status[_id];

			m_counter			= _param.m_branch_job_counter[_id];

			m_fix				= DataManager.GetBranchJob(m_branch_job_id);
		}
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public VBranchJob(S_RECV_RESTART_BATTLE_DATA _param)
	{
		// Alternative source: a restart-battle packet carries a single job, so no index is needed.
		if(_param != null){
			m_branch_job_id		= _param.m_job_id;

			m_status			= _param.m_status;
			m_event_status		= _param.m_event_status;

			m_bonus_status		= _param.m_bonus_status;
			
			m_counter			= _param.m_counter;

			m_fix				= DataManager.GetBranchJob(m_branch_job_id);
		}
	}

	/*===================================================================*/
	/*  ゲッター関数.                                                    */
	/*===================================================================*/
	/// <summary>
	/// 汎用ジョブIDを返すゲッター
	/// </summary>
	public ushort GetBranchJobID()
	{
		if(IsValidData() == true){
			return m_branch_job_id;
		}
		return 0;
	}

	/// <summary>
	/// ステータスを返すゲッター
	/// </summary>
	public StatusType GetStatus()
	{
		if(IsValidData() == true){
			return (StatusType)m_status;
		}
		return StatusType.STT_START;
	}

	/// <summary>
	/// 汎用ジョブイベントステータスを返すゲッター
	/// </summary>
	public byte GetEventStatus()
	{
		if(IsValidData() == true){
			return m_event_status;
		}
		return 0;
	}

	/// <summary>
	/// 汎用ジョブイベントステータスを設定するセッター
	/// </summary>
	public void SetEventStatus(byte _value)
	{
		// Writes are dropped when master data is missing, mirroring the read guard.
		if(IsValidData() == true){
			m_event_status	= _value;
		}
	}

	/// <summary>
	/// ボーナスステータスを返すゲッター
	/// </summary>
	public bool GetBonusStatus(int _index)
	{
		if(IsValidData(_index) == true){
			// Tests one bit. For example, a mask of 5 (binary 101) gives true for index 0, false
			// for 1 and true for 2. Indexes outside 0 to 2 are rejected by IsValidData before any
			// shift happens.
			byte			bit		= (byte)(1 << _index);
			return ((m_bonus_status & bit) == bit)? true : false;
		}
		return false;
	}

	/// <summary>
	/// カウンターを返すゲッター
	/// </summary>
	public uint GetCounter()
	{
		if(IsValidData() == true){
			return m_counter;
		}
		return 0;
	}

	/// <summary>
	/// 汎用ジョブ名を返すゲッター
	/// </summary>
	public string GetName()
	{
		if(IsValidData() == true){
			return m_fix.Name;
		}
		return string.Empty;
	}

	/// <summary>
	/// 汎用ジョブ消費体力を返すゲッター
	/// </summary>
	public byte GetPlaypointCost()
	{
		if(IsValidData() == true){
			return m_fix.PlaypointCost;
		}
		return 0;
	}

	/// <summary>
	/// 汎用ジョブ報酬白猫の尻尾を返すゲッター
	/// </summary>
	public uint GetGetHaku()
	{
		if(IsValidData() == true){
			return m_fix.GetHaku;
		}
		return 0;
	}

	/// <summary>
	/// 汎用ジョブ報酬真眼経験値を返すゲッター
	/// </summary>
	public uint GetGetExperience()
	{
		if(IsValidData() == true){
			return m_fix.GetExperience;
		}
		return 0;
	}

	/// <summary>
	/// 汎用ジョブ難易度タイプを返すゲッター
	/// </summary>
	public DifficultyType GetDifficultyType()
	{
		if(IsValidData() == true){
			return m_fix.DifficultyType;
		}
		return DifficultyType.DT_START;
	}

	/// <summary>
	/// 汎用ジョブ制限ジャンルを返すゲッター
	/// </summary>
	public LimitCategory GetLimitCategory()
	{
		if(IsValidData() == true){
			return m_fix.LimitCategory;
		}
		return LimitCategory.LC_START;
	}

	/// <summary>
	/// 汎用ジョブ属性を返すゲッター
	/// </summary>
	public JobAttribute GetJobAttribute()
	{
		if(IsValidData() == true){
			return m_fix.JobAttribute;
		}
		return JobAttribute.JA_START;
	}

	/// <summary>
	/// 所属エリアIDを返すゲッター
	/// </summary>
	public ushort GetBelongBranchAreaID()
	{
		if(IsValidData() == true){
			return m_fix.BelongBranchAreaID;
		}
		return 0;
	}

	/// <summary>
	/// バトル情報数を返すゲッター
	/// </summary>
	public byte GetBranchDisposeCount()
	{
		if(IsValidData() == true){
			return m_fix.BranchDisposeCount;
		}
		return 0;
	}

	/// <summary>
	/// バトル情報IDを返すゲッター
	/// </summary>
	public ushort GetBranchDisposeID(int _no)
	{
		// _no is checked against 0 to 4 through the second guard parameter. The first parameter is
		// fixed at 0, so the slot check always passes.
		if(IsValidData(0, _no) == true){
			return m_fix.BranchDisposeID(_no);
		}
		return 0;
	}

	/// <summary>
	/// バトル数を返すゲッター
	/// </summary>
	public byte GetBattleCount(int _no)
	{
		if(IsValidData(0, _no) == true){
			// Resolves the battle info ID for this position, then fetches its dispose data from
			// DataManager; a null result falls through to 0.
			int					id		= GetBranchDisposeID(_no);
			FBranchDisposeData	data	= DataManager.GetBranchDispose(id);

			if(data != null){
				return data.BattleCount;
			}
		}
		return 0;
	}

	/// <summary>
	/// バトルの鬼種を返すゲッター
	/// </summary>
	public OniType GetBattleOniType(int _no, int _battle)
	{
		if(IsValidData(0, _no) == true){
			int					id		= GetBranchDisposeID(_no);
			FBranchDisposeData	data	= DataManager.GetBranchDispose(id);

			if(data != null){
				// _battle is passed to the dispose data unchecked.
				return data.BattleOniType(_battle);
			}
		}
		return OniType.OT_START;
	}

	/// <summary>
	/// バトルの鬼IDを返すゲッター
	/// </summary>
	public ushort GetBattleOniID(int _no, int _battle, int _index)
	{
		if(IsValidData(0, _no) == true){
			int					id		= GetBranchDisposeID(_no);
			FBranchDisposeData	data	= DataManager.GetBranchDispose(id);

			if(data != null){
				// _battle and _index reach the dispose data as given; only _no is range-checked.
				return data.BattleOniID(_battle, _index);
			}
		}
		return 0;
	}

	/// <summary>
	/// バトルの鬼レベルを返すゲッター
	/// </summary>
	public byte GetBattleOniLevel(int _no, int _battle, int _index)
	{
		if(IsValidData(0, _no) == true){
			int					id		= GetBranchDisposeID(_no);
			FBranchDisposeData	data	= DataManager.GetBranchDispose(id);

			if(data != null){
				return data.BattleOniLevel(_battle, _index);
			}
		}
		return 0;
	}

	/*===================================================================*/
	/*  その他の関数.                                                    */
	/*===================================================================*/
	/// <summary>
	/// データが有効か返すゲッター
	/// </summary>
	private bool IsValidData(int _index = 0, int _no = 0)
	{
		// Checks master data first. _index covers the three bonus bits, and _no covers the five
		// battle info positions.
		if(m_fix == null){ return false; }
		if(_index < 0 || 3 <= _index){ return false; }
		if(_no < 0 || 5 <= _no){ return false; }
		return true;
	}
}

//-------------------------
// 汎用ジョブリストデータ
//-------------------------
public class VBranchJobData : VarBase
{
	/// <summary>
	/// Holds the area's jobs from the last area packet, or a single job after a restart-battle
	/// packet.
	/// </summary>
	private List<VBranchJob>	m_arData;

	/// <summary>
	/// Area-wide campaign slots, parallel by index as in VBranchArea, and filled only by the
	/// area-packet SetData.
	/// </summary>
	private byte[]				m_campaign_type;
	private ushort[]			m_campaign_param;
	private uint[]				m_campaign_time;

	/// <summary>
	/// Deadline in seconds since startup; it stays 0 until the area-packet SetData runs.
	/// </summary>
	private uint				m_playable_time;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public VBranchJobData()
	{
		m_arData			= new List<VBranchJob>();

		m_campaign_type		= new byte[3];
		m_campaign_param	= new ushort[3];
		m_campaign_time		= new uint[3];

		for(int i = 0; i < 3; ++ i){
			m_campaign_type[i]	= 0;
			m_campaign_param[i]	= 0;
			m_campaign_time[i]	= 0;
		}
	}

	/*===================================================================*/
	/*  プロパティ.                                                      */
	/*===================================================================*/
	public int NUM
	{
		get{
			return m_arData.Count;
		}
	}

	/*===================================================================*/
	/*  ゲッター関数.                                                    */
	/*===================================================================*/
	/// <summary>
	/// 汎用ジョブ情報を返すゲッター
	/// </summary>
	public VBranchJob GetData(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id];
		}
		return null;
	}

	/// <summary>
	/// 汎用ジョブIDを返すゲッター
	/// </summary>
	public ushort GetBranchJobID(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetBranchJobID();
		}
		return 0;
	}

	/// <summary>
	/// ステータスを返すゲッター
	/// </summary>
	public StatusType GetStatus(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetStatus();
		}
		return StatusType.STT_START;
	}

	/// <summary>
	/// 汎用ジョブイベントステータスを返すゲッター
	/// </summary>
	public byte GetEventStatus(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetEventStatus();
		}
		return 0;
	}

	/// <summary>
	/// ボーナスステータスを返すゲッター
	/// </summary>
	public bool GetBonusStatus(int _id, int _index)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetBonusStatus(_index);
		}
		return false;
	}

	/// <summary>
	/// カウンターを返すゲッター
	/// </summary>
	public uint GetCounter(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetCounter();
		}
		return 0;
	}

	/// <summary>
	/// キャンペーンタイプを返すゲッター
	/// </summary>
	public CampaignType GetCampaignType(int _index)
	{
		// The guard is called with _id 0, so these slot getters also require at least one job in
		// the list. With an empty list they return defaults even after the slots were filled.
		if(IsValidData(0, _index) == true){
			return (CampaignType)m_campaign_type[_index];
		}
		return CampaignType.CT_START;
	}

	/// <summary>
	/// キャンペーンパラメータを返すゲッター
	/// </summary>
	public ushort GetCampaignParam(int _index)
	{
		if(IsValidData(0, _index) == true){
			return m_campaign_param[_index];
		}
		return 0;
	}

	/// <summary>
	/// キャンペーンの残り時間を返すゲッター
	/// </summary>
	public uint GetCampaignTime(int _index)
	{
		if(IsValidData(0, _index) == true){
			return m_campaign_time[_index];
		}
		return 0;
	}

	/// <summary>
	/// 掲示期間の残り時間を返すゲッター
	/// </summary>
	public uint GetPlayableTime()
	{
		// Has no guard: it returns 0 before the first area packet, and the stored deadline
		// afterwards.
		return m_playable_time;
	}

	/*===================================================================*/
	/*  セッター関数.                                                    */
	/*===================================================================*/
	public void SetData(S_RECV_BRANCH_AREA_DATA _param)
	{
		// A null packet changes nothing. Otherwise the job list is rebuilt from m_branch_job_num
		// entries, and all three campaign slots and the listing deadline are overwritten.
		if(_param != null){
			m_arData.Clear();
			for(int i = 0; i < _param.m_branch_job_num; ++ i){
				m_arData.Add(new VBranchJob(_param, i));
			}

			for(int i = 0; i < 3; ++ i){
				m_campaign_type[i]	= _param.m_branch_campaign_type[i];
				m_campaign_param[i]	= _param.m_branch_campaign_param[i];
				// Remaining seconds become deadlines on the startup clock, as in VBranchArea.
				m_campaign_time[i]	= (uint)UnityEngine.Time.realtimeSinceStartup + _param.m_branch_campaign_time[i];
			}

			m_playable_time			= (uint)UnityEngine.Time.realtimeSinceStartup + _param.m_branch_playable_time;
		}
	}

	public void SetData(S_RECV_EVENT_DATA _param)
	{
		// Only packets whose job type is 5 are applied here; all others are ignored.
		if(_param != null && _param.m_job_type == 5){	// 汎用ジョブ
			// Updates every entry whose ID matches, without clearing the list; if none matches,
			// nothing changes.
			for(int i = 0; i < NUM; ++ i){
				if(m_arData[i].GetBranchJobID() == _param.m_job_id){
					m_arData[i].SetEventStatus(_param.m_event_status);
				}
			}
		}
	}

	public void SetData(S_RECV_RESTART_BATTLE_DATA _param)
	{
		// Also limited to packets whose job type is 5.
		if(_param != null && _param.m_job_type == 5){	// 汎用ジョブ
			// Replaces the whole list with the one job from the packet; the campaign slots and
			// listing deadline keep their previous values.
			m_arData.Clear();
			m_arData.Add(new VBranchJob(_param));
		}
	}

	/*===================================================================*/
	/*  その他の関数.                                                    */
	/*===================================================================*/
	/// <summary>
	/// 汎用ジョブ名を返すゲッター
	/// </summary>
	public string GetName(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetName();
		}
		return string.Empty;
	}

	/// <summary>
	/// 汎用ジョブ消費体力を返すゲッター
	/// </summary>
	public byte GetPlaypointCost(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetPlaypointCost();
		}
		return 0;
	}

	/// <summary>
	/// 汎用ジョブ報酬白猫の尻尾を返すゲッター
	/// </summary>
	public uint GetGetHaku(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetGetHaku();
		}
		return 0;
	}

	/// <summary>
	/// 汎用ジョブ報酬真眼経験値を返すゲッター
	/// </summary>
	public uint GetGetExperience(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetGetExperience();
		}
		return 0;
	}

	/// <summary>
	/// 汎用ジョブ難易度タイプを返すゲッター
	/// </summary>
	public DifficultyType GetDifficultyType(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetDifficultyType();
		}
		return DifficultyType.DT_START;
	}

	/// <summary>
	/// 汎用ジョブ制限ジャンルを返すゲッター
	/// </summary>
	public LimitCategory GetLimitCategory(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetLimitCategory();
		}
		return LimitCategory.LC_START;
	}

	/// <summary>
	/// 汎用ジョブ属性を返すゲッター
	/// </summary>
	public JobAttribute GetJobAttribute(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetJobAttribute();
		}
		return JobAttribute.JA_START;
	}

	/// <summary>
	/// 所属エリアIDを返すゲッター
	/// </summary>
	public ushort GetBelongBranchAreaID(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetBelongBranchAreaID();
		}
		return 0;
	}

	/// <summary>
	/// バトル情報数を返すゲッター
	/// </summary>
	public byte GetBranchDisposeCount(int _id)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetBranchDisposeCount();
		}
		return 0;
	}

	/// <summary>
	/// バトル情報IDを返すゲッター
	/// </summary>
	public ushort GetBranchDisposeID(int _id, int _no)
	{
		// _no is range-checked inside VBranchJob, not here.
		if(IsValidData(_id) == true){
			return m_arData[_id].GetBranchDisposeID(_no);
		}
		return 0;
	}

	/// <summary>
	/// バトル数を返すゲッター
	/// </summary>
	public byte GetBattleCount(int _id, int _no)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetBattleCount(_no);
		}
		return 0;
	}

	/// <summary>
	/// バトルの鬼種を返すゲッター
	/// </summary>
	public OniType GetBattleOniType(int _id, int _no, int _battle)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetBattleOniType(_no, _battle);
		}
		return OniType.OT_START;
	}

	/// <summary>
	/// バトルの鬼IDを返すゲッター
	/// </summary>
	public ushort GetBattleOniID(int _id, int _no, int _battle, int _index)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetBattleOniID(_no, _battle, _index);
		}
		return 0;
	}

	/// <summary>
	/// バトルの鬼レベルを返すゲッター
	/// </summary>
	public byte GetBattleOniLevel(int _id, int _no, int _battle, int _index)
	{
		if(IsValidData(_id) == true){
			return m_arData[_id].GetBattleOniLevel(_no, _battle, _index);
		}
		return 0;
	}

	/// <summary>
	/// キャンペーンパラメータを返すゲッター
	/// </summary>
	public ushort GetCampaignParam(CampaignType _type)
	{
		// Has no list check, so the slots are searched even when the job list is empty. The first
		// matching slot wins, and no match gives 0.
		for(int i = 0; i < 3; ++ i){
			if(m_campaign_type[i] == (byte)_type){
				return m_campaign_param[i];
			}
		}
		return 0;
	}

	/// <summary>
	/// キャンペーンの残り時間を返すゲッター
	/// </summary>
	public uint GetCampaignTime(CampaignType _type)
	{
		for(int i = 0; i < 3; ++ i){
			if(m_campaign_type[i] == (byte)_type){
				return m_campaign_time[i];
			}
		}
		return 0;
	}

	/// <summary>
	/// 指定汎用ジョブID情報が有効かを返すゲッター
	/// </summary>
	public bool IsExistBranchJob(int _branch_job_id)
	{
		// Same scan as IsExistBranchArea, with the same match on 0 for entries that lack master
		// data.
		for(int i = 0; i < NUM; ++ i){
			if(m_arData[i].GetBranchJobID() == _branch_job_id){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// データが有効か返すゲッター
	/// </summary>
	private bool IsValidData(int _id, int _index = 0)
	{
		// _index defaults to 0, so single-argument calls check only the list position.
		if(_id < 0 || NUM <= _id){ return false; }
		if(_index < 0 || 3 <= _index){ return false; }
		return true;
	}
}
