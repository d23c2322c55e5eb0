/*
 * Turns present-box records into display strings: an icon sprite name, an item label and a reason
 * text. Each builder switches on a PresentType or ReasonType and fills a SysMsgManager template
 * with counts or with names looked up in DataManager. Types a builder does not handle give
 * string.Empty. The VPresents overloads only unpack a record and forward to these builders. The
 * remaining methods walk picture-book master data against the player's ClearedJobID to collect
 * unlocked entries and their folder names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// その他メニューユーティリティークラス
/// </summary>
public class OtherMenuUtil
{
	/// <summary>
	/// Types not listed here give string.Empty, and PT_START only logs. PT_MITAMA gets its name
	/// from MitamaUtil using nParam, and PT_ITEM and PT_HOUGYOKU share one sprite.
	/// </summary>
	public static string strGetGiftStlName(PresentType eType, int nParam = 0)
	{
		string stlName = string.Empty;
		switch (eType)
		{
		//----------------
		case PresentType.PT_HAKU:
			stlName = "com_stl_gift_00";
			break;
		
		case PresentType.PT_MITAMA:
			stlName = MitamaUtil.GetMitama_S_FileName(nParam);
			break;
		//----------------
		case PresentType.PT_ITEM:
			stlName = "com_stl_gift_01";
			break;

		case PresentType.PT_HOUGYOKU:
			stlName = "com_stl_gift_01";
			break;
		//----------------
		case PresentType.PT_POINT:
			stlName = "com_stl_gift_02";
			break;
		
		case PresentType.PT_TICKET:
			stlName = "com_stl_gift_04";
			break;
		
		case PresentType.PT_START:
			Debug.Log("Invalid Type!");
			break;
		}

		return stlName;
	}

	/// <summary>
	/// 文字列ユーティリティ：public static string strGetGiftStlName(PresentType eType, int nParam = 0)の引数にVPresentsを渡す処理
	/// </summary>
	/// <param name="vpData">贈り物情報</param>
	public static string strGetGiftStlName(VPresents vpData)
	{
		// Passes the present's parameter, not its count, as nParam.
		return strGetGiftStlName(vpData.GetPresentType(), (int)vpData.GetPresentParam());
	}

	/// <summary>
	/// 文字列ユーティリティ・その他のメニュー：贈り物アイテム名取得
	/// </summary>
	/// <param name="eType">贈り物タイプ</param>
	/// <param name="nParam">パラメータ</param>
	public static string strGetItemName(PresentType eType, int nParam = 0, int nParam2 = 0)
	{
		// nParam is the number shown in count-based templates, and nParam2 is the master ID used
		// for name lookups. PT_ITEM and PT_HOUGYOKU use the same message. For PT_TICKET, the
		// template gets the ticket name as {0} and the count as {1}.
		string strText = string.Empty;
		switch (eType)
		{
		case PresentType.PT_HAKU:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_HAKU), nParam);
			break;
			
		case PresentType.PT_MITAMA:
			FArrayMitamaData arrayMitamaData = DataManager.GetArrayMitama();
			string strMitamaName = arrayMitamaData.GetName(nParam2);
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_MITAMA), strMitamaName);
			break;
			
		case PresentType.PT_ITEM:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_HOUGYOKU), nParam);
			break;

		case PresentType.PT_HOUGYOKU:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_HOUGYOKU), nParam);
			break;
			
		case PresentType.PT_POINT:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_KIZUNA), nParam);
			break;
		
		case PresentType.PT_TICKET:
			FArrayTicketData arrayTicketData = DataManager.GetArrayTicket();
			string strTicketName = arrayTicketData.GetName(nParam2);
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TICKETGATYA_LABEL), strTicketName, nParam);
			break;
			
		case PresentType.PT_START:
			Debug.Log("Invalid Type!");
			break;
		}
		
		return strText;
	}

	/// <summary>
	/// 文字列ユーティリティ：public static string strGetItemName(PresentType eType, int nParam = 0, int nParam2 = 0)の引数にVPresentsを渡す処理
	/// </summary>
	/// <param name="vpData">贈り物情報</param>
	public static string strGetItemName(VPresents vpData)
	{
		// Count goes into nParam and the parameter into nParam2, whereas strGetGiftStlName
		// receives the parameter as nParam.
		return strGetItemName(vpData.GetPresentType(), (int)vpData.GetPresentCount(), (int)vpData.GetPresentParam());
	}

	/// <summary>
	/// 文字列ユーティリティ：贈り物理由名取得
	/// </summary>
	/// <param name="eType">贈り物理由タイプ</param>
	/// <param name="nParam">パラメータ</param>
	/// <param name="strParam">パラメータ文字列</param>
	public static string strGetReasonName(ReasonType eType, int nParam, string strParam)
	{
		// nParam is a master ID for the clear and bonus reasons, a sub-kind for the login bonus,
		// and a plain number for the collection and download templates. strParam is shown as-is
		// for RT_USE_STRING and is the {0} argument for trouble and anniversary.
		string strText = string.Empty;
		switch (eType)
		{
		case ReasonType.RT_START:
			Debug.Log("None Type Reason.");
			break;
			
		case ReasonType.RT_LOGIN_BONUS:
			// Only sub-kinds 0, 1 and 2 have text; any other value leaves the result empty.
			if (nParam == 0)
			{
				strText = SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE1);
			}
			else if (nParam == 1)
			{
				strText = SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE19);
			}
			else if (nParam == 2)
			{
				strText = SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE20);
			}
			break;
			
		case ReasonType.RT_COLLECTIONS_BONUS:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE2), nParam);
			break;
			
		case ReasonType.RT_JOB_CLEAR:
			// These DataManager lookups are dereferenced directly, so the ID must exist in the
			// master data. The branch cases below check for null and leave the text empty instead.
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE3), DataManager.GetJob(nParam).Name);
			break;
			
		case ReasonType.RT_S_JOB_CLEAR:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE4), DataManager.GetSpecialJob(nParam).Name);
			break;
			
		case ReasonType.RT_E_JOB_CLEAR:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE5), DataManager.GetEventJob(nParam).Name);
			break;
			
		case ReasonType.RT_AREA_CLEAR:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE6), DataManager.GetArea(nParam).Name);
			break;
			
		case ReasonType.RT_S_AREA_CLEAR:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE7), DataManager.GetSpecialArea(nParam).Name);
			break;
			
		case ReasonType.RT_E_AREA_CLEAR:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE8), DataManager.GetEventArea(nParam).Name);
			break;
			
		case ReasonType.RT_LOT:
			strText = SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE9);
			break;
			
		case ReasonType.RT_JOINT_STRUGGLE:
			strText = SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE10);
			break;
			
		case ReasonType.RT_TROUBLE:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE11), strParam);
			break;
			
		case ReasonType.RT_DOWNLOAD:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE12), nParam);
			break;
			
		case ReasonType.RT_ANNIVERSARY:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE13), strParam);
			break;
		
		case ReasonType.RT_USE_STRING:		// 使用情報に記載された文字
			strText = strParam;
			break;
			
		case ReasonType.RT_SERIAL:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE15));
			break;

		case ReasonType.RT_INVITE:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE16));
			break;

		case ReasonType.RT_TRAINING_RANKUP:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE17), DataManager.GetTrainingRank(nParam).Name);
			break;
			
		case ReasonType.RT_TRAINING_MASTER:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE18), DataManager.GetTrainingRank(nParam).Name);
			break;

		case ReasonType.RT_ADDITION:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE14));
			break;

		// Both currency reasons share one message.
		case ReasonType.RT_NOAHPASS_OFFER:	// ノア通貨の提供
		case ReasonType.RT_NOAHPASS_REWARD:	// ノア通貨の報酬	
			strText = SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE24);
			break;
		//----------------
		// 分岐関連
		//----------------
		case ReasonType.RT_B_JOB_CLEAR:	// 分岐妖魔クリア
			FBranchJobData branchJobData = DataManager.GetBranchJob(nParam);
			if (branchJobData != null)
			{
				strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE25), branchJobData.Name);
			}
			break;
		case ReasonType.RT_B_AREA_CLEAR:
			FBranchAreaData branchAreaData = DataManager.GetBranchArea(nParam);
			if (branchAreaData != null)
			{
				strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE26), branchAreaData.Name);
			}
			break;
		//----------------
		// 最初の魂報酬関連
		//----------------
		case ReasonType.RT_BONUS:	// 通常妖魔最初の魂報酬
			// The bonus groups differ only in the JobType passed to JobSelectUtil, so one template
			// can name a job or area from the normal, special, event or branch tables.
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE27), JobSelectUtil.GetJobName(nParam, JobType.JT_NORMAL));
			break;
		
		case ReasonType.RT_S_BONUS:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE27), JobSelectUtil.GetJobName(nParam, JobType.JT_SPECIAL));
			break;
		
		case ReasonType.RT_E_BONUS:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE27), JobSelectUtil.GetJobName(nParam, JobType.JT_EVENT));
			break;
		
		case ReasonType.RT_B_BONUS:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE27), JobSelectUtil.GetJobName(nParam, JobType.JT_BRANCH));
			break;
		//----------------
		case ReasonType.RT_BONUS_JOB:	// 通常妖魔初回クリア報酬
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE28), JobSelectUtil.GetJobName(nParam, JobType.JT_NORMAL));
			break;
		
		case ReasonType.RT_S_BONUS_JOB:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE28), JobSelectUtil.GetJobName(nParam, JobType.JT_SPECIAL));
			break;
		
		case ReasonType.RT_E_BONUS_JOB:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE28), JobSelectUtil.GetJobName(nParam, JobType.JT_EVENT));
			break;

		case ReasonType.RT_B_BONUS_JOB:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE28), JobSelectUtil.GetJobName(nParam, JobType.JT_BRANCH));
			break;
		//----------------
		case ReasonType.RT_BONUS_AREA:	// 通常妖魔マップ初回クリア報酬
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE29), JobSelectUtil.GetAreaName(nParam, JobType.JT_NORMAL));
			break;
		
		case ReasonType.RT_S_BONUS_AREA:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE29), JobSelectUtil.GetAreaName(nParam, JobType.JT_SPECIAL));
			break;
		
		case ReasonType.RT_E_BONUS_AREA:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE29), JobSelectUtil.GetAreaName(nParam, JobType.JT_EVENT));
			break;

		case ReasonType.RT_B_BONUS_AREA:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE29), JobSelectUtil.GetAreaName(nParam, JobType.JT_BRANCH));
			break;
		//----------------
		case ReasonType.RT_LOT_ADDITION:	// ガチャで既に所持していた場合の払い戻し
			strText = SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE30);
			break;
		//----------------
		// カムバック・新規応援関連
		//----------------
		case ReasonType.RT_NEWLY:	// 新規プレイヤー
			strText = SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE32);
			break;

		case ReasonType.RT_COMEBACK:	// カムバックプレイヤー
			strText = SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE31);
			break;
		//-------------------
		
		default:
			// The competition reasons (RT_REWARD_POINT, RT_REWARD_DAILY, RT_REWARD_TOTAL) are not
			// listed in this switch and end here; strGetCompeReasonName handles them.
			Debug.Log("ERROR:未対応贈り物理由タイプ入力");
			break;
		}
		
		return strText;
	}

	/// <summary>
	/// 文字列ユーティリティ：public static string strGetReasonName(ReasonType eType, int nParam, string strParam)の引数にVPresentsを渡す処理
	/// </summary>
	/// <param name="vpData">贈り物情報</param>
	public static string strGetReasonName(VPresents vpData)
	{
		return strGetReasonName(vpData.GetPresentReasonType(), (int)vpData.GetPresentReasonParam(), vpData.GetPresentReasonString());
	}
	
	/// <summary>
	/// 文字列ユーティリティ：大会の時の贈り物理由名取得
	/// </summary>
	/// <param name="vpData">贈り物情報</param>
	public static string strGetCompeReasonName(VPresents vpData)
	{
		string strText = string.Empty;
		// The competition name is looked up by the reason parameter before the switch, so it is
		// fetched even for reason types that fall to default.
		string strName = DataManager.GetArrayCompetition().GetName(vpData.GetPresentReasonParam());
		switch (vpData.GetPresentReasonType())
		{
		case ReasonType.RT_REWARD_POINT:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE23), strName);
			break;
			
		case ReasonType.RT_REWARD_DAILY:
			// RT_REWARD_DAILY の時はstrParamが「4桁の大会ID + 1文字 + MMDD」となっているので、
			// 文字から「月(MM)」と「日(DD)」の情報を取得し、DateTime型を作成して渡す
			string strParam = vpData.GetPresentReasonString();	// 贈り物理由文字列
			string strMonth = string.Empty;	// 月
			string strDay = string.Empty;	// 日
			
			// Reads the month from characters 5 and 6 and the day from characters 7 and 8, so the
			// string needs at least 9 characters. int.Parse throws if those characters are not
			// digits.
			strMonth += strParam[5];
			strMonth += strParam[6];

			strDay += strParam[7];
			strDay += strParam[8];
			
			// A month outside 1 to 12 or a day outside 1 to 31 is replaced with today's value. The
			// day check ignores the month, so the day must also exist in that month of the current
			// year or the DateTime constructor throws; for example, month 02 with day 30.
			if (int.Parse(strMonth) <= 0 || int.Parse(strMonth) > 12)
			{
				strMonth = DateTime.Now.Month.ToString();
			}
			if (int.Parse(strDay) <= 0 || int.Parse(strDay) > 31)
			{
				strDay = DateTime.Now.Day.ToString();
			}
			
			// The year always comes from the current date.
			DateTime dtDate = new DateTime(DateTime.Now.Year, int.Parse(strMonth), int.Parse(strDay));
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE21), strName, dtDate);
			break;
			
		case ReasonType.RT_REWARD_TOTAL:
			strText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TYPE22), strName);
			break;

		default:
			Debug.Log("ERROR:未対応贈り物タイプ入力");
			break;
		}
		
		return strText;
	}

	/// <summary>
	/// 文字列ユーティリティ：図鑑ツール リスト解放済み大鬼妖魔名・地区妖魔(フォルダ)格納処理
	/// </summary>
	/// <param name="aeMsg">格納対象</param>
	/// <param name="listFolder">格納対象</param>
	/// <param name="aeBaseMsg">E_SYS_MSG ベース</param>
	public static void CheckUnlockLargeOniDic(ref E_SYS_MSG [] aeMsg, ref List<string> listFolder, E_SYS_MSG [] aeBaseMsg)
	{
		// Keeps dictionary entries whose Progression is at most ClearedJobID and whose Folder is
		// non-empty. For each one, it adds the aeBaseMsg entry at the same position and the folder
		// to listFolder in step. aeMsg is replaced with a new array, while listFolder is appended
		// to, not cleared.
		List<E_SYS_MSG> listMsg = new List<E_SYS_MSG>();
		int clearedID = (int)DataManager.GetVPlayer().ClearedJobID;
		int nOniMax = DataManager.GetArrayDicOniBoss().NUM;
		// Master IDs start at 1, so index i maps to ID i+1 and to aeBaseMsg[i]. The bound NUM-1
		// covers IDs 1 to NUM-1; for example, NUM 5 checks IDs 1 to 4 against aeBaseMsg[0] to [3],
		// so aeBaseMsg needs at least NUM-1 entries.
		for (int i = 0; i < nOniMax - 1; ++i)
		{
			int nArrayID = i + 1;
			if (DataManager.GetDicOniBoss(nArrayID) != null && DataManager.GetDicOniBoss(nArrayID).Progression <= clearedID && DataManager.GetDicOniBoss(nArrayID).Folder != string.Empty)
			{
				listMsg.Add(aeBaseMsg[i]);
				listFolder.Add(DataManager.GetDicOniBoss(nArrayID).Folder);
			}
		}
		
		aeMsg = listMsg.ToArray();
	}
	
	/// <summary>
	/// 文字列ユーティリティ：図鑑ツール リスト解放済み小鬼妖魔名・地区妖魔(フォルダ)格納処理
	/// </summary>
	/// <param name="aeMsg">格納対象</param>
	/// <param name="listFolder">格納対象</param>
	/// <param name="aeBaseMsg">E_SYS_MSG ベース</param>
	public static void CheckUnlockSmallOniDic(ref E_SYS_MSG [] aeMsg, ref List<string> listFolder, E_SYS_MSG [] aeBaseMsg)
	{
		List<E_SYS_MSG> listMsg = new List<E_SYS_MSG>();
		int clearedID = (int)DataManager.GetVPlayer().ClearedJobID;
		// Same walk as the large version, but over the GetDicOni tables.
		int nOniMax = DataManager.GetArrayDicOni().NUM;
		for (int i = 0; i < nOniMax - 1; ++i)
		{
			int nArrayID = i + 1;
			if (DataManager.GetDicOni(nArrayID) != null && DataManager.GetDicOni(nArrayID).Progression <= clearedID && DataManager.GetDicOni(nArrayID).Folder != string.Empty)
			{
				listMsg.Add(aeBaseMsg[i]);
				listFolder.Add(DataManager.GetDicOni(nArrayID).Folder);
			}
		}
		
		aeMsg = listMsg.ToArray();
	}
	
	/// <summary>
	/// 文字列ユーティリティ：図鑑ツール 解放済み進行度あらすじ格納処理
	/// </summary>
	/// <param name="listFolder">格納対象</param>
	public static uint unGetUnlockedSynopsisIndex(ref List<string> listFolder)
	{
		uint unSum = 0;
		// Treats ClearedJobID as a budget. Walking territories from ID 1, each outline whose
		// Progression fits the remaining budget is unlocked and its Progression is subtracted, so
		// thresholds are cumulative. The first outline that does not fit, or has an empty folder,
		// is still added to listFolder, and then the loop stops.
		uint unClearedID = (uint)DataManager.GetVPlayer().ClearedJobID;
		int nTerritoryMax = DataManager.GetArrayTerritory().NUM;
		for (int i = 0; i < nTerritoryMax; ++i)
		{
			uint unCon = DataManager.GetDicOutline((uint)(i + 1)).Progression;
			if (unClearedID >= unCon && DataManager.GetDicOutline((uint)(i + 1)).Folder != string.Empty)
			{
				// Example: ClearedJobID 10 with Progressions 4, 5, 3 unlocks the first two (10 to
				// 6 to 1) and stops at the third. It returns 2 and adds three folders, so
				// listFolder holds one more entry than the count unless every territory unlocks.
				unClearedID -= unCon;
				listFolder.Add(DataManager.GetDicOutline((uint)(i + 1)).Folder);
				++unSum;
			}
			else
			{
				listFolder.Add(DataManager.GetDicOutline((uint)(i + 1)).Folder);
				break;
			}
		}
		
		return unSum;
	}
}
