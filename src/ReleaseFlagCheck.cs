/*
 * Decides whether the release effect for newly opened territories, areas and jobs should play, and
 * records which ones have had it. It also runs one-time checks for the special job and training
 * openings, which are kept as tutorial flags. Each IsChangeMachineIn… method rebuilds its own ID
 * list from the active entries in DataManager, sorts it ascending, and compares it with the per-ID
 * appear flags in VConfigData. The matching Set…ReleaseFlag method reads that same list, so it
 * must run after its check method. The shared isChangeMachine field holds only the last computed
 * result.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReleaseFlagCheck : MonoBehaviour
{
	/// <summary>
	/// Active territory IDs in ascending order, refilled on each IsChangeMachineInTerritory call
	/// and read by SetTerritoryReleaseFlag.
	/// </summary>
	private List<int> territoryList	;
	private List<int> areaList;
	private List<int> jobList		;
	/// <summary>
	/// Reset to false at the start of each check method and then returned, so it reflects only
	/// whichever check ran last.
	/// </summary>
	private bool isChangeMachine	;

	/****************************************************
						　地方関連
	****************************************************/
	// 地方の解放判断
	public bool IsChangeMachineInTerritory()
	{
		// The list is created lazily and reused across calls; the Clear below drops the IDs from
		// the previous pass.
		if (territoryList == null)
			territoryList = new List<int>();

		territoryList.Clear();

		// マップ開放されている地方IDをすべて取得する
		for (int i = 0; i < DataManager.GetVTerritory().NUM; ++ i)
		{
			int tID = DataManager.GetVTerritory().GetTerritoryID(i);
			if (DataManager.GetArrayTerritory().GetActiveF (tID))
			{
				territoryList.Add(tID);
			}
		}

		// IDの若いものが最初につくようにする
		territoryList.Sort();
		isChangeMachine = false;

		//現在の開放数とすでに開放フラグを立てている地方IDの数を比べる
		int activeRoteCnt = 0;

		//地方IDのリスト数分回す
		for (int i = 0; i < territoryList.Count; ++i)
		{
			// Counts active territories whose appear flag is still unset.
			if(VConfigData.IsDirectAppearTerritory(territoryList[i]) == false)
			{
				//未開放のルート地方があった
				activeRoteCnt++;
			}
		}

		// Two or more unflagged territories trigger the effect, but a single unflagged one among
		// several does not: active [1,2,3] with only 3 unflagged gives a count of 1 and returns
		// false.
		if(activeRoteCnt >= 2)
		{
			//「地方開放演出」のフラグが立ってない地方があれば
			isChangeMachine = true;
		}
		//ルート0から始まる時、特例対応
		else if(territoryList.Count == 1 && 
			(int)TutorialManager.TutorialProgress > 2 &&
			!VConfigData.IsDirectAppearTerritory(territoryList[0]))
		{
			// The lone-territory case needs tutorial progress above 2 and needs the only active
			// territory to be unflagged.
			isChangeMachine = true;
		}

		return isChangeMachine;
	}

	// 地方の開放フラグを立てる
	public void SetTerritoryReleaseFlag()
	{
		// The player's cleared job ID is compared with the first job of the first area of the
		// newest territory.
		int lastArea = DataManager.GetVPlayer().ClearedJobID;
		// Relies on territoryList filled by IsChangeMachineInTerritory; because the list is
		// sorted, the last entry is the highest active ID.
		int lastTerritory = territoryList[territoryList.Count - 1];
		int sampleArea = DataManager.GetArrayTerritory().GetEntryAreaID(lastTerritory, 0);
		int sampleJob = DataManager.GetArrayArea().GetEntryJobID(sampleArea, 0);
		int cnt = 0;

		// 遷移する地方の最初のエリアをクリアしているか
		bool isCurrentStep = lastArea >= sampleJob;

		// cnt trims the tail of the list: 0 flags every territory, and -1 leaves the newest one
		// out.
		if (isCurrentStep)
		{
			cnt = 0;
		}
		else
		{
			//クリア済みなら全表示
			//未クリアなら、クリアしていない＝開放していない地方は演出する
			for(int i = 0; i < DataManager.GetVTerritory().NUM; ++i)
			{
				if (DataManager.GetVTerritory().GetTerritoryID(i) == lastTerritory)
				{
					// A status of 0 for the newest territory keeps cnt at 0; any other status
					// holds back its appear flag.
					if((int)DataManager.GetVTerritory().GetStatus(i) == 0)
					{
						cnt = 0;	
					}
					else
					{
						cnt = -1;
					}
				}
			}	
		}

		// With territoryList [1,2,3] and cnt 0, territories 1, 2 and 3 get the appear flag; with
		// cnt -1, only 1 and 2 do.
		for (int i = 0; i < territoryList.Count + cnt; ++ i)
		{
			VConfigData.SetDirectAppearTerritory (territoryList[i], true);
		}
		// ルート0から始まる時、特例対応
		if (territoryList.Count == 1 && (int)TutorialManager.TutorialProgress > 2)
		{
			// With a single active territory and tutorial progress above 2, that territory is
			// flagged regardless of cnt, matching the lone-territory case in the check.
			VConfigData.SetDirectAppearTerritory (territoryList[0], true);
		}

		// 虹ボタンを表示するのは最後のエリアをクリアしたときのみなので
		for(int i = 0; i < territoryList.Count + cnt - 1; ++i)
		{
			// The clear and continue flags stop one entry earlier than the appear flags: for
			// [1,2,3], only 1 and 2 get them with cnt 0, and only 1 with cnt -1.
			VConfigData.SetDirectClearTerritory(territoryList[i], true);
		}

		// 虹ボタンを表示するのは最後のエリアをクリアしたときのみなので
		for(int i = 0; i < territoryList.Count + cnt - 1; ++i)
		{
			VConfigData.SetDirectContinueTerritory(territoryList[i], true);
		}
	}


	/****************************************************
						　エリア関連
	****************************************************/
	// エリアの解放判断
	public bool IsChangeMachineInArea ()
	{
		if (areaList == null)
			areaList = new List<int>();

		areaList.Clear();

		// 開放されているエリアIDをすべて取得する
		for (int i = 0; i < DataManager.GetVArea().NUM; ++i) 
		{
			int aID = DataManager.GetVArea().GetAreaID(i);
			if(DataManager.GetArrayArea().GetActiveF(aID))
			{
				areaList.Add(aID);
			}
		}

		// IDの若いものが最初につくようにする
		areaList.Sort();
		isChangeMachine = false;

		//現在の開放数とすでに開放フラグを立てているエリアIDの数を比べる
		int activeAreaCnt = 0;

		//エリアIDのリスト数分回す
		for (int i = 0; i < areaList.Count; ++i)
		{
			// Counts active areas whose appear flag is still unset.
			if(VConfigData.IsDirectAppearArea(areaList[i]) == false)
			{
				activeAreaCnt++;
			}
		}

		// Same two-or-more rule as for territories.
		if(activeAreaCnt >= 2)
		{
			//「エリア開放演出」のフラグが立ってないエリアがあれば
			isChangeMachine = true;
		}
		else if(areaList.Count == 1)
		{
			//ルート1から始まる時、特例対応
			if(areaList[0] != 1)
			{
				//ルート2～の特例対応
				if(!VConfigData.IsDirectAppearArea(areaList[0] - 1))
				{
					// A lone area other than 1 triggers the effect only while the area with the
					// preceding ID is still unflagged; for example, a lone area 5 checks area 4.
					isChangeMachine = true;
				}
			}
			else if(DataManager.GetVPlayer().ClearedJobID != 1 &&
			        !VConfigData.IsDirectAppearJob(1))
			{
				//ルート1の時は、ジョブID=1のクリア＝サブジョブ解放条件ならエリア1の解放演出は出さない
				isChangeMachine = true;
			}
		}
		
		return isChangeMachine;
	}

	// エリアの開放フラグを立てる
	public void SetAreaReleaseFlag(int territoryID)
	{
		bool isClear = false;
		for(int i = 0; i < DataManager.GetVArea().NUM; ++i)
		{
			// isClear is set when the highest area ID in areaList appears in VArea with
			// STT_CLEARED; it relies on areaList from IsChangeMachineInArea.
			if(areaList[areaList.Count - 1] == DataManager.GetVArea().GetAreaID(i) && 
				DataManager.GetVArea().GetStatus(i) == StatusType.STT_CLEARED)
			{
				isClear = true;
			}
		}

		// クリア済みならすべて演出してしまう
		if (isClear)
		{
			// A cleared last area flags every area as appeared and every area but the last as
			// cleared.
			for (int i = 0; i < areaList.Count; ++ i) 
			{
				VConfigData.SetDirectAppearArea (areaList [i], true);
			}

			for(int i = 0; i < areaList.Count - 1; ++i)
			{
				VConfigData.SetDirectClearArea(areaList[i], true);
			}
		}
		else
		{
			//ルート演出の条件を満たしているかどうか
			int requireJob = DataManager.GetArrayArea().GetEntryJobID(areaList[0], 0);
			int curJob = DataManager.GetVPlayer().ClearedJobID;
			// The effect counts as allowed once the cleared job ID reaches the first job of the
			// lowest area in the list.
			bool isReleseRoutePerformance = requireJob <= curJob;

			//ルート演出は出していい状況かのチェック
			for(int i = 0; i < areaList.Count; ++ i) 
			{
				// Every area but the last is flagged as appeared; the last one is flagged only
				// when isReleseRoutePerformance is true.
				if(i == areaList.Count - 1)
				{
					//このエリアがサブジョブまで開放する状況ならフラグを立てる
					if(isReleseRoutePerformance)
					{
						//ルート開放演出つけた
						VConfigData.SetDirectAppearArea (areaList [i], true);
					}
				}
				else
				{
					//ルート開放演出つけた
					VConfigData.SetDirectAppearArea (areaList [i], true);
				}
			}
			
			//全クリア演出は出していい状況かのチェック
			for(int i = 0; i < areaList.Count - 1; ++i)
			{
				// Clear flags cover all but the last area, and cover the second-to-last only when
				// isReleseRoutePerformance holds: for areas [1,2,3] with it false, areas 1 and 2
				// appear and only area 1 is cleared.
				if(i == areaList.Count - 2)
				{
					//このエリアがサブジョブまで開放する状況ならフラグを立てる
					if(isReleseRoutePerformance)
					{
						//ルート演出が出ていたら全開放演出とつけられない
						VConfigData.SetDirectClearArea(areaList[i], true);
					}
				}
				else
				{
					//ルート演出が出ていたら全開放演出とつけられない
					VConfigData.SetDirectClearArea(areaList[i], true);
				}
			}
		}
	}

	/****************************************************
						　ジョブ関連
	****************************************************/
	// ジョブの解放判断
	public bool IsChangeMachineInJob ()
	{
		if (jobList == null)
			jobList = new List<int>();

		jobList.Clear();

		// 開放されているジョブIDをすべて取得する
		for (int i = 0; i < DataManager.GetVJob().NUM; ++i) 
		{
			int jID = DataManager.GetVJob().GetJobID(i);
			if(DataManager.GetArrayJob().GetActiveF(jID))
			{
				jobList.Add(jID);
			}
		}

		// IDの若いものが最初につくようにする
		jobList.Sort();
		isChangeMachine = false;

		//現在の開放数とすでに開放フラグを立てているジョブIDの数を比べる
		int activeJobCnt = 0;
		for (int i = 0; i < jobList.Count; ++i) 
		{
			// Counts active jobs without the appear flag.
			if(!VConfigData.IsDirectAppearJob(jobList[i]))
			{
				activeJobCnt++;
			}
		}

		if(activeJobCnt >= 2)
		{
			//演出フラグが立っていないジョブIDが2つ以上あれば演出を出す
			isChangeMachine = true;
		}
        else if(jobList.Count == 1 && jobList[0] != 1 && !VConfigData.IsDirectAppearJob(jobList[0] - 1))
		{
			//ルート1以外から始まる時、特例対応
			isChangeMachine = true;
		}

		return isChangeMachine;
	}

	// ジョブの解放フラグを立てる
	public void SetJobReleaseFlag (int areaID)
	{
        bool isClear = false;
        for (int i = 0; i < DataManager.GetVJob().NUM; ++i)
        {
            // isClear is true when the highest active job ID has STT_CLEARED in VJob; it relies on
            // jobList from IsChangeMachineInJob.
            if (jobList[jobList.Count - 1] == DataManager.GetVJob().GetJobID(i) && DataManager.GetVJob().GetStatus(i) == StatusType.STT_CLEARED)
            {
                isClear = true;
            }
        }

        //サブジョブまでクリア済みなら最終ジョブに演出をつける
        int cnt = isClear ? 0 : -1;
        // cnt is 0 when the last job is cleared and -1 otherwise; with jobs [1,2,3] and cnt -1,
        // jobs 1 and 2 get the appear flag and only job 1 gets the clear flag.
        for (int i = 0; i < jobList.Count + cnt; ++i)
        {
            VConfigData.SetDirectAppearJob(jobList[i], true);
        }

        // 虹ボタンを表示するのは最後のエリアをクリアしたときのみなので
        for (int i = 0; i < jobList.Count + cnt - 1; ++i)
        {
            VConfigData.SetDirectClearJob(jobList[i], true);
        }
	}


	/****************************************************
						　特殊ジョブ解放チェック
	****************************************************/
	//以下チュートリアルから分離、共通化したもの

	//特殊ジョブが解放される時のメソッド
	public bool IsChangeMachineInSpecialJobOpen()
	{
		//3章クリア後の初回仕様
		int curJob = DataManager.GetVPlayer().ClearedJobID;
		// Job ID 3 is the fixed threshold compared with the player's cleared job ID.
		int reqJob = 3;
		// Returns false while the OPEN_SPECIAL_JOB tutorial flag written by SetSpecialJobOpenFlag
		// stays set.
		if(curJob >= reqJob && !VConfigData.GetTutorialFlag((int)TutorialFlagID.OPEN_SPECIAL_JOB))
		{
			return true;
		}
		
		return false;
	}

	//フラグ記録
	public void SetSpecialJobOpenFlag()
	{
		VConfigData.SetTutorialFlag((int)TutorialFlagID.OPEN_SPECIAL_JOB, true);
	}


	/****************************************************
						　タマゴ孵化解放チェック
	****************************************************/
	//以下チュートリアルから分離、共通化したもの

	// タマゴの解放判断
	public bool IsChangeMachineInTrainingOpen ()
	{
		//初回は無条件
		if(DataManager.GetVPlayer().TrainingPoint > 0 && !VConfigData.GetTutorialFlag((int)TutorialFlagID.OPEN_TRAINING))
		{
			// Any training points trigger the effect, before the progress rule below is checked.
			return true;
		}

		//以下は3章クリア後の初回仕様に適応させたところ
		int curJob = DataManager.GetVPlayer().ClearedJobID;
		// The progress threshold is the first job of the first area of territory 2.
		int reqArea = DataManager.GetArrayTerritory().GetEntryAreaID(2, 0);
		int reqJob = DataManager.GetArrayArea().GetEntryJobID (reqArea, 0);
		// Both branches depend on the same OPEN_TRAINING flag, so once SetTrainingOpenFlag sets
		// it, this check returns false while the flag stays set.
		if(curJob >= reqJob && !VConfigData.GetTutorialFlag((int)TutorialFlagID.OPEN_TRAINING))
		{
			return true;
		}

		return false;
	}

	//フラグをたてる
	public void SetTrainingOpenFlag()
	{
		VConfigData.SetTutorialFlag((int)TutorialFlagID.OPEN_TRAINING, true);
	}

	//以下チュートリアルから分離、共通化したもの
	//こちらは3.1章クリア時の初回演出に対する判定メソッド
	
	//3.1章クリア後の初回仕様の判定
	public bool IsChangeMachineInFirstTraining()
	{
		// Gated by its own FIRST_TRAINING flag, independent of OPEN_TRAINING.
		if(DataManager.GetVPlayer().TrainingPoint > 0 && !VConfigData.GetTutorialFlag((int)TutorialFlagID.FIRST_TRAINING))
		{
			return true;
		}
		
		return false;
	}
	
	//フラグをたてる	
	public void SetFirstTrainingFlag()
	{
		VConfigData.SetTutorialFlag((int)TutorialFlagID.FIRST_TRAINING, true);
	}
}
