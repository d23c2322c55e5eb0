/*
 * Plays background music, sound effects and voices through AudioSource components that are added
 * lazily to a single persistent object reached through Instance. Clips are loaded by using an enum
 * value as an index into path tables that must line up with E_SE, E_BGM and E_VOICE, which Init
 * checks. PlayBGM only reserves a track; Update then fades out the current track, calls
 * PlayBGMInternal to start the reserved one silently, and restarts it at full volume after a short
 * delay. Sound effects go to the first idle slot of a 16-source pool. Mitama voices come from
 * ResourceManager and start in a coroutine once the clip is ready.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// サウンド管理クラス
/// </summary>
public class SoundManager : MonoBehaviour {
	/// <summary>
	/// BGMの状態ステータス
	/// </summary>
	private enum E_FADE_OUT_STATE
	{
		/// <summary>
		/// START is an alias of FADE_OUT_START (0). The values run 0 to 2 for the three phases, NUM
		/// is 3, and INVALID is 4, which serves as the idle value before any BGM change.
		/// </summary>
		START	= FADE_OUT_START,
		/// <summary>
		/// フェードアウトの開始
		/// </summary>
		FADE_OUT_START = 0,
		/// <summary>
		/// フェードアウト中
		/// </summary>
		FADE_OUT,
		/// <summary>
		/// フェードアウト完了
		/// </summary>
		FADE_OUT_FINISH,
		NUM,

		/// <summary>
		/// 無効な値
		/// </summary>
		INVALID = NUM + 1,
	}
	/// <summary>
	/// Same layout as the fade-out states: START equals FADE_IN_START (0), NUM is 3 and INVALID is
	/// 4.
	/// </summary>
	private enum E_FADE_IN_STATE
	{
		START = FADE_IN_START,
		/// <summary>
		/// フェードインの開始
		/// </summary>
		FADE_IN_START = 0,
		/// <summary>
		/// フェードイン中
		/// </summary>
		FADE_IN,
		/// <summary>
		/// フェードイン完了
		/// </summary>
		FADE_IN_FINISH,
		NUM,

		/// <summary>
		/// 無効な値
		/// </summary>
		INVALID = NUM + 1,
	}

	private enum E_BGM_STATE
	{
		INTRO,
		LOOP,
	}

	private enum E_USE_CHANEL
	{
		START,
		/// <summary>第1のチャンネル</summary>
		CHANEL_0		= START,
		/// <summary>第2のチャンネル</summary>
		CHANEL_1,
		NUM,
		/// <summary>無効な値</summary>
		INVALID			= NUM + 1,
	}

	/// <summary>
	/// サウンドのデフォルト音量
	/// </summary>
	public const float DEFAULT_SE_VOLUME		= 1.0f;
	public const float DEFAULT_BGM_VOLUME		= 1.0f;
	public const float DEFAULT_VOICE_VOLUME		= 1.0f;

	/// <summary>最大サウンドリソース</summary>
	private const int nMaxSourceSE = 16;

	/// <summary>BGM用</summary>
	private AudioSource audioSourceBGM;
	/// <summary>SE用</summary>
	private AudioSource[] audioSourceSE = new AudioSource[nMaxSourceSE];
	/// <summary>ボイス用</summary>
	private AudioSource audioSourceVoice;

	/// <summary>
	/// These hold the most recently loaded clip. PlayBGMInternal clears audioClipBGM after handing
	/// the clip to the source, so the field does not keep an old track alive across
	/// Resources.UnloadUnusedAssets.
	/// </summary>
	private AudioClip audioClipBGM;
	private AudioClip audioClipSE;
	private AudioClip audioClipVoice;

	/// <summary>再生済み時間</summary>
	private float playTime = 0.0f;
	/// <summary>初期再生時間</summary>
	private float firstPlayTime = 0.5f;

	/// <summary>
	/// This is what playingBGMID reports. PlayBGM sets it when BGM is disabled or no source exists
	/// yet, and PlayBGMInternal sets it after a clip loads, so it can name a track that is not
	/// audible.
	/// </summary>
	private E_BGM m_eNowPlayingBGM = E_BGM.INVALID;

	/// <summary>現在のフェードアウト状態</summary>
	private E_FADE_OUT_STATE fadeoutState = E_FADE_OUT_STATE.INVALID;
	/// <summary>現在のフェードイン状態</summary>
	private E_FADE_IN_STATE fadeinState = E_FADE_IN_STATE.INVALID;

	/// <summary>フェードアウトの遷移時間</summary>
	private float FADE_OUT_TIME = 0.5f;

	/// <summary>
	/// isStart marks a track that PlayBGMInternal has just started at volume 0; Update restarts it
	/// at full volume once playTime reaches firstPlayTime. isFadeout is raised by PlayBGM and
	/// drives the fade-out steps in Update.
	/// </summary>
	private bool isStart = false;
	private bool isFadeout = false;
	private bool isFadeIn = false;
	/// <summary>フェードインの遷移時間</summary>
	private float FADE_IN_TIME = 0.3f;

	/// <summary>フェードインのカウント</summary>
	private float fadeInTimer = 0.0f;

	/// <summary>予約したBGM</summary>
	private E_BGM reservedBGM = E_BGM.INVALID;

	/// <summary>SEパス</summary>
	private static string[] PATH_STR_SE =
	{
		"sound/SE/SE_BTL_ATK_ZAN_S",	// 斬弱
		"sound/SE/SE_BTL_ATK_ZAN_M",	// 斬中
		"sound/SE/SE_BTL_ATK_ZAN_L",	// 斬強
		"sound/SE/SE_BTL_ATK_TOTSU_S",	// 突弱
		"sound/SE/SE_BTL_ATK_TOTSU_M",	// 突中
		"sound/SE/SE_BTL_ATK_TOTSU_L",	// 突強
		"sound/SE/SE_BTL_ATK_SAI_S",	// 采弱
		"sound/SE/SE_BTL_ATK_SAI_M",	// 采中
		"sound/SE/SE_BTL_ATK_SAI_L",	// 采強
		"sound/SE/SE_BTL_UI_CHOICE",	// 選択の変更
		"sound/SE/SE_BTL_UI_TEXT1",		// 各種テキスト
		"sound/SE/SE_BTL_UI_MARU",		// 正解
		"sound/SE/SE_BTL_UI_BATSU",		// 不正解
		"sound/SE/SE_BTL_UI_TEXT2",		// 各種テキスト
		"sound/SE/SE_BTL_ATK_CURE",		// 回復（未使用 数値変化のみSE）
		"sound/SE/SE_BTL_ENM_DEFEAT_S",	// 小型鬼撃破
		"sound/SE/SE_BTL_ENM_DEFEAT_L",	// 大型鬼撃破
		"sound/SE/SE_BTL_ENM_CRASH",	// 大型鬼部分破壊
		"sound/SE/SE_BTL_ENM_REBIRTH",	// <概念変化
		"sound/SE/SE_BTL_UI_SP_CUTIN",	// 奥義カットイン
		"sound/SE/SE_BTL_RANBU_START",	// 乱舞攻撃　開始
		"sound/SE/SE_BTL_RANBU_MARU",	// 乱舞攻撃　斬撃成功
		"sound/SE/SE_BTL_RANBU_CUTIN",	// 乱舞攻撃　発動
		"sound/SE/SE_BTL_RANBU_ATK",	// 乱舞攻撃　発動時
		"sound/SE/SE_BTL_SP_POWERUP",	// パワーアップ
		"sound/SE/SE_BTL_ENM_HIT",		// 鬼の攻撃
		"sound/SE/SE_BTL_UI_MITAMA",	// ミタマ<へ汎用
		"sound/SE/SE_BTL_UI_MITAMA-01",	// ミタマ<へ強力
		"sound/SE/SE_BTL_UI_SET",		// 連続回答画像がバシッと当てはまる時
		"sound/SE/SE_BTL_UI_3CHAIN",	// 3チェイン
		"sound/SE/SE_BTL_UI_5CHAIN",	// 5チェイン
		"sound/SE/SE_BTL_UI_10CHAIN",	// 10チェイン
		"sound/SE/SE_BTL_UI_SOKUTOU",	// 速答
		"sound/SE/SE_BTL_ATK_BURN",		// 毒状態のダメージ
		"sound/SE/SE_BTL_ENM_FIREBALL",		// 炎球(着弾地点に出現)
		"sound/SE/SE_BTL_ENM_FIREBALL-01",	// 炎球
		"sound/SE/SE_BTL_ENM_SPIDERBALL",	// 蜘蛛球(毒状態ダメージ)
		"sound/SE/SE_BTL_ENM_SPIDERBALL-01",// 蜘蛛球
		"sound/SE/SE_BTL_SP_REFLECT",	// 反射攻撃発生時（近接攻撃に対する）
		"sound/SE/SE_BTL_SP_SORT",		// 出題解釈（配置を変更する技）
		"sound/SE/SE_BTL_SP_SAI",		// 解答解釈（配置候補を変更する技）采弱〜強で発動
		"sound/SE/SE_BTL_SP_TOTSU",		// 解答解釈（配置候補を変更する技）突弱〜強で発動
		"sound/SE/SE_BTL_SP_ZAN",		// 解答解釈（配置候補を変更する技）斬弱〜強で発動
		"sound/SE/SE_BTL_ENM_APPEAR",	// 鬼の部位出現時
		"sound/SE/SE_BTL_UI_ACTIVATION",// 戦闘開始時（ご指示を）
		"sound/SE/SE_BTL_SP_GRAVITY",	// ミタマの魂喰らい
		"sound/SE/SE_ETC_CLEAR",		// クエスト結果表示時？BTLで使用
		"sound/SE/SE_BTL_ENM_CLEAVE",	// 鬼の両断の部位破壊
		"sound/SE/SE_BTL_ENM_NAIL",
		"sound/SE/SE_BTL_ENM_ROCKBALL",		// 石球(着弾地点に出現)
		"sound/SE/SE_BTL_ENM_ROCKBALL-01",	// 石球
		"sound/SE/SE_BTL_ENM_WATERBALL",		// 水球(着弾地点に出現)
		"sound/SE/SE_BTL_ENM_WATERBALL-01",	// 水球
		"sound/SE/SE_BTL_ENM_ZAN",		// 鬼近接攻撃
		"sound/SE/SE_BTL_MUSUHI",		// 次の国に進化する子
		"sound/SE/SE_MUSUHI_FULL",		// 結ぶ力が満たされた時
		"sound/SE/SE_BTL_PARTS_DESTROY",	// 部位の破壊音
		"sound/SE/SE_BTL_ATK_POISON",	// 毒状態になった時
		"sound/SE/SE_BTL_ENM_ICEBALL",		// 氷玉(着弾地点に出現)
		"sound/SE/SE_BTL_ENM_ICEBALL-01",	// 氷玉
		"sound/SE/SE_BTL_ENM_POISONBALL",	// 毒玉(毒状態付加)
		"sound/SE/SE_BTL_ENM_POISONBALL-01",// 毒玉
		"sound/SE/SE_BTL_ENM_SHUFFLEBALL-01",// 回答位置シャッフル
		"sound/SE/SE_BTL_ENM_TAMASEALBALL",	// タマフリ封印
		"sound/SE/SE_BTL_ENM_TAMASEALBALL-01",
		"sound/SE/SE_BTL_ENM_THUNDERBALL",	// 雷玉(着弾地点に出現)
		"sound/SE/SE_BTL_ENM_THUNDERBALL-01",// 雷玉
		"sound/SE/SE_BTL_SP_BIND",		// 3種強斬り技　封縛 次の一解答強制
		"sound/SE/SE_CMN_BTLCHANGE",	// 戦闘前変更
		"sound/SE/SE_NINMU_START",		// 任務開始？
		"sound/SE/SE_BTL_LUCKY",		// 運命変転
		"sound/SE/SE_CMN_START",		// 決定（会話画面遷移？）
		"sound/SE/SE_MTM_GOUSEI_01",	// 結魂融合
		"sound/SE/SE_MTM_GOUSEI_02",	// 超成功時
		"sound/SE/SE_MTM_GOUSEI_03",	// 大成功
		"sound/SE/SE_MTM_GOUSEI_04",	// 成功失敗
		"sound/SE/SE_GTY_TENKO_02",	// 天狐から貰うジェム（ガシャチケット
		"sound/SE/SE_GTY_TENKO_03",


		"sound/SE/SE_GTY_TENKO_04",	// ガシャ券獲得
		"sound/SE/SE_GTY_TENKO_05",


		"sound/SE/SE_GTYA_MTM_01",	// 運命の玉確定で浮上
		"sound/SE/SE_GTYA_MTM_02",

		"sound/SE/SE_GTYA_MTM_03",	// 運命の玉：ルパートン時
		"sound/SE/SE_GTYA_MTM_05",
		"sound/SE/SE_NINMU_START",	// 任務受注時
		"sound/SE/SE_NINMU_RELEASE",// 任務の受注ボタン

		"sound/SE/SE_CMN_YES",		// はい・いいえ
		"sound/SE/SE_CMN_NO",

		"sound/SE/SE_ETC_LVUP",	// ミタマレベルUP時
		"sound/SE/SE_MTM_LVUP",	// ミタマレベルが上がるとき

		"sound/SE/SE_CMN_CNTUP",	// モノノフランクが上がった時
		"sound/SE/SE_ETC_CNTUP",


		"sound/SE/SE_CMN_ERROR",		// 決定失敗時
		"sound/SE/SE_CMN_CHOICE",		// カーソル移動時
		"sound/SE/SE_CMN_SCROLL",

		"sound/SE/SE_CMN_CHANCEL",		// 戻るボタン
		"sound/SE/SE_CMN_SWITCH",		// スイッチ切り替わり時
		"sound/SE/SE_CMN_TALK",		// 初回会話のみSE付き

		"sound/SE/SE_GTY_TENKO_01",	// パカポンパカポン

		"sound/SE/SE_GTYA_MTM_04",	// 運命の玉 レア確定時



		string.Empty
	};

	/// <summary>BGMパス</summary>
	private static string[] PATH_STR_BGM =
	{
		"sound/BGM/bgm12",		// 任務系：12
		"sound/BGM/bgm10",		// おいでよ天狐の里（バトル10_1：500番台数用）
		"sound/BGM/bgm02",		// キャラ選択所
		"sound/BGM/bgm03",		// 屋敷
		"sound/BGM/bgm04",		// オープニング
		"sound/BGM/bgm05",		// ゲームオーバー
		"sound/BGM/bgm06",		// タイトル
		"sound/BGM/bgm07",		// 中立地帯・中つ国
		"sound/BGM/bgm08",		// 戦闘
		"sound/BGM/bgm11",		// 任務以外のリザルト
		"sound/BGM/bgm09",		// <ゃシシ和（ク昭和）
		"sound/BGM/bgm13",		// <ゃシシ(昭和）
		string.Empty
	};

	/// <summary>ボイスパス</summary>
	private static string[] PATH_STR_VOICE =
	{
		"sound/VOICE/tenko/TV_NPC00_00",
		"sound/VOICE/tenko/TV_NPC00_01",
		"sound/VOICE/tenko/TV_NPC00_02",
		"sound/VOICE/tenko/TV_NPC00_03",
		"sound/VOICE/tenko/TV_NPC00_04",
		"sound/VOICE/tenko/TV_NPC00_05",
		string.Empty
	};

	/// <summary>
	/// Cached singleton, filled on first access to Instance.
	/// </summary>
	private static SoundManager _instance = null;

	/// <summary>
	/// インスタンスにアクセスします
	/// </summary>
	public static SoundManager Instance
	{
		get
		{
			// Lookup order: the cached instance, then any SoundManager already in the scene, then
			// a prefab loaded from Resources at "prefab/script/SoundManager", and finally a new
			// GameObject with the component added.
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
				if (_instance == null)
				{
					string name = "prefab/script/" + typeof(SoundManager).ToString();
					Object prefab = Resources.Load(name);
					GameObject gameobject = prefab != null ? Instantiate(prefab) as GameObject : null;

					if (gameobject != null)
					{	// インスタンスの取得を試みる
						_instance = gameobject.GetComponent<SoundManager>();
					}
					if (_instance == null)
					{
						// インスタンスを作成し、アタッチします
						gameobject = new GameObject(typeof(SoundManager).ToString());
						_instance = gameobject.AddComponent<SoundManager>();
					}

					// Only a newly created instance is parented under the "Managers" object. That
					// object is marked DontDestroyOnLoad, so the manager and its AudioSources
					// survive scene loads. An instance found in the scene is left where it is.
					GameObject managers = GameObject.Find("Managers");

					if (managers == null)
					{
						managers = new GameObject("Managers");
					}
					DontDestroyOnLoad(managers);

					_instance.transform.parent = managers.transform;
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// サウンドマネージャの初期化
	/// </summary>
	public void Init()
	{
		// A table-size mismatch is only logged. Playback still goes ahead and indexes the tables
		// with enum values.
		if (!ValidPathNum())
		{
			Debug.LogError("Invalid Path Num");
		}
	}

	/// <summary>
	/// 各シーンに読み込むべきSEのファイルを読む
	/// </summary>
	public void RequestResourceLoad()
	{
		LoadSceneSE();
		LoadSceneVoice();
	}

	/// <summary>
	/// BGMの再生
	/// </summary>
	/// <param name="bgm"></param>
	/// <returns></returns>
	public bool PlayBGM(E_BGM bgm)
	{
		// With BGM switched off in the options, the request is recorded as the current track and
		// reported as success without playing. The id is not validated on this path.
		if (!VConfigData.IsOptionEnableBGM())
		{
			m_eNowPlayingBGM = bgm;
			return true;
		}
		else if (!IsValidBGM(bgm))
		{
			return false;
		}

		// Requesting the track that is already reserved and playing does nothing, so a screen can
		// re-request its BGM without restarting it.
		if (bgm == reservedBGM && IsPlayingBGM())
		{
			return true;
		}
		// Before the first BGM there is no source, so the requested id becomes the current one at
		// once. Update will then skip the fade and start it directly.
		if (audioSourceBGM == null)
		{
			m_eNowPlayingBGM = bgm;
		}
		// Nothing is played here. The change happens in later Update calls: fade-out, then
		// PlayBGMInternal with reservedBGM. Clearing isFadeIn stops any fade-in that is still in
		// progress.
		reservedBGM = bgm;

		fadeoutState = E_FADE_OUT_STATE.START;
		isFadeout = true;
		isFadeIn = false;
		return true;
	}

	/// <summary>
	/// 再生中のBGMがある場合はTrue返す
	/// </summary>
	/// <returns></returns>
	public bool IsPlayingBGM()
	{
		// False until the first BGM creates the source.
		if (audioSourceBGM == null) return false;

		return audioSourceBGM.isPlaying;
	}

	/// <summary>
	/// 現在再生中に判定されるBGM
	/// </summary>
	public E_BGM playingBGMID
	{
		get
		{
			return m_eNowPlayingBGM;
		}
	}

	/// <summary>
	/// BGMの停止
	/// </summary>
	public void StopBGM()
	{
		if (audioSourceBGM != null)
		{
			audioSourceBGM.Stop();
		}
	}

	/// <summary>
	/// BGMの一時停止
	/// </summary>
	public void PauseBGM()
	{
		if (audioSourceBGM != null)
		{
			audioSourceBGM.Pause();
		}
	}

	public void LoadRequestStationarySE()
	{
	}

	/// <summary>
	/// BGMの再生
	/// </summary>
	/// <returns></returns>
	private bool PlayBGMInternal()
	{
		// Resetting playTime makes Update's delay before full-volume restart count from this
		// start.
		playTime = 0.0f;
		fadeInTimer = 0.0f;

		// The source is created before the clip load can fail, so it exists whenever isStart is
		// set. Update relies on this when it touches audioSourceBGM without a null check.
		if (audioSourceBGM == null)
		{
			audioSourceBGM = gameObject.AddComponent<AudioSource>();
		}

		// reservedBGM was range-checked in PlayBGM before being used as the index here.
		audioClipBGM = Resources.Load(PATH_STR_BGM[(int)reservedBGM]) as AudioClip;
		if (audioClipBGM == null)
		{
			Debug.LogError("can not load audioClip( " + reservedBGM + " )");
			return false;
		}

		audioSourceBGM.playOnAwake = false;
		audioSourceBGM.clip = audioClipBGM;
		audioSourceBGM.loop = true;
		// QUEST_FAIL is the only track that plays once; every other track loops.
		if (reservedBGM == E_BGM.QUEST_FAIL)
		{
			audioSourceBGM.loop = false;
		}
		// The clip starts silent. For example, at 60 fps about 30 frames later playTime reaches
		// firstPlayTime (0.5), and Update stops it, sets volume 1 and plays it again from the
		// start.
		audioSourceBGM.volume = 0.0f;
		audioSourceBGM.Play();

		m_eNowPlayingBGM = reservedBGM;
		// Dropping this reference leaves the source as the only holder of the clip, so the
		// following UnloadUnusedAssets can free the previous track.
		audioClipBGM = null;

		//メモリの解放
		Resources.UnloadUnusedAssets();
		return true;
	}

	/// <summary>
	/// SEの再生
	/// </summary>
	/// <param name="se"></param>
	/// <returns></returns>
	public bool PlaySE(E_SE se, float posX = 0.5f)
	{
		// With SE switched off, the call counts as success and nothing is loaded.
		if (!VConfigData.IsOptionEnableSE())
		{
			return true;
		}
		else if (!IsValidSE(se))
		{
			return false;
		}

		// Slots are filled lazily. A null slot gets a new AudioSource, which is idle and is
		// therefore used at once. If all 16 slots are busy, the effect is dropped and false is
		// returned.
		for (int i = 0; i < this.audioSourceSE.Length; i++)
		{
			if (this.audioSourceSE[i] == null)
			{
				this.audioSourceSE[i] = gameObject.AddComponent<AudioSource>();
			}
			if(!this.audioSourceSE[i].isPlaying)
			{
				// The clip is loaded from Resources on every play; no clip cache is kept in this
				// class.
				audioClipSE = (AudioClip)Resources.Load(PATH_STR_SE[(int)se]);

				if (audioClipSE == null)
				{
					Debug.LogError("can not AudioClip( " + se + " )");
					return false;
				}

				audioSourceSE[i].clip = audioClipSE;
                audioSourceSE[i].loop = false;
                audioSourceSE[i].volume = 1f;
                // Maps posX from 0 to 1 onto pan from -1 to 1. For example, 0 gives -1 (left), the
                // default 0.5 gives 0 (centre) and 1 gives 1 (right).
                audioSourceSE[i].pan = 2.0F * posX - 1.0F;
				audioSourceSE[i].Play();
                
				Debug.Log(string.Format("play SE :: {0}", se));

				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 鳴らしているすべてのSEを止める
	/// </summary>
	public void StopSE()
	{
		// Slots never used are still null and are skipped.
		for (int i = 0; i < this.audioSourceSE.Length; i++)
		{
			if (this.audioSourceSE[i] == null)
			{
				continue;
			}
			else
			{
				this.audioSourceSE[i].Stop();
			}
		}
	}

	/// <summary>
	/// 指定されるSEを止める
	/// </summary>
	/// <returns>SE名</returns>
	public void StopSE(E_SE se)
	{
		if (!IsValidSE(se))
		{
			return;
		}
		// Matching is by clip name, which is the last path segment. "sound/SE/SE_NINMU_START"
		// appears twice in PATH_STR_SE, so both of those ids match the same sources.
		string fileName = GetFileNameSE(se);

		for (int i = 0; i < this.audioSourceSE.Length; i++)
		{
			if (this.audioSourceSE[i] != null && this.audioSourceSE[i].clip != null
				&& this.audioSourceSE[i].clip.name == fileName)
			{
				this.audioSourceSE[i].Stop();
			}
		}
	}

	/// <summary>
	/// ロード済みのSEに対応するAudioClipを取得します
	/// </summary>
	/// <returns>AudioClip</returns>
	public AudioClip GetSEAudioClip(E_SE se)
	{
		// This loads the clip for callers that play it themselves. It returns null for an invalid
		// id or a failed load, logging in both cases.
		AudioClip ac = null;
		if (IsValidSE(se))
		{
			ac = Resources.Load(PATH_STR_SE[(int)se]) as AudioClip;
			if (ac == null)
			{
				Debug.LogError("Can not Load SE File(" + (int)se + ")");
				return null;
			}
			return ac;
		}
		return null;
	}

	/// <summary>
	/// 指定されるSEが鳴っているのを判断
	/// </summary>
	/// <returns>ture</returns>
	public bool IsPlayingSE(E_SE se)
	{
		// An invalid id is only logged here; the lookup below still runs.
		if (!IsValidSE(se))
		{
			Debug.LogError("Invalid SE : " + se);
		}

		string fileName = GetFileNameSE(se);
		
		for (int i = 0; i < this.audioSourceSE.Length; i++)
		{
			if (this.audioSourceSE[i] == null)
			{
				continue;
			}
			// A source counts as playing while its clip is set. Update clears the clip on idle
			// sources, so a sound that has finished can still match until the next Update.
			if (null == this.audioSourceSE[i].clip)
				continue;

			if (fileName == this.audioSourceSE[i].clip.name)
			{
				return true;
			}
		} 

		return false;
	}

	/// <summary>
	/// 指定されるSEファイルの名前を取得
	/// </summary>
	/// <param name="se"></param>
	/// <returns>SEのファイル名</returns>
	private string GetFileNameSE(E_SE se)
	{
		// For example, "sound/SE/SE_BTL_UI_MARU" split on '/' gives "SE_BTL_UI_MARU", which is
		// compared with AudioClip.name.
		string filePath = PATH_STR_SE[(int)se];
		char[] delimiterChars = { '/' };
		string[] splitFilePath = filePath.Split(delimiterChars);
		string fileName = splitFilePath[splitFilePath.Length - 1];
		return fileName;
	}

	/// <summary>
	/// ボイスの再生
	/// </summary>
	/// <param name="voice"></param>
	/// <returns></returns>
	public bool PlayVoice(E_VOICE voice)
	{
		// Voices are gated by the SE option; there is no separate voice check.
		if (!VConfigData.IsOptionEnableSE())
		{
			return true;
		}
		else if (!IsValidVoice(voice))
		{
			return false;
		}

		// There is only one voice source, so a new voice cuts off the one already playing.
		if (audioSourceVoice == null)
		{
			audioSourceVoice = gameObject.AddComponent<AudioSource>();
		}

		audioClipVoice = Resources.Load(PATH_STR_VOICE[(int)voice]) as AudioClip;
		if (audioClipVoice == null)
		{
			Debug.LogError("No Voice data( " + voice + " )");
			return false;
		}

		audioSourceVoice.clip = audioClipVoice;
		audioSourceVoice.loop = false;
		audioSourceVoice.volume = 1.0f;
		audioSourceVoice.Play();

		return true;
	}

	/// <summary>
	/// ボイスの再生中か
	/// </summary>
	/// <returns></returns>
	public bool IsPlayingVoice()
	{
		if (audioSourceVoice == null) return false;

		return audioSourceVoice.isPlaying;
	}

	/// <summary>
	/// ボイスの停止
	/// </summary>
	/// <returns></returns>
	public void StopVoice()
	{
		if (audioSourceVoice == null) return;

		audioSourceVoice.Stop();
	}

	/// <summary>
	/// ミタマのボイスの再生
	/// </summary>
	/// <param name="voice"></param>
	/// <returns></returns>
	public bool PlayMitamaVoice(int mitamaID)
	{
		if (!VConfigData.IsOptionEnableSE())
		{
			return true;
		}

		string path = GetMitamaVoicePath(mitamaID);

		Debug.LogWarning("=====VOICE_PATH = " + path + "======");

		if (string.IsNullOrEmpty(path))
		{
			return false;
		}
		// Mitama voices come from content that ResourceManager has already loaded, not from
		// Resources. A null result means the clip is not available, and nothing is played.
		AudioClip clip = ResourceManager.Instance.GetLoadedContentsObject(path, false, ResourceManager.E_TYPE.SOUND) as AudioClip;

		if (clip == null)
		{
			Debug.LogError("Can not Load " + path);
			return false;
		}

		if (audioSourceVoice == null)
		{
			audioSourceVoice = gameObject.AddComponent<AudioSource>();
		}
		// Playback is deferred, so true means the voice was queued, not that it is audible yet.
		StartCoroutine(PlayMitamaVoiceWhenReady(clip));

		return true;
	}

	/// <summary>
	/// クリップの準備ができ次第ボイスを再生
	/// </summary>
	private IEnumerator PlayMitamaVoiceWhenReady(AudioClip clip)
	{
		// The coroutine polls once per frame until the clip is ready; if the clip never becomes
		// ready, it keeps waiting.
		while (!clip.isReadyToPlay)
		{
			yield return null;
		}
		audioSourceVoice.loop = false;
		audioSourceVoice.clip = clip;
		audioSourceVoice.Play();
	}

	/// <summary>
	/// ミタマのVoiceリソースパス
	/// </summary>
	public string GetMitamaVoicePath(int mitamaID)
	{
		string path = string.Empty;
		// An id of 0 is logged, but the lookup still continues.
		if (mitamaID == 0)
		{
			Debug.LogError("INVALID_MITAMA_ID[ " + mitamaID + " ]");
		}

		int voiceID = GetMitamaVoiceID(mitamaID);
		// A voice id of 65535 is treated as "no voice": the path stays empty and PlayMitamaVoice
		// returns false.
		if (voiceID == 65535)
		{
			Debug.LogError("INVALID_VOICE_ID[ " + mitamaID + " ]");
		}
		else
		{
			path = GetVoiceResourcePath(voiceID);
		}

		return path;
	}

	private int GetMitamaVoiceID(int mitamaID)
	{
		// Two table lookups: mitama id to character id, then character id to voice id.
		int charaID = DataManager.GetArrayMitama().GetCharaID(mitamaID);
		return DataManager.GetArrayChara().GetVoiceID(charaID);
	}

	private string GetVoiceResourcePath(int voiceID)
	{
		string bundlePath = "bundle/sound/VOICE/mitama/";
		// The id is zero-padded to five digits. For example, voiceID 42 gives
		// "bundle/sound/VOICE/mitama/mtm_voice_00042_0"; ids of six or more digits are not
		// truncated.
		return bundlePath + "mtm_voice_" + string.Format("{0:00000}", voiceID) + "_0";
	}

	/// <summary>
	/// 有効のBGMかの判定
	/// </summary>
	/// <param name="bgm"></param>
	/// <returns></returns>
	private bool IsValidBGM(E_BGM bgm)
	{
		// Valid ids run from 0 up to one below MAX_BGM_NUM, which keeps the trailing empty path
		// out of reach.
		if (0 <= bgm && bgm < E_BGM.MAX_BGM_NUM)
		{
			return true;
		}
		Debug.LogWarning("不正なBGM_ID( " + bgm + " )です.");
		return false;
	}

	/// <summary>
	/// 有効のSEかの判定
	/// </summary>
	/// <param name="se"></param>
	/// <returns></returns>
	private bool IsValidSE(E_SE se)
	{
		// COMMON_END is the exclusive bound, so the trailing string.Empty entry of PATH_STR_SE can
		// never be played.
		if (0 <= se && se < E_SE.COMMON_END)
		{
			return true;
		}
		Debug.LogWarning("不正なSE_ID( " + se + " )です.");
		return false;
	}

	/// <summary>
	/// 有効のVoiceかの判定
	/// </summary>
	/// <param name="voice"></param>
	/// <returns></returns>
	private bool IsValidVoice(E_VOICE voice)
	{
		// E_VOICE.INVALID doubles as the count of voice ids.
		if (0 <= voice && voice < E_VOICE.INVALID)
		{
			return true;
		}
		Debug.LogWarning("不正なVOICE_ID( " + voice + " )です.");
		return false;
	}

	private void LoadSceneSE()
	{
		// Reads the current scene from SceneManager and hands it to the overload.
		SceneType nowScene = SceneManager.Instance.NowScene;
		LoadSceneSE(nowScene);
	}

	private void LoadSceneSE(SceneType nowScene)
	{
	}

	/// <summary>
	/// ボイスファイルを読む
	/// </summary>
	private void LoadSceneVoice()
	{
	}

	/// <summary>
	/// パスの要素はEで定義した数と合っているかの判定
	/// </summary>
	/// <returns></returns>
	private bool ValidPathNum()
	{
		// Each table ends with one extra string.Empty entry, so its length must be the enum count
		// plus one. The BGM table holds 12 paths and the voice table 6, so this passes only when
		// MAX_BGM_NUM is 12 and E_VOICE.INVALID is 6. An SE mismatch returns without its own log;
		// Init logs it.
		if (PATH_STR_SE.Length != (int)E_SE.COMMON_END + 1/*終末文字に使う*/)
		{
			return false;
		}
		else if (PATH_STR_BGM.Length != (int)E_BGM.MAX_BGM_NUM + 1/*終末文字に使う*/)
		{
			Debug.LogError("Invalid Path Num (BGM)");
			return false;
		}
		else if (PATH_STR_VOICE.Length != (int)E_VOICE.INVALID + 1/*終末文字に使う*/)
		{
			Debug.LogError("Invalid Path Num (VOICE)");
			return false;
		}
		return true;
	}

	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// playTime runs every frame but is only read by the delayed-start check below.
		playTime += Time.deltaTime;

		// Delayed second start of a new track: once it has played silently for firstPlayTime, it
		// is restarted from the beginning at full volume.
		if (playTime >= firstPlayTime && isStart)
		{
			isStart = false;
			audioSourceBGM.Stop();
			audioSourceBGM.volume = 1.0f;
			audioSourceBGM.Play();
			playTime = 0.0f;
		}

		// Turning BGM off in the options while music plays stops it on the next frame.
		if (IsPlayingBGM()
			&& !VConfigData.IsOptionEnableBGM())
		{
			StopBGM();
		}

		if (isFadeout)
		{
			if (audioSourceBGM != null)
			{
				// START only advances to FADE_OUT, so volume starts dropping one frame after
				// PlayBGM.
				if (fadeoutState == E_FADE_OUT_STATE.START)
				{
					fadeoutState = E_FADE_OUT_STATE.FADE_OUT;
				}
				else if (fadeoutState == E_FADE_OUT_STATE.FADE_OUT)
				{
					// Volume drops by deltaTime / 0.5 per frame, so from 1.0 it reaches 0 in about
					// 0.5 s; at 60 fps that is about 0.033 per frame, roughly 30 frames.
					audioSourceBGM.volume -= (1.0f * Time.deltaTime / FADE_OUT_TIME);
					if (audioSourceBGM.volume <= 0.0f)
					{
						fadeoutState = E_FADE_OUT_STATE.FADE_OUT_FINISH;
					}
				}
				else if (fadeoutState == E_FADE_OUT_STATE.FADE_OUT_FINISH)
				{
					// Once the fade ends, the old track is stopped and the reserved one is started
					// silently, with isStart arming the full-volume restart.
					isStart = true;
					isFadeout = false;
					audioSourceBGM.volume = 0.0f;
					audioSourceBGM.Stop();
					PlayBGMInternal();
				}
			}
			else
			{
				// With no source yet there is nothing to fade, so the reserved track starts in the
				// same frame.
				isStart = true;
				isFadeout = false;
				PlayBGMInternal();
			}
		}

		if (isFadeIn)
		{
			// Volume rises by deltaTime / 0.3 per frame and is clamped at 1.0. The FINISH state
			// then clears the flag one frame later.
			fadeInTimer += Time.deltaTime;
			if (audioSourceBGM != null)
			{
				if (fadeinState == E_FADE_IN_STATE.START)
				{
					fadeinState = E_FADE_IN_STATE.FADE_IN;
				}
				else if (fadeinState == E_FADE_IN_STATE.FADE_IN)
				{
					audioSourceBGM.volume += (1.0f * Time.deltaTime / FADE_IN_TIME);
					if (audioSourceBGM.volume >= 1.0f)
					{
						audioSourceBGM.volume = 1.0f;
						fadeinState = E_FADE_IN_STATE.FADE_IN_FINISH;

					}
				}
				else if (fadeinState == E_FADE_IN_STATE.FADE_IN_FINISH)
				{
					fadeInTimer = 0.0f;
					isFadeIn = false;
				}
			}
		}

		// Clearing the clip of idle SE sources keeps IsPlayingSE and StopSE matching by name only
		// against sounds that are still playing, and releases the reference to the clip.
		for (int i = 0; i < this.audioSourceSE.Length; i++)
		{
			if (audioSourceSE[i] == null)
			{
				continue;
			}

			if (!audioSourceSE[i].isPlaying)
			{
				audioSourceSE[i].clip = null;
			}
		}
		// Same clean-up for the single voice source.
		if (audioSourceVoice != null && !audioSourceVoice.isPlaying)
		{
			audioSourceVoice.clip = null;
		}
	}
}
