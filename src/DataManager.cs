using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Text;
using System.IO;
using System.Security.Cryptography;

public class DataManager : MonoBehaviour {
	public const string DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

	private bool[] m_arbDataBuild;
	private List<FixArrayBase> m_arFixData;
	private List<VarBase> m_arVarData;
	public AdjustParam adjust_param;

	private bool isAbDLError = false;// AssetBundle(them_master)のダウンロードエラー時に更新処理を中断するフラグ
    private FixDataType[] minFixDataType = { FixDataType.FDT_LOGIN_BONUS, FixDataType.FDT_MITAMA, FixDataType.FDT_JOB, FixDataType.FDT_EVENT_JOB, FixDataType.FDT_SPECIAL_JOB,FixDataType.FDT_BRANCH_JOB,FixDataType.FDT_TITLE_BANNER,FixDataType.FDT_SKILL};

	private static DataManager _instance = null;

	public bool IsAdjustParamABDLError { get { return this.adjust_param.IsAssetBundleDLError; } }
	/// <summary>
	/// Whether downloading AssetBundle(them_master) failed.
	/// </summary>
	public bool IsAssetBundleDLError { get { return isAbDLError; } }

	public static DataManager Instance {
		get {
			if(_instance == null){
				_instance = FindObjectOfType(typeof(DataManager)) as DataManager;
				if(_instance == null){
					string strPath = "prefab/script/" + typeof(DataManager).ToString();
					UnityEngine.Object prefab = Resources.Load(strPath);
					GameObject obj = (prefab != null) ? Instantiate(prefab) as GameObject : null;
					if(obj != null){
						_instance = obj.GetComponent<DataManager>();
					}
					if(_instance == null){
						obj = new GameObject(typeof(DataManager).ToString());
						_instance = obj.AddComponent<DataManager>();
					}
					GameObject parent = GameObject.Find("Managers");
					if(parent == null){
						parent = new GameObject("Managers");
					}
					DontDestroyOnLoad(parent);
					_instance.transform.parent = parent.transform;
				}
				_instance.InitImpl();
			}
			return _instance;
		}
	}

	public void InitAssetBundleList(){
		//interrupt update process if AB download is error.
		this.isAbDLError = false;

		FixDataType type = FixDataType.FDT_ASSET_BUNDLE;
		BuildDataFromAssetBundle(type,null,true);
	}
	public void BuildMinFixData()
	{
		for (int i = 0; i < minFixDataType.Length; ++i)
		{
			if (m_arbDataBuild[(int)minFixDataType[i]])
			{
				continue;
			}
			BuildDataFromAssetBundle(minFixDataType[i]);
		}
	}
	public bool IsFinisihMinFixDataBuild()
	{
		bool bBuild = true;
		for (int i = 0; i < minFixDataType.Length; ++i)
		{
			if (!IsBuild(minFixDataType[i]))
			{
				bBuild = false;
			}
		}
		return bBuild;
	}
	public void BuildAdjustParam()
	{
		adjust_param.Init();
	}

	public bool IsBuildAdjustParam()
	{
		return adjust_param.IsBuild();
	}
	public void Term(){
		foreach(FixDataType type in Enum.GetValues(typeof(FixDataType))){
			m_arbDataBuild[ (int)type ] = false;
		}
	}
	public void BuildFixData(){
		foreach(FixDataType type in Enum.GetValues(typeof(FixDataType))){
			if(m_arbDataBuild[ (int)type ]){
				continue;
			}
			BuildDataFromAssetBundle(type);
		}
	}


	public void Init(){
		if(_instance == null){
			return;
		}
		else{
			UnityEngine.Debug.Log("memory: "+UnityEngine.Profiler.usedHeapSize+" Bytes");	//メモリの消費量（全部のメモリ確保を対象としているっぽい）
		}

		//interrupt update process if AB download is error.
		this.isAbDLError = false;

		if (!this.adjust_param.IsBuild()) {
			this.adjust_param.Init ();
		}

		foreach(FixDataType type in Enum.GetValues(typeof(FixDataType))){
			if(isAbDLError){
				break;
			}
			if(m_arbDataBuild[ (int)type ]){
				continue;
			}

			BuildDataFromAssetBundle(type);
		}

		UnityEngine.Debug.Log("memory: "+UnityEngine.Profiler.usedHeapSize+" Bytes");	//メモリの消費量（全部のメモリ確保を対象としているっぽい）
	}

	public bool IsBuild(FixDataType _type){
		return m_arbDataBuild[ (int)_type ];
	}
	public bool IsBuildAllFixData(){
		bool bBuild = true;
		foreach(FixDataType type in Enum.GetValues(typeof(FixDataType))){
			if(!DataManager.Instance.IsBuild(type)){
				bBuild = false;
				break;
			}
		}
		return bBuild && adjust_param.IsBuild();
	}
	public void InitConfigData(){
		VConfigData.Init();
	}

	public void ResetQuiz4Sel(SetDataOption _option = null)
	{
		if(_instance == null){
			return;
		}
		this.isAbDLError = false;

		foreach(FixDataType type in Enum.GetValues(typeof(FixDataType))){
			if(FixDataType.FDT_QUIZ_4SEL_SPORTS <= type && type <= FixDataType.FDT_QUIZ_4SEL_EVENT)
			{
				m_arbDataBuild[ (int)type ] = false;
				BuildDataFromAssetBundle(type, _option);
			}
		}
	}
	public void ResetQuizMulti(SetDataOption _option = null)
	{
		if(_instance == null){
			return;
		}
		this.isAbDLError = false;
		
		foreach(FixDataType type in Enum.GetValues(typeof(FixDataType))){
			if(FixDataType.FDT_QUIZ_MULTI_SPORTS <= type && type <= FixDataType.FDT_QUIZ_MULTI_EVENT)
			{
				m_arbDataBuild[ (int)type ] = false;
				BuildDataFromAssetBundle(type, _option);
			}
		}
	}
	public void ResetQuiz2Sel(SetDataOption _option = null)
	{
		if(_instance == null){
			return;
		}
		this.isAbDLError = false;

		foreach(FixDataType type in Enum.GetValues(typeof(FixDataType))){
			if(FixDataType.FDT_QUIZ_2SEL_SPORTS <= type && type <= FixDataType.FDT_QUIZ_2SEL_EVENT)
			{
				m_arbDataBuild[ (int)type ] = false;
				BuildDataFromAssetBundle(type, _option);
			}
		}
	}

	//fix data
	public static FArrayTerritoryData GetArrayTerritory(){
		return Instance.GetArrayInternal(FixDataType.FDT_TERRITORY) as FArrayTerritoryData;
	}
	public static FArrayAreaData GetArrayArea(){
		return Instance.GetArrayInternal(FixDataType.FDT_AREA) as FArrayAreaData;
	}
	public static FArrayJobData GetArrayJob(){
		return Instance.GetArrayInternal(FixDataType.FDT_JOB) as FArrayJobData;
	}
	public static FArraySpecialAreaData GetArraySArea(){
		return Instance.GetArrayInternal(FixDataType.FDT_SPECIAL_AREA) as FArraySpecialAreaData;
	}
	public static FArraySpecialJobData GetArraySJob(){
		return Instance.GetArrayInternal(FixDataType.FDT_SPECIAL_JOB) as FArraySpecialJobData;
	}
	public static FArrayEventAreaData GetArrayEArea(){
		return Instance.GetArrayInternal(FixDataType.FDT_EVENT_AREA) as FArrayEventAreaData;
	}
	public static FArrayEventJobData GetArrayEJob(){
		return Instance.GetArrayInternal(FixDataType.FDT_EVENT_JOB) as FArrayEventJobData;
	}
	public static FArrayTrainingRankData GetArrayTrainingRank(){
		return Instance.GetArrayInternal(FixDataType.FDT_TRAINING_RANK) as FArrayTrainingRankData;
	}
	public static FArrayTrainingJobData GetArrayTrainingJob(){
		return Instance.GetArrayInternal(FixDataType.FDT_TRAINING_JOB) as FArrayTrainingJobData;
	}
	public static FArrayBattleBgData GetArrayBattleBg(){
		return Instance.GetArrayInternal(FixDataType.FDT_BATTLE_BG) as FArrayBattleBgData;
	}
	public static FArrayLevelUserParamData GetArrayLevelUserParam(){
		return Instance.GetArrayInternal(FixDataType.FDT_LEVEL_USER_PARAM) as FArrayLevelUserParamData;
	}
	public static FArrayLevelUserData GetArrayLevelUser(){
		return Instance.GetArrayInternal(FixDataType.FDT_LEVEL_USER) as FArrayLevelUserData;
	}
	public static FArrayMitamaData GetArrayMitama(){
		return Instance.GetArrayInternal(FixDataType.FDT_MITAMA) as FArrayMitamaData;
	}
	public static FArrayCharaData GetArrayChara(){
		return Instance.GetArrayInternal(FixDataType.FDT_CHARA) as FArrayCharaData;
	}
	public static FArrayLevelMitamaParamData GetArrayLevelMitamaParam(){
		return Instance.GetArrayInternal(FixDataType.FDT_LEVEL_MITAMA_PARAM) as FArrayLevelMitamaParamData;
	}
	public static FArrayLevelMitamaData GetArrayLevelMitama(){
		return Instance.GetArrayInternal(FixDataType.FDT_LEVEL_MITAMA) as FArrayLevelMitamaData;
	}
	public static FArrayLeaderSkillData GetArrayLeaderSkill(){
		return Instance.GetArrayInternal(FixDataType.FDT_LEADER_SKILL) as FArrayLeaderSkillData;
	}
	public static FArraySkillData GetArraySkill(){
		return Instance.GetArrayInternal(FixDataType.FDT_SKILL) as FArraySkillData;
	}
	public static FArrayAnswerSkillData GetArrayAnswerSkill(){
		return Instance.GetArrayInternal(FixDataType.FDT_ANSWER_SKILL) as FArrayAnswerSkillData;
	}
	public static FArrayOniSkillData GetArrayOniSkill(){
		return Instance.GetArrayInternal(FixDataType.FDT_ONI_SKILL) as FArrayOniSkillData;
	}
	public static FArrayOniData GetArrayOni(){
		return Instance.GetArrayInternal(FixDataType.FDT_ONI) as FArrayOniData;
	}
	public static FArrayOniBossData GetArrayOniBoss(){
		return Instance.GetArrayInternal(FixDataType.FDT_ONI_BOSS) as FArrayOniBossData;
	}
	public static FArrayOniBossPartsData GetArrayOniBossParts(){
		return Instance.GetArrayInternal(FixDataType.FDT_ONI_BOSS_PARTS) as FArrayOniBossPartsData;
	}
	public static FArrayQuiz4SelData GetArrayQuiz4SelSports(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_4SEL_SPORTS) as FArrayQuiz4SelData;
	}
	public static FArrayQuiz4SelData GetArrayQuiz4SelEntertainment(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_4SEL_ENTERTAINMENT) as FArrayQuiz4SelData;
	}
	public static FArrayQuiz4SelData GetArrayQuiz4SelLife(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_4SEL_LIFE) as FArrayQuiz4SelData;
	}
	public static FArrayQuiz4SelData GetArrayQuiz4SelHistory(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_4SEL_HISTORY) as FArrayQuiz4SelData;
	}
	public static FArrayQuiz4SelData GetArrayQuiz4SelSociety(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_4SEL_SOCIETY) as FArrayQuiz4SelData;
	}
	public static FArrayQuiz4SelData GetArrayQuiz4SelLiterary(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_4SEL_LITERARY) as FArrayQuiz4SelData;
	}
	public static FArrayQuiz4SelData GetArrayQuiz4SelScience(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_4SEL_SCIENCE) as FArrayQuiz4SelData;
	}
	public static FArrayQuiz4SelData GetArrayQuiz4SelEvent(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_4SEL_EVENT) as FArrayQuiz4SelData;
	}
	public static FArrayQuizMultiData GetArrayQuizMultiSports(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_MULTI_SPORTS) as FArrayQuizMultiData;
	}
	public static FArrayQuizMultiData GetArrayQuizMultiEntertainment(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_MULTI_ENTERTAINMENT) as FArrayQuizMultiData;
	}
	public static FArrayQuizMultiData GetArrayQuizMultiLife(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_MULTI_LIFE) as FArrayQuizMultiData;
	}
	public static FArrayQuizMultiData GetArrayQuizMultiHistory(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_MULTI_HISTORY) as FArrayQuizMultiData;
	}
	public static FArrayQuizMultiData GetArrayQuizMultiSociety(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_MULTI_SOCIETY) as FArrayQuizMultiData;
	}
	public static FArrayQuizMultiData GetArrayQuizMultiLiterary(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_MULTI_LITERARY) as FArrayQuizMultiData;
	}
	public static FArrayQuizMultiData GetArrayQuizMultiScience(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_MULTI_SCIENCE) as FArrayQuizMultiData;
	}
	public static FArrayQuizMultiData GetArrayQuizMultiEvent(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_MULTI_EVENT) as FArrayQuizMultiData;
	}
	public static FArrayQuiz2SelData GetArrayQuiz2SelSports(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_2SEL_SPORTS) as FArrayQuiz2SelData;
	}
	public static FArrayQuiz2SelData GetArrayQuiz2SelEntertainment(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_2SEL_ENTERTAINMENT) as FArrayQuiz2SelData;
	}
	public static FArrayQuiz2SelData GetArrayQuiz2SelLife(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_2SEL_LIFE) as FArrayQuiz2SelData;
	}
	public static FArrayQuiz2SelData GetArrayQuiz2SelHistory(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_2SEL_HISTORY) as FArrayQuiz2SelData;
	}
	public static FArrayQuiz2SelData GetArrayQuiz2SelSociety(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_2SEL_SOCIETY) as FArrayQuiz2SelData;
	}
	public static FArrayQuiz2SelData GetArrayQuiz2SelLiterary(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_2SEL_LITERARY) as FArrayQuiz2SelData;
	}
	public static FArrayQuiz2SelData GetArrayQuiz2SelScience(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_2SEL_SCIENCE) as FArrayQuiz2SelData;
	}
	public static FArrayQuiz2SelData GetArrayQuiz2SelEvent(){
		return Instance.GetArrayInternal(FixDataType.FDT_QUIZ_2SEL_EVENT) as FArrayQuiz2SelData;
	}
	public static FArrayLoginBonusData GetArrayLoginBonus(){
		return Instance.GetArrayInternal(FixDataType.FDT_LOGIN_BONUS) as FArrayLoginBonusData;
	}
	public static FArrayCollectionsBonusData GetArrayCollectionsBonus(){
		return Instance.GetArrayInternal(FixDataType.FDT_COLLECTIONS_BONUS) as FArrayCollectionsBonusData;
	}
	public static FArrayChargeData GetArrayCharge(){
		return Instance.GetArrayInternal(FixDataType.FDT_CHARGE) as FArrayChargeData;
	}
	public static FArrayNGWordsData GetArrayNGWords(){
		return Instance.GetArrayInternal(FixDataType.FDT_NG_WORDS) as FArrayNGWordsData;
	}
	public static FArrayCompetitionData GetArrayCompetition(){
		return Instance.GetArrayInternal(FixDataType.FDT_COMPETITION) as FArrayCompetitionData;
	}
	public static FArrayCompePointData GetArrayCompePoint(){
		return Instance.GetArrayInternal(FixDataType.FDT_COMPE_POINT) as FArrayCompePointData;
	}
	public static FArrayRewardPointData GetArrayRewardPoint(){
		return Instance.GetArrayInternal(FixDataType.FDT_REWARD_POINT) as FArrayRewardPointData;
	}
	public static FArrayRewardDailyData GetArrayRewardDaily(){
		return Instance.GetArrayInternal(FixDataType.FDT_REWARD_DAILY) as FArrayRewardDailyData;
	}
	public static FArrayRewardTotalData GetArrayRewardTotal(){
		return Instance.GetArrayInternal(FixDataType.FDT_REWARD_TOTAL) as FArrayRewardTotalData;
	}
	public static FArrayDicOniBossData GetArrayDicOniBoss(){
		return Instance.GetArrayInternal(FixDataType.FDT_DIC_ONI_BOSS) as FArrayDicOniBossData;
	}
	public static FArrayDicOniData GetArrayDicOni(){
		return Instance.GetArrayInternal(FixDataType.FDT_DIC_ONI) as FArrayDicOniData;
	}
	public static FArrayDicOutlineData GetArrayDicOutline(){
		return Instance.GetArrayInternal(FixDataType.FDT_DIC_OUTLINE) as FArrayDicOutlineData;
	}
	public static FArrayNPCData GetArrayNPC(){
		return Instance.GetArrayInternal(FixDataType.FDT_NPC) as FArrayNPCData;
	}
	public static FArrayAssetBundleData GetArrayAssetBundle(){
		return Instance.GetArrayInternal(FixDataType.FDT_ASSET_BUNDLE) as FArrayAssetBundleData;
	}
	public static FArrayPassiveSkillData GetArrayPassiveSkill(){
		return Instance.GetArrayInternal(FixDataType.FDT_PASSIVE_SKILL) as FArrayPassiveSkillData;
	}
	public static FArrayBranchAreaData GetArrayBArea(){
		return Instance.GetArrayInternal(FixDataType.FDT_BRANCH_AREA) as FArrayBranchAreaData;
	}
	public static FArrayBranchJobData GetArrayBJob(){
		return Instance.GetArrayInternal(FixDataType.FDT_BRANCH_JOB) as FArrayBranchJobData;
	}
	public static FArrayBranchDisposeData GetArrayBranchDispose(){
		return Instance.GetArrayInternal(FixDataType.FDT_BRANCH_DISPOSE) as FArrayBranchDisposeData;
	}
	public static FArrayTitleBannerData GetArrayTitleBanner(){
		return Instance.GetArrayInternal(FixDataType.FDT_TITLE_BANNER) as FArrayTitleBannerData;
	}
	public static FArrayJobBonusData GetArrayJobBonus(){
		return Instance.GetArrayInternal(FixDataType.FDT_JOB_BONUS) as FArrayJobBonusData;
	}
	public static FArrayTicketData GetArrayTicket(){
		return Instance.GetArrayInternal(FixDataType.FDT_TICKET) as FArrayTicketData;
	}
	public static FArraySerialInfoData GetArraySerialInfo(){
		return Instance.GetArrayInternal(FixDataType.FDT_SERIAL_INFO) as FArraySerialInfoData;
	}



	public static FArrayQuiz4SelData GetArrayQuiz4Sel(QuizCategory _category){
		switch(_category){
		case	QuizCategory.QC_START:					return GetArrayQuiz4SelSports();
		case	QuizCategory.QC_ENTERTAINMENT:			return GetArrayQuiz4SelEntertainment();
		case	QuizCategory.QC_LIFE:					return GetArrayQuiz4SelLife();
		case	QuizCategory.QC_HISTORY:				return GetArrayQuiz4SelHistory();
		case	QuizCategory.QC_SOCIETY:				return GetArrayQuiz4SelSociety();
		case	QuizCategory.QC_LITERARY:				return GetArrayQuiz4SelLiterary();
		case	QuizCategory.QC_SCIENCE:				return GetArrayQuiz4SelScience();
		case	QuizCategory.QC_EVENT:					return GetArrayQuiz4SelEvent();
		default:
			UnityEngine.Debug.LogError("unknown category :" + _category);
			break;
		}
		return null;
	}
	public static FArrayQuizMultiData GetArrayQuizMulti(QuizCategory _category){
		switch(_category){
		case	QuizCategory.QC_START:					return GetArrayQuizMultiSports();
		case	QuizCategory.QC_ENTERTAINMENT:			return GetArrayQuizMultiEntertainment();
		case	QuizCategory.QC_LIFE:					return GetArrayQuizMultiLife();
		case	QuizCategory.QC_HISTORY:				return GetArrayQuizMultiHistory();
		case	QuizCategory.QC_SOCIETY:				return GetArrayQuizMultiSociety();
		case	QuizCategory.QC_LITERARY:				return GetArrayQuizMultiLiterary();
		case	QuizCategory.QC_SCIENCE:				return GetArrayQuizMultiScience();
		case	QuizCategory.QC_EVENT:					return GetArrayQuizMultiEvent();
		default:
			UnityEngine.Debug.LogError("unknown category :" + _category);
			break;
		}
		return null;
	}
	public static FArrayQuiz2SelData GetArrayQuiz2Sel(QuizCategory _category){
		switch(_category){
		case	QuizCategory.QC_START:					return GetArrayQuiz2SelSports();
		case	QuizCategory.QC_ENTERTAINMENT:			return GetArrayQuiz2SelEntertainment();
		case	QuizCategory.QC_LIFE:					return GetArrayQuiz2SelLife();
		case	QuizCategory.QC_HISTORY:				return GetArrayQuiz2SelHistory();
		case	QuizCategory.QC_SOCIETY:				return GetArrayQuiz2SelSociety();
		case	QuizCategory.QC_LITERARY:				return GetArrayQuiz2SelLiterary();
		case	QuizCategory.QC_SCIENCE:				return GetArrayQuiz2SelScience();
		case	QuizCategory.QC_EVENT:					return GetArrayQuiz2SelEvent();
		default:
			UnityEngine.Debug.LogError("unknown category :" + _category);
			break;
		}
		return null;
	}

	public static FTerritoryData GetTerritory(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_TERRITORY,_id) as FTerritoryData;
	}
	public static FAreaData GetArea(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_AREA,_id) as FAreaData;
	}
	public static FJobData GetJob(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_JOB,_id) as FJobData;
	}
	public static FSpecialAreaData GetSpecialArea(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_SPECIAL_AREA,_id) as FSpecialAreaData;
	}
	public static FSpecialJobData GetSpecialJob(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_SPECIAL_JOB,_id) as FSpecialJobData;
	}
	public static FEventAreaData GetEventArea(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_EVENT_AREA,_id) as FEventAreaData;
	}
	public static FEventJobData GetEventJob(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_EVENT_JOB,_id) as FEventJobData;
	}
	public static FTrainingRankData GetTrainingRank(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_TRAINING_RANK,_id) as FTrainingRankData;
	}
	public static FTrainingJobData GetTrainingJob(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_TRAINING_JOB,_id) as FTrainingJobData;
	}
	public static FBattleBgData GetBattleBg(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_BATTLE_BG,_id) as FBattleBgData;
	}
	public static FLevelUserParamData GetLevelUserParam(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_LEVEL_USER_PARAM,_id) as FLevelUserParamData;
	}
	public static FLevelUserData GetLevelUser(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_LEVEL_USER,_id) as FLevelUserData;
	}
	public static FMitamaData GetMitama(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_MITAMA,_id) as FMitamaData;
	}
	public static FCharaData GetChara(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_CHARA,_id) as FCharaData;
	}
	public static FLevelMitamaParamData GetLevelMitamaParam(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_LEVEL_MITAMA_PARAM,_id) as FLevelMitamaParamData;
	}
	public static FLevelMitamaData GetLevelMitama(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_LEVEL_MITAMA,_id) as FLevelMitamaData;
	}
	public static FLeaderSkillData GetLeaderSkill(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_LEADER_SKILL,_id) as FLeaderSkillData;
	}
	public static FSkillData GetSkill(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_SKILL,_id) as FSkillData;
	}
	public static FAnswerSkillData GetAnswerSkill(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_ANSWER_SKILL,_id) as FAnswerSkillData;
	}
	public static FOniSkillData GetOniSkill(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_ONI_SKILL,_id) as FOniSkillData;
	}
	public static FOniData GetOni(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_ONI,_id) as FOniData;
	}
	public static FOniBossData GetOniBoss(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_ONI_BOSS,_id) as FOniBossData;
	}
	public static FOniBossPartsData GetOniBossParts(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_ONI_BOSS_PARTS,_id) as FOniBossPartsData;
	}
	public static FQuiz4SelData GetQuiz4SelSports(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_4SEL_SPORTS,_id) as FQuiz4SelData;
	}
	public static FQuiz4SelData GetQuiz4SelEntertainment(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_4SEL_ENTERTAINMENT,_id) as FQuiz4SelData;
	}
	public static FQuiz4SelData GetQuiz4SelLife(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_4SEL_LIFE,_id) as FQuiz4SelData;
	}
	public static FQuiz4SelData GetQuiz4SelHistory(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_4SEL_HISTORY,_id) as FQuiz4SelData;
	}
	public static FQuiz4SelData GetQuiz4SelSociety(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_4SEL_SOCIETY,_id) as FQuiz4SelData;
	}
	public static FQuiz4SelData GetQuiz4SelLiterary(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_4SEL_LITERARY,_id) as FQuiz4SelData;
	}
	public static FQuiz4SelData GetQuiz4SelScience(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_4SEL_SCIENCE,_id) as FQuiz4SelData;
	}
	public static FQuiz4SelData GetQuiz4SelEvent(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_4SEL_EVENT,_id) as FQuiz4SelData;
	}
	public static FQuizMultiData GetQuizMultiSports(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_MULTI_SPORTS,_id) as FQuizMultiData;
	}
	public static FQuizMultiData GetQuizMultiEntertainment(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_MULTI_ENTERTAINMENT,_id) as FQuizMultiData;
	}
	public static FQuizMultiData GetQuizMultiLife(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_MULTI_LIFE,_id) as FQuizMultiData;
	}
	public static FQuizMultiData GetQuizMultiHistory(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_MULTI_HISTORY,_id) as FQuizMultiData;
	}
	public static FQuizMultiData GetQuizMultiSociety(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_MULTI_SOCIETY,_id) as FQuizMultiData;
	}
	public static FQuizMultiData GetQuizMultiLiterary(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_MULTI_LITERARY,_id) as FQuizMultiData;
	}
	public static FQuizMultiData GetQuizMultiScience(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_MULTI_SCIENCE,_id) as FQuizMultiData;
	}
	public static FQuizMultiData GetQuizMultiEvent(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_MULTI_EVENT,_id) as FQuizMultiData;
	}
	public static FQuiz2SelData GetQuiz2SelSports(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_2SEL_SPORTS,_id) as FQuiz2SelData;
	}
	public static FQuiz2SelData GetQuiz2SelEntertainment(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_2SEL_ENTERTAINMENT,_id) as FQuiz2SelData;
	}
	public static FQuiz2SelData GetQuiz2SelLife(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_2SEL_LIFE,_id) as FQuiz2SelData;
	}
	public static FQuiz2SelData GetQuiz2SelHistory(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_2SEL_HISTORY,_id) as FQuiz2SelData;
	}
	public static FQuiz2SelData GetQuiz2SelSociety(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_2SEL_SOCIETY,_id) as FQuiz2SelData;
	}
	public static FQuiz2SelData GetQuiz2SelLiterary(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_2SEL_LITERARY,_id) as FQuiz2SelData;
	}
	public static FQuiz2SelData GetQuiz2SelScience(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_2SEL_SCIENCE,_id) as FQuiz2SelData;
	}
	public static FQuiz2SelData GetQuiz2SelEvent(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_QUIZ_2SEL_EVENT,_id) as FQuiz2SelData;
	}
	public static FLoginBonusData GetLoginBonus(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_LOGIN_BONUS,_id) as FLoginBonusData;
	}
	public static FCollectionsBonusData GetCollectionsBonus(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_COLLECTIONS_BONUS,_id) as FCollectionsBonusData;
	}
	public static FChargeData GetCharge(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_CHARGE,_id) as FChargeData;
	}
	public static FNGWordsData GetNGWords(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_NG_WORDS,_id) as FNGWordsData;
	}
	public static FCompetitionData GetCompetition(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_COMPETITION,_id) as FCompetitionData;
	}
	public static FCompePointData GetCompePoint(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_COMPE_POINT,_id) as FCompePointData;
	}
	public static FRewardPointData GetRewardPoint(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_REWARD_POINT,_id) as FRewardPointData;
	}
	public static FRewardDailyData GetRewardDaily(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_REWARD_DAILY,_id) as FRewardDailyData;
	}
	public static FRewardTotalData GetRewardTotal(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_REWARD_TOTAL,_id) as FRewardTotalData;
	}
	public static FDicOniBossData GetDicOniBoss(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_DIC_ONI_BOSS,_id) as FDicOniBossData;
	}
	public static FDicOniData GetDicOni(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_DIC_ONI,_id) as FDicOniData;
	}
	public static FDicOutlineData GetDicOutline(uint _id){ return GetDicOutline((int)_id); }
	public static FDicOutlineData GetDicOutline(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_DIC_OUTLINE,_id) as FDicOutlineData;
	}
	public static FNPCData GetNPC(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_NPC,_id) as FNPCData;
	}
	public static FAssetBundleData GetAssetBundle(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_ASSET_BUNDLE,_id) as FAssetBundleData;
	}
	public static FPassiveSkillData GetPassiveSkill(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_PASSIVE_SKILL,_id) as FPassiveSkillData;
	}
	public static FBranchAreaData GetBranchArea(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_BRANCH_AREA,_id) as FBranchAreaData;
	}
	public static FBranchJobData GetBranchJob(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_BRANCH_JOB,_id) as FBranchJobData;
	}
	public static FBranchDisposeData GetBranchDispose(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_BRANCH_DISPOSE,_id) as FBranchDisposeData;
	}
	public static FTitleBannerData GetTitleBanner(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_TITLE_BANNER,_id) as FTitleBannerData;
	}
	public static FJobBonusData GetJobBonus(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_JOB_BONUS,_id) as FJobBonusData;
	}
	public static FTicketData GetTicket(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_TICKET,_id) as FTicketData;
	}
	public static FSerialInfoData GetSerialInfo(int _id){
		return Instance.FindDataInternal(FixDataType.FDT_SERIAL_INFO,_id) as FSerialInfoData;
	}
	public static FQuiz4SelData GetQuiz4Sel(QuizCategory _category, int _id){
		switch(_category){
		case	QuizCategory.QC_START:					return GetQuiz4SelSports(_id);
		case	QuizCategory.QC_ENTERTAINMENT:			return GetQuiz4SelEntertainment(_id);
		case	QuizCategory.QC_LIFE:					return GetQuiz4SelLife(_id);
		case	QuizCategory.QC_HISTORY:				return GetQuiz4SelHistory(_id);
		case	QuizCategory.QC_SOCIETY:				return GetQuiz4SelSociety(_id);
		case	QuizCategory.QC_LITERARY:				return GetQuiz4SelLiterary(_id);
		case	QuizCategory.QC_SCIENCE:				return GetQuiz4SelScience(_id);
		case	QuizCategory.QC_EVENT:					return GetQuiz4SelEvent(_id);
		default:
			UnityEngine.Debug.LogError("unknown category :" + _category);
			break;
		}
		return null;
	}

	public static FQuizMultiData GetQuizMulti(QuizCategory _category, int _id){
		switch(_category){
		case	QuizCategory.QC_START:					return GetQuizMultiSports(_id);
		case	QuizCategory.QC_ENTERTAINMENT:			return GetQuizMultiEntertainment(_id);
		case	QuizCategory.QC_LIFE:					return GetQuizMultiLife(_id);
		case	QuizCategory.QC_HISTORY:				return GetQuizMultiHistory(_id);
		case	QuizCategory.QC_SOCIETY:				return GetQuizMultiSociety(_id);
		case	QuizCategory.QC_LITERARY:				return GetQuizMultiLiterary(_id);
		case	QuizCategory.QC_SCIENCE:				return GetQuizMultiScience(_id);
		case	QuizCategory.QC_EVENT:					return GetQuizMultiEvent(_id);
		default:
			UnityEngine.Debug.LogError("unknown category :" + _category);
			break;
		}
		return null;
	}
	public static FQuiz2SelData GetQuiz2Sel(QuizCategory _category, QuizDifficulty _difficulty, int _id){
		switch(_difficulty){
		case	QuizDifficulty.QD_START:	/* N/A */
			break;
		case	QuizDifficulty.QD_MEDIUM:
			_id += 8;
			break;
		case	QuizDifficulty.QD_HIGH:
		default:
			UnityEngine.Debug.LogError("unknown difficulty :" + _difficulty);
			break;
		}
		switch(_category){
		case	QuizCategory.QC_START:					return GetQuiz2SelSports(_id);
		case	QuizCategory.QC_ENTERTAINMENT:			return GetQuiz2SelEntertainment(_id);
		case	QuizCategory.QC_LIFE:					return GetQuiz2SelLife(_id);
		case	QuizCategory.QC_HISTORY:				return GetQuiz2SelHistory(_id);
		case	QuizCategory.QC_SOCIETY:				return GetQuiz2SelSociety(_id);
		case	QuizCategory.QC_LITERARY:				return GetQuiz2SelLiterary(_id);
		case	QuizCategory.QC_SCIENCE:				return GetQuiz2SelScience(_id);
		case	QuizCategory.QC_EVENT:					return GetQuiz2SelEvent(_id);
		default:
			UnityEngine.Debug.LogError("unknown category :" + _category);
			break;
		}
		return null;
	}
	public OSKind GetOSKind()
	{
		OSKind kind = OSKind.INVLID_OS_KIND;
		#if UNITY_EDITOR
			kind = OSKind.OSK_ANDROID;
		#elif UNITY_ANDROID
			kind = OSKind.OSK_ANDROID;
		#else
			kind = OSKind.OSK_ANDROID;
		#endif
		return kind;
	}
	//variable data
	public static VPlayerData GetVPlayer(){
		return Instance.VarDataInternal(VarDataType.VDT_PLAYER) as VPlayerData;
	}
	public static VMitamaData GetVMitama(){
		return Instance.VarDataInternal(VarDataType.VDT_MITAMA) as VMitamaData;
	}
	public static VMitamaGetData GetVMitamaGet(){
		return Instance.VarDataInternal(VarDataType.VDT_MITAMA_GET) as VMitamaGetData;
	}
	public static VDeckData GetVDeck(){
		return Instance.VarDataInternal(VarDataType.VDT_DECK) as VDeckData;
	}
	public static VTerritoryData GetVTerritory(){
		return Instance.VarDataInternal(VarDataType.VDT_TERRITORY) as VTerritoryData;
	}
	public static VAreaData GetVArea(){
		return Instance.VarDataInternal(VarDataType.VDT_AREA) as VAreaData;
	}
	public static VJobData GetVJob(){
		return Instance.VarDataInternal(VarDataType.VDT_JOB) as VJobData;
	}
	public static VSpecialAreaData GetVSpecialArea(){
		return Instance.VarDataInternal(VarDataType.VDT_SPECIAL_AREA) as VSpecialAreaData;
	}
	public static VSpecialJobData GetVSpecialJob(){
		return Instance.VarDataInternal(VarDataType.VDT_SPECIAL_JOB) as VSpecialJobData;
	}
	public static VEventAreaData GetVEventArea(){
		return Instance.VarDataInternal(VarDataType.VDT_EVENT_AREA) as VEventAreaData;
	}
	public static VEventJobData GetVEventJob(){
		return Instance.VarDataInternal(VarDataType.VDT_EVENT_JOB) as VEventJobData;
	}
	public static VBattleData GetVBattle(){
		return Instance.VarDataInternal(VarDataType.VDT_BATTLE) as VBattleData;
	}
	public static VMessageData GetVMessage(){
		return Instance.VarDataInternal(VarDataType.VDT_MESSAGE) as VMessageData;
	}
	public static VFriendData GetVFriend(){
		return Instance.VarDataInternal(VarDataType.VDT_FRIEND) as VFriendData;
	}
	public static VPresentsData GetVPresents(){
		return Instance.VarDataInternal(VarDataType.VDT_PRESENTS) as VPresentsData;
	}
	public static VLotData GetVLot(){
		return Instance.VarDataInternal(VarDataType.VDT_LOT) as VLotData;
	}
	public static VTrainingRankData GetVTrainingRank(){
		return Instance.VarDataInternal(VarDataType.VDT_TRAINING_RANK) as VTrainingRankData;
	}
	public static VTrainingJobData GetVTrainingJob(){
		return Instance.VarDataInternal(VarDataType.VDT_TRAINING_JOB) as VTrainingJobData;
	}
	public static VTrainingPlayData GetVTrainingPlay(){
		return Instance.VarDataInternal(VarDataType.VDT_TRAINING_PLAY) as VTrainingPlayData;
	}
	public static VChargeData GetVCharge(){
		return Instance.VarDataInternal(VarDataType.VDT_CHARGE) as VChargeData;
	}
	public static VRankingHistoryData GetVRankingHistory(){
		return Instance.VarDataInternal(VarDataType.VDT_RANKING_HISTORY) as VRankingHistoryData;
	}
	public static VRankingData GetVRanking(){
		return Instance.VarDataInternal(VarDataType.VDT_RANKING) as VRankingData;
	}
	public static VBranchAreaData GetVBranchArea(){
		return Instance.VarDataInternal(VarDataType.VDT_BRANCH_AREA) as VBranchAreaData;
	}
	public static VBranchJobData GetVBranchJob(){
		return Instance.VarDataInternal(VarDataType.VDT_BRANCH_JOB) as VBranchJobData;
	}
	//
	public static VMitama GetVMitama(int _id){
		return GetVMitama().GetData(_id);
	}
	public static VDeck GetVDeck(int _id){
		return GetVDeck().GetData(_id);
	}
	public static VTerritory GetVTerritory(int _id){
		return GetVTerritory().GetData(_id);
	}
	public static VArea GetVArea(int _id){
		return GetVArea().GetData(_id);
	}
	public static VJob GetVJob(int _id){
		return GetVJob().GetData(_id);
	}
	public static VSpecialArea GetVSpecialArea(int _id){
		return GetVSpecialArea().GetData(_id);
	}
	public static VSpecialJob GetVSpecialJob(int _id){
		return GetVSpecialJob().GetData(_id);
	}
	public static VEventArea GetVEventArea(int _id){
		return GetVEventArea().GetData(_id);
	}
	public static VEventJob GetVEventJob(int _id){
		return GetVEventJob().GetData(_id);
	}
	public static VMessage GetVMessage(int _id){
		return GetVMessage().GetData(_id);
	}
	public static VFriend GetVFriend(int _id){
		return GetVFriend().GetData(_id);
	}
	public static VPresents GetVPresents(int _id){
		return GetVPresents().GetData(_id);
	}
	public static VLot GetVLot(int _id){
		return GetVLot().GetData(_id);
	}
	public static VTrainingRank GetVTrainingRank(int _id){
		return GetVTrainingRank().GetData(_id);
	}
	public static VTrainingJob GetVTrainngJob(int _id){
		return GetVTrainingJob().GetData(_id);
	}
	public static VTrainingPlay GetVTrainingPlay(int _id){
		return GetVTrainingPlay().GetData(_id);
	}
	public static VCharge GetVCharge(int _id){
		return GetVCharge().GetData(_id);
	}
	public static VRankingHistory GetVRankingHistory(int _id){
		return GetVRankingHistory().GetData(_id);
	}
	public static VRanking GetVRankingTop(int _id){
		return GetVRanking().GetData(RankingType.RAT_START, _id);
	}
	public static VRanking GetVRanking(int _id){
		return GetVRanking().GetData(RankingType.RAT_PLAYER, _id);
	}
	public static VBranchArea GetVBranchArea(int _id){
		return GetVBranchArea().GetData(_id);
	}
	public static VBranchJob GetVBranchJob(int _id){
		return GetVBranchJob().GetData(_id);
	}
	////////////////////////////////////////////////ここから暗号化処理/////////////////////////////////////////////
	/// <summary>
	/// AES256暗号で문자열を暗号化する
	/// </summary>
	/// <param name="_plainText">暗号化する평문文字列</param>
	/// <param name="_key">暗号化に使用するキー</param>
	/// <param name="_iv">暗号化に使用するIV</param>
	/// <returns>暗号化された文字列</returns>
	public static string EncryptTextAsset(string _plainText, string _key, string _iv)
	{
		string strPlainText = _plainText;	//	暗号化する문자열
		
		//AES 암호화 서비스 프로바이더
		RijndaelManaged rijndael = new RijndaelManaged();
		//AES256, CBC, Zeros
		rijndael.Padding = PaddingMode.Zeros;
		rijndael.Mode = CipherMode.CBC;
		rijndael.KeySize = 256;
		rijndael.BlockSize = 256;
		byte[] byteKey = System.Text.Encoding.UTF8.GetBytes(_key);
		byte[] byteIV = System.Text.Encoding.UTF8.GetBytes(_iv);
		
		//암호화
		ICryptoTransform encryptor = rijndael.CreateEncryptor(
			byteKey,
			byteIV);
		
		//평문문자열에서, byte[]문자열로 변환하여, 메모리 스트림객체에 암호화하여 저장
		System.IO.MemoryStream writer = new System.IO.MemoryStream();
		CryptoStream cs = new CryptoStream(writer, encryptor, CryptoStreamMode.Write);
		byte[] bSrc = System.Text.Encoding.UTF8.GetBytes(strPlainText);
		
		cs.Write(bSrc, 0, bSrc.Length);
		cs.FlushFinalBlock();
		byte[] encryptData = writer.ToArray();	//암호화 된 byte배열
		
		return System.Convert.ToBase64String(encryptData);
	}

	/// <summary>
	/// 復号化を行う処理
	/// 復号化したテキストを行ごとの文字列リストで返します
	/// </summary>
	/// <param name="_encryptedData">復号化したい暗号化Byte</param>
	/// <param name="_key">キー</param>
	/// <param name="_iv">IV</param>
	/// <returns>復号化したTextの行ごとの文字列リスト</returns>
	public List<string> DecryptTextAsset(byte[] _encryptedData, byte[] _key, byte[] _iv)
	{
		RijndaelManaged rijndael = new RijndaelManaged();
		rijndael.Padding = PaddingMode.Zeros;
		rijndael.Mode = CipherMode.CBC;
		rijndael.KeySize = 256;
		rijndael.BlockSize = 256;
		
		//復号化のためのキー、Ivをセット
		rijndael.Key = _key;
		rijndael.IV = _iv;
		
		ICryptoTransform byteText = rijndael.CreateDecryptor(rijndael.Key, rijndael.IV);
		
		//ここから抜ける際CryptoスタートリームとMemoryスタートリームを破棄
		System.Collections.Generic.List<string> ptr = new System.Collections.Generic.List<string>();
		
		using(System.IO.MemoryStream msDecrypt = new System.IO.MemoryStream(_encryptedData))
		{
			using(System.Security.Cryptography.CryptoStream csDecrypt = new System.Security.Cryptography.CryptoStream( msDecrypt, byteText, CryptoStreamMode.Read ))
			{
				using( System.IO.StreamReader sr = new System.IO.StreamReader(csDecrypt))
				{
					string str = string.Empty;
					while ((str = sr.ReadLine()) != null)
					{
						//末尾に改行が入っていると正常に読み込めないため
						if (!sr.EndOfStream)
						{
							ptr.Add(str);
						}
						else
						{
							if (str.Length > 0)
							{
								char c = str[0];
								if (IsAsciiDigitOrLatin(c))
								{
									ptr.Add(str);
								}
							}
						}
					}
					
					sr.Close();
				}
				csDecrypt.Close();
			}
			msDecrypt.Close();
		}
		return ptr;
	}

	public static bool IsAsciiDigitOrLatin(char c)
	{
		return '0' <= c && c <= '9' || 'A' <= c && c <= 'Z' || 'a' <= c && c <= 'z';
	}

	public static string DecryptTextAsset(string _encryptedData, string _key, string _iv)
	{
		string strEncryptedData = _encryptedData;	//	暗号化された文字列
		
		//AES 暗号化サービスプロバイダ
		RijndaelManaged rijndael = new RijndaelManaged();
		//AES256、CBC、Zeros
		rijndael.Padding = PaddingMode.Zeros;
		rijndael.Mode = CipherMode.CBC;
		rijndael.KeySize = 256;
		rijndael.BlockSize = 256;
		byte[] Key = System.Text.Encoding.UTF8.GetBytes(_key);
		byte[] IV = System.Text.Encoding.UTF8.GetBytes(_iv);
		//復号化
		ICryptoTransform decryptor = rijndael.CreateDecryptor(
			Key,
			IV
		);
		
		//暗号化されたbase64String文字列から、byte[]文字列に変換
		byte[] fromEncrypt = System.Convert.FromBase64String(strEncryptedData);
		//復号したデータを格納するための配列（ここに格納して戻る）
		byte[] decryptData = new byte[fromEncrypt.Length];
		
		//メモリ・ストリーム・オブジェクトに暗号化された文字列を格納して、復号化
		System.IO.MemoryStream decrypting = new System.IO.MemoryStream(fromEncrypt);
		CryptoStream cs2 = new CryptoStream(decrypting, decryptor, CryptoStreamMode.Read);
		cs2.Read(decryptData, 0, decryptData.Length);
		
		int nPlainTextLen = GetDataStringLength(decryptData, 0, decryptData.Length);
		return System.Text.Encoding.UTF8.GetString(decryptData, 0, nPlainTextLen);
	}

	bool IsQuizData(FixDataType _type){
		bool b = false;
		switch(_type){
		case FixDataType.FDT_QUIZ_4SEL_SPORTS:
		case FixDataType.FDT_QUIZ_4SEL_ENTERTAINMENT:
		case FixDataType.FDT_QUIZ_4SEL_LIFE:
		case FixDataType.FDT_QUIZ_4SEL_HISTORY:
		case FixDataType.FDT_QUIZ_4SEL_SOCIETY:
		case FixDataType.FDT_QUIZ_4SEL_LITERARY:
		case FixDataType.FDT_QUIZ_4SEL_SCIENCE:
		case FixDataType.FDT_QUIZ_4SEL_EVENT:
		case FixDataType.FDT_QUIZ_MULTI_SPORTS:
		case FixDataType.FDT_QUIZ_MULTI_ENTERTAINMENT:
		case FixDataType.FDT_QUIZ_MULTI_LIFE:
		case FixDataType.FDT_QUIZ_MULTI_HISTORY:
		case FixDataType.FDT_QUIZ_MULTI_SOCIETY:
		case FixDataType.FDT_QUIZ_MULTI_LITERARY:
		case FixDataType.FDT_QUIZ_MULTI_SCIENCE:
		case FixDataType.FDT_QUIZ_MULTI_EVENT:
		case FixDataType.FDT_QUIZ_2SEL_SPORTS:
		case FixDataType.FDT_QUIZ_2SEL_ENTERTAINMENT:
		case FixDataType.FDT_QUIZ_2SEL_LIFE:
		case FixDataType.FDT_QUIZ_2SEL_HISTORY:
		case FixDataType.FDT_QUIZ_2SEL_SOCIETY:
		case FixDataType.FDT_QUIZ_2SEL_LITERARY:
		case FixDataType.FDT_QUIZ_2SEL_SCIENCE:
		case FixDataType.FDT_QUIZ_2SEL_EVENT:
			b = true;
			break;
		}
		return b;
	}

	void InitImpl(){
		DontDestroyOnLoad(this.gameObject);
		this.adjust_param = this.gameObject.GetComponent<AdjustParam>();
		if (this.adjust_param == null) {
			this.adjust_param = this.gameObject.AddComponent<AdjustParam> ();
		}

		//make index data
		int	nMaxType = Enum.GetValues(typeof(FixDataType)).Length;
		m_arbDataBuild = new bool[nMaxType];
		for(int i = 0; i < nMaxType; ++i){
			m_arbDataBuild[i] = false;
		}

		//make fix data
		m_arFixData = new List<FixArrayBase>();
		foreach(FixDataType type in Enum.GetValues(typeof(FixDataType))){
			FixArrayBase pData = CreateFixData(type);
			m_arFixData.Add(pData);
		}

		//make var data
		m_arVarData = new List<VarBase>();
		foreach(VarDataType type in Enum.GetValues(typeof(VarDataType))){
			VarBase pData = CreateVarData(type);
			m_arVarData.Add(pData);
		}
	}

	private static int GetDataStringLength(byte[] data, int offset, int size)
	{
		//文字列の終端位置を探している
		int len = 0;
		for (int i = 0;i < size;++i )
		{
			//ターミネーターの検出（終端文字または終端子または数値でバイナリで終端）
			if (data[offset + i] == '\0')
			{
				break;
			}
			len++;
		}
		
		return len;
	}
	
	private FixArrayBase CreateFixData(FixDataType _type){
		switch(_type){
		case	FixDataType.FDT_TERRITORY:				return new FArrayTerritoryData();
		case	FixDataType.FDT_AREA:					return new FArrayAreaData();
		case	FixDataType.FDT_JOB:					return new FArrayJobData();
		case	FixDataType.FDT_SPECIAL_AREA:			return new FArraySpecialAreaData();
		case	FixDataType.FDT_SPECIAL_JOB:			return new FArraySpecialJobData();
		case	FixDataType.FDT_EVENT_AREA:				return new FArrayEventAreaData();
		case	FixDataType.FDT_EVENT_JOB:				return new FArrayEventJobData();
		case	FixDataType.FDT_TRAINING_RANK:			return new FArrayTrainingRankData();
		case	FixDataType.FDT_TRAINING_JOB:			return new FArrayTrainingJobData();
		case	FixDataType.FDT_BATTLE_BG:				return new FArrayBattleBgData();
		case	FixDataType.FDT_LEVEL_USER_PARAM:		return new FArrayLevelUserParamData();
		case	FixDataType.FDT_LEVEL_USER:				return new FArrayLevelUserData();
		case	FixDataType.FDT_MITAMA:					return new FArrayMitamaData();
		case	FixDataType.FDT_CHARA:					return new FArrayCharaData();
		case	FixDataType.FDT_LEVEL_MITAMA_PARAM:		return new FArrayLevelMitamaParamData();
		case	FixDataType.FDT_LEVEL_MITAMA:			return new FArrayLevelMitamaData();
		case	FixDataType.FDT_LEADER_SKILL:			return new FArrayLeaderSkillData();
		case	FixDataType.FDT_SKILL:					return new FArraySkillData();
		case	FixDataType.FDT_ANSWER_SKILL:			return new FArrayAnswerSkillData();
		case	FixDataType.FDT_ONI_SKILL:				return new FArrayOniSkillData();
		case	FixDataType.FDT_ONI:					return new FArrayOniData();
		case	FixDataType.FDT_ONI_BOSS:				return new FArrayOniBossData();
		case	FixDataType.FDT_ONI_BOSS_PARTS:			return new FArrayOniBossPartsData();
		case	FixDataType.FDT_QUIZ_4SEL_SPORTS:
		case	FixDataType.FDT_QUIZ_4SEL_ENTERTAINMENT:
		case	FixDataType.FDT_QUIZ_4SEL_LIFE:
		case	FixDataType.FDT_QUIZ_4SEL_HISTORY:
		case	FixDataType.FDT_QUIZ_4SEL_SOCIETY:
		case	FixDataType.FDT_QUIZ_4SEL_LITERARY:
		case	FixDataType.FDT_QUIZ_4SEL_SCIENCE:
		case	FixDataType.FDT_QUIZ_4SEL_EVENT:		return new FArrayQuiz4SelData();
		case	FixDataType.FDT_QUIZ_MULTI_SPORTS:
		case	FixDataType.FDT_QUIZ_MULTI_ENTERTAINMENT:
		case	FixDataType.FDT_QUIZ_MULTI_LIFE:
		case	FixDataType.FDT_QUIZ_MULTI_HISTORY:
		case	FixDataType.FDT_QUIZ_MULTI_SOCIETY:
		case	FixDataType.FDT_QUIZ_MULTI_LITERARY:
		case	FixDataType.FDT_QUIZ_MULTI_SCIENCE:
		case	FixDataType.FDT_QUIZ_MULTI_EVENT:		return new FArrayQuizMultiData();
		case	FixDataType.FDT_QUIZ_2SEL_SPORTS:
		case	FixDataType.FDT_QUIZ_2SEL_ENTERTAINMENT:
		case	FixDataType.FDT_QUIZ_2SEL_LIFE:
		case	FixDataType.FDT_QUIZ_2SEL_HISTORY:
		case	FixDataType.FDT_QUIZ_2SEL_SOCIETY:
		case	FixDataType.FDT_QUIZ_2SEL_LITERARY:
		case	FixDataType.FDT_QUIZ_2SEL_SCIENCE:
		case	FixDataType.FDT_QUIZ_2SEL_EVENT:		return new FArrayQuiz2SelData();
		case	FixDataType.FDT_LOGIN_BONUS:			return new FArrayLoginBonusData();
		case	FixDataType.FDT_COLLECTIONS_BONUS:		return new FArrayCollectionsBonusData();
		case	FixDataType.FDT_CHARGE:					return new FArrayChargeData();
		case	FixDataType.FDT_NG_WORDS:				return new FArrayNGWordsData();
		case	FixDataType.FDT_COMPETITION:			return new FArrayCompetitionData();
		case	FixDataType.FDT_COMPE_POINT:			return new FArrayCompePointData();
		case	FixDataType.FDT_REWARD_POINT:			return new FArrayRewardPointData();
		case	FixDataType.FDT_REWARD_DAILY:			return new FArrayRewardDailyData();
		case	FixDataType.FDT_REWARD_TOTAL:			return new FArrayRewardTotalData();
		case	FixDataType.FDT_DIC_ONI_BOSS:			return new FArrayDicOniBossData();
		case	FixDataType.FDT_DIC_ONI:				return new FArrayDicOniData();
		case	FixDataType.FDT_DIC_OUTLINE:			return new FArrayDicOutlineData();
		case	FixDataType.FDT_NPC:					return new FArrayNPCData();
		case	FixDataType.FDT_ASSET_BUNDLE:			return new FArrayAssetBundleData();
		case	FixDataType.FDT_PASSIVE_SKILL:			return new FArrayPassiveSkillData();
		case	FixDataType.FDT_BRANCH_AREA:			return new FArrayBranchAreaData();
		case	FixDataType.FDT_BRANCH_JOB:				return new FArrayBranchJobData();
		case	FixDataType.FDT_BRANCH_DISPOSE:			return new FArrayBranchDisposeData();
		case	FixDataType.FDT_TITLE_BANNER:			return new FArrayTitleBannerData();
		case	FixDataType.FDT_JOB_BONUS:				return new FArrayJobBonusData();
		case	FixDataType.FDT_TICKET:					return new FArrayTicketData();
		case	FixDataType.FDT_SERIAL_INFO:			return new FArraySerialInfoData();
		default:
			UnityEngine.Debug.LogError("unknown fix data type. :" + _type);
			break;
		}
		return null;
	}
	private VarBase CreateVarData(VarDataType _type){
		switch(_type){
		case	VarDataType.VDT_PLAYER:					return new VPlayerData();
		case	VarDataType.VDT_MITAMA:					return new VMitamaData();
		case	VarDataType.VDT_MITAMA_GET:				return new VMitamaGetData();
		case	VarDataType.VDT_DECK:					return new VDeckData();
		case	VarDataType.VDT_TERRITORY:				return new VTerritoryData();
		case	VarDataType.VDT_AREA:					return new VAreaData();
		case	VarDataType.VDT_JOB:					return new VJobData();
		case	VarDataType.VDT_SPECIAL_AREA:			return new VSpecialAreaData();
		case	VarDataType.VDT_SPECIAL_JOB:			return new VSpecialJobData();
		case	VarDataType.VDT_EVENT_AREA:				return new VEventAreaData();
		case	VarDataType.VDT_EVENT_JOB:				return new VEventJobData();
		case	VarDataType.VDT_BATTLE:					return new VBattleData();
		case	VarDataType.VDT_MESSAGE:				return new VMessageData();
		case	VarDataType.VDT_FRIEND:					return new VFriendData();
		case	VarDataType.VDT_PRESENTS:				return new VPresentsData();
		case	VarDataType.VDT_LOT:					return new VLotData();
		case	VarDataType.VDT_TRAINING_RANK:			return new VTrainingRankData();
		case	VarDataType.VDT_TRAINING_JOB:			return new VTrainingJobData();
		case	VarDataType.VDT_TRAINING_PLAY:			return new VTrainingPlayData();
		case	VarDataType.VDT_CHARGE:					return new VChargeData();
		case	VarDataType.VDT_RANKING_HISTORY:		return new VRankingHistoryData();
		case	VarDataType.VDT_RANKING:				return new VRankingData();
		case	VarDataType.VDT_BRANCH_AREA:			return new VBranchAreaData();
		case	VarDataType.VDT_BRANCH_JOB:				return new VBranchJobData();
		default:
			UnityEngine.Debug.LogError("unknown var data type. :" + _type);
			break;
		}
		return null;
	}

	//call internal
	private FixArrayBase GetArrayInternal(FixDataType _type){
		if(!IsBuild(_type)){
			UnityEngine.Debug.LogError("until build:"+_type);
			return null;
		}
		return m_arFixData[ (int)_type ];
	}
	private FixBase FindDataInternal(FixDataType _type, int _id){
		if(!IsBuild(_type)){
			UnityEngine.Debug.LogError("until build:"+_type);
			return null;
		}
		return m_arFixData[ (int)_type ].FindByID(_id);
	}
	private VarBase VarDataInternal(VarDataType _type){
		return m_arVarData[ (int)_type ];
	}

	private readonly string[] c_arstrBundleName = {
		"T_TERRITORY",
		"T_AREA",
		"T_JOB",
		"T_SPECIAL_AREA",
		"T_SPECIAL_JOB",
		"T_EVENT_AREA",
		"T_EVENT_JOB",
		"T_TRAINING_RANK",
		"T_TRAINING_JOB",
		"T_BATTLE_BG",
		"T_LEVEL_USER_PARAM",
		"T_LEVEL_USER",
		"T_MITAMA",
		"T_CHARA",
		"T_LEVEL_MITAMA_PARAM",
		"T_LEVEL_MITAMA",
		"T_LEADER_SKILL",
		"T_SKILL",
		"T_ANSWER_SKILL",
		"T_ONI_SKILL",
		"T_ONI",
		"T_ONI_BOSS",
		"T_ONI_BOSS_PARTS",
		"T_QUIZ_4SEL_SPORTS",
		"T_QUIZ_4SEL_ENTERTAINMENT",
		"T_QUIZ_4SEL_LIFE",
		"T_QUIZ_4SEL_HISTORY",
		"T_QUIZ_4SEL_SOCIETY",
		"T_QUIZ_4SEL_LITERARY",
		"T_QUIZ_4SEL_SCIENCE",
		"T_QUIZ_4SEL_EVENT",
		"T_QUIZ_MULTI_SPORTS",
		"T_QUIZ_MULTI_ENTERTAINMENT",
		"T_QUIZ_MULTI_LIFE",
		"T_QUIZ_MULTI_HISTORY",
		"T_QUIZ_MULTI_SOCIETY",
		"T_QUIZ_MULTI_LITERARY",
		"T_QUIZ_MULTI_SCIENCE",
		"T_QUIZ_MULTI_EVENT",
		"T_QUIZ_2SEL_SPORTS",
		"T_QUIZ_2SEL_ENTERTAINMENT",
		"T_QUIZ_2SEL_LIFE",
		"T_QUIZ_2SEL_HISTORY",
		"T_QUIZ_2SEL_SOCIETY",
		"T_QUIZ_2SEL_LITERARY",
		"T_QUIZ_2SEL_SCIENCE",
		"T_QUIZ_2SEL_EVENT",
		"T_LOGIN_BONUS",
		"T_COLLECTIONS_BONUS",
		"T_CHARGE",
		"T_NG_WORDS",
		"T_COMPETITION",
		"T_COMPE_POINT",
		"T_REWARD_POINT",
		"T_REWARD_DAILY",
		"T_REWARD_TOTAL",
		"T_DIC_ONI_BOSS",
		"T_DIC_ONI",
		"T_DIC_OUTLINE",
		"T_NPC",
		"T_ASSET_BUNDLE",
		"T_PASSIVE_SKILL",
		"T_BRANCH_AREA",
		"T_BRANCH_JOB",
		"T_BRANCH_DISPOSE",
		"T_TITLE_BANNER",
		"T_JOB_BONUS",
		"T_TICKET",
		"T_SERIAL_INFO",
	};
	private	string GetBundleName(FixDataType _type)
	{
		if (this.c_arstrBundleName.Length != Enum.GetValues(typeof(FixDataType)).Length)
		{
			UnityEngine.Debug.LogError("You have to add bundle file name. Use parameter is [" + _type + "].");
			return null;
		}
		return this.c_arstrBundleName[ (int) _type ];
	}

	/// <summary>
	/// Builds the data from asset bundle.
	/// </summary>
	/// <param name="_type">Type.</param>
	private void BuildDataFromAssetBundle(FixDataType _type, SetDataOption _option = null, bool isAssetBundleListOnly = false) {
		// check during building data.
		if (this.IsBuild(_type)) {
			return;
		}

		var _target = this.m_arFixData[(int)_type];

		//bundle
		string bundleName = GetBundleName(_type);
		int dataVer = isAssetBundleListOnly ? (int)AppManager.AssetBundleListVersion : GetAssetBundleVersion(bundleName);
		StartCoroutine(SetDataFromAssetBundle(bundleName, _target, _type, _option,dataVer));
	}

	private IEnumerator SetDataFromAssetBundle(string _bundleName, FixArrayBase _target, FixDataType _type,  SetDataOption _option, int _ver)
	{
		List<string> _asset = new List<string>();
		string strExt = ".bytes";

		var _bundle = AssetBundleManager.GetAssetBundle(_bundleName, _ver);
		if(_bundle == null)
		{
			AssetBundleManager.RegDLRequest(_bundleName,_ver,strExt,AssetBundleManager.E_AB_REQUEST.ASYNC);	//名前、バージョン、ダウンロードリクエストの種類
			
			while (_bundle == null)
			{
				yield return null;
				
				_bundle = AssetBundleManager.GetAssetBundle(_bundleName, _ver);

				//error?
				if(AssetBundleManager.IsError) {
					this.isAbDLError = true;
					break;
				}
			}
		}

		if(!isAbDLError)
		{
			var _text = _bundle.Load(_bundleName, typeof(TextAsset)) as TextAsset;
			byte[] _encryptedData = _text.bytes;
			var _key = _bundle.Load(string.Format("{0}Key", _bundleName)) as TextAsset;
			var _iv = _bundle.Load(string.Format("{0}IV", _bundleName)) as TextAsset;

			if (_key != null && _iv != null)
			{
				_asset = DecryptTextAsset(_encryptedData, _key.bytes, _iv.bytes);
			}
			else
			{
				UnityEngine.Debug.LogError("Decrypt Key or IV is null.");
			}

			string[] arstrData = _asset.ToArray();
			_target.SetData(arstrData, _option);
			this.m_arbDataBuild[ (int) _type ] = true;
			AssetBundleManager.Unload(_bundleName, _ver, false);

			//done
			UnityEngine.Debug.Log("Build finish : " + _type);
		}
		
		yield return null;
	}

	public static int GetAssetBundleVersion ( string assetName )
	{
		FArrayAssetBundleData list = GetArrayAssetBundle();
		int _num = list.NUM;
		int ret = -1;
		for( int i = 1 ; i < _num + 1 ; ++i )
		{
			if( list.GetPrefabName(i) == assetName )
			{
				ret = (int)list.GetVersion(i);
				break;
			}

		}
		if( ret < 0)
		{
			UnityEngine.Debug.LogError(string.Format("AssetBundle {0} is not found !",assetName));
			ret = 1;
		}
		
		return ret;
	}

}
