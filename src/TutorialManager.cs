/*
 * Tracks which tutorial step the player is on and drives the scripted event tied to each step.
 * Progress lives in static fields. Init seeds it from the player's server-side tutorial counter,
 * and SetNextProgress advances it one enum value at a time. StartTutorial looks up a step's event
 * and starts it; Update then polls the event system each frame, and once the event finishes it
 * tears the event down and calls TutorialEventPostProcess, which advances the step and prepares
 * the next screen. At the final mitama step, Update first reports completion to the server and
 * waits for the reply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// State of the completion request sent from Update: NONE means not yet sent or due to be
	/// resent, RUNNING means awaiting the reply, and FINISH means the server replied with success.
	/// </summary>
	private enum eNetState
	{
		NONE,
		RUNNING,
		FINISH
	}

	private bool isInitialized;

	private static TutorialManager m_Instance;

	private static eTutorial m_eTutorialProgress = eTutorial.START;

	/// <summary>
	/// Set while an event started by StartTutorial is running; Update does nothing while it is
	/// clear.
	/// </summary>
	private static bool m_bOccerTutorialEvent;

	private TutorialManager.eNetState m_eNetState;

	/// <summary>
	/// Maps tutorial steps to the event each one plays; StartTutorial skips past any step that is
	/// absent from this map.
	/// </summary>
	private Dictionary<eTutorial, eEventID> dataEvent;

	public static eTutorial TutorialProgress
	{
		get
		{
			return TutorialManager.m_eTutorialProgress;
		}
	}

	public static bool IsOccerTutorialEvent
	{
		get
		{
			return TutorialManager.m_bOccerTutorialEvent;
		}
	}

	public static TutorialManager Instance
	{
		get
		{
			// Lookup order: an instance already in the scene, then the prefab under prefab/script,
			// then a bare GameObject with the component added. Only a newly created instance is
			// parented under the persistent Managers object.
			if (TutorialManager.m_Instance == null)
			{
				TutorialManager.m_Instance = (UnityEngine.Object.FindObjectOfType(typeof(TutorialManager)) as TutorialManager);
				if (TutorialManager.m_Instance == null)
				{
					string path = "prefab/script/" + typeof(TutorialManager).ToString();
					UnityEngine.Object prefab = Resources.Load(path);
					GameObject gameObject = (prefab != null) ? UnityEngine.Object.Instantiate(prefab) as GameObject : null;
					if (gameObject != null)
					{
						TutorialManager.m_Instance = gameObject.GetComponent<TutorialManager>();
					}
					if (TutorialManager.m_Instance == null)
					{
						gameObject = new GameObject(typeof(TutorialManager).ToString());
						TutorialManager.m_Instance = gameObject.AddComponent<TutorialManager>();
					}
					GameObject gameObject2 = GameObject.Find("Managers");
					if (gameObject2 == null)
					{
						gameObject2 = new GameObject("Managers");
					}
					UnityEngine.Object.DontDestroyOnLoad(gameObject2);
					TutorialManager.m_Instance.transform.parent = gameObject2.transform;
				}
			}
			return TutorialManager.m_Instance;
		}
	}

	public TutorialManager()
	{
		Dictionary<eTutorial, eEventID> dictionary = new Dictionary<eTutorial, eEventID>();
		dictionary.Add(eTutorial.START, eEventID.BTL_INTRO);
		dictionary.Add(eTutorial.TERRITORY_EVENT, eEventID.TERRITORY_EVENT);
		dictionary.Add(eTutorial.SEL_FRIEND, eEventID.FRIEND);
		dictionary.Add(eTutorial.BTL_HAYAFURI, eEventID.BTL_HAYAFURI);
		dictionary.Add(eTutorial.BTL_SPEED, eEventID.BTL_SPEED);
		dictionary.Add(eTutorial.BTL_TAMAFURI, eEventID.BTL_TAMAFURI);
		dictionary.Add(eTutorial.BTL_TAMAFURI_AFTER, eEventID.BTL_TAMAFURI_AFTER);
		dictionary.Add(eTutorial.BTL_MUSUHI, eEventID.BTL_MUSUHII);
		dictionary.Add(eTutorial.BTL_MUSUHI_AFTER, eEventID.BTL_MUSUHII_AFTER);
		dictionary.Add(eTutorial.BTL_ATTRIBUTE, eEventID.BTL_ATTRIBUTE);
		dictionary.Add(eTutorial.BTL_BOSS, eEventID.BTL_BOSS);
		dictionary.Add(eTutorial.BTL_BOSS_BREAK, eEventID.BTL_BOSS_BREAK);
		dictionary.Add(eTutorial.GACHA_EV_INTRO, eEventID.GACHA_INTRO);
		dictionary.Add(eTutorial.GACHA_GET_HOUGYOKU, eEventID.GACHA_EV);
		dictionary.Add(eTutorial.GACHA_EV_END, eEventID.GACHA_END);
		dictionary.Add(eTutorial.MITAMA_EV_INTRO, eEventID.MITAMA_INTRO);
		dictionary.Add(eTutorial.MITAMA_EV_FORMATION, eEventID.MITAMA_FORMATION);
		dictionary.Add(eTutorial.MITAMA_EV_BASE, eEventID.MITAMA_SEL_BASE);
		dictionary.Add(eTutorial.MITAMA_EV_MATERIAL, eEventID.MITAMA_SEL_MATERIAL);
		dictionary.Add(eTutorial.MITAMA_EV_GOUSEI, eEventID.MITAMA_SEL_DECISION);
		dictionary.Add(eTutorial.EV_MITAMA_END, eEventID.MITAMA_END);
		this.dataEvent = dictionary;
	}

	/// <summary>
	/// Marks the instance initialized, creating it through Instance if needed. Counter values
	/// outside 0 to 6 leave the current progress unchanged.
	/// </summary>
	public static void Init()
	{
		TutorialManager.Instance.isInitialized = true;
		byte tutorialCounter = DataManager.GetVPlayer().TutorialCounter;
		switch (tutorialCounter)
		{
		case 0:
			TutorialManager.m_eTutorialProgress = eTutorial.START;
			break;
		case 1:
			TutorialManager.m_eTutorialProgress = eTutorial.TERRITORY_EVENT;
			break;
		case 2:
			TutorialManager.m_eTutorialProgress = eTutorial.BTL_MUSUHI;
			break;
		case 3:
			TutorialManager.m_eTutorialProgress = eTutorial.GACHA_EV_INTRO;
			break;
		case 4:
			TutorialManager.m_eTutorialProgress = eTutorial.MITAMA_SEL_CMD;
			break;
		case 5:
			TutorialManager.m_eTutorialProgress = eTutorial.EV_MITAMA_END;
			break;
		case 6:
			TutorialManager.m_eTutorialProgress = eTutorial.END;
			break;
		}
	}

	public static bool IsTutorial()
	{
		// A counter of 6 is the value Init maps to END, so any lower counter still counts as being
		// in the tutorial.
		return DataManager.GetVPlayer().TutorialCounter < 6;
	}

	public static bool IsCurrentProgress(eTutorial eTutorial)
	{
		return TutorialManager.IsTutorial() && TutorialManager.m_eTutorialProgress == eTutorial;
	}

	public bool IsValidProgress(eTutorial eTutorial)
	{
		// Only checks the enum's numeric value against the range 1 to 31.
		int num = (int)eTutorial;
		return 1 <= num && num < 32;
	}

	public ushort GetTutorialEventID(eTutorial eTutorial)
	{
		// Steps with no mapped event give 0.
		ushort result = 0;
		if (this.dataEvent.ContainsKey(eTutorial))
		{
			result = (ushort)this.dataEvent[eTutorial];
		}
		return result;
	}

	public void RequestEventBuild(eTutorial eTutorial)
	{
		if (this.dataEvent.ContainsKey(eTutorial) && this.dataEvent[eTutorial] != eEventID.INVALID)
		{
			EventManager.Instance.BuildEventData((ushort)this.dataEvent[eTutorial]);
		}
	}

	public void StartTutorial(eTutorial eTutorial)
	{
		// A mapped step whose event is INVALID only logs an error and stays on that step. An
		// unmapped step moves straight on to the next one without playing any event.
		TutorialManager.m_eTutorialProgress = eTutorial;
		if (this.dataEvent.ContainsKey(eTutorial))
		{
			if (this.dataEvent[eTutorial] != eEventID.INVALID)
			{
				EventManager.Instance.Init((ushort)this.dataEvent[eTutorial]);
				EventManager.Instance.EventStart();
				TutorialManager.m_bOccerTutorialEvent = true;
			}
			else
			{
				Debug.LogError("Not Exist Tutorial Event");
			}
		}
		else
		{
			this.SetNextProgress(eTutorial);
		}
	}

	public void TutorialEventPostProcess()
	{
		// Advances first, then acts on the step just reached. The gacha and mitama command steps
		// re-enable the main command buttons and add the tutorial mask, and the mitama step also
		// unlocks its own command. END requests a change to the area scene.
		this.SetNextProgress(TutorialManager.m_eTutorialProgress);
		switch (TutorialManager.m_eTutorialProgress)
		{
		case eTutorial.GACHA_SEL_CMD:
			this.CreateMainCommandMask();
			break;
		case eTutorial.MITAMA_SEL_CMD:
			this.CreateMainCommandMask();
			this.ReleaseUnselectableCommand(MainCommand.eMainCommand.MITAMA);
			break;
		case eTutorial.END:
			SceneManager.Instance.RequestChangeScene(SceneType.ST_AREA, true);
			break;
		}
	}

	private void SetNextProgress(eTutorial eProgress)
	{
		Debug.Log("Tutorial CurrentProgress: " + TutorialManager.m_eTutorialProgress);
		// Relies on eTutorial being declared in play order, because the next step is simply the
		// current value plus one.
		TutorialManager.m_eTutorialProgress = eProgress + 1;
		Debug.Log("Tutorial NextProgress: " + TutorialManager.m_eTutorialProgress);
	}

	public static void TutorialBossDefeat()
	{
		// Moves progress back from the break step to the boss step; any other step is left as it
		// is.
		if (TutorialManager.m_eTutorialProgress == eTutorial.BTL_BOSS_BREAK)
		{
			TutorialManager.m_eTutorialProgress = eTutorial.BTL_BOSS;
		}
	}

	public static bool IsTutorialInEndBattle(JobType jobType, ushort jobID)
	{
		bool result = false;
		// True for normal job 1 while the counter is at most 1, and for normal job 2 while it is
		// at most 2; every other job and job type gives false.
		if (jobType == JobType.JT_NORMAL)
		{
			byte tutorialCounter = DataManager.GetVPlayer().TutorialCounter;
			if ((jobID == 1 && tutorialCounter <= 1) || (jobID == 2 && tutorialCounter <= 2))
			{
				result = true;
			}
		}
		return result;
	}

	public static bool IsTutorialGacha()
	{
		return TutorialManager.m_eTutorialProgress == eTutorial.GACHA_USE_HOUGYOKU;
	}

	public static bool IsCheckServerCounter(eTutorialCounter eTutorialCounter)
	{
		return DataManager.GetVPlayer().TutorialCounter == (byte)eTutorialCounter;
	}

	public static bool IsInitialized()
	{
		return !(TutorialManager.m_Instance == null) && TutorialManager.m_Instance.isInitialized;
	}

	public void Update()
	{
		if (TutorialManager.m_bOccerTutorialEvent && !EventManager.IsDestroy() && EventManager.Instance.IsEventFinish())
		{
			// At the last mitama step, the server must confirm completion before teardown. The
			// request is sent once, and Update returns every frame while the state is RUNNING. On
			// FINISH the state is reset to NONE and the teardown below goes ahead.
			if (TutorialManager.m_eTutorialProgress == eTutorial.EV_MITAMA_END)
			{
				switch (this.m_eNetState)
				{
				case TutorialManager.eNetState.NONE:
					NetUtil.Tutorial(new TQProtocolManager.CallBackProtocol(this.CB_TUTORIAL_SUCCESS), new TQProtocolManager.CallBackProtocol(this.CB_TUTORIAL_FAILED));
					this.m_eNetState = TutorialManager.eNetState.RUNNING;
					return;
				case TutorialManager.eNetState.RUNNING:
					return;
				case TutorialManager.eNetState.FINISH:
					this.m_eNetState = TutorialManager.eNetState.NONE;
					break;
				}
			}
			EventManager.Instance.DestroyParts();
			// The flag is cleared before post-processing, so this block runs once for each
			// finished event.
			TutorialManager.m_bOccerTutorialEvent = false;
			this.TutorialEventPostProcess();
		}
	}

	private bool CB_TUTORIAL_SUCCESS(Proto _proto, object _param)
	{
		// FINISH lets the next Update go on to tear the event down.
		this.m_eNetState = TutorialManager.eNetState.FINISH;
		FoxManager.Instance.Request(FoxManager.ProcessType.TYPE_TUTORIAL_CLEAR);
		return NetUtil.CB_TUTORIAL_SUCCESS(_proto, _param);
	}

	private bool CB_TUTORIAL_FAILED(Proto _proto, object _param)
	{
		// Yes resets the state to NONE, so the next Update resends the request; no shows the
		// return-to-title dialog instead.
		NetErrorDialog.RetryYesNoDialog((JSONPack)_param, new YesNoDialog.YesNoDialogCallbackFunc(this.CB_RetryYesNoDialog));
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}

	private void CB_RetryYesNoDialog(bool bYes)
	{
		if (bYes)
		{
			this.m_eNetState = TutorialManager.eNetState.NONE;
		}
		else
		{
			NetErrorDialog.ReturnTitleDialog();
		}
	}

	private void CreateMainCommandMask()
	{
		// Only the area and gacha scenes are handled. In any other scene, or when the scene root
		// or its MainCommand is missing, nothing happens.
		SceneType nowScene = SceneManager.Instance.NowScene;
		GameObject gameObject = null;
		switch (nowScene)
		{
		case SceneType.ST_AREA:
			gameObject = GameObject.Find("SceneArea");
			break;
		case SceneType.ST_GACHA:
			gameObject = GameObject.Find("SceneGacha");
			break;
		}
		if (gameObject != null)
		{
			MainCommand component = gameObject.GetComponent<MainCommand>();
			if (component != null)
			{
				component.SetButtonEnable(true);
				component.CreateTutorialMask();
			}
		}
	}

	private void ReleaseUnselectableCommand(MainCommand.eMainCommand eMainCommand)
	{
		// Uses the same scene lookup as CreateMainCommandMask, but enables only the given command.
		SceneType nowScene = SceneManager.Instance.NowScene;
		GameObject gameObject = null;
		switch (nowScene)
		{
		case SceneType.ST_AREA:
			gameObject = GameObject.Find("SceneArea");
			break;
		case SceneType.ST_GACHA:
			gameObject = GameObject.Find("SceneGacha");
			break;
		}
		if (gameObject != null)
		{
			MainCommand component = gameObject.GetComponent<MainCommand>();
			if (component != null)
			{
				component.SetCommandEnable(eMainCommand, true);
			}
		}
	}
}
