/*
 * Keeps the list of jobs for the current area together with three campaign slots, all fed from
 * received packets through the SetData overloads. Area data rebuilds the whole list and all three
 * campaign slots; event data only updates the event status of entries whose job id matches;
 * restart-battle data swaps the list for a single entry. Every getter takes a list index or a
 * campaign slot, checks it with IsValidData and falls back to a default value instead of throwing.
 * Campaign slots can also be searched by type, where the first matching slot wins.
 */
using UnityEngine;
using System.Collections.Generic;

///============================================================================
/// <summary>
/// 格闘データクラス
/// <summary>
///============================================================================
public class VJobData : VarBase
{
		// データ
		private List<VJob> m_arData;

		// キャンペーン情報
		private byte[] m_campaign_type;
		/// <summary>
		/// The three campaign arrays are parallel: slot i of type, param and time together describe
		/// one campaign. Their length of 3 is repeated as a literal in the constructor, SetData,
		/// both by-type lookups and IsValidData, so a size change has to touch all of them.
		/// </summary>
		private ushort[] m_campaign_param;
		private uint[] m_campaign_time;

		///========================================================================
		///	<summary>
		///	コンストラクタ
		///	</summary>
		///========================================================================
		public VJobData()
		{
				// データ初期化
				m_arData				= new List<VJob>();
				m_campaign_type	= new byte[3];
				m_campaign_param= new ushort[3];
				m_campaign_time	= new uint[3];

				for(int i = 0; i < 3; ++i){
						m_campaign_type[i]	= 0;
						m_campaign_param[i]	= 0;
						m_campaign_time[i]	= 0;
				}
		}

		//-----------------------------------
		// 読み取り専用プロパティ
		//-----------------------------------
		// データ数
		public int NUM{ get{ return m_arData.Count; } }

		// 情報取得
		public VJob GetData(int _id){ if(IsValidData(_id)) return m_arData[_id]; return null; }					// データ
		/// <summary>
		/// Like every per-job getter here, an _id outside 0..NUM-1 yields a default (0, false,
		/// null, empty string or the enum's *_START member) rather than an exception.
		/// </summary>
		public ushort GetJobID(int _id){ if(IsValidData(_id)) return m_arData[_id].GetJobID(); return 0; }	// 格闘ID
		public StatusType GetStatus(int _id){ if(IsValidData(_id)) return m_arData[_id].GetStatus(); return StatusType.STT_START; } // 状態

		// イベントステータス
		public byte GetEventStatus(int _id){ if(IsValidData(_id)) return m_arData[_id].GetEventStatus(); return 0; }

		// ボーナスステータス
		public bool GetBonusStatus(int _id, int _index){ if(IsValidData(_id)) return m_arData[_id].GetBonusStatus(_index); return false; }

		// カウント
		public uint GetCounter(int _id){ if(IsValidData(_id)) return m_arData[_id].GetCounter(); return 0; }

		// キャンペーン情報
		public CampaignType	GetCampaignType(int _index){ if(IsValidData(0, _index)) return (CampaignType)m_campaign_type[_index]; return CampaignType.CT_START; }	// 種類
		/// <summary>
		/// The slot getters pass 0 as the job id, so IsValidData also requires a non-empty job
		/// list; while NUM is 0 they return defaults even for a slot between 0 and 2.
		/// </summary>
		public ushort GetCampaignParam(int _index){ if(IsValidData(0, _index)) return m_campaign_param[_index]; return 0; }	// 値
		public uint GetCampaignTime(int _index){ if(IsValidData(0, _index)) return m_campaign_time[_index]; return 0; }	// 残り時間

		///========================================================================
		///	<summary>
		///	データ設定
		///	</summary>
		// 通常・デモ格闘エリア
		///========================================================================
		public void SetData(S_RECV_AREA_DATA _param)
		{
				// A null packet leaves the previous list and campaign slots as they were.
				if(_param != null){
						// 設定
						m_arData.Clear();
						// Each VJob reads its own entry from the shared packet by index; an
						// m_job_num of 0 leaves the list empty.
						for(int i = 0; i < _param.m_job_num; ++i){ m_arData.Add(new VJob(_param, i)); }

						// キャンペーン設定
						for(int i = 0; i < 3; ++i){
								// The packet arrays must hold at least three elements, otherwise
								// this loop throws.
								m_campaign_type[i]	= _param.m_campaign_type[i];		// 種類
								m_campaign_param[i]	= _param.m_campaign_param[i];		// 値
								// The received value is shifted onto the realtimeSinceStartup
								// clock, truncated to whole seconds: 600 received at 125.7 s
								// stores 725, and GetCampaignTime returns that sum, not 600.
								m_campaign_time[i]	= _param.m_campaign_time[i] + (uint)Time.realtimeSinceStartup;	// 時間
						}
				}
		}

		///========================================================================
		///	<summary>
		///	データ設定
		///	</summary>
		// イベント格闘情報
		///========================================================================
		public void SetData(S_RECV_EVENT_DATA _param)
		{
				if(_param != null){
						// 格闘IDからデータ更新
						if(_param.m_job_type == 1){
								// Only job type 1 is applied, and every entry with a matching id
								// is updated, not just the first; if nothing matches, nothing
								// changes.
								for(int i = 0; i < NUM; ++i){ if(m_arData[i].GetJobID() == _param.m_job_id){ m_arData[i].SetEventStatus(_param.m_event_status); } }
						}
				}
		}

		///========================================================================
		///	<summary>
		///	データ設定
		///	</summary>
		// 戦闘途中格闘情報
		///========================================================================
		public void SetData(S_RECV_RESTART_BATTLE_DATA _param)
		{
				if(_param != null){
						// 通常格闘の時のみ設定
						if(_param.m_job_type == 1){
								// 格闘情報設定
								m_arData.Clear();
								// Replaces the whole list with one entry built from the packet, so
								// index 0 addresses that job; the campaign slots are kept.
								m_arData.Add(new VJob(_param));
						}
				}
		}

		///========================================================
		/// <summary>
		/// 格闘情報
		/// </summary>
		///========================================================
		//-----------------------------------
		// 情報取得
		//-----------------------------------
		public string				GetName(int _id)						{ if(IsValidData(_id)) return m_arData[_id].GetName();						return string.Empty;    }	// 格闘名
		public byte					GetPlaypointCost(int _id)		{ if(IsValidData(_id)) return m_arData[_id].GetPlaypointCost();		return 0;               }	// 消費SP
		public uint					GetGetHaku(int _id)					{ if(IsValidData(_id)) return m_arData[_id].GetGetHaku();					return 0;               }	// 獲得白魂
		public uint					GetGetExperience(int _id)		{ if(IsValidData(_id)) return m_arData[_id].GetGetExperience();		return 0;               }	// 取得リーダー経験値
		public DifficultyType		GetDifficultyType(int _id)	{ if(IsValidData(_id)) return m_arData[_id].GetDifficultyType();	return DifficultyType.DT_START; }	// 難易度
		public LimitCategory		GetLimitCategory(int _id)		{ if(IsValidData(_id)) return m_arData[_id].GetLimitCategory();		return LimitCategory.LC_START;  }	// 制限区分
		public JobAttribute		GetJobAttribute(int _id)		{ if(IsValidData(_id)) return m_arData[_id].GetJobAttribute();		return JobAttribute.JA_START;   }	// 格闘属性
		public ushort				GetBelongAreaID(int _id)		{ if(IsValidData(_id)) return m_arData[_id].GetBelongAreaID();		return 0;               }	// 格闘属エリアID
		public byte					GetBattleCount(int _id)			{ if(IsValidData(_id)) return m_arData[_id].GetBattleCount();			return 0;               }	// 戦闘回数
		/// <summary>
		/// Only _id is checked here, so the _battle and _index arguments of GetOniType,
		/// GetBattleOniID and GetBattleOniLevel reach VJob unchecked.
		/// </summary>
		public OniType				GetOniType(int _id, int _battle){ if(IsValidData(_id)) return m_arData[_id].GetOniType(_battle); return OniType.OT_START; }	// 鬼の名前・説明文表示指定
		public ushort				GetBattleOniID(int _id, int _battle, int _index){ if(IsValidData(_id)) return m_arData[_id].GetBattleOniID(_battle, _index); return 0; }	// 鬼ID
		public byte					GetBattleOniLevel(int _id, int _battle, int _index){ if(IsValidData(_id)) return m_arData[_id].GetBattleOniLevel(_battle, _index); return 0; }	// 出現レベル

		// キャンペーン情報
		public ushort GetCampaignParam(CampaignType _type)
		{
				// Scans the slots in order and returns the first whose type matches, so a
				// duplicated type resolves to the lowest slot; 0 when none matches.
				for(int i = 0; i < 3; ++i){
						if(m_campaign_type[i] == (byte)_type){
								return m_campaign_param[i];
						}
				}
				return 0;
		}

		public uint GetCampaignTime(CampaignType _type)
		{
				// Same first-match scan, returning the stored sum of received time and start-up
				// seconds.
				for(int i = 0; i < 3; ++i){
						if(m_campaign_type[i] == (byte)_type){
								return m_campaign_time[i];
						}
				}
				return 0;
		}



		///========================================================================
		///	<summary>
		///	格闘存在確認処理
		///	</summary>
		/// <param name="_job_id">確認する格闘ID</param>
		///========================================================================
		public bool	IsExistJob(int _job_id)
		{
			for(int i = 0; i < NUM; ++i){
				if(m_arData[i].GetJobID() == _job_id){
					return true;
				}
			}
			return false;
		}

		//=============================================
		// 妥当な番号か
		//---------------------------------------------
		// _id	:番号
		//=============================================
		bool IsValidData(int _id, int _index = 0)
		{
				// _id must lie in 0..NUM-1 and _index in 0..2; e.g. with NUM 2, _id 2 fails.
				// _index defaults to 0, so calls that check only the job always pass the second
				// test.
				if(_id < 0 || NUM  <= _id){ return false; }
				if(_index < 0 || 3 <= _index){ return false; }

				return true;
		}




}
