/*
 * Builds and runs the battle screen's 2D interface: four kind buttons, four answer buttons under a
 * quiz label, a circle/cross fever panel, the menu button, enemy sprites and their lock-on marker.
 * Button presses are turned into slot numbers and passed to callbacks that an owning controller
 * registers. btlDeckInfo and questData must be set before Initialize, because Init2DSceneCommon
 * calls btlDeckInfo.CreateUI and CreateBattleAnnounce reads questData.BattleCount; the atlases
 * built by CreateEnemyAtlas and CreateMitamaAtlas are whatever those fields hold at that moment.
 * Each round goes through PanelUpAnime, which swaps the kind panel for the answer panel, and
 * PanelDownAnime, which reveals the answer and swaps back. The fields isUpPosition, selectKindNo,
 * selectAnswerNo and the two isPlaying flags record where that cycle stands, and BtlUIFinalize
 * tears everything down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleUIManager : MonoBehaviour
{
	/// <summary>
	/// Kind presses reach the owner through this delegate with slot 0 to 3; while it is null,
	/// PushKindButton ignores the press completely, including its sound and drum-effect reset.
	/// </summary>
	public delegate void PushKindBtnCallback(int slot);
    protected PushKindBtnCallback kindBtnCallback = null;
    public void SetupPushKindBtnCallback(PushKindBtnCallback func) { kindBtnCallback = func; }

    /// <summary>
    /// Answer presses are reported with the button index 0 to 3; with no callback set the press is
    /// dropped and selectAnswerNo is left unchanged.
    /// </summary>
    public delegate void PushAnsBtnCallback(int slot);
    protected PushAnsBtnCallback ansBtnCallback = null;
    public void SetupPushAnsBtnCallback(PushAnsBtnCallback func) { ansBtnCallback = func; }

    /// <summary>
    /// The circle/cross callback receives true from the circle button and false from the cross
    /// button; nothing is recorded locally.
    /// </summary>
    public delegate void PushOXBtnCallback(bool isCircle);
    protected PushOXBtnCallback oxBtnCallback = null;
    public void SetupPushOXBtnCallback(PushOXBtnCallback func) { oxBtnCallback = func; }

    /// <summary>
    /// Called with no arguments when the menu button is released; PushMenuButton skips it while it
    /// is null.
    /// </summary>
    public delegate void PushMenuBtnCallback();
    protected PushMenuBtnCallback menuBtnCallback = null;
    public void SetupPushMenuBtnCallback(PushMenuBtnCallback func) { menuBtnCallback = func; }

    /// <summary>
    /// These four callbacks are not stored in this class; they go straight to btlDeckInfo, so
    /// SetActiveUnitTurnScript must have run first or the call throws on a null reference.
    /// </summary>
    public void SetupPushFeverBtnCallback(ASpriteInteract.PushSpriteCallback func) { btlDeckInfo.SetFeverBtnCallback(func); }
    public void SetupPushSkillBtnCallback(ASpriteInteract.PushSpriteCallback func) { btlDeckInfo.SetSkillBtnCallback(func); }
    public void SetupPushUnitTurnSkillBtnCallback(ASpriteInteract.PushSpriteCallback func) { btlDeckInfo.SetUnitTurnSkillBtnCallback(func); }
    public void SetupLongTapSkillBtnCallback(ASpriteInteract.PushSpriteCallback func) { btlDeckInfo.SetLongTapSkillBtnCallback(func); }

    /// <summary>
    /// Sizes the oxButton array and bounds the loop in SetOXButtonEnabled; Init2DSceneFever and the
    /// fever methods loop to a literal 2 instead, so both must stay equal.
    /// </summary>
    protected const int oxAnswerPanelNum = 2;
    /// <summary>
    /// Divides 0 to 255 channel values into Unity's 0 to 1 color range, e.g. 90 / 255 gives about
    /// 0.353 in feverBatsuColor.
    /// </summary>
    protected const float MaxColor = 255.0f;

    /// <summary>
    /// Cloud sprite created in Init2DSceneCommon; SetCloudSpriteVisible toggles it, so that call
    /// needs Initialize to have run.
    /// </summary>
    protected GameObject cloudM;
    /// <summary>
    /// Root objects for the answer, kind, common background and fever panels. Initialize creates
    /// them empty and unparented; the Init2DScene methods attach each one beside the first sprite
    /// they create, and BtlUIFinalize destroys them.
    /// </summary>
    protected GameObject objAnsPanel = null;
    protected GameObject objKindPanel = null;
    protected GameObject battlePanelBg = null;
    protected GameObject feverPanel = null;

    /// <summary>
    /// Created by CreateBattleAnnounce during Init2DSceneBattleMenuBar; the Haku, Mitama, tips and
    /// continuous-correct methods forward to it and fail if Initialize has not run.
    /// </summary>
    protected BattleAnnounce battleAnnounce = null;
    /// <summary>
    /// quizLabel wraps the object that holds the quiz text, gauge and question number; quizLabelL
    /// and quizLabelR are the separately parented side pieces that PanelUpAnime slides into place.
    /// </summary>
    protected AnimationObject quizLabel = null;
    protected AnimationObject quizLabelL = null;
    protected AnimationObject quizLabelR = null;
    protected GameObject quizSprtW = null;
    protected UISendMessage quizMsg = null;
	/// <summary>
	/// Set by SetupEnemy. Element 0 decides whether the whole group is set up as a boss or as a
	/// normal group, and several loops assume every element is non-null.
	/// </summary>
	protected UnitEnemy[] unitEnemy = null;
    protected UISlider answerGauge = null;
    protected UISlider feverTimeGauge = null;
    /// <summary>
    /// Placeholder atlas whose sprite names are "empty", created in Initialize on the scene atlas
    /// and released in BtlUIFinalize.
    /// </summary>
    protected UnitAtlas emptyAtlas = null;
    /// <summary>
    /// Groups the widgets of one button. Kind and answer buttons fill it differently: only kind
    /// buttons set correctRatioLabel and spriteSkillBase, and on answer buttons actType is the
    /// circle/cross marker while labelKind holds the answer text.
    /// </summary>
    public class BattleButton
    {
        public AnimationObject btnObject = null;
        public UISprite sprite = null;
        public UILabel labelKind = null;
        public UISprite actType = null;
        public UISprite gunreType = null;
        public UIButton button = null;
        public UISprite[] correctRatioLabel = null;
        public UISprite spriteSkillBase = null;
    }
    /// <summary>
    /// Per kind-slot drum effect: the sprite, its AnimationObject and a flag marking whether that
    /// slot takes part in the next DrumButtonEffectImpl run. All three are indexed by kind slot 0
    /// to 3.
    /// </summary>
    protected UISprite[] effectDrumSprite = new UISprite[4];
    protected bool[] effectDrumFlag = new bool[4];
    protected AnimationObject[] effectDrumAnime = new AnimationObject[4];
    /// <summary>
    /// Both arrays start with four empty BattleButton objects so the Init2DScene methods can assign
    /// fields directly without allocating.
    /// </summary>
    protected BattleButton[] kindButton = new BattleButton[4] { new BattleButton(), new BattleButton(),new BattleButton(),new BattleButton() };
    protected BattleButton[] choiceButton = new BattleButton[4] { new BattleButton(), new BattleButton(), new BattleButton(), new BattleButton() };

    /// <summary>
    /// True while the answer panel is up. SwitchPanel reads it so a request for the side already
    /// shown does not restart an animation; PanelUpAnime sets it only when a kind was chosen and
    /// PanelDownAnime clears it at its end.
    /// </summary>
    protected bool isUpPosition = false;
    protected UISendMessage oxQuizLabel = null;
    protected GameObject[] oxButton=new GameObject[oxAnswerPanelNum];
    protected UILabel oxQuizTimer = null;
    /// <summary>
    /// Slot of the last pressed kind button, -1 before any press. PanelUpAnime skips its
    /// kind-button block when it is -1, and FinishUpAnime uses it as an index; nothing in this
    /// class resets it.
    /// </summary>
    protected int selectKindNo = -1;
    /// <summary>
    /// Index of the answer pressed this round, or -1 when none was pressed. PanelDownAnime uses it
    /// to grey out a wrong choice and FinishDownAnime resets it to -1.
    /// </summary>
    protected int selectAnswerNo = -1;
    /// <summary>
    /// Raised at the start of PanelUpAnime or PanelDownAnime and cleared in FinishUpAnime or
    /// FinishDownAnime; callers poll them through IsPlayAnswerPanelAnime and IsPlayKindPanelAnime.
    /// </summary>
    protected bool isPlayingAnswerPanelAnime = false;
    protected bool isPlayingKindPanelAnime = false;

    /// <summary>
    /// Element 0 shows the tens digit and element 1 the ones digit of the question number;
    /// UpdateQuestionNumber rewrites both.
    /// </summary>
    protected UISprite[] questionNumbSprite = new UISprite[2];
    /// <summary>
    /// The two fever cross marks; UpdateFeverBatsuNum recolors them with feverBatsuColor.
    /// </summary>
    protected UISprite[] feverBatsuSprite = new UISprite[2];
    protected BattleUIEffect btlUIEffect = null;

    /// <summary>
    /// Indexed by FeverBatsuColorType: UNUSE is the grey (90, 90, 90) and USED the blue (0, 89,
    /// 190), both divided by MaxColor.
    /// </summary>
    protected Color[] feverBatsuColor = new Color[]{
		new Color( 90 / MaxColor, 90 / MaxColor, 90 / MaxColor ),
		new Color(  0 / MaxColor, 89 / MaxColor, 190 / MaxColor )
    };

    /// <summary>
    /// Values are used as indices into feverBatsuColor, so UNUSE and USED must keep the order of
    /// that array.
    /// </summary>
    protected enum FeverBatsuColorType
    {
        UNUSE,
        USED,
        MAX_TYPE
    }

    /// <summary>
    /// Four sprites of the quiz label whose names ChangeQuizLabelSprite switches by difficulty.
    /// Center, left and right are shown during PanelUpAnime's opening, and FinishMakimonoAnime
    /// hides them and shows whole instead.
    /// </summary>
    protected class QuizLabelMakimono
    {
        public UISprite center = null;
        public UISprite left = null;
        public UISprite right = null;
        public UISprite whole = null;
    }
    protected QuizLabelMakimono makimono = null;

    /// <summary>
    /// Pairs the correct-rate label and the timer label so they are shown and hidden together by
    /// alpha rather than by deactivation, which leaves their text and color untouched.
    /// </summary>
    protected class QuizSubInfo
    {
        public UILabel percent = null;
        public UILabel timer = null;
        public QuizSubInfo( UILabel per, UILabel ti )
        {
            this.percent = per;
            this.timer = ti;
        }

        public void DispOn()
        {
            SetAlpha( 1.0f );
        }

        public void DispOff()
        {
            SetAlpha( 0.0f );
        }

        /// <summary>
        /// Each label is checked on its own, so a missing one does not stop the other from
        /// changing.
        /// </summary>
        protected void SetAlpha( float alpha )
        {
            if( percent != null ){
				percent.alpha = alpha;
            }
			
			if( timer != null ){
				timer.alpha = alpha;
			}
		}
    }
    /// <summary>
    /// Built at the end of Init2DSceneAns; SetupAnswerButton, UpdateAnswerTimeGauge and the panel
    /// animations use it without a null check.
    /// </summary>
    protected QuizSubInfo quizSubInfo = null;

    /// <summary>
    /// One face sprite per valid deck slot, added in slot order by Init2DSceneFever and handed to
    /// FeverEffect.Init as an array in Initialize.
    /// </summary>
    protected List< UISprite > feverMember = new List< UISprite >();
    /// <summary>
    /// Full-width black mask created inactive by InitButtonMask with the UIManager's disable-mask
    /// alpha.
    /// </summary>
    protected UISprite maskSprite;
    protected CameraBattle camBattle = null;
    protected BattleDeckInfo btlDeckInfo = null;
    /// <summary>
    /// Only created outside the tutorial, so SetButtonDeactive checks it for null.
    /// </summary>
    protected UIButton menuBtn;
    /// <summary>
    /// Set by SetupAnswerButton. PanelUpAnime and PanelDownAnime read its candidates, so
    /// SetupAnswerButton must run before either animation.
    /// </summary>
    protected QuizData nowQuizData;
    protected BattleStage btlStage = null;
    protected BossAtlas bosAtlas = null;
    /// <summary>
    /// Null until FinishLoadBossAtlasCallback stores the atlas loaded by PrepareBossAtlas.
    /// </summary>
    public BossAtlas bossAtlas{ get{ return bosAtlas; } }
    protected bool isHayafuriAnime = false;
    /// <summary>
    /// While this is true, PanelDownAnime waits at its end before calling FinishDownAnime.
    /// </summary>
    public bool HayafuriAnime{ get{ return isHayafuriAnime; } set{ isHayafuriAnime = value; } }
    /// <summary>
    /// Raised by FinishLoadBossAtlasCallback and read through IsFinishLoadBossAtlas; nothing in
    /// this class sets it back to false.
    /// </summary>
    protected bool isFinishLoadBossAtlas = false;

    /// <summary>
    /// Shared lock-on component on this GameObject, created or reused by InitLockonMarker and
    /// updated each frame from OnUpdate.
    /// </summary>
    protected LockonMarker lockonMarker = null;
    /// <summary>
    /// mitamaEffAtlas is fetched in Initialize; enemyAtlas and enemyAttrAtlas come from
    /// CreateEnemyAtlas, the two Mitama atlases from CreateMitamaAtlas. BtlUIFinalize destroys the
    /// GameObjects of all but the effect atlas.
    /// </summary>
    protected UIAtlas mitamaEffAtlas=null;
    protected UIAtlas enemyAtlas = null;
    protected UIAtlas enemyAttrAtlas;
    protected UIAtlas mitamaUIAtlas = null;
    public UIAtlas MitamaUIAtlas { get { return mitamaUIAtlas; } }
    protected UIAtlas mitamaFaceAtlas = null;
    public UIAtlas MitamaFaceAtlas { get { return mitamaFaceAtlas; } }

    /// <summary>
    /// Set through SetPassiveSkillManager; UpdateHpGauge calls it when a boss part breaks, so it
    /// must be set before any boss HP update.
    /// </summary>
    protected PassiveSkillManager passiveSkillMgr = null;


	/// <summary>
	/// Parent of the question-number digits. It carries its own UISprite so PanelUpAnime can set
	/// and animate its alpha for the whole group.
	/// </summary>
	protected GameObject questionNumberObject = null;
    /// <summary>
    /// Both are components added in Initialize and finalized in BtlUIFinalize.
    /// </summary>
    protected FeverEffect feverEffectMgr = null;
    protected BattleSkillEffect skillEffectMgr = null;
    /// <summary>
    /// Assigned by CreateStage, RequestLoadEnemyTexture and CreateEnemyAtlas. GetEnemyIDs,
    /// GetEnemyList and CreateBattleAnnounce read this field rather than any parameter.
    /// </summary>
    protected QuestData questData = null;
    /// <summary>
    /// Set by SetBattleNo and passed to every EnemyStillManager.UpdateHpGauge call.
    /// </summary>
    protected int battleCount;

    /// <summary>
    /// Created on first drop in UpdateHpGauge; IsPlayDropItemAnime returns false while it is still
    /// null.
    /// </summary>
    protected DropItem dropItemScript = null;
    /// <summary>
    /// Set by SetBattleController; UpdateHpGauge clears its DestroyedParts when the boss body dies,
    /// so it must be set before a boss fight.
    /// </summary>
    protected BattleController btlCtrl;

    /// <summary>
    /// These four names are passed as strings to the kind-button layouts in Init2DSceneKind, so
    /// renaming them means updating those strings; they map to slots 0 to 3.
    /// </summary>
    private void PushKind1() { PushKindButton(0); }
    private void PushKind2() { PushKindButton(1); }
    private void PushKind3() { PushKindButton(2); }
    private void PushKind4() { PushKindButton(3); }

    /// <summary>
    /// Clears all four drum flags and hides the drum sprites before reporting the press. A
    /// DrumButtonEffectImpl still running checks the flags at each step, so it skips its remaining
    /// moves for every slot. The slot is stored first so PanelUpAnime and FinishUpAnime can find
    /// the chosen button.
    /// </summary>
    private void PushKindButton( int slot )
    {
        if (kindBtnCallback != null)
        {
            for (int i = 0; i < 4; i++)
            {
                effectDrumFlag[i] = false;
                effectDrumSprite[i].gameObject.SetActive(false);
            }
            selectKindNo = slot;
            kindBtnCallback(slot);
            SoundManager.Instance.PlaySE( E_SE.BTL_UI_CHOICE, 0.5f );
        }
    }

    /// <summary>
    /// Referred to by name in the answer-button layouts of Init2DSceneAns; they map to indices 0 to
    /// 3.
    /// </summary>
    private void PushAns1() { PushAnswerButton(0); }
    private void PushAns2() { PushAnswerButton(1); }
    private void PushAns3() { PushAnswerButton(2); }
    private void PushAns4() { PushAnswerButton(3); }

    /// <summary>
    /// The index is recorded before the callback runs, so even if the callback starts
    /// PanelDownAnime at once, the wrong choice is already known there.
    /// </summary>
    private void PushAnswerButton(int btnID)
    {
        if (ansBtnCallback != null)
        {
            selectAnswerNo = btnID;
            ansBtnCallback(btnID);
        }
    }

    /// <summary>
    /// Referred to by name in the fever button layouts; circle reports true and cross false.
    /// </summary>
    private void PushAnsCircle() { PushOXButton(true); }
    private void PushAnsCross() { PushOXButton(false); }

    private void PushOXButton(bool isCircle)
    {
        if (oxBtnCallback != null)
        {
            oxBtnCallback(isCircle);
        }
    }

    /// <summary>
    /// Must run before Initialize and before any Setup*BtnCallback that forwards to btlDeckInfo,
    /// since those dereference it unconditionally.
    /// </summary>
    public void SetActiveUnitTurnScript( BattleDeckInfo bdi )
    {
        this.btlDeckInfo = bdi;
    }

    public void SetPassiveSkillManager( PassiveSkillManager pSkillMgr )
    {
        this.passiveSkillMgr = pSkillMgr;
    }

    /// <summary>
    /// Adds a BattleStage component and initializes it with the quest, then keeps the quest for
    /// CreateBattleAnnounce and the enemy list methods. Calling it twice adds a second BattleStage
    /// and keeps only the newer one in btlStage.
    /// </summary>
    public virtual void CreateStage(QuestData qd)
    {
        btlStage = this.gameObject.AddComponent<BattleStage>();
        btlStage.Init(qd);
        this.questData = qd;
    }

    /// <summary>
    /// Order of the Init2DScene calls matters: Init2DSceneFever fills feverMember before
    /// FeverEffect.Init reads it, Init2DSceneBattleMenuBar creates battleAnnounce, and
    /// Init2DSceneEffect creates btlUIEffect. quizData must hold at least four entries because
    /// Init2DSceneKind indexes 0 to 3.
    /// </summary>
    public virtual void Initialize( QuizData[] quizData )
    {
        mitamaEffAtlas = AtlasManager.Instance.GetMitamaEffectAtlas();

        // The four panel roots start empty; each Init2DScene method later re-parents one of them
        // beside a sprite it creates. objAnsPanel is re-parented twice, first in Init2DSceneAns
        // and again in Init2DSceneFever, so its final parent comes from the fever board.
        this.objAnsPanel = new GameObject();
        this.objAnsPanel.name = "AnswerBase";
        this.objKindPanel = new GameObject();
        this.objKindPanel.name = "KindBase";
        this.battlePanelBg = new GameObject();
        this.battlePanelBg.name = "BattleCommon";
        this.feverPanel = new GameObject();
        this.feverPanel.name = "FeverPanel";

        // The placeholder atlas draws its "empty" sprites from the current scene atlas.
        emptyAtlas = new UnitAtlas();
        emptyAtlas.uiAtlas = UIManager.Instance.UISceneAtlas;
        emptyAtlas.turnSpriteName = "empty";
        emptyAtlas.stillSpriteName = "empty";

        Init2DSceneCommon();
        Init2DSceneKind( quizData );
        Init2DSceneAns();
        Init2DSceneFever();
        InitButtonMask();
        Init2DSceneBattleMenuBar();
        Init2DSceneEffect();


        // FeverEffect gets the fever panel and a snapshot array of feverMember, so sprites added
        // to the list later are not seen by it.
        feverEffectMgr = this.gameObject.AddComponent< FeverEffect >();
        feverEffectMgr.Init(mitamaUIAtlas, mitamaEffAtlas, feverPanel, feverMember.ToArray());

        // Only the Mitama UI atlas is passed, so CreateMitamaAtlas must run before Initialize for
        // skill effects to have sprites.
        skillEffectMgr = this.gameObject.AddComponent< BattleSkillEffect >();
        skillEffectMgr.Init( mitamaUIAtlas );

        // Leaves every answer button and kind button disabled and greyed, so nothing can be
        // pressed until StartBattle enables them.
        EndBattle();

        // The camera is assigned last, so InitLockonMarker and Change3DScene, which both use it,
        // only work once Initialize has returned.
        camBattle = (CameraBattle)CameraManager.Instance.CameraScript;
    }

    /// <summary>
    /// Does nothing before Init2DSceneBattleMenuBar has created battleAnnounce.
    /// </summary>
    public void SetAcquiredData(BtlSuspend.S_BATTLE_SUSPEND_DATA btlSuspendData)
    {
        if (battleAnnounce != null)
        {
            battleAnnounce.SetAcquiredDataFromSuspendData(btlSuspendData);
        }
    }

    /// <summary>
    /// Reuses a LockonMarker already on this GameObject, so the boss path and the normal path
    /// across battles share one instance. OnCreate and the DeckManager registration still run on
    /// every call.
    /// </summary>
    protected void InitLockonMarker()
    {
        // 敵数字/ロックオンのデータ.
        lockonMarker = this.gameObject.GetComponent<LockonMarker>();
        if( lockonMarker == null )
        {
            lockonMarker = this.gameObject.AddComponent< LockonMarker >();
        }

        lockonMarker.OnCreate();
        DeckManager.Instance.SetLockonMarker( lockonMarker );
        lockonMarker.SetCameraScirpt( this.camBattle );
    }

    /// <summary>
    /// Callbacks are cleared first so presses during teardown are dropped; then the helper
    /// components are finalized, the panel roots destroyed, and the atlases destroyed through their
    /// GameObjects. The field references themselves are not cleared.
    /// </summary>
    public virtual void BtlUIFinalize()
    {
        if( emptyAtlas != null )
        {
            emptyAtlas.uiAtlas = null;
            emptyAtlas = null;
        }

        kindBtnCallback = null;
        ansBtnCallback = null;
        oxBtnCallback = null;
        menuBtnCallback = null;

        if( skillEffectMgr != null )
        {
            skillEffectMgr.OnFinalize();
        }
        if( feverEffectMgr != null )
        {
            feverEffectMgr.OnFinalize();
        }

        if( lockonMarker != null )
        {
            lockonMarker.OnFinalize();
        }

        if( btlUIEffect != null )
        {
            btlUIEffect.OnFinalize();
        }

        // ステージのファイナライズ.
        if( btlStage != null )
        {
            btlStage.OnFinalize();   
        }
    

        if( battleAnnounce != null )
        {
            battleAnnounce.OnFinalize();
        }

        if(objAnsPanel != null)Destroy(objAnsPanel);
        if(objKindPanel != null)Destroy(objKindPanel);
        if(battlePanelBg != null)Destroy(battlePanelBg);
        if(feverPanel != null)Destroy(feverPanel);
        // qLabelObj sits beside the panel roots rather than under them, so destroying the panels
        // does not remove it and it is destroyed separately.
        if( quizLabel != null )
        {
            Destroy( quizLabel.AnimeObject );
        }
        if (enemyAtlas != null) { Destroy(enemyAtlas.gameObject); }
        if (enemyAttrAtlas != null) { Destroy(enemyAttrAtlas.gameObject); }
        if (mitamaUIAtlas != null) { Destroy(mitamaUIAtlas.gameObject); }
        if (mitamaFaceAtlas != null) { Destroy(mitamaFaceAtlas.gameObject); }
    }

    /// <summary>
    /// true brings up the answer panel and false returns to the kind panel. Each direction only
    /// starts when isUpPosition shows the other side, so repeated requests are ignored while that
    /// side is already shown.
    /// </summary>
    public virtual void SwitchPanel( bool IsVisibleAnsPanel )
    {
        if( IsVisibleAnsPanel == true )
        {
            if( this.isUpPosition == false )
            {
                StartCoroutine( PanelUpAnime() );
            }
        }
        else
        {
            if( this.isUpPosition == true )
            {
                StartCoroutine( PanelDownAnime() );
            }
        }
    }

    /// <summary>
    /// Seven category messages are indexed by quizKind. For example kind 2 returns the CATEGORY_3
    /// message, and any kind of 7 or more returns an empty string.
    /// </summary>
    protected string GenreString(QuizData quizData)
    {
        string[] genreString = new string[]
        {
            SysMsgManager.GetMsg( E_SYS_MSG.SONTOA_STATUS_CATEGORY_1 ),
            SysMsgManager.GetMsg( E_SYS_MSG.SONTOA_STATUS_CATEGORY_2 ),
            SysMsgManager.GetMsg( E_SYS_MSG.SONTOA_STATUS_CATEGORY_3 ),
            SysMsgManager.GetMsg( E_SYS_MSG.SONTOA_STATUS_CATEGORY_4 ),
            SysMsgManager.GetMsg( E_SYS_MSG.SONTOA_STATUS_CATEGORY_5 ),
            SysMsgManager.GetMsg( E_SYS_MSG.SONTOA_STATUS_CATEGORY_6 ),
            SysMsgManager.GetMsg( E_SYS_MSG.SONTOA_STATUS_CATEGORY_7 )
        };

        int kind = (int)quizData.quizKind;
        return (kind< genreString.Length) ? genreString[kind] : string.Empty;
    }

    // サブのジャンル
    protected string GetSubGenre(QuizData quizData)
    {
        return GenreString( quizData );
    }

    /// <summary>
    /// Fills the four answer labels with alpha 0 so they stay hidden until QueueQuizLabel raises
    /// them, and queues the question text with the wait flag. nowQuizData is set here and later
    /// read by both panel animations.
    /// </summary>
    public virtual void SetupAnswerButton(QuizData quizData)
    {
        nowQuizData = quizData;
        for (int i = 0; i < 4; i++)
        {
            // Reads candidate entries 0 to 3, so the quiz must carry at least four candidates.
            string str = nowQuizData.candidate[i].ansString;
            choiceButton[i].labelKind.text = str;
            choiceButton[i].labelKind.alpha = 0;
        }
        quizMsg.SetMessage(nowQuizData.quizString, true);

        // The rate is cut to an int, so 37.8 is shown as 37; the line reads as the rate message, "
        // : ", the number and the percent suffix.
        int percent = (int)quizData.percent;
        string percentMsg = SysMsgManager.GetMsg(E_SYS_MSG.BTL_CORRECT_ANSER_RATE);
		Debug.Log( percent );
        string parcentMsg = SysMsgManager.GetMsg( E_SYS_MSG.SYUREN_PARCENT );
		
        quizSubInfo.percent.text = string.Format("{0} : {1}{2}", percentMsg, percent, parcentMsg);
        // The timer text starts from the full AnswerTimer with two decimals and the first timer
        // color, undoing any value left from the previous question.
        quizSubInfo.timer.text = string.Format("{0:f2}", BattleController.AnswerTimer);
        quizSubInfo.timer.color = TimerColor[0];
        ChangeQuizLabelSprite(quizData);
    }

    /// <summary>
    /// Difficulty is written as a two-digit suffix on all four sprite names, e.g. difficulty 2
    /// gives "btl_win_question_base_02", "_left_02", "_right_02" and "btl_win_question_02".
    /// </summary>
    protected virtual void ChangeQuizLabelSprite(QuizData quizData)
    {
        int difficultId = (int)quizData.quizDifficult;

        string difficultName = string.Format("btl_win_question_base_{0:00}", difficultId);
        UISprite center = this.makimono.center;
        center.spriteName = difficultName;

        string difficultNameLeft = string.Format("btl_win_question_left_{0:00}", difficultId);
        UISprite left = this.makimono.left;
        left.spriteName = difficultNameLeft;

        string difficultNameRight = string.Format("btl_win_question_right_{0:00}", difficultId);
        UISprite right = this.makimono.right;
        right.spriteName = difficultNameRight;

        string difficultNameWhole = string.Format("btl_win_question_{0:00}", difficultId);
        UISprite whole = this.makimono.whole;
        whole.spriteName = difficultNameWhole;
    }

    public virtual void ResetActiveTurn()
    {
        btlDeckInfo.ResetActiveTurn();
    }

    /// <summary>
    /// Splits the rate into digits. For 47 the hundreds sprite is hidden, the tens sprite becomes
    /// "btl_prt_num_01_04" and shows, and the ones sprite becomes "btl_prt_num_01_07"; for 7 the
    /// tens sprite is hidden. The hundreds sprite only toggles visibility and keeps the name it was
    /// created with, and the ones sprite is never hidden here.
    /// </summary>
    private void SetCorrectRatio(int slot, QuizData qData)
    {
        int ratio = (int)qData.percent;

        // 百の位
        int hyaku = ratio / 100;
        kindButton[slot].correctRatioLabel[0].gameObject.SetActive(hyaku != 0);

        // 十の位
        int temp = ratio % 100;
        int ten = temp / 10;
        string tenName1 = string.Format("btl_prt_num_01_{0:00}", ten);
        kindButton[slot].correctRatioLabel[1].spriteName = tenName1;
        kindButton[slot].correctRatioLabel[1].gameObject.SetActive(ten != 0);

        // 一の位
        int ichi = ratio % 10;
        string tenName2 = string.Format("btl_prt_num_01_{0:00}", ichi);
        kindButton[slot].correctRatioLabel[2].spriteName = tenName2;
    }

    /// <summary>
    /// One sprite name chosen by difficulty is used for all four button states and for the additive
    /// glow, so hover, press and disabled states keep the same image. isBlink only marks the slot's
    /// drum flag; the drum itself runs later from FinishKindButtonFadeInAnime or KindButtonEffect.
    /// </summary>
    public virtual void SetupKindButtonLabel(int slot, QuizData quizData, bool isAnime = false, bool isBlink = false)
    {
        string sprName = GetDifficultTypeSpriteName(quizData);
        kindButton[slot].actType.spriteName = GetAccesarySpriteName(quizData);
        kindButton[slot].gunreType.spriteName = GetGunreTypeSpriteName(quizData);

        SetCorrectRatio(slot, quizData);

        var sb = kindButton[slot].button;
        sb.hoverSprite = sprName;
        sb.pressedSprite = sprName;
        sb.disabledSprite = sprName;
        sb.normalSprite = sprName;

        // btlDeckInfo.GetActiveUnit must return a unit here; the set sound plays only when that
        // unit can act.
        if (isAnime)
        {
            UnitBase ub = btlDeckInfo.GetActiveUnit();
            if (ub.IsEnableAction())
            {
                SoundManager.Instance.PlaySE(E_SE.BTL_UI_SET,0.5f);
            }
            
            // The button animates from wherever it currently is back to its recorded default
            // position over 0.2 s. FinishKindButtonFadeInAnime is named as a string and runs when
            // the move ends.
            var v = kindButton[slot].btnObject.DefaultPosition;
            float time = 0.2f;
            kindButton[slot].btnObject.AnimeObject.SetActive(true);

            var animeParam = new UIAnimeRequestParamVector(
                UIAnimeType.UAT_POSITION_3D, time, v, this, "FinishKindButtonFadeInAnime");

            UIAnimeManager.Instance.RequestAnime(kindButton[slot].btnObject.AnimeObject, animeParam);
        }

        if (isBlink)
        {
            effectDrumFlag[slot] = true;
        }

        BattleButtonEffect eff = kindButton[slot].button.GetComponent<BattleButtonEffect>();
        eff.ChangeAdditiveSpriteName(sprName);
    }

    /// <summary>
    /// Called by name when the fade-in move ends. Enabling goes through SetKindButtonEnable, so the
    /// buttons stay disabled while a tutorial arrow is displayed, and the drum starts for whichever
    /// slots are flagged.
    /// </summary>
    protected virtual void FinishKindButtonFadeInAnime()
    {
        this.SetKindButtonEnable(true);
        StartCoroutine(DrumButtonEffectImpl());
    }

    /// <summary>
    /// Plays the drum effect for every flagged slot in four timed steps, reading the flags again at
    /// each step. At 0.1 s a sprite fades to alpha 0.3 and moves to x 43; 0.187 s later it slides
    /// to x 358; 0.127 s later it fades out and its flag is cleared; 0.1 s after that all four
    /// sprites are deactivated whether flagged or not.
    /// </summary>
    public virtual IEnumerator DrumButtonEffectImpl()
    {
        yield return new WaitForSeconds(0.1f);
        for( int i = 0 ; i < 4 ; i++ )
        {
            if( effectDrumFlag[ i ] == true )
            {
                effectDrumSprite[ i ].gameObject.SetActive( true );
                effectDrumAnime[ i ].ResetTransform();
                effectDrumSprite[ i ].alpha = 0.0f;
                var paramAlpha = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 0.1f, 0.3f );
                UIAnimeManager.Instance.RequestAnime( effectDrumSprite[ i ].gameObject, paramAlpha );
			
                // 612 + 97 * i is the y given to slot i's effect sprite in Init2DSceneKind (button
                // y 556 + 97 * i plus 56); for slot 2 that is 806.
                Vector2 toVec = new Vector2( 43, 612 + 97 * i );
                var paramPos = new UIAnimeRequestParamVector2D( UIAnimeType.UAT_POSITION_SCREEN, 0.22f, toVec );
                UIAnimeManager.Instance.RequestAnime( effectDrumSprite[ i ].gameObject, paramPos );
            }
        }

        yield return new WaitForSeconds( 0.187f );
        for( int i = 0 ; i < 4 ; i++ )
        {
            if( effectDrumFlag[ i ] == true )
            {
                Vector2 toVec = new Vector2( 358, 612 + 97 * i );
                var paramPos = new UIAnimeRequestParamVector2D( UIAnimeType.UAT_POSITION_SCREEN, 0.16f, toVec );
                UIAnimeManager.Instance.RequestAnime( effectDrumSprite[ i ].gameObject, paramPos );
            }
        }

        yield return new WaitForSeconds( 0.127f );
        for( int i = 0 ; i < 4 ; i++ )
        {
            if( effectDrumFlag[ i ] == true )
            {
                var paramAlpha = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 0.1f, 0.0f );
                UIAnimeManager.Instance.RequestAnime( effectDrumSprite[ i ].gameObject, paramAlpha );
                effectDrumFlag[ i ] = false;
            }
        }

        yield return new WaitForSeconds( 0.1f );
        for( int i = 0 ; i < 4 ; i++ )
        {
            effectDrumSprite[ i ].gameObject.SetActive( false );
        }

        yield return null;
    }

    /// <summary>
    /// ENFORCE, PANEL_ENFORCE, REMOVE_MISS and WHOLY_ATK show the label and the white base sprite;
    /// any other effect leaves both as they were, which after ResetQuizFactorLabel means hidden.
    /// </summary>
    public virtual void SetupQuizFactorLabel(int slot, QuizData quizData)
    {
        switch (quizData.skillEffect)
        {
            case QuizData.SkillEffect.ENFORCE:
                kindButton[slot].labelKind.gameObject.SetActive(true);
                kindButton[slot].spriteSkillBase.gameObject.SetActive( true );
                kindButton[slot].spriteSkillBase.color = UIManager.Instance.defaultWhite;
                if (quizData.isInstantDeath)
                {
                    kindButton[slot].labelKind.text = SysMsgManager.GetMsg(E_SYS_MSG.BATTLE_UI_DEATH);
                }
                else
                {
                    // The factor is shown with one decimal, so 1.5 reads "1.5" and 2 reads "2.0".
                    float factor = quizData.SkillFactor;
                    kindButton[slot].labelKind.text = string.Format("{0:f1}", factor);
                }
                break;

                case QuizData.SkillEffect.PANEL_ENFORCE:
                    kindButton[slot].labelKind.gameObject.SetActive(true);
                    kindButton[slot].spriteSkillBase.gameObject.SetActive( true );
                    kindButton[slot].spriteSkillBase.color = UIManager.Instance.defaultWhite;

                    // For PANEL_ENFORCE the SkillFactor holds a difficulty value: MEDIUM picks the
                    // normal message, HIGH the hard message, and anything else an empty string.
                    QuizDifficulty quizDiff = (QuizDifficulty)((int)quizData.SkillFactor);
                    kindButton[slot].labelKind.text = (quizDiff == QuizDifficulty.QD_MEDIUM) ? SysMsgManager.GetMsg( E_SYS_MSG.BATTLE_UI_NORMAL ):
                                                      (quizDiff == QuizDifficulty.QD_HIGH)   ? SysMsgManager.GetMsg( E_SYS_MSG.BATTLE_UI_HARD):string.Empty;
                    // The passed QuizData is changed here: after the label is chosen its
                    // SkillFactor becomes 1.0, so later readers of this object see 1.0 instead of
                    // the difficulty.
                    quizData.SkillFactor = 1.0f;
                    break;


                case QuizData.SkillEffect.REMOVE_MISS:
                    kindButton[slot].labelKind.gameObject.SetActive(true);
                    kindButton[slot].spriteSkillBase.gameObject.SetActive( true );
                    kindButton[slot].spriteSkillBase.color = UIManager.Instance.defaultWhite;

                    // The count picks consecutive messages starting at BATTLE_UI_3ANSWER, e.g. 1
                    // gives 3ANSWER and 2 gives 2ANSWER. 0 or less shows nothing.
                    int count = (int)quizData.SkillFactor;
                    kindButton[slot].labelKind.text = (count <= 0) ? string.Empty : SysMsgManager.GetMsg( E_SYS_MSG.BATTLE_UI_3ANSWER + (count - 1) );
                    break;

                case QuizData.SkillEffect.WHOLY_ATK:
                    kindButton[slot].labelKind.gameObject.SetActive(true);
                    kindButton[slot].spriteSkillBase.gameObject.SetActive( true );
                    kindButton[slot].spriteSkillBase.color = UIManager.Instance.defaultWhite;

                    kindButton[slot].labelKind.text = SysMsgManager.GetMsg( E_SYS_MSG.BATTLE_UI_ALLATTACK );
                    break;


                default: break;
        }
    }

    /// <summary>
    /// labelKind is assumed present while spriteSkillBase is null-checked, so both are hidden when
    /// they exist.
    /// </summary>
    public virtual void ResetQuizFactorLabel(int slot)
    {
        kindButton[slot].labelKind.gameObject.SetActive(false);

        if (kindButton[slot].spriteSkillBase != null)
        {
            kindButton[slot].spriteSkillBase.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only stores the array; sprites are attached later by SetupEnemySprite when StartBattle is
    /// called with isUpdateEnemy.
    /// </summary>
    public virtual void SetupEnemy(UnitEnemy[] enemy)
    {
        this.unitEnemy = enemy;
    }

    /// <summary>
    /// Starts PanelDownAnime directly, without the isUpPosition check that SwitchPanel applies.
    /// </summary>
    public virtual void SetKindBtnPanel()
    {
        StartCoroutine(PanelDownAnime());
    }

    public virtual void UpdateTamafuriGauge(int now, int max)
    {
        btlDeckInfo.UpdateTamafuriGauge(now, max);
    }

    /// <summary>
    /// Enemies without an EnemyStillManager are skipped, but each array element must be non-null.
    /// </summary>
    public virtual void UpdateEnemyAttackTurn()
    {
        for (int i = 0; i < unitEnemy.Length; i++)
        {
            EnemyStillManager st = unitEnemy[i].GetComponent<EnemyStillManager>();
            if (st != null)
            {
                st.UpdateEnemyAtkTurn();
            }
        }
    }
    /// <summary>
    /// Reads the five deck slots, keeps only valid IDs and removes duplicates, so a deck with IDs
    /// 12, 12 and 30 yields two entries, 12 and 30.
    /// </summary>
    protected virtual int[] GetDeckMitamaIDs()
    {
        List<int> list = new List<int>();

        DeckManager deck = DeckManager.Instance;
        for (int i = 0; i < 5; i++)
        {
            UnitPlayer player = deck.GetUnitPlayer(i);
            if (player.IsValidID())
            {
                list.Add(player.identify);
				Debug.Log( player.identify );
            }
        }

        return list.Distinct().ToArray();
    }

    /// <summary>
    /// In the introduction a fixed event background ID is used; otherwise the stage's territory ID
    /// and kind are looked up in the battle background table. The request carries no completion
    /// callback.
    /// </summary>
    public virtual void RequestResourceLoad(QuestData questData)
    {
        var atlasMgr = AtlasManager.Instance;
        if (DeckManager.Instance.IsIntroduction)
        {
            // イベント背景.
            int BG_ID_EVENT = 9999;
            var fileName_event = EventUtil.GetEventBgAtlasName( BG_ID_EVENT );
            atlasMgr.RequestResourceLoadAsync(fileName_event, AtlasManager.ResourceType.ATLAS, null);
        }
        else
        {
            // バトル背景
            var arrayBattleBg = DataManager.GetArrayBattleBg();
            int battleBgID = arrayBattleBg.GetTerritoryID( questData.StageID );
            int battleBgKind = arrayBattleBg.GetKind( questData.StageID );
            var fileName = BattleUtil.GetBattleStageAtlasPathName( battleBgID, battleBgKind );
            atlasMgr.RequestResourceLoadAsync(fileName, AtlasManager.ResourceType.ATLAS, null);
        }
    }

    /// <summary>
    /// Each unique deck ID queues four card textures, and six circle textures are added after them,
    /// so three unique IDs give 3 * 4 + 6 = 18 texture requests.
    /// </summary>
    public virtual void RequestLoadMitamaTexture()
    {
        int[] mitamaIDs = GetDeckMitamaIDs();
        var fileList = new List<string>();

        string pathBase = "texture/card/";
        foreach (var identify in mitamaIDs)
        {
            string mtmPath = pathBase + "mtm_s/" + MitamaUtil.GetMitama_S_FileName(identify);
            fileList.Add(mtmPath);

            string cutinPath = pathBase + "mtm_cutin/" + MitamaUtil.GetMitama_Cutin_FileName(identify);
            fileList.Add(cutinPath);
            
            string hissatuPath = pathBase + "mtm_hissatu/" + MitamaUtil.GetMitamaHissatsuFileName(identify);
            fileList.Add(hissatuPath);
            
            string card_s = pathBase + "card_s/" + MitamaUtil.GetMitamaCard_S_FileName(identify);
            fileList.Add(card_s);
        }

        fileList.Add("bundle/texture/circle/com_prt_circle_00");
        fileList.Add("bundle/texture/circle/com_prt_circle_01");
        fileList.Add("bundle/texture/circle/com_prt_circle_02");
        fileList.Add("bundle/texture/circle/com_prt_circle_03");
        fileList.Add("bundle/texture/circle/com_prt_circle_04");
        fileList.Add("bundle/texture/circle/com_prt_circle_05");

        foreach (var item in fileList)
        {
            AtlasManager.Instance.RequestResourceLoadAsync(item, AtlasManager.ResourceType.TEXTURE, null);
        }
    }

    /// <summary>
    /// Collects valid enemy IDs from the six slots of each non-boss battle in questData and removes
    /// duplicates; boss battles contribute nothing.
    /// </summary>
    protected virtual int[] GetEnemyIDs()
    {
        var list = new List<int>();
        int battleCount = this.questData.BattleCount;
        for (int i = 0; i < battleCount; i++)
        {
            EnemyList cEnemyList = this.questData.GetEnemyList(i);
            if (cEnemyList.isBoss == false)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (UnitBase.IsValidIdentify(cEnemyList.enemy[j].id))
                    {
                        list.Add(cEnemyList.enemy[j].id);
                    }
                }
            }
        }
        return list.Distinct().ToArray();
    }

    /// <summary>
    /// questData is assigned first because GetEnemyList reads the field rather than its parameter.
    /// </summary>
    public virtual void RequestLoadEnemyTexture(QuestData qData)
    {
        questData = qData;
        string[] fileList = GetEnemyList(qData);
        foreach (var item in fileList)
        {
            AtlasManager.Instance.RequestResourceLoadAsync(item, AtlasManager.ResourceType.TEXTURE, null);
        }
    }

    /// <summary>
    /// Both atlases come from the same deduplicated ID list. This must precede Initialize, since
    /// Init2DSceneCommon and Init2DSceneFever take mitamaFaceAtlas and Initialize hands
    /// mitamaUIAtlas to the effect managers.
    /// </summary>
    public virtual void CreateMitamaAtlas()
    {
        int[] mitamaIDs = GetDeckMitamaIDs();
        mitamaUIAtlas = AtlasManager.Instance.CreateBattleMitamaAtlas(mitamaIDs);
        mitamaFaceAtlas = AtlasManager.Instance.CreateBattleMitamaFaceAtlas(mitamaIDs);
    }

    /// <summary>
    /// Builds the enemy atlas from the same path list as RequestLoadEnemyTexture, then a second
    /// atlas on a new GameObject that shares its sprite list and texture but draws with the
    /// AttributeAura shader. Only the normal-enemy path passes this second atlas to
    /// EnemyStillManager; the boss path passes null.
    /// </summary>
    public virtual void CreateEnemyAtlas(QuestData qData)
    {
        //  IDを配列に
        this.questData = qData;
        string[] fileList = GetEnemyList(qData);
        enemyAtlas = AtlasManager.Instance.CreateEnemyAtlas(fileList);

        var shader = Shader.Find("Custom/AttributeAura");
        string shaderName = "AttributeAura.mat";
        var mat = new Material(shader);
        mat.name = shaderName;
        mat.mainTexture = enemyAtlas.spriteMaterial.mainTexture;

        GameObject enemyAuraObj = new GameObject("EnemyAttrAuraAtlas");
        enemyAttrAtlas = enemyAuraObj.AddComponent<UIAtlas>();
        enemyAttrAtlas.spriteMaterial = mat;
        enemyAttrAtlas.spriteList = enemyAtlas.spriteList;
    }

    /// <summary>
    /// 今の所ボスは含まず.
    /// </summary>
    protected virtual string[] GetEnemyList(QuestData qData)
    {
        var list = new List<string>();
        int battleCount = this.questData.BattleCount;
        for (int i = 0; i < battleCount; i++)
        {
            EnemyList cEnemyList = this.questData.GetEnemyList(i);
            if (cEnemyList.isMitama)
            {// 御魂バトル
                for (int j = 0; j < 6; j++)
                {
                    if (UnitBase.IsValidIdentify(cEnemyList.enemy[j].id))
                    {
                        int id = cEnemyList.enemy[j].id;
                        string stillPath = MitamaUtil.GetMitamaCard_S_Path() + BattleUtil.GetEnemyMitamaStillName(id);
                        list.Add(stillPath);
                        string turnPath = MitamaUtil.GetMitama_S_FilePath() + BattleUtil.GetEnemyMitamaTurnName(id);
                        list.Add(turnPath);
                    }
                }
            }
            else if (cEnemyList.isBoss == false)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (UnitBase.IsValidIdentify(cEnemyList.enemy[j].id))
                    {
                        int id = cEnemyList.enemy[j].id;
                        string stillPath = BattleUtil.GetEnemyStillPath() + BattleUtil.GetEnemyStillName(id);
                        list.Add(stillPath);
                        string turnPath = BattleUtil.GetEnemyTurnPath() + BattleUtil.GetEnemyTurnName(id);
                        list.Add(turnPath);
                    }
                }
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// unitEnemy[0].isBoss decides the path for the whole group; a null array does nothing. The
    /// normal path runs as a coroutine, so enemies appear over time after this returns.
    /// </summary>
    protected virtual void SetupEnemySprite(BattleController btlctrl)
    {
        if (unitEnemy != null)
        {
            var ue = unitEnemy[0];

            if (ue.isBoss)
            {
                SetupBossSprite(btlctrl);
            }
            else
            {
                StartCoroutine(SetupEnemyZakoSprite(btlctrl));
            }
        }
    }

    /// <summary>
    /// Passed to the boss atlas load as a completion callback: it fetches the atlas for
    /// unitEnemy[0], shares it with btlDeckInfo and raises the flag that IsFinishLoadBossAtlas
    /// reports.
    /// </summary>
    protected virtual void FinishLoadBossAtlasCallback()
    {
        var ue = unitEnemy[0];
        bosAtlas = AtlasManager.Instance.GetBossAtlas(ue);
        btlDeckInfo.SetBossAtlas(bosAtlas);
        this.isFinishLoadBossAtlas = true;
    }

    public virtual bool IsFinishLoadBossAtlas()
    {
        return isFinishLoadBossAtlas;
    }

    /// <summary>
    /// Queues the boss atlas with FinishLoadBossAtlasCallback as completion and then starts
    /// loading; unitEnemy must already be set, because element 0 picks the file.
    /// </summary>
    public virtual void PrepareBossAtlas()
    {
        var ue = unitEnemy[0];
        string fileNameBoss = BattleUtil.GetBossAtlasName(ue);
        AtlasManager.Instance.RequestResourceLoadAsync(fileNameBoss, AtlasManager.ResourceType.ATLAS, new AtlasManager.FinishResourceLoadCallback(FinishLoadBossAtlasCallback));
        ResourceManager.Instance.StartLoad(false, false);
    }

    /// <summary>
    /// Adds an EnemyStillManager to each enemy and records its lock-on widget and layout position
    /// at the same index. The lock-on priority is the highest widget depth found, or -1 when no
    /// enemy has a widget: depths 5, none and 8 give 8.
    /// </summary>
    protected virtual void SetupBossSprite(BattleController btlctrl = null)
    {
        SoundManager.Instance.PlaySE( E_SE.BTL_ENM_APPEAR, 0.5f );
        UIWidget[] lockonPosition = new UIWidget[unitEnemy.Length];
        Vector2[] layoutPos = new Vector2[unitEnemy.Length];
        int lockonMakerPriority = -1;
        for (int i = 0; i < unitEnemy.Length; i++)
        {
            var esm = unitEnemy[i].gameObject.AddComponent<EnemyStillManager>();
            esm.OnCreate(unitEnemy[i], unitEnemy, btlctrl, enemyAtlas, bosAtlas, null);
            lockonPosition[i] = esm.LockonWidget;
            layoutPos[i] = esm.LayoutPosition;
            if( lockonPosition[i] != null &&
                (lockonMakerPriority < lockonPosition[i].depth) )
            {
                lockonMakerPriority = lockonPosition[i].depth;
            }

            // Only UT_BOSS_P and UT_BOSS units get the controller reference; other units are left
            // as they were.
            if( unitEnemy[i].unitType == UnitBase.UnitType.UT_BOSS_P ||
                unitEnemy[i].unitType == UnitBase.UnitType.UT_BOSS )
            {
                unitEnemy[i].BtlCtrl = btlctrl;
            }
        }

        // Runs as a separate pass after every EnemyStillManager exists, and only for UT_BOSS_P
        // units.
        for ( int i = 0; i < unitEnemy.Length; ++i )
        {
            EnemyStillManager esm = unitEnemy[i].GetComponent<EnemyStillManager>();
            if ( null == esm ) continue;

            if( unitEnemy[i].unitType != UnitBase.UnitType.UT_BOSS_P ) continue;
            
            esm.AdjustUiPartsRootScale();
        }

        // The lock-on marker is created after the loop here, unlike the normal path, and is
        // initialized with the collected widget data.
        InitLockonMarker();
        lockonMarker.Init(lockonPosition, layoutPos, unitEnemy, lockonMakerPriority);

        // Boss parts control is initialized on element 0 only, and only if it received an
        // EnemyStillManager.
        EnemyStillManager esmBoss = unitEnemy[0].gameObject.GetComponent<EnemyStillManager>();
        if ( esmBoss != null )
        {
            esmBoss.InitializeBossPartsCtrl();
        }
    }

    /// <summary>
    /// Enemies are revealed one every 0.2 s; with exactly five enemies the order is index 1, 2, 3,
    /// 4, 0, otherwise array order. Widgets and positions are stored at the enemy's own index, so
    /// the arrays stay aligned with unitEnemy whatever the reveal order, and lockonMarker.Init runs
    /// only after the last enemy, about 1 s later for five.
    /// </summary>
    protected virtual IEnumerator SetupEnemyZakoSprite(BattleController btlctrl)
    {
        camBattle.ActivateVortexAnime();

        SoundManager.Instance.PlaySE( E_SE.BTL_ENM_APPEAR, 0.5f );
        InitLockonMarker();
        // 表示順是左真ん中→左下→左上→右下→右上→右真ん中.
        var index = new int[unitEnemy.Length];
        for (int i = 0; i < index.Length; i++)
        {
            if (index.Length == 5)
            {
                index[i] = (i == 4) ? 0 : i + 1;
            }
            else
            {
                index[i] = i;
            }
        }

        UIWidget[] lockonPosition = new UIWidget[unitEnemy.Length];
        Vector2[] layoutPos = new Vector2[unitEnemy.Length];
        int lockonMakerPriority = -1;
        for (int i = 0; i < unitEnemy.Length; i++)
        {
            int idx = index[i];
            var esm = unitEnemy[idx].gameObject.AddComponent<EnemyStillManager>();
            esm.OnCreate(unitEnemy[idx], unitEnemy, btlctrl, enemyAtlas, bosAtlas, enemyAttrAtlas);
            lockonPosition[idx] = esm.LockonWidget;
            layoutPos[idx] = esm.LayoutPosition;
            if( lockonPosition[idx] != null &&
                (lockonMakerPriority < lockonPosition[idx].depth) )
            {
                lockonMakerPriority = lockonPosition[idx].depth;
            }
            yield return new WaitForSeconds(0.2f);
        }

        lockonMarker.Init(lockonPosition, layoutPos, unitEnemy, lockonMakerPriority);
        yield return null;
    }

    /// <summary>
    /// isLastDrop is computed from unitEnemy before any HP update: it stays true only when no enemy
    /// in that field is alive. Each enemy's EnemyStillManager updates its gauge, returns a state
    /// and may fill additionalDropData by reference. The method returns true only when the active
    /// unit is one of these enemies and it reached DEAD exactly.
    /// </summary>
    public virtual bool UpdateHpGauge(UnitEnemy[] enemy)
    {
        bool isPlayerTurnEnd = false;
        bool isDeadBoss = false;
        // ドロップ.
        DropDataList.DropData additionalDropData = null;

        // 敵一体でも生きてたら、最後のドロップではない.
        bool isLastDrop = true;
        foreach( var enm in unitEnemy )
        {
            if( enm != null && enm.IsAlive() )
            {
                isLastDrop = false;
            }
        }

        for (int e = 0; e < enemy.Length; e++)
        {
            EnemyStillManager esm = enemy[e].GetComponent<EnemyStillManager>();
            if (esm != null)
            {
                EnemyStillManager.EnemyDeadState ret = esm.UpdateHpGauge( ref additionalDropData, battleCount, questData);
                if (ret != EnemyStillManager.EnemyDeadState.ALIVE)
                {
                    // ボス本体が死んだ場合.
					if( enemy[ e ].unitType == UnitBase.UnitType.UT_BOSS )
					{
						isDeadBoss = true;
					}

					// ボスのパーツを倒した時のパッシブ.
					if( ! isDeadBoss && enemy[ e ].isBoss )
					{
						passiveSkillMgr.ExecDeckPassiveSkill( PSTiming.BTL_ON_BREAK_PARTS );
					}

                    //敵が死んでたらアクティブターンを飛ばす
                    UnitBase ub = btlDeckInfo.GetActiveUnit();
                    if (ub.isEnemy)
                    {
                        UnitEnemy ue = (UnitEnemy)ub;
                        // Only the DEAD state ends the turn; other non-ALIVE states still trigger
                        // the passive and drops but leave the turn running.
                        if ((ue == enemy[e]) && (ret == EnemyStillManager.EnemyDeadState.DEAD))
                        {
                            isPlayerTurnEnd = true;
                        }
                    }

                    // ドロップ.
                    if (additionalDropData != null)
                    {
                        // The DropItem component is added once and initialized with
                        // battleAnnounce; later drops reuse it. The effect starts at the enemy's
                        // effPosition with both coordinates cut to int.
                        dropItemScript = this.gameObject.GetComponent<DropItem>();
                        if (dropItemScript == null)
                        {
                            dropItemScript = this.gameObject.AddComponent<DropItem>();
                            dropItemScript.Init(battleAnnounce);
                        }

                        int posX = (int)enemy[e].effPosition.x;
                        int posY = (int)enemy[e].effPosition.y;
                        dropItemScript.StartEffect(additionalDropData, posX, posY, isLastDrop);
                    }
                }
            }
        }

        // ボスがやられたら、死亡演出.
        if( isDeadBoss == true )
        {
            // When the boss body dies, the controller's destroyed-part list is cleared and every
            // enemy with an EnemyStillManager plays its dead effect, parts included.
            this.btlCtrl.DestroyedParts.Clear();

            for ( int e = 0; e < enemy.Length; ++e )
            {
                EnemyStillManager esm = enemy[e].GetComponent<EnemyStillManager>();
                if ( esm != null )
                {
                    esm.SetDeadEffect();
                }
            }
        }

        return isPlayerTurnEnd;
    }

    public virtual void UpdateFeverGauge()
    {
        btlDeckInfo.UpdateFeverGauge();
    }

    public virtual void PlayerUpdateHpGauge()
    {
        btlDeckInfo.UpdatePlayerHpGauge();
    }

    /// <summary>
    /// Flags all four slots and starts a fresh drum run, independent of any run already in
    /// progress.
    /// </summary>
    public virtual void KindButtonEffect()
    {
        for (int i = 0; i < 4; i++)
        {
            effectDrumFlag[i] = true;
        }
        StartCoroutine(DrumButtonEffectImpl());
    }

    /// <summary>
    /// Answer buttons are always enabled; kind buttons go through SetKindButtonEnable, which also
    /// enables or disables the menu button and enemy collisions and stays off while a tutorial
    /// arrow is shown. Enemy sprites are set up only when isUpdateEnemy is true.
    /// </summary>
    public virtual void StartBattle(bool isUpdateEnemy, BattleController btlctrl, bool isEnableKindButton = true)
    {
        for (int i = 0; i < 4; i++)
        {
            choiceButton[i].button.isEnabled = true;
        }
        SetKindButtonEnable(isEnableKindButton);

        if (isUpdateEnemy)
        {
            SetupEnemySprite(btlctrl);
        }

        btlStage.SetActiveNearBg(true);
        btlStage.ChangeBgColor(BattleStage.BG_COLOR_TYPE.BATTLE);
    }

    /// <summary>
    /// Called at the end of Initialize as well, which is why every button starts disabled.
    /// </summary>
    public virtual void EndBattle()
    {
        for (int i = 0; i < 4; i++)
        {
            choiceButton[i].button.isEnabled = false;
        }
        SetKindButtonEnable(false);
    }

    public virtual void UpdateStageTexture()
    {
        btlStage.UpdateStageTexture();
    }

    public virtual void StartBossBattle()
    {
        btlStage.StartBossBattle();
    }
	
    /// <summary>
    /// COLOR_0 to COLOR_3 map to TimerColor indices 0 to 3.
    /// </summary>
    protected enum TimerColorType
    {
        COLOR_0=0,
        COLOR_1,
        COLOR_2,
        COLOR_3,

        MAX_COLOR_TYPE,
    }

    /// <summary>
    /// Only ratios in [0, 1) are applied; 1.0 or a negative value leaves the gauge, color and text
    /// untouched. An unknown colorType falls back to TimerColor[0]. For example ratio 0.4,
    /// colorType 2 and timer 3.254 give a 0.4 gauge, TimerColor[2] and the text "3.25".
    /// </summary>
    public virtual void UpdateAnswerTimeGauge(float ratio, int colorType, float timer)
    {
        if (ratio >= 0 && ratio < 1)
        {
            answerGauge.value = ratio;
            Color col = TimerColor[0];
            switch (colorType)
            {
                case (int)TimerColorType.COLOR_0: break;
                case (int)TimerColorType.COLOR_1: col = TimerColor[1]; break;
                case (int)TimerColorType.COLOR_2: col = TimerColor[2]; break;
                case (int)TimerColorType.COLOR_3: col = TimerColor[3]; break;
                default: break;
            }
            UIManager.SetGaugeColor(answerGauge.gameObject, col);
            quizSubInfo.timer.text = string.Format("{0:f2}", timer);
            quizSubInfo.timer.color = col;
        }
    }
    /// <summary>
    /// Same rule as the answer gauge, applied to the fever gauge and the circle/cross timer label.
    /// </summary>
    public virtual void UpdateFeverTimeGauge(float ratio, int colorType, float timer)
    {
        if (ratio >= 0 && ratio < 1)
        {
            feverTimeGauge.value = ratio;
            Color col = TimerColor[0];
            switch (colorType)
            {
                case (int)TimerColorType.COLOR_0: break;
                case (int)TimerColorType.COLOR_1: col = TimerColor[1]; break;
                case (int)TimerColorType.COLOR_2: col = TimerColor[2]; break;
                case (int)TimerColorType.COLOR_3: col = TimerColor[3]; break;
                default: break;
            }
            UIManager.SetGaugeColor(feverTimeGauge.gameObject, col);
            oxQuizTimer.text = string.Format("{0:f2}", timer);
            oxQuizTimer.color = col;
        }
    }

    /// <summary>
    /// Restores only the first color; the gauge value and the timer text are left as they were.
    /// </summary>
    public virtual void ResetFeverTimeGauge()
    {
        UIManager.SetGaugeColor(feverTimeGauge.gameObject, TimerColor[0]);
        oxQuizTimer.color = TimerColor[0];
    }

    /// <summary>
    /// Fills the gauge and restores its first color; the timer text is reset separately in
    /// SetupAnswerButton.
    /// </summary>
    protected virtual void ResetAnswerGauge()
    {
        answerGauge.value = 1;
        UIManager.SetGaugeColor(answerGauge.gameObject, TimerColor[0]);
    }
	
    //KindButton出現	
    protected virtual IEnumerator PanelDownAnime()
    {
        isPlayingKindPanelAnime = true;
        // Event notification stays off for the whole animation and is turned back on in
        // FinishDownAnime.
        UIManager.SetEventNotification(false);
        UIManager uiMgr = UIManager.Instance;

        // isCorrect only turns false when a wrong answer was pressed, so a round with no answer
        // places the quiz label as if correct.
        bool isCorrect = true;
        float animeTime = 0.25f;


        // Defaults to 0, so if no candidate is marked as the answer, button 0 is the one moved
        // away in phase two.
        int answerNo = 0;
        for (int i = 0; i < 4; i++)
        {
            var obj = choiceButton[i].btnObject.AnimeObject;
            if (nowQuizData.candidate[i].isAnswer)
            {
                Vector2 toPos = new Vector2(0, 838);
                var param = new UIAnimeRequestParamVector2D(
                    UIAnimeType.UAT_POSITION_SCREEN, animeTime, toPos);
                UIAnimeManager.Instance.RequestAnime(obj, param);
                choiceButton[i].actType.spriteName = "btl_prt_seikai_maru_s";
                choiceButton[i].actType.alpha = 1.0f;
                answerNo = i;
            }
            else if (i == selectAnswerNo)
            {
                isCorrect = false;
                Vector2 toPos = new Vector2(0, 737);
                var param = new UIAnimeRequestParamVector2D(
                    UIAnimeType.UAT_POSITION_SCREEN, animeTime, toPos);
                UIAnimeManager.Instance.RequestAnime(obj, param);
                choiceButton[i].actType.spriteName = "btl_prt_seikai_batu_s";
                choiceButton[i].actType.alpha = 1.0f;
                choiceButton[i].sprite.color = Color.gray;
            }
            else
            {
                var fromTmp = new Vector3( obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z );
                var toPos = new Vector3( fromTmp.x - 2000.0f, fromTmp.y, fromTmp.z );
                var param = new UIAnimeRequestParamVector(
                    UIAnimeType.UAT_POSITION_3D, animeTime, toPos);
                UIAnimeManager.Instance.RequestAnime(obj, param);
                choiceButton[i].actType.alpha = 0.0f;
            }
        }

        // The label target is a fixed point plus an offset from the screen size. With a
        // hypothetical 540 x 960 image the offset is (250, 176), so a correct result sends the
        // label to (270, 782) and a wrong one to (270, 677).
        Vector2 diffPos = new Vector2(uiMgr.ImageWidth / 2 - 20, uiMgr.ImageHeight / 2 - 304);
        Vector2 toPosTmp = (isCorrect) ? new Vector2(20, 606) : new Vector2(20, 501);
        Vector2 toPosQuestion = toPosTmp + diffPos;
        var quizParam = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN, animeTime, toPosQuestion);
        UIAnimeManager.Instance.RequestAnime(quizLabel.AnimeObject, quizParam);
        Change3DScene(true);

        yield return new WaitForSeconds(animeTime + 0.75f);

        // 下に消える
        float delayTime = 0.5f;

        Vector3 tmp = choiceButton[answerNo].btnObject.AnimeObject.transform.localPosition;
        Vector3 toPos2 = UIManager.ScreenToWorldPoint(0, uiMgr.ImageHeight + 300);
        toPos2 = new Vector3(tmp.x, toPos2.y, tmp.z);
        var param2 = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, delayTime, toPos2);

        {
            var obj = choiceButton[answerNo].btnObject.AnimeObject;
            UIAnimeManager.Instance.RequestAnime(obj, param2);
        }
        // The chosen button is moved too only when it differs from the correct one; with no answer
        // (-1) only the correct button moves.
        if (answerNo != selectAnswerNo && selectAnswerNo != -1)
        {
            var obj = choiceButton[selectAnswerNo].btnObject.AnimeObject;
            UIAnimeManager.Instance.RequestAnime(obj, param2);
        }

        var quiz = quizLabel.AnimeObject;
        Vector3 tmp3 = quiz.transform.localPosition;
        Vector3 toPos3 = UIManager.ScreenToWorldPoint(0, uiMgr.ImageHeight + 300);
        toPos3 = new Vector3(tmp3.x, toPos3.y, tmp3.z);
        var param3 = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, delayTime, toPos3);
        UIAnimeManager.Instance.RequestAnime(quiz, param3);

        // Choice markers and tints are reset here, during phase two, so the next round starts with
        // clean buttons.
        for (int i = 0; i < 4; i++)
        {
            choiceButton[i].actType.alpha = 0.0f;
            choiceButton[i].sprite.color = Color.white;
            choiceButton[i].gunreType.gameObject.SetActive(true);
        }

        btlDeckInfo.FadeIn(0.3f);

        yield return new WaitForSeconds(delayTime + 0.6f);


        // Waits frame by frame while another animation holds HayafuriAnime, so FinishDownAnime and
        // the kind panel come only after it ends.
        while (isHayafuriAnime)
        {
            yield return null;
        }

        this.isUpPosition = false;
        FinishDownAnime();
    }


    /// <summary>
    /// Going down, the near background is shown before the camera moves; going up, the camera moves
    /// before the near background is hidden.
    /// </summary>
    protected virtual void Change3DScene(bool isCamDown)
    {
        if (isCamDown)
        {
            btlStage.SetActiveNearBg( true );
            this.camBattle.MoveDownCamera();
        }
        else
        {
            this.camBattle.MoveUpCamera();
            btlStage.SetActiveNearBg( false );
        }
    }

    /// <summary>
    /// Enemies without an EnemyStillManager are skipped; every element must be non-null.
    /// </summary>
    protected virtual void MovePosition(bool isNear)
    {
        for( int i = 0 ; i < this.unitEnemy.Length ; ++i )
        {
            EnemyStillManager esm = this.unitEnemy[ i ].GetComponent<EnemyStillManager>();
            if ( esm != null )
            {
                esm.MovePosition( isNear );
            }
        }
    }

    /// <summary>
    /// Called by name when the quiz label's scale animation ends: the three pieces are hidden, the
    /// single whole sprite is shown, and the label's transform is reset.
    /// </summary>
    protected virtual void FinishMakimonoAnime()
    {
        makimono.center.gameObject.SetActive(false);
        makimono.left.gameObject.SetActive(false);
        makimono.right.gameObject.SetActive(false);
        makimono.whole.gameObject.SetActive(true);

        quizLabel.ResetTransform();
    }

    //KindButton消える
    protected virtual IEnumerator PanelUpAnime()
    {
        isPlayingAnswerPanelAnime = true;
        UIManager.SetEventNotification(false);
        UIManager uiMgr = UIManager.Instance;
        float animeTime = 0.2f;
        // With no chosen kind this block is skipped: no kind button moves, no quiz label appears
        // and isUpPosition stays false, while the answer buttons below still scale in.
        if (selectKindNo != -1)
        {
            var obj = kindButton[selectKindNo].btnObject.AnimeObject;
            {
                float x = uiMgr.ImageWidth / 2;
                float y = uiMgr.ImageHeight / 2 + 50;

                
                Vector2 toPos = new Vector2(x,y);
                
                var param = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN, animeTime, toPos);
                UIAnimeManager.Instance.RequestAnime(obj, param);

                var paramQ = new UIAnimeRequestParamQuaternion(UIAnimeType.UAT_ROTATION, animeTime, 90f);
                UIAnimeManager.Instance.RequestAnime(obj, paramQ);

                var toScl = new Vector3(0.3f, 0.3f, 1.0f);
                var paramV = new UIAnimeRequestParamVector(UIAnimeType.UAT_SCALE, animeTime, toScl);
                UIAnimeManager.Instance.RequestAnime(obj, paramV);
            }

            for (int i = 0; i < 4; i++)
            {
                if (i == selectKindNo) continue;
                var _obj = kindButton[i].btnObject.AnimeObject;
                Vector3 fromPos = _obj.transform.localPosition;
                Vector3 toPos = new Vector3(fromPos.x - 2000, fromPos.y, fromPos.z);
                var _param = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, animeTime / 2, toPos);
                UIAnimeManager.Instance.RequestAnime(_obj, _param);

            }
            btlDeckInfo.FadeOut(0.3f);

            // Set immediately, before the first wait, so a SwitchPanel(true) during the animation
            // does not start it again.
            this.isUpPosition = true;

            yield return new WaitForSeconds(animeTime + 0.1f);
            DeckManager.Instance.EraseFeverBtnEffect();

            {
                var param = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, 0.3f, 0.0f);
                UIAnimeManager.Instance.RequestAnime(obj, param);
            }

            SoundManager.Instance.PlaySE(E_SE.BTL_UI_TEXT1,0.5f);

            // The label's x scale is first divided by 100 and then animated to (100, 1, 1), so it
            // grows out horizontally from a narrow strip; its end triggers FinishMakimonoAnime.
            float scale = 100.0f;
            quizLabel.AnimeObject.SetActive(true);
            makimono.center.gameObject.SetActive(true);
            Transform trans = quizLabel.AnimeObject.transform;
            Vector3 scl = trans.localScale;
            trans.localScale = new Vector3(scl.x / scale, scl.y, scl.z);

            var toScale = new Vector3(scale, 1.0f, 1.0f);
            var paramQuiz = new UIAnimeRequestParamVector(
                UIAnimeType.UAT_SCALE, animeTime, toScale, this, "FinishMakimonoAnime");
            UIAnimeManager.Instance.RequestAnime(quizLabel.AnimeObject, paramQuiz);

            // The whole sprite is hidden while the three pieces animate, and FinishMakimonoAnime
            // swaps it back.
            quizSprtW.SetActive(false);

            quizLabelL.AnimeObject.SetActive(true);
            {
                // The side pieces start at fixed screen points near the centre and move out to
                // their default positions, so they open away from the middle.
                Vector3 fromPos = UIManager.ScreenToWorldPoint((uiMgr.ImageWidth / 2) - 52, 298);
                quizLabelL.AnimeObject.transform.localPosition = fromPos;
            }
            Vector3 toLPos = quizLabelL.DefaultPosition;
            {
                var paramQuizL = new UIAnimeRequestParamVector(
                    UIAnimeType.UAT_POSITION_3D, animeTime, toLPos);
                UIAnimeManager.Instance.RequestAnime(quizLabelL.AnimeObject, paramQuizL);
            }
            
            quizLabelR.AnimeObject.SetActive(true);
            {
                Vector3 fromPos = UIManager.ScreenToWorldPoint((uiMgr.ImageWidth / 2), 324);
                quizLabelR.AnimeObject.transform.localPosition = fromPos;
            }
            Vector3 toRPos = quizLabelR.DefaultPosition;
            {
                var paramQuizR = new UIAnimeRequestParamVector(
                    UIAnimeType.UAT_POSITION_3D, animeTime, toRPos);
                UIAnimeManager.Instance.RequestAnime(quizLabelR.AnimeObject, paramQuizR);
            }
        
            // The question number is shown fully here and faded out at the end of this coroutine.
            UISprite panel = questionNumberObject.GetComponent<UISprite>();
            panel.alpha = 1.0f;

            quizSubInfo.DispOn();
        }

        Change3DScene(false);
        yield return new WaitForSeconds(animeTime);
		
		// Each answer button starts at one hundredth of its x and y scale; valid candidates grow
		// to (100, 100, 1) and invalid ones only to Vector3.one. Each button takes 0.1 s and they
		// start 0.04 s apart.
		float scale2 = 100.0f;
		objAnsPanel.SetActive(true);
		for( int i = 0 ; i < 4 ; i++ )
		{
			var obj = choiceButton[ i ].btnObject.AnimeObject;
			Vector3 nowScale = obj.transform.localScale;
			Vector3 fromScale = new Vector3( nowScale.x / scale2, nowScale.y / scale2, nowScale.z );
			obj.transform.localScale = fromScale;
		}
		
		for (int i = 0; i < 4; i++)
		{
			Vector3 toScale = (nowQuizData.candidate[i].isValid) ? new Vector3(scale2, scale2, 1.0f) : Vector3.one;
			var param = new UIAnimeRequestParamVector(UIAnimeType.UAT_SCALE, animeTime / 2, toScale);
			UIAnimeManager.Instance.RequestAnime(choiceButton[i].btnObject.AnimeObject, param);
			yield return new WaitForSeconds(animeTime / 5);
	
		}
		yield return new WaitForSeconds(animeTime*2);

        // FinishUpAnime is named as a string and runs when the question-number fade ends.
        var paramNumber = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, animeTime, 0.0f, this, "FinishUpAnime");
        UIAnimeManager.Instance.RequestAnime(this.questionNumberObject, paramNumber);
    }

    /// <summary>
    /// A displayed tutorial arrow forces the disabled state whatever is passed. Every child sprite
    /// and the button colors turn white or grey, the additive glow is cleared, and the same value
    /// is passed to SetButtonDeactive, so this also toggles the menu button and enemy collisions.
    /// </summary>
    public virtual void SetKindButtonEnable(bool isEnable)
    {
        TutorialArrow arrow = this.gameObject.GetComponent<TutorialArrow>();
        isEnable = (arrow != null && arrow.IsDispArrow) ? false : isEnable;

        Color col = isEnable ? Color.white : Color.gray;
        
        for (int i = 0; i < 4; i++)
        {
            var sprites = kindButton[i].button.gameObject.GetComponentsInChildren<UISprite>();
            foreach (var spr in sprites)
            {
                spr.color = col;
            }

            kindButton[i].button.defaultColor = col;
            kindButton[i].button.disabledColor = col;
            kindButton[i].button.isEnabled = isEnable;

            BattleButtonEffect eff = kindButton[i].button.GetComponent<BattleButtonEffect>();
            eff.SetAdditiveSpriteAlpha(0.0f);
        }
        SetButtonDeactive(isEnable);
    }

    /// <summary>
    /// Kind buttons are disabled, and through SetButtonDeactive so are the menu and enemy
    /// collisions. The panels are swapped and all kind buttons reset. The chosen button is then
    /// moved to the screen's centre x, keeping its y and z, and hidden, so selectKindNo must be a
    /// valid slot here.
    /// </summary>
    protected virtual void FinishUpAnime()
    {
        SetKindButtonEnable(false);
        UIManager.SetEventNotification(true);
        isPlayingAnswerPanelAnime = false;

        if (objAnsPanel != null)
        {
            objAnsPanel.SetActive(true);
        }
        if (objKindPanel != null)
        {
            objKindPanel.SetActive(false);
        }
        for (int i = 0; i < 4; i++)
        {
            kindButton[i].btnObject.ResetTransform();
        }

        UIManager uiMgr = UIManager.Instance;
        Vector3 toPos = UIManager.ScreenToWorldPoint((float)(uiMgr.ImageWidth / 2), 0.0f);
        Vector3 _fromPos = kindButton[selectKindNo].btnObject.AnimeObject.transform.localPosition;
        Vector3 fromPos = new Vector3(toPos.x, _fromPos.y, _fromPos.z);
        kindButton[selectKindNo].btnObject.AnimeObject.transform.localPosition = fromPos;
        kindButton[selectKindNo].btnObject.AnimeObject.SetActive(false);
    }

    /// <summary>
    /// Returns to the kind-choosing state: the answer selection and gauge are reset, the answer
    /// panel, quiz label and sub info are hidden, the kind panel is shown and transforms are
    /// restored. selectKindNo is left as it was.
    /// </summary>
    protected virtual void FinishDownAnime()
    {
        UIManager.SetEventNotification(true);
        isPlayingKindPanelAnime = false;

        selectAnswerNo = -1;

        ResetAnswerGauge();

        if (objAnsPanel)
        {
            objAnsPanel.SetActive(false);
            quizLabel.AnimeObject.SetActive(false);
            quizSubInfo.DispOff();
        }
        if (objKindPanel)
        {
            objKindPanel.SetActive(true);
        }

        quizLabel.ResetTransform();
        for (int i = 0; i < 4; i++)
        {
            choiceButton[i].btnObject.ResetTransform();
        }
        DeckManager.Instance.DispFeverBtnEffect();
    }

    /// <summary>
    /// Builds the quiz label and the four answer buttons. Everything that must move with the label
    /// is parented under qLabelObj: the centre piece, whole sprite, text, gauge, section lines,
    /// question number and sub labels. The left and right pieces are parented to nothing so
    /// PanelUpAnime can move them on their own. All of it ends hidden.
    /// </summary>
    protected virtual void Init2DSceneAns()
    {
        int offset_y = 324;

        makimono = new QuizLabelMakimono();
        var qLabelObj = new GameObject("QuizLabel");
        {
            var layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_win_question_base_00",
                                          20, offset_y, 508, 232, false);
            layout.uiPivot = UIWidget.Pivot.TopLeft;

            var spriteObj = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Simple);
            makimono.center = spriteObj.GetComponent<UISprite>();
            // qLabelObj takes the parent of the first created sprite and then adopts that sprite,
            // so quizLabel's AnimationObject moves the whole group.
            qLabelObj.transform.parent = spriteObj.transform.parent;
            qLabelObj.transform.localPosition = Vector3.zero;
            qLabelObj.transform.localScale = Vector3.one;

            UIManager.RelateParentChild(qLabelObj, spriteObj, false);
        }
        quizLabel = new AnimationObject();
        quizLabel.Init( qLabelObj );

        {
            var layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_win_question_left_00",
                                          -4, 318, 52, 240, false);
            layout.uiPivot = UIWidget.Pivot.TopLeft;

            var spriteObj = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Simple);
            UIManager.RelateParentChild(null, spriteObj, false);
            quizLabelL = new AnimationObject();
            quizLabelL.Init(spriteObj);

            makimono.left = spriteObj.GetComponent<UISprite>();
        }

        {
            var layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_win_question_right_00",
                                          528, 324, 24, 232, false);
            layout.uiPivot = UIWidget.Pivot.TopLeft;

            var spriteObj = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Simple);
            UIManager.RelateParentChild(null, spriteObj, false);
            quizLabelR = new AnimationObject();
            quizLabelR.Init(spriteObj);

            makimono.right = spriteObj.GetComponent<UISprite>();
        }

        {
            var layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_win_question_00",
                                          -4, 318, 556, 251, false);
            layout.uiPivot = UIWidget.Pivot.TopLeft;

            quizSprtW = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Simple);
            UIManager.RelateParentChild(qLabelObj, quizSprtW, false);

            makimono.whole = quizSprtW.GetComponent<UISprite>();
            quizSprtW.SetActive( false );
        }

        {
            string[] messsageArray = new string[1];

            // 484 - 400 gives an x of 84, the same x and size the fever panel uses for its
            // message.
            var layout = new UILayoutMessageLabel(UILayer.LAYER_FRONT, messsageArray, 24, false, 484 - 400, 369, 384, 72);
            layout.uiPivot = UIWidget.Pivot.TopLeft;
            var labelObj = UIManager.Instance.CreateMessageLabel(layout, null);
            UIManager.RelateParentChild(qLabelObj, labelObj, false);

            UILabel label = labelObj.GetComponent<UILabel>();
            label.color = Color.white;
            quizMsg = labelObj.GetComponentInChildren<UISendMessage>();
        }
        {
            var layout = new UILayoutGauge(UILayer.LAYER_MIDDLE, "com_bar_exp", "com_bar_exp_fr",
                                           83, 509, 386, 12);
            layout.uiPivot = UIWidget.Pivot.TopLeft;
            layout.uiAtlas = AtlasManager.Instance.GetAtlas(SceneType.ST_BATTLE);

            var labelObj = UIManager.Instance.CreateGauge(layout, null, UISprite.Type.Sliced, isBackground: false,
                                                          isReverseValue: false, isBar: false, isEffected: true);
            UIManager.RelateParentChild(qLabelObj, labelObj, false);
            // Nudges the gauge 0.1 toward the camera in z, in front of the label sprites.
            labelObj.transform.localPosition += new Vector3(0, 0, -0.1f);

            answerGauge = labelObj.GetComponent<UISlider>();
            UIManager.SetGaugeColor(labelObj, TimerColor[0]);
        }

        {
            // leng is the share of QuickRespondTime in AnswerTimer; the mark is placed leng of the
            // way from the gauge's right end at 469 (83 + 386) toward its left end at 83. For leng
            // 0.25: 83 * 0.25 is 20.75, cut to 20; 469 * 0.75 is 351.75, cut to 351; topX = 371.
            float leng = (float)BattleController.QuickRespondTime / (float)BattleController.AnswerTimer;
            int lineWidth = 12;
            int lineHeight = 8;
            int topX = (int)((float)(83) * leng) + (int)((float)(469) * (1 - leng));
            int topY = 508 + lineHeight / 2;
            var layoutHayafuriTop = new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_sectionline",
                                                       topX, topY, lineWidth, lineHeight, false);
            var spriteObjTop = UIManager.Instance.CreateSprite(layoutHayafuriTop, null, UISprite.Type.Simple);
            spriteObjTop.name = "HayafuriSectionUp";
            UIManager.RelateParentChild(qLabelObj, spriteObjTop, false);

            // The lower mark sits at y 505 + 4 + 8 = 517 against the upper one at 508 + 4 = 512,
            // shifted one pixel left and rotated 180 degrees so the two face each other.
            int bottomY = 505 + lineHeight / 2 + lineHeight;
            var layoutHayafuriBottom = new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_sectionline",
                                                       topX-1, bottomY, lineWidth, lineHeight, false);
            var spriteObjBottom = UIManager.Instance.CreateSprite(layoutHayafuriBottom, null, UISprite.Type.Simple);
            spriteObjBottom.name = "HayafuriSectionDown";
            spriteObjBottom.transform.localRotation = Quaternion.Euler(0f , 0f, 180f);
            UIManager.RelateParentChild(qLabelObj, spriteObjBottom, false);
        }

        {
            // An empty object given a UISprite only so its alpha can be set and animated; the
            // digit sprites below are its children.
            this.questionNumberObject = new GameObject("QuestionNumber");
            UIManager.RelateParentChild(qLabelObj, questionNumberObject, false);
            this.questionNumberObject.transform.localPosition = Vector3.zero;
            this.questionNumberObject.transform.localScale = Vector3.one;
            this.questionNumberObject.AddComponent<UISprite>();
        }

        {
            // Two fixed sprites at x 115 and 341 frame the two digit slots at x 195 (tens) and 263
            // (ones).
            var layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_num_00_10",
                                          115, 363, 88, 108, false);
            layout.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject spriteObj = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Simple);
            UIManager.RelateParentChild(this.questionNumberObject, spriteObj, false);
        }
        {
            var layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_num_00_11",
                341, 363, 88, 108, false);
            layout.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject spriteObj = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Simple);
            UIManager.RelateParentChild( this.questionNumberObject, spriteObj, false);
        }
        {
            int id = 00;
            string spriteName = string.Format("btl_prt_num_00_{0:00}", id);
            var layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, spriteName,
                                          195, 363, 88, 108, false);
            layout.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject spriteObj = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Simple);

            questionNumbSprite[0] = spriteObj.GetComponent<UISprite>();
            UIManager.RelateParentChild( this.questionNumberObject, spriteObj, false);
        }
        {
            int id = 01;
            string spriteName = string.Format("btl_prt_num_00_{0:00}", id);
            var layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, spriteName,
                                          263, 363, 88, 108, false);
            layout.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject spriteObj = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Simple);

            questionNumbSprite[1] = spriteObj.GetComponent<UISprite>();
            UIManager.RelateParentChild( this.questionNumberObject, spriteObj, false);
        }

        // The rate label sits at y 483 + 9 = 492 and the timer label at 495 + 9 = 504. Both start
        // at alpha 0, so only QuizSubInfo.DispOn makes them visible, and their initial texts are
        // replaced by SetupAnswerButton.
        int fontSizeAnsPercent = 18;
        int posYAnsPercent = 483 + fontSizeAnsPercent / 2;

        UILabel pLabel = null;
        UILabel pLabel2 = null;

        Color fontColorAnsPercent = new Color(230.0f / 255.0f, 224.0f / 255.0f, 188.0f / 255.0f);
        { // 正解率
            string label = "正答率：30%";
            var layout = new UILayoutLabel(UILayer.LAYER_FRONT, label, fontSizeAnsPercent, 85, posYAnsPercent);
            layout.uiPivot = UIWidget.Pivot.Left;
            var labelObject = UIManager.Instance.CreateLabel(layout, null);
            UIManager.RelateParentChild(qLabelObj, labelObject, false);

            pLabel = labelObject.GetComponent<UILabel>();
            pLabel.color = fontColorAnsPercent;
            pLabel.alpha = 0.0f;
        }

        { // 制限時間
            string label = string.Format("{0:f2}", BattleController.AnswerTimer);
            var layout = new UILayoutLabel(UILayer.LAYER_FRONT, label, fontSizeAnsPercent, 391, 495 + fontSizeAnsPercent / 2, UILabelEffect.OUTLINE, Color.black);
            layout.uiPivot = UIWidget.Pivot.Left;
            var labelObject = UIManager.Instance.CreateLabel(layout, null);
            UIManager.RelateParentChild(qLabelObj, labelObject, false);

            pLabel2 = labelObject.GetComponent<UILabel>();
            pLabel2.color = Color.white;
            pLabel2.alpha = 0.0f;
        }

        quizSubInfo = new QuizSubInfo(pLabel, pLabel2);

        // Answer buttons sit at y 549, 650, 750 and 851 with a height of 118, so neighbours
        // overlap; each label is centred at x 289, e.g. 589 + 13 = 602 for the first.
        GameObject[] answerButton = new GameObject[4];
        UILayoutButton[] layout4 = new UILayoutButton[4]{
            new UILayoutButton(UILayer.LAYER_MIDDLE, "btl_btn_4answer_00" , gameObject, "PushAns1", 0, 549, 540, 118, E_SE.NON_SE, string.Empty),
            new UILayoutButton(UILayer.LAYER_MIDDLE, "btl_btn_4answer_00" , gameObject, "PushAns2", 0, 650, 540, 118, E_SE.NON_SE, string.Empty),
            new UILayoutButton(UILayer.LAYER_MIDDLE, "btl_btn_4answer_00" , gameObject, "PushAns3", 0, 750, 540, 118, E_SE.NON_SE, string.Empty),
            new UILayoutButton(UILayer.LAYER_MIDDLE, "btl_btn_4answer_00" , gameObject, "PushAns4", 0, 851, 540, 118, E_SE.NON_SE, string.Empty)
        };

        GameObject[] answerLabel = new GameObject[4];
        int fontSize = 27;
        UILayoutLabel[] label4 = new UILayoutLabel[4]{
            new UILayoutLabel(UILayer.LAYER_MIDDLE, "a", fontSize, 289, 589 + fontSize/2),//答1
            new UILayoutLabel(UILayer.LAYER_MIDDLE, "a", fontSize, 289, 690 + fontSize/2),
            new UILayoutLabel(UILayer.LAYER_MIDDLE, "a", fontSize, 289, 790 + fontSize/2),
            new UILayoutLabel(UILayer.LAYER_MIDDLE, "a", fontSize, 289, 891 + fontSize/2)
        };

        GameObject[] answerAccessary = new GameObject[4];

        // In this block offset holds the x coordinate and posX is used as the y base: markers at y
        // 568, 671, 774 and 877.
        int offset = 5;
        int posX =568;
        int width = 60;
        int height = 60;
        UILayoutSprite[] layoutAccessary4 = new UILayoutSprite[4]{
            new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_seikai_maru_s",
                                offset, posX + 000, width, height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_seikai_maru_s",
                                offset, posX + 103, width, height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_seikai_maru_s",
                                offset, posX + 206, width, height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_seikai_maru_s",
                                offset, posX + 309, width, height, false)
        };

        string backGroundName = "btl_btn_4answer_00";
        UILayoutSprite[] layoutBtnBg4 = new UILayoutSprite[4]{
            new UILayoutSprite(UILayer.LAYER_MIDDLE, backGroundName,
                              layout4[0].PosX, layout4[0].PosY,
                              layout4[0].Width, layout4[0].Height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, backGroundName,
                              layout4[1].PosX, layout4[1].PosY,
                              layout4[1].Width, layout4[1].Height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, backGroundName,
                              layout4[2].PosX, layout4[2].PosY,
                              layout4[2].Width, layout4[2].Height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, backGroundName,
                              layout4[3].PosX, layout4[3].PosY,
                              layout4[3].Width, layout4[3].Height, false)
        };

        // Number badges: x 73 and y 578, 679, 780 and 881, reusing the same variables.
        offset = 73;
        posX = 578;
        width = 52;
        height = 52;
        GameObject[] answerGunre = new GameObject[4];
        UILayoutSprite[] layoutGunre = new UILayoutSprite[]
        {
            new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_btn_4answe_num_00",
                               offset, posX + 000, width, height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_btn_4answe_num_01",
                               offset, posX + 101, width, height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_btn_4answe_num_02",
                               offset, posX + 202, width, height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_btn_4answe_num_03",
                               offset, posX + 303, width, height, false),
        };

        UIAtlas uiSceneAtlas = UIManager.Instance.UISceneAtlas;
        UIAtlas additiveAtlas = AtlasManager.Instance.GetAdditiveAtlas(uiSceneAtlas);
        // For each answer button, the first one fixes objAnsPanel's parent. Each button is wrapped
        // in a parent placed at the button's own position, and the button is zeroed inside it, so
        // the AnimationObject moves the wrapper. Label, marker and badge are children of the
        // button, and a hidden additive copy of its background drives BattleButtonEffect with 0.1.
        for (int i = 0; i < 4; i++)
        {
            var buttonParent = new GameObject("AnswerButtonParent" + i.ToString());
            var btnAnime = new AnimationObject();

            layout4[i].uiPivot = UIWidget.Pivot.TopLeft;
            layout4[i].EffectType = UIButtonEffect.EffectType.NONE;
            answerButton[i] = UIManager.Instance.CreateButton(layout4[i], null, UISprite.Type.Simple);
            if (i == 0)
            {
                this.objAnsPanel.transform.parent = answerButton[i].transform.parent;
                this.objAnsPanel.transform.localPosition = new Vector3(0, 0, 0);
                this.objAnsPanel.transform.localScale = new Vector3(1, 1, 1);
            }
            UIManager.RelateParentChild(objAnsPanel, buttonParent, false);

            var trans = answerButton[i].transform;
            buttonParent.transform.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, trans.localPosition.z);
            buttonParent.transform.localScale = Vector3.one;

            UIManager.RelateParentChild(buttonParent, answerButton[i], false);
            answerButton[i].transform.localPosition = Vector3.zero;

            choiceButton[i].btnObject = btnAnime;
            choiceButton[i].button = answerButton[i].GetComponent<UIButton>();
            choiceButton[i].sprite = answerButton[i].GetComponentInChildren<UISprite>();

            label4[i].uiPivot = UIWidget.Pivot.Center;
            answerLabel[i] = UIManager.Instance.CreateLabel(label4[i], null);
            choiceButton[i].labelKind = answerLabel[i].GetComponentInChildren<UILabel>();
            UIManager.RelateParentChild(answerButton[i], answerLabel[i], false);

            layoutAccessary4[i].uiPivot = UIWidget.Pivot.TopLeft;
            answerAccessary[i] = UIManager.Instance.CreateSprite(layoutAccessary4[i], null, UISprite.Type.Simple);
            choiceButton[i].actType = answerAccessary[i].GetComponent<UISprite>();
            choiceButton[i].actType.alpha = 0.0f;
            UIManager.RelateParentChild(answerButton[i], answerAccessary[i], false);

            layoutGunre[i].uiPivot = UIWidget.Pivot.TopLeft;
            answerGunre[i] = UIManager.Instance.CreateSprite(layoutGunre[i], null, UISprite.Type.Simple);
            choiceButton[i].gunreType = answerGunre[i].GetComponent<UISprite>();
            UIManager.RelateParentChild(answerButton[i], answerGunre[i], false);

            btnAnime.Init(buttonParent);


            layoutBtnBg4[i].uiAtlas = additiveAtlas;
            layoutBtnBg4[i].uiPivot = UIWidget.Pivot.TopLeft;
            GameObject btnAdd = UIManager.Instance.CreateSprite(layoutBtnBg4[i], null, UISprite.Type.Simple);
            UIManager.RelateParentChild(answerButton[i], btnAdd, false);
            BattleButtonEffect eff = answerButton[i].AddComponent<BattleButtonEffect>();
            eff.SetAdditiveSprite(btnAdd.GetComponent<UISprite>(), 0.1f);
            btnAdd.SetActive(false);
        }

        // The answer panel and all quiz label parts start hidden; PanelUpAnime turns them on.
        objAnsPanel.SetActive(false);
        quizLabel.AnimeObject.SetActive(false);
        quizLabelL.AnimeObject.SetActive(false);
        quizLabelR.AnimeObject.SetActive(false);
    }

    /// <summary>
    /// The local battlePanelBg hides the field of the same name. The first tiled sprite's parent is
    /// given to the field's root, and then the sprite is moved under that root. Decoration and
    /// cloud go under the same root, and deck info is created last with the atlases held at this
    /// time.
    /// </summary>
    protected virtual void Init2DSceneCommon()
    {
        int offset_y = 475;
        GameObject battlePanelBg = null;
        int width = UIManager.Instance.ImageWidth;
        int height = UIManager.Instance.ImageHeight;
        {
            var layout = new UILayoutSprite(UILayer.LAYER_REAR, "btl_stl",
                0, offset_y, width, height, false);
            layout.uiPivot = UIWidget.Pivot.TopLeft;
            battlePanelBg = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Tiled);
            this.battlePanelBg.transform.parent = battlePanelBg.transform.parent;
            this.battlePanelBg.transform.localPosition = new Vector3(0, 0, 0);
            this.battlePanelBg.transform.localScale = new Vector3(1, 1, 1);
            battlePanelBg.transform.parent = this.battlePanelBg.transform;
        }
        {
            var layout = new UILayoutSprite(UILayer.LAYER_REAR, "btl_prt_bgdeco",
                                          0, 496, 540, 464, false);
            layout.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject spriteObj = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Sliced);
            UIManager.RelateParentChild(this.battlePanelBg, spriteObj, false);
        }
        {
            // The cloud is 761 - 81 = 680 wide and 184 - 40 = 144 high.
            var layout = new UILayoutSprite(UILayer.LAYER_REAR, "btl_prt_cloud_00",
                -61, 417, 761-81, 184-40, false);
            layout.uiPivot = UIWidget.Pivot.TopLeft;
            this.cloudM = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Simple);
            UIManager.RelateParentChild(this.battlePanelBg, this.cloudM, false);
        }

        this.btlDeckInfo.CreateUI( UILayer.LAYER_MIDDLE, this.enemyAtlas, this.mitamaFaceAtlas );

    }
    
    /// <summary>
    /// Builds the four kind buttons from quizData entries 0 to 3. Buttons sit at y 556, 653, 750
    /// and 847 with a height of 112, so they overlap by 15. The child sprites use the same
    /// coordinates for every slot because each one is created with that slot's button as parent.
    /// </summary>
    protected virtual void Init2DSceneKind(QuizData[] quizData)
    {
        int offset_y = 475 + 81;

        GameObject[] kindButtonObj 
            = new GameObject[4]{ null, null, null, null };

        UILayoutButton[] layout4 = new UILayoutButton[4]{
        //  btn-sprite                  func-name  posX  posY + offset_y  width  height
        new UILayoutButton(UILayer.LAYER_MIDDLE, GetDifficultTypeSpriteName(quizData[0]), gameObject, "PushKind1",
                0,   0+offset_y, 540, 112, E_SE.NON_SE, string.Empty),
        new UILayoutButton(UILayer.LAYER_MIDDLE, GetDifficultTypeSpriteName(quizData[1]), gameObject, "PushKind2",
                0,  97+offset_y, 540, 112, E_SE.NON_SE, string.Empty),
        new UILayoutButton(UILayer.LAYER_MIDDLE, GetDifficultTypeSpriteName(quizData[2]), gameObject, "PushKind3",
                0, 194+offset_y, 540, 112, E_SE.NON_SE, string.Empty),
        new UILayoutButton(UILayer.LAYER_MIDDLE, GetDifficultTypeSpriteName(quizData[3]), gameObject, "PushKind4",
                0, 291+offset_y, 540, 112, E_SE.NON_SE, string.Empty)
        };
        
        UILayoutSprite[] layoutBtnBg4 = new UILayoutSprite[4]{
            new UILayoutSprite(UILayer.LAYER_MIDDLE, layout4[0].SpriteName,
                              0, 0+offset_y, 540, 112, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, layout4[1].SpriteName,
                              0, 97+offset_y, 540, 112, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, layout4[2].SpriteName,
                              0, 194+offset_y, 540, 112, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, layout4[3].SpriteName,
                              0, 291+offset_y, 540, 112, false)
        };

        string effectBackGroundName = "btl_btn_genre_eff";
        UIAtlas effAtlas = AtlasManager.Instance.GetBattleEffectAtlas();
        UIAtlas effAdditiveAtlas = AtlasManager.Instance.GetAdditiveAtlas(effAtlas);
        UILayoutSprite[] _layoutBtnEff4 = new UILayoutSprite[4]{
            new UILayoutSprite(UILayer.LAYER_MIDDLE, effectBackGroundName,
                               layout4[0].PosX+48, layout4[0].PosY+56, 144, 72, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, effectBackGroundName,
                               layout4[1].PosX+48, layout4[1].PosY+56, 144, 72, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, effectBackGroundName,
                               layout4[2].PosX+48, layout4[2].PosY+56, 144, 72, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, effectBackGroundName,
                               layout4[3].PosX+48, layout4[3].PosY+56, 144, 72, false)
        };


        // posX, posY, width and height are reused for each child layout below; each block sets
        // them before building its four layouts.
        GameObject[] kindLabel = new GameObject[4]{ null, null, null, null };
        int posX = 0 + 165;
        int posY = 0 + 021;
        int width = 228;
        int height = 60;
        UILayoutSprite[] layoutGunre4 = new UILayoutSprite[4]{
            new UILayoutSprite(UILayer.LAYER_MIDDLE, GetGunreTypeSpriteName(quizData[0]),
                posX, posY, width, height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, GetGunreTypeSpriteName(quizData[1]),
                posX, posY, width, height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, GetGunreTypeSpriteName(quizData[2]),
                posX, posY, width, height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, GetGunreTypeSpriteName(quizData[3]),
                posX, posY, width, height, false)
        };

        posX = 0 + 070;
        posY = 0 - 006;
        width = 096;
        height = 088;
        GameObject[] kindAccessary = new GameObject[4]{ null, null, null, null };
        UILayoutSprite[] layoutAccessary4 = new UILayoutSprite[4]{
            new UILayoutSprite(UILayer.LAYER_MIDDLE, GetAccesarySpriteName(quizData[0]),
                posX, posY, width, height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, GetAccesarySpriteName(quizData[1]),
                posX, posY, width, height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, GetAccesarySpriteName(quizData[2]),
                posX, posY, width, height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, GetAccesarySpriteName(quizData[3]),
                posX, posY, width, height, false)
        };


        posX = 0 + 381;
        posY = 0 + 010;
        width = 86;
        height = 40;
        GameObject[] correctRatioBase = new GameObject[4]{ null, null, null, null };
        UILayoutSprite[] _correctRatioBase = new UILayoutSprite[4]{
            new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_bonus_base",
                posX, posY, width, height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_bonus_base",
                posX, posY, width, height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_bonus_base",
                posX, posY, width, height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_bonus_base",
                posX, posY, width, height, false),
        };
        
        posX = 0 + 435;
        posY = 0 + 030;
        width = 36;
        height = 18;
        GameObject[] correctRatioLabel = new GameObject[4]{ null, null, null, null };
        UILayoutLabel[] _correctRatioLabel = new UILayoutLabel[4]{
            new UILayoutLabel(UILayer.LAYER_MIDDLE, "a", 18, posX, posY, width, height),
            new UILayoutLabel(UILayer.LAYER_MIDDLE, "a", 18, posX, posY, width, height),
            new UILayoutLabel(UILayer.LAYER_MIDDLE, "a", 18, posX, posY, width, height),
            new UILayoutLabel(UILayer.LAYER_MIDDLE, "a", 18, posX, posY, width, height),
        };
        
        posX = 0 + 426;
        posY = 0 + 051;
        width = 52;
        height = 20;
        GameObject[] correctRatioSprite = new GameObject[4]{ null, null, null, null };
        UILayoutSprite[] _correctRatioSprite = new UILayoutSprite[4]{
            new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_rate_00",
                posX, posY, width, height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_rate_00",
                posX, posY, width, height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_rate_00",
                posX, posY, width, height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_rate_00",
                posX, posY, width, height, false), 
        };
        
        // The three digit sprites sit at x 419, 433 and 450; their names are set by
        // SetCorrectRatio right after they are created.
        posX = 0 + 419;
        posY = 0 + 069;
        width = 21;
        height = 24;
        GameObject[,] correctRatioNumber = new GameObject[4, 3];
        UILayoutSprite[,] _correctRatioNumber = new UILayoutSprite[4, 3]{
            {
                new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_num_01_01", posX, posY, width, height, false),
                new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_num_01_00", posX+14, posY, width, height, false),
                new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_num_01_00", posX+31, posY, width, height, false)
            },
            {
                new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_num_01_01", posX, posY, width, height, false),
                new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_num_01_00", posX+14, posY, width, height, false),
                new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_num_01_00", posX+31, posY, width, height, false)
            },
            {
                new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_num_01_01", posX, posY, width, height, false),
                new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_num_01_00", posX+14, posY, width, height, false),
                new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_num_01_00", posX+31, posY, width, height, false)

            },
            {
                new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_num_01_01", posX, posY, width, height, false),
                new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_num_01_00", posX+14, posY, width, height, false),
                new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_num_01_00", posX+31, posY, width, height, false)

            },
        };
        
        posX = 0 + 466;
        posY = 0 + 078;
        width = 14;
        height = 16;
        GameObject[] correctRatioAffix = new GameObject[4]{ null, null, null, null };
        UILayoutSprite[] _correctRatioAffix = new UILayoutSprite[4]{
            new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_rate_01",
                posX, posY, width, height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_rate_01",
                posX, posY, width, height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_rate_01",
                posX, posY, width, height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_rate_01",
                posX, posY, width, height, false), 
        };

        UIAtlas uiSceneAtlas = UIManager.Instance.UISceneAtlas;
        UIAtlas additiveAtlas = AtlasManager.Instance.GetAdditiveAtlas(uiSceneAtlas);

        // For each slot, the first button fixes objKindPanel's parent, and each button is wrapped
        // in a parent that the AnimationObject moves, as with the answer buttons.
        for (int i = 0; i < 4; i++)
        {
            layout4[i].uiPivot = UIWidget.Pivot.TopLeft;
            layout4[i].EffectType = UIButtonEffect.EffectType.NONE;
            kindButtonObj[i] = UIManager.Instance.CreateButton(layout4[i], null, UISprite.Type.Simple);
            if (i == 0)
            {
                this.objKindPanel.transform.parent = kindButtonObj[i].transform.parent;
                this.objKindPanel.transform.localPosition = new Vector3(0, 0, 0);
                this.objKindPanel.transform.localScale = new Vector3(1, 1, 1);
            }

            var buttonParent = new GameObject("kindButtonParent" + i.ToString());
            UIManager.RelateParentChild(objKindPanel, buttonParent, false);
            var trans = kindButtonObj[i].transform;
            buttonParent.transform.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, trans.localPosition.z);
            buttonParent.transform.localScale = Vector3.one;
            UIManager.RelateParentChild(buttonParent, kindButtonObj[i], false);
            kindButtonObj[i].transform.localPosition = Vector3.zero;

            AnimationObject btnAnime = new AnimationObject();
            btnAnime.Init(buttonParent);

            kindButton[i].btnObject = btnAnime;
            kindButton[i].button = kindButtonObj[i].GetComponent<UIButton>();
            kindButton[i].sprite = kindButtonObj[i].GetComponentInChildren<UISprite>();

            layoutGunre4[i].uiPivot = UIWidget.Pivot.TopLeft;
            kindLabel[i] = UIManager.Instance.CreateSprite(layoutGunre4[i], kindButtonObj[i], UISprite.Type.Simple);
            kindButton[i].gunreType = kindLabel[i].GetComponentInChildren<UISprite>();

            layoutAccessary4[i].uiPivot = UIWidget.Pivot.TopLeft;
            kindAccessary[i] = UIManager.Instance.CreateSprite(layoutAccessary4[i], kindButtonObj[i], UISprite.Type.Simple);
            kindButton[i].actType = kindAccessary[i].GetComponentInChildren<UISprite>();


            // The bonus base becomes spriteSkillBase and the centred label becomes labelKind; both
            // start hidden and are toggled by SetupQuizFactorLabel and ResetQuizFactorLabel.
            _correctRatioBase[i].uiPivot = UIWidget.Pivot.TopLeft;
            correctRatioBase[i] = UIManager.Instance.CreateSprite(_correctRatioBase[i], kindButtonObj[i], UISprite.Type.Sliced);
            kindButton[i].spriteSkillBase = correctRatioBase[i].GetComponent<UISprite>();
            correctRatioBase[i].SetActive( false );

            _correctRatioLabel[i].uiPivot = UIWidget.Pivot.Center;
            correctRatioLabel[i] = UIManager.Instance.CreateLabel(_correctRatioLabel[i], kindButtonObj[i]);
            kindButton[i].labelKind = correctRatioLabel[i].GetComponentInChildren<UILabel>();
            correctRatioLabel[i].SetActive( false );

            _correctRatioSprite[i].uiPivot = UIWidget.Pivot.TopLeft;
            correctRatioSprite[i] = UIManager.Instance.CreateSprite(_correctRatioSprite[i], kindButtonObj[i], UISprite.Type.Simple);
            kindButton[i].correctRatioLabel = new UISprite[3];
            for (int j = 0; j < 3; j++)
            {
                _correctRatioNumber[i, j].uiPivot = UIWidget.Pivot.TopLeft;
                correctRatioNumber[i, j] = UIManager.Instance.CreateSprite(_correctRatioNumber[i, j],
                    kindButtonObj[i], UISprite.Type.Simple);
                kindButton[i].correctRatioLabel[j] = correctRatioNumber[i, j].GetComponentInChildren<UISprite>();
            }
            SetCorrectRatio(i, quizData[i]);

            _correctRatioAffix[i].uiPivot = UIWidget.Pivot.TopLeft;
            correctRatioAffix[i] = UIManager.Instance.CreateSprite(_correctRatioAffix[i], kindButtonObj[i], UISprite.Type.Simple);

            // A hidden additive copy of the button sprite drives BattleButtonEffect with 0.2;
            // SetupKindButtonLabel later changes its sprite name along with the button's.
            layoutBtnBg4[i].uiAtlas = additiveAtlas;
            layoutBtnBg4[i].uiPivot = UIWidget.Pivot.TopLeft;
            GameObject sprBase = UIManager.Instance.CreateSprite(layoutBtnBg4[i], null, UISprite.Type.Simple);
            UIManager.RelateParentChild(kindButtonObj[i], sprBase, false);
            BattleButtonEffect eff = kindButtonObj[i].AddComponent<BattleButtonEffect>();
            eff.SetAdditiveSprite(sprBase.GetComponent<UISprite>(), 0.2f);
            sprBase.SetActive(false);

            // Drum sprites use the additive effect atlas, pivot on their left edge at button x +
            // 48 and y + 56, and start at alpha 0; DrumButtonEffectImpl animates them.
            _layoutBtnEff4[i].uiAtlas = effAdditiveAtlas;
            _layoutBtnEff4[i].uiPivot = UIWidget.Pivot.Left;
            GameObject effectObj = UIManager.Instance.CreateSprite(_layoutBtnEff4[i], null, UISprite.Type.Simple);
            effectDrumSprite[i] = effectObj.GetComponent<UISprite>();
            effectDrumSprite[i].alpha = 0.0f;
            effectObj.name = "DrumpEffect";
            effectDrumAnime[i] = new AnimationObject();
            effectDrumAnime[i].Init(effectObj);
        }
    }

    /// <summary>
    /// The menu button exists only outside the tutorial, hence the null check; enemy collisions are
    /// toggled with the same value in every case.
    /// </summary>
    public virtual void SetButtonDeactive( bool isActive )
    {
        if ( this.menuBtn != null )
        {
            Color col = isActive ? Color.white : Color.gray;

            this.menuBtn.defaultColor = col;
            this.menuBtn.disabledColor = col;
            this.menuBtn.isEnabled = isActive;
        }

        this.EnemyDeactive( isActive );
    }

    /// <summary>
    /// Null-safe for both the array and its elements.
    /// </summary>
    public virtual void EnemyDeactive( bool isActive )
    {
        if (unitEnemy != null)
        {
            foreach (var item in unitEnemy)
            {
                if (item != null)
                {
                    item.SetCollisionEnable( isActive );
                }
            }
        }
    }

    /// <summary>
    /// Named as the menu button's long-tap callback in Init2DSceneBattleMenuBar; it only writes a
    /// log line.
    /// </summary>
    protected virtual void PushMenuButtonLongTap()
    {
        Debug.Log("***************** MenuButtonLongTap ***************");
    }

    /// <summary>
    /// Named as the menu button's press handler in Init2DSceneBattleMenuBar.
    /// </summary>
    protected virtual void PushMenuButton()
    {
        if (menuBtnCallback != null)
        {
            menuBtnCallback();
        }
    }

    // イベント演出を扱うオブジェクト
    protected virtual void Init2DSceneEffect()
    {
        btlUIEffect = this.gameObject.AddComponent<BattleUIEffect>();
        btlUIEffect.Init();
    }
	
    /// <summary>
    /// The mask starts half a screen left of x 0 and is twice the screen wide, so it covers past
    /// both edges; its top y of 556 matches the kind panel's top (475 + 81).
    /// </summary>
    protected virtual void InitButtonMask()
    {
        var uiMngr = UIManager.Instance;
        var layout = new UILayoutActiveSprite(UILayer.LAYER_FRONT, "fadeMask", -uiMngr.ImageWidth/2 , 556, uiMngr.ImageWidth * 2, uiMngr.ImageHeight);
        layout.uiPivot = UIWidget.Pivot.TopLeft;
        layout.uiAtlas = uiMngr.UICommonAtlas;

        var sprite = uiMngr.CreateActiveSprite(layout, null, UISprite.Type.Simple);
        sprite.name = "ButtonMask";
        this.maskSprite = sprite.GetComponent<UISprite>();
        this.maskSprite.gameObject.SetActive(false);
        this.maskSprite.color = Color.black;
        this.maskSprite.alpha = UIManager.Instance.DisableMaskAlpha;
    }

    /// <summary>
    /// Reads mitamaFaceAtlas and questData.BattleCount, so CreateStage must run first.
    /// </summary>
    protected virtual void CreateBattleAnnounce(UILayer layer)
    {
        battleAnnounce = this.gameObject.AddComponent<BattleAnnounce>();
        battleAnnounce.OnCreate(layer, mitamaFaceAtlas, questData.BattleCount);
    }

    public virtual void SetBattleController( BattleController _ctrl )
    {
        this.btlCtrl = _ctrl;
    }

    /// <summary>
    /// The announce component is always created; the menu button only outside the tutorial.
    /// SetButtonDeactive(false) right after creation leaves the menu grey and disabled until
    /// SetKindButtonEnable(true) enables it.
    /// </summary>
    protected virtual void Init2DSceneBattleMenuBar()
    {
        UILayer layer = UILayer.LAYER_FRONT;

        CreateBattleAnnounce(layer);

		if ( !TutorialManager.IsTutorial() )
		{
	        {
	            int width = 112;
	            int height = 40;
	            var layout = new UILayoutButton(layer, "btl_btn_menu", this.gameObject,
	                "PushMenuButton", 432, -1, width, height, E_SE.COMMON_END, string.Empty);
	            layout.uiPivot = UIWidget.Pivot.TopLeft;
	            layout.LongTapCallbackFunc = "PushMenuButtonLongTap";
	            var UI = UIManager.Instance.CreateButton(layout, null, UISprite.Type.Simple);
	            this.menuBtn = UI.GetComponent<UIButton>();
	
	            this.SetButtonDeactive( false );
	        }
	    }
	}
    /// <summary>
    /// Builds the fever panel: a tiled background whose parent the feverPanel root takes, one face
    /// sprite with effect and damage counter per valid deck member, the board and its message, two
    /// answer buttons, a time gauge with timer label, and two cross marks. The panel ends inactive.
    /// </summary>
    protected virtual void Init2DSceneFever()
    {
        // クイズ出題UI
        int offset_y = 460;
        GameObject feverPanelBg = null;
        int width = UIManager.Instance.ImageWidth;
        int height = UIManager.Instance.ImageHeight;
        {
            var layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_stl",
                0, offset_y, width, height, false);
            layout.uiPivot = UIWidget.Pivot.TopLeft;
            feverPanelBg = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Tiled);
            this.feverPanel.transform.parent = feverPanelBg.transform.parent;
            this.feverPanel.transform.localPosition = new Vector3(0, 0, 0);
            this.feverPanel.transform.localScale = new Vector3(1, 1, 1);
            feverPanelBg.transform.parent = this.feverPanel.transform;
        }

        // クイズパネル上の召喚士
        int playerX = 019;
        int playerY = 351;
        int playerWidth = 094;
        int playerHeight = 094;
        int playerOffsetX = 102;
        // Only valid slots get a sprite and x advances only for them, so gaps close up: valid
        // slots 0, 2 and 3 land at x 19, 121 and 223.
        for (int i = 0; i < 5; ++i)
        {
            var player = DeckManager.Instance.GetUnitPlayer(i);
            if ( player.IsValidID() )
            {
                var atlas = new UnitAtlas();
                atlas.uiAtlas = this.mitamaFaceAtlas;
                atlas.turnSpriteName = MitamaUtil.GetMitama_S_FileName( player.identify );
                atlas.stillSpriteName = atlas.turnSpriteName;

                var feverMemberLayout
                    = new UILayoutSprite( 
                    UILayer.LAYER_MIDDLE, atlas.stillSpriteName, playerX, playerY, playerWidth, playerHeight, false);
                feverMemberLayout.uiPivot = UIWidget.Pivot.TopLeft;
                feverMemberLayout.uiAtlas = atlas.uiAtlas;
                GameObject spriteObj = UIManager.Instance.CreateSprite(feverMemberLayout, null, UISprite.Type.Simple);
                feverMember.Add( spriteObj.GetComponent< UISprite >() );

                spriteObj.name = "Mitama" + i.ToString();
                UIManager.RelateParentChild(this.feverPanel, spriteObj, false);

                // 演出
                var cutInEffectLayout = new UILayoutSprite( 
                    UILayer.LAYER_MIDDLE, "mtm_eff_s_0_00",playerX - 22,playerY - 27,136,136,false );
                cutInEffectLayout.uiAtlas = this.mitamaEffAtlas;
                cutInEffectLayout.uiPivot = UIWidget.Pivot.TopLeft;

                var cutInEffectObject 
                    = UIManager.Instance.CreateSprite(cutInEffectLayout,null,UISprite.Type.Simple);

                // The effect sprite sits 22 left and 27 up from the face at 136 x 136 and is
                // parented to the face sprite, so it follows it.
                var mitamaEffect = cutInEffectObject.AddComponent< MitamaEffect >();
                mitamaEffect.Init( null, null );
                mitamaEffect.SetAttribute( player.attribute );
                mitamaEffect.SetActivePlayer( true );
                UIManager.RelateParentChild( spriteObj, cutInEffectObject, false );

                var layoutNum = new UILayoutCounterLabel(UILayer.LAYER_MIDDLE, -1, 32, false, false,
                                                        playerX + playerWidth / 2, playerY + playerHeight / 2 + 12, UILabelEffect.OUTLINE, Color.black);
                layoutNum.uiPivot = UIWidget.Pivot.TopLeft;
                GameObject labelNum = UIManager.Instance.CreateCounterLabel(layoutNum, null);
                labelNum.transform.parent = this.feverPanel.transform;
                labelNum.name = "attackLabel";
                // The counter label is centred on the face, 12 lower, and handed to the player so
                // it can show damage on this panel.
                player.SetDamageLabel( labelNum.GetComponent<UICountNumber>() );

                var damageLabel = labelNum.GetComponent<UILabel>();
                damageLabel.pivot = UIWidget.Pivot.Bottom;

                playerX += playerOffsetX;
            }
        }
        
        // クイズパネル(フィーバー時)
        var layout_fvBoad = new UILayoutSprite(
            UILayer.LAYER_MIDDLE, "btl_win_question_02", -6 + 2, 425, 556, 251, false);
        layout_fvBoad.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject questBoad = UIManager.Instance.CreateSprite(layout_fvBoad, null, UISprite.Type.Simple);
        // objAnsPanel is moved again here, to the fever board's parent, overriding the parent set
        // in Init2DSceneAns.
        this.objAnsPanel.transform.parent = questBoad.transform.parent;
        this.objAnsPanel.transform.localPosition = new Vector3(0, 0, 0);
        this.objAnsPanel.transform.localScale = new Vector3(1, 1, 1);
        questBoad.transform.parent = this.feverPanel.transform;
		
        // 出題文(フィーバー時)
        string[] msgs = new string[1];
        var layout_msg = new UILayoutMessageLabel(UILayer.LAYER_MIDDLE, msgs, 24, false, 84, 483, 384, 72);
        layout_msg.uiPivot = UIWidget.Pivot.TopLeft;
        var labelObj_msg = UIManager.Instance.CreateMessageLabel(layout_msg, null);
        labelObj_msg.transform.parent = this.feverPanel.transform;
        this.oxQuizLabel = labelObj_msg.GetComponentInChildren<UISendMessage>();

        var msgLabel = labelObj_msg.GetComponent<UILabel>();
        msgLabel.color = Color.white;

        // ○×クイズ回答ボタン(フィーバー時)
        UILayoutButton[] layout4 = new UILayoutButton[2]{
            //  btn-sprite          func-name            posX posY  width height
            new UILayoutButton(UILayer.LAYER_MIDDLE, "btl_btn_mb_0", gameObject, "PushAnsCircle",   0, 663, 272, 256, E_SE.NON_SE, string.Empty),
            new UILayoutButton(UILayer.LAYER_MIDDLE, "btl_btn_mb_1", gameObject, "PushAnsCross" , 268, 663, 272, 256, E_SE.NON_SE, string.Empty)
        };

        UILayoutSprite[] _layoutBtnEff4 = new UILayoutSprite[2]{
            new UILayoutSprite(UILayer.LAYER_MIDDLE, layout4[0].SpriteName,
                               layout4[0].PosX, layout4[0].PosY, layout4[0].Width, layout4[0].Height, false),
            new UILayoutSprite(UILayer.LAYER_MIDDLE, layout4[1].SpriteName,
                               layout4[1].PosX, layout4[1].PosY, layout4[1].Width, layout4[1].Height, false)
        };

        UIAtlas uiSceneAtlas = UIManager.Instance.UISceneAtlas;
        UIAtlas additiveAtlas = AtlasManager.Instance.GetAdditiveAtlas(uiSceneAtlas);
        // Each button gets a hidden additive copy of its sprite driving BattleButtonEffect with
        // 0.2, as the kind buttons do.
        for (int i = 0; i < 2; i++)
        {
            layout4[i].uiPivot = UIWidget.Pivot.TopLeft;
            layout4[i].EffectType = UIButtonEffect.EffectType.NONE;
            oxButton[i] = UIManager.Instance.CreateButton(layout4[i], null, UISprite.Type.Simple);
            oxButton[i].transform.parent = feverPanel.transform;
            _layoutBtnEff4[i].uiAtlas = additiveAtlas;
            _layoutBtnEff4[i].uiPivot = UIWidget.Pivot.TopLeft;
            GameObject sprBase = UIManager.Instance.CreateSprite(_layoutBtnEff4[i], null, UISprite.Type.Simple);
            UIManager.RelateParentChild(oxButton[i], sprBase, false);
            BattleButtonEffect eff = oxButton[i].AddComponent<BattleButtonEffect>();
            eff.SetAdditiveSprite(sprBase.GetComponent<UISprite>(), 0.2f);
            sprBase.SetActive(false);
        }

        //制限時間(フィーバー時)
        var layout_feverTimeGauge = new UILayoutGauge(UILayer.LAYER_MIDDLE, "com_bar_exp", "com_bar_exp_fr",
                                           63, 609, 442, 20);
        layout_feverTimeGauge.uiPivot = UIWidget.Pivot.TopLeft;
        layout_feverTimeGauge.uiAtlas = AtlasManager.Instance.GetAtlas(SceneType.ST_BATTLE);

        // The fever gauge spans x 63 to 505 and is nudged 0.1 toward the camera, like the answer
        // gauge.
        var labelObj_feverTimeGauge = UIManager.Instance.CreateGauge(layout_feverTimeGauge,
            null, UISprite.Type.Sliced, isBackground: false, isReverseValue: false, isBar: false, isEffected: true);
        labelObj_feverTimeGauge.transform.parent = feverPanel.transform;
        labelObj_feverTimeGauge.transform.localPosition += new Vector3(0, 0, -0.1f);

        feverTimeGauge = labelObj_feverTimeGauge.GetComponent<UISlider>();
        UIManager.SetGaugeColor(labelObj_feverTimeGauge, TimerColor[0]);

        //制限時間(フィーバー時)
        int fontSize = 18;
        string oxQuizTimerText = string.Format("{0:f2}", BattleController.AnswerTimer);
        var layout_timer = new UILayoutLabel(
            UILayer.LAYER_FRONT, oxQuizTimerText, fontSize, 487, 604 + fontSize / 2, UILabelEffect.OUTLINE, Color.black);

        // Right pivot at x 487, so the timer text ends there whatever its length.
        layout_timer.uiPivot = UIWidget.Pivot.Right;
        var labelObj_timer = UIManager.Instance.CreateLabel(layout_timer, null);
        UIManager.RelateParentChild(this.feverPanel, labelObj_timer, false);

        oxQuizTimer = labelObj_timer.GetComponent<UILabel>();
        oxQuizTimer.color = TimerColor[0];

        // ○×クイズ間違え表示(フィーバー時)
        {
            // The two cross marks sit at x 223 and 266, y 906, and start in the UNUSE color.
            width = 52;
            height = 52;
            int y = 906;
            var layout1 = new UILayoutSprite(
                UILayer.LAYER_MIDDLE, "btl_prt_ranbu_batu", 221 + 2, y, width, height, false);
            layout1.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject sprite1 = UIManager.Instance.CreateSprite(layout1, null, UISprite.Type.Simple);
            UIManager.RelateParentChild(this.feverPanel, sprite1, false);
            feverBatsuSprite[0] = sprite1.GetComponent<UISprite>();
            feverBatsuSprite[0].color = feverBatsuColor[ (int)FeverBatsuColorType.UNUSE ];

            var layout2 = new UILayoutSprite(
                UILayer.LAYER_MIDDLE, "btl_prt_ranbu_batu", 266, y, width, height, false);
            layout2.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject sprite2 = UIManager.Instance.CreateSprite(layout2, null, UISprite.Type.Simple);
            UIManager.RelateParentChild(this.feverPanel, sprite2, false);
            feverBatsuSprite[1] = sprite2.GetComponent<UISprite>();
            feverBatsuSprite[1].color = feverBatsuColor[ (int)FeverBatsuColorType.UNUSE ];
        }

        feverPanel.SetActive(false);

    }

    /// <summary>
    /// The announce value is cut to int.
    /// </summary>
    public int GetAcquiredHaku()
    {
        return (int)battleAnnounce.GetHakuNum;
    }

    public List<int> GetAcquiredMitama()
    {
        return battleAnnounce.MitamaGetID;
    }
    
    /// <summary>
    /// 0 shows both marks unused, 1 marks the first as used, 2 marks both; any other value leaves
    /// the colors unchanged.
    /// </summary>
    public virtual void UpdateFeverBatsuNum(int batsuNum)
    {
        switch (batsuNum) 
        {
            case 0:
                feverBatsuSprite[0].color = feverBatsuColor[ (int)FeverBatsuColorType.UNUSE ];
                feverBatsuSprite[1].color = feverBatsuColor[ (int)FeverBatsuColorType.UNUSE ];
                break;
            case 1:
                feverBatsuSprite[0].color = feverBatsuColor[ (int)FeverBatsuColorType.USED ];
                feverBatsuSprite[1].color = feverBatsuColor[ (int)FeverBatsuColorType.UNUSE ];
            break;
            case 2:
                feverBatsuSprite[0].color = feverBatsuColor[ (int)FeverBatsuColorType.USED ];
                feverBatsuSprite[1].color = feverBatsuColor[ (int)FeverBatsuColorType.USED ];
            break;
            default: break;
        }

    }

    public virtual void StartBattleNumAnnounce(int btlNo)
    {
        battleAnnounce.StartBattleNumAnnounce(btlNo);
    }

    public virtual void DispTips( bool isClear )
    {
        battleAnnounce.DispTips( isClear );
    }
    public virtual void UpdateContCorrectNum(int num)
    {
        battleAnnounce.UpdateContCorrectNum(num);
    }

    public virtual bool IsDispTips()
    {
        return battleAnnounce.IsDispTips();
    }

    /// <summary>
    /// Unity's bool conversion also treats a destroyed component as false, so the call is skipped
    /// then.
    /// </summary>
    public virtual void DispContinuousCorrectFlash()
    {
        if ( battleAnnounce ) battleAnnounce.AdditiveContinuousCorrectSpriteStart();
    }

    /// <summary>
    /// In boss battles the camera is left alone, but enemies move near in every case;
    /// ResetAttackCamera undoes the steps in reverse order.
    /// </summary>
    public virtual void SetAttackCamera(bool isBossBattle, bool isSingleAttack = true)
    {
        if (!isBossBattle)
        {
            camBattle.SetAttackCamera(isSingleAttack);
        }
        MovePosition(true);
    }

    public virtual void ResetAttackCamera(bool isBossBattle, bool isSingleAttack = true)
    {
        MovePosition(false);
        if (!isBossBattle)
        {
            camBattle.ResetAttackCamera(isSingleAttack);
        }
    }

    /// <summary>
    /// The owner must call this each frame; it blinks the gauge and updates the lock-on marker once
    /// each exists.
    /// </summary>
    public virtual void OnUpdate()
    {
        if (btlDeckInfo != null)
        {
            btlDeckInfo.UpdateTamafuriBlink();
        }
        if (lockonMarker != null)
        {
            lockonMarker.OnUpdate();
        }
    }

    /// <summary>
    /// Difficulties other than START, MEDIUM and HIGH keep the first name.
    /// </summary>
    protected virtual string GetAccesarySpriteName(QuizData quizData)
    {
        string[] accessaryNames = new string[] { "btl_prt_attack_00", "btl_prt_attack_01", "btl_prt_attack_02" };
        string spriteName = accessaryNames[0];
        switch (quizData.quizDifficult)
        {
            case QuizDifficulty.QD_START: spriteName = accessaryNames[0]; break;
            case QuizDifficulty.QD_MEDIUM: spriteName = accessaryNames[1]; break;
            case QuizDifficulty.QD_HIGH: spriteName = accessaryNames[2]; break;
            default: break;
        }
        return spriteName;
    }

    /// <summary>
    /// Eight names indexed directly by quizKind, e.g. kind 3 gives "btl_prt_genre_03"; there is no
    /// range check here as GenreString has.
    /// </summary>
    protected virtual string GetGunreTypeSpriteName(QuizData quizData)
    {
        string[] gunreNames = new string[]
        {
            "btl_prt_genre_00",
            "btl_prt_genre_01",
            "btl_prt_genre_02",
            "btl_prt_genre_03",
            "btl_prt_genre_04",
            "btl_prt_genre_05",
            "btl_prt_genre_06",
            "btl_prt_genre_07"
        };
        int kind = (int)quizData.quizKind;
        return gunreNames[kind];
    }

    /// <summary>
    /// Difficulty values 0 to 2 index the three button sprites directly.
    /// </summary>
    protected virtual string GetDifficultTypeSpriteName(QuizData quizData)
    {
        string[] difficultNames = new string[] { "btl_btn_genre_00", "btl_btn_genre_01", "btl_btn_genre_02" };
        int difficult = (int)quizData.quizDifficult;
        return difficultNames[difficult];
    }

    /// <summary>
    /// Releases the wait on the queued question text and reveals the four answer labels that
    /// SetupAnswerButton left at alpha 0.
    /// </summary>
    public virtual void QueueQuizLabel()
    {
        quizMsg.IsWait = false;
        for (int i = 0; i < 4; i++)
        {
            choiceButton[i].labelKind.alpha = 1;
        }
    }

    public virtual void DispCorrectEff()
    {
        SoundManager.Instance.PlaySE(E_SE.BTL_UI_MARU,0.5f);
        this.btlUIEffect.StartAnime(BattleUIEffect.BTL_EFF_TYPE.BET_MARU,0);
    }

    /// <summary>
    /// The int argument is passed on unchanged as the effect's second parameter; the plain circle
    /// and cross effects pass 0.
    /// </summary>
    public virtual void DispOXCorrectEff(int isPusedLeftButton)
    {
        this.btlUIEffect.StartAnime(BattleUIEffect.BTL_EFF_TYPE.BET_OX_CORRECT, isPusedLeftButton);
    }

    public virtual void DispDiscorrectEff()
    {
        SoundManager.Instance.PlaySE(E_SE.BTL_UI_BATSU,0.5f);
        this.btlUIEffect.StartAnime(BattleUIEffect.BTL_EFF_TYPE.BET_BATSU,0);
    }

    public virtual void DispOXDiscorrectEff(int isPusedLeftButton)
    {
        this.btlUIEffect.StartAnime(BattleUIEffect.BTL_EFF_TYPE.BET_OX_DISCORRECT, isPusedLeftButton);

    }

    public virtual void DispQuestClearEff()
    {
        this.btlUIEffect.StartAnime(BattleUIEffect.BTL_EFF_TYPE.BET_QUEST_CLEAR, 0);
    }

    public virtual void DispQuestMissEff()
    {
        this.btlUIEffect.StartAnime(BattleUIEffect.BTL_EFF_TYPE.BET_QUEST_MISS, 0);
    }

    public virtual void DispTrainingEndEffect()
    {
    }

    /// <summary>
    /// cloudM is created in Init2DSceneCommon, so this needs Initialize first.
    /// </summary>
    public virtual void SetCloudSpriteVisible(bool isVisible)
    {
        cloudM.SetActive(isVisible);
    }

    // fever突入演出
    public virtual bool IsEnterFeverModeAnime()
    {
        return feverEffectMgr.IsPlayInAnime;
    }

    /// <summary>
    /// Prepares the fever round: full gauge and timer, question queued with the wait flag, entry
    /// effect started, deck info faded. The menu and enemies are disabled, and both answer buttons
    /// are greyed and disabled until StartFeverMode.
    /// </summary>
    public virtual void EnterFeverMode(OXQuizData oxQuizData)
    {
        feverTimeGauge.value = 1;
        oxQuizTimer.text = string.Format("{0:f2}", BattleController.AnswerTimer);
        // 出題情報
        {
            string str = oxQuizData.quizString;
            oxQuizLabel.SetMessage(str, true);
        }
        
        //クイズパネル表示エフェクト
        feverEffectMgr.StartFeverInEffect();

        btlDeckInfo.FadeOut(0.2f);

        SetButtonDeactive( false );
        for (int i = 0; i < 2; i++)
        {
            UIButton btn = oxButton[i].GetComponent<UIButton>();
            if (btn)
            {
                btn.defaultColor = Color.gray;
                btn.disabledColor = Color.gray;
                btn.isEnabled = false;
            }
        }
    }

    /// <summary>
    /// Releases the queued question and makes both answer buttons white and pressable.
    /// </summary>
    public virtual void StartFeverMode()
    {
        // クイズを流す.
        this.oxQuizLabel.IsWait = false;
        for (int i = 0; i < 2; i++)
        {
            UIButton btn = oxButton[i].GetComponent<UIButton>();
            if (btn)
            {
                btn.defaultColor = Color.white;
                btn.disabledColor = Color.white;
                btn.isEnabled = true;
            }
        }
    }

    /// <summary>
    /// Passes false where EnterFeverMode passes true for the same message label.
    /// </summary>
    public virtual void UpdateOXQuizData(OXQuizData oxQuizData)
    {
        // 出題情報
        string str = oxQuizData.quizString;
        oxQuizLabel.SetMessage(str, false);
    }

    // fever突入演出用
    public virtual void FeverEffect()
    {
        StartCoroutine(btlUIEffect.FadeOutOXCorrect());
        btlUIEffect.FinalizeTenko();
        feverEffectMgr.StartFeverEffect();
    }

    // fever終了時
    public virtual void FeverAttackEndEffect()
    {
        UIManager uiMgr = UIManager.Instance;
        int x = uiMgr.ImageWidth / 2;
        int y = 376;
        
        EffectRequestParam param = new EffectRequestParam(EffectID.EFF_FEVER_ATTACK,
                                                          x, y, 0.0f, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT, null);
        EffectManager.Instance.RequestEffect(param);
    }


    public virtual bool IsPlayFeverEffect()
    {
        return feverEffectMgr.IsPlayExecAnime;
    }

    public virtual bool IsPlayAnswerPanelAnime()
    {
        return isPlayingAnswerPanelAnime;
    }

    public virtual bool IsPlayKindPanelAnime()
    {
        return isPlayingKindPanelAnime;
    }

    public virtual bool IsPlayDropItemAnime()
    {
        if (dropItemScript == null)
        {
            return false;
        }
		
        return dropItemScript.IsPlayAnime;
    }

    public virtual bool IsUIEffectAnime()
    {
        return btlUIEffect.isPlayAnime;
    }

    // 速振り演出
    public virtual void PlayHayafuriEffect(UnitPlayer plyr)
    {
        skillEffectMgr.RequestHayafuriEffect( plyr );
    }

    public virtual void PlaySpSkillEffect(UnitPlayer plyr)
    {
        skillEffectMgr.RequestEffect( plyr );
    }

    public virtual bool IsPlayingSpSkillEffect()
    {
        return skillEffectMgr.IsPlayingEffect();
    }
    public virtual void UpdatePlayerStatus()
    {
        btlDeckInfo.UpdatePlayerStatus();
    }

    public virtual void ActivateSpSkillBtn(bool isActive, int skilPoint)
    {
        btlDeckInfo.ActivateSpSkillBtn( isActive, skilPoint );
    }

    /// <summary>
    /// For 7 the tens sprite is hidden and the ones sprite "btl_prt_num_00_07" moves to x 229, the
    /// midpoint of the two digit slots at 195 and 263. For 12 the tens sprite shows "01" and the
    /// ones "02" stays at 263. Only the z of the ones sprite is kept from its old position.
    /// </summary>
    public virtual void UpdateQuestionNumber(int number)
    {
        int num1 = number / 10;
        string fileName1 = string.Format("btl_prt_num_00_{0:00}", num1);
        questionNumbSprite[0].spriteName = fileName1;
        questionNumbSprite[0].gameObject.SetActive(num1!=0);

        int px = num1 == 0 ? 229 : 263;
        int py = 363;
        var thisGameObject = questionNumbSprite[1].gameObject;
        Vector3 sPos = thisGameObject.transform.localPosition;
        Vector3 pos2 = UIManager.ScreenToWorldPoint(px, py);
        Vector3 pos = new Vector3(pos2.x, pos2.y,sPos.z);
        thisGameObject.transform.localPosition = pos;

        int num2 = number % 10;
        string fileName2 = string.Format("btl_prt_num_00_{0:00}", num2);
        questionNumbSprite[1].spriteName = fileName2;
        
    }

    public virtual void SetBattleNo(int btlCnt)
    {
        battleCount = btlCnt;
    }

    /// <summary>
    /// Stored even when out of range; IsPlayEnemyAtkEff then reports false instead of indexing.
    /// </summary>
    protected int enemyAttackIndex = -1;
    /// <summary>
    /// Starts the attack effect only for an index inside unitEnemy whose enemy has an
    /// EnemyStillManager.
    /// </summary>
    public virtual void EnemyAttackEff(int index)
    {
        this.enemyAttackIndex = index;
        if (0 <= index && index < unitEnemy.Length)
        {
            var esm = unitEnemy[index].gameObject.GetComponent<EnemyStillManager>();
            if ( esm != null )
            {
                esm.RequestEnemyAttackEff();
            }
        }
    }
    public virtual bool IsPlayEnemyAtkEff()
    {
        if (0 <= enemyAttackIndex && enemyAttackIndex < unitEnemy.Length)
        {
            var esm = unitEnemy[enemyAttackIndex].gameObject.GetComponent<EnemyStillManager>();
            if ( esm != null )
            {
                return esm.IsPlayingEnemyAttackEffect();
            }
        }
        return false;
    }

     /// <summary>
     /// Forwarded only when a lock-on marker has been created by one of the enemy setup paths.
     /// </summary>
     public virtual void UpdateDefeatCriterion( bool[] isDefeat )
    {
        if ( this.lockonMarker != null )
        {
            this.lockonMarker.UpdateDefeatCriterion( isDefeat );
        }
    }

    /// <summary>
    /// true gives white, enabled buttons and false grey, disabled ones; a button without UIButton
    /// is skipped.
    /// </summary>
    public virtual void SetOXButtonEnabled(bool flag)
    {
        for (int i = 0; i < oxAnswerPanelNum; i++)
        {
            UIButton btn = oxButton[i].GetComponent<UIButton>();
            if (btn)
            {
                if (flag)
                {
                    btn.defaultColor = Color.white;
                    btn.disabledColor = Color.white;
                } else {
                    btn.defaultColor = Color.gray;
                    btn.disabledColor = Color.gray;
                }
                btn.isEnabled = flag;
            }
        }
    }
	
    private void Awake()
    {
    }

    #region local variable
    /// <summary>
    /// Gauge and timer colors selected by TimerColorType, built from 0 to 255 RGB values. They are
    /// field initializers, so they exist before Initialize, where Init2DSceneAns and
    /// Init2DSceneFever already use element 0.
    /// </summary>
    protected Color[] TimerColor = new Color[]{
        UIManager.GetColorFromRGB( 0,159,49),//0
        UIManager.GetColorFromRGB( 245,255,86),//1
        UIManager.GetColorFromRGB( 255,175,36),//2
        UIManager.GetColorFromRGB( 255,52,52) //3
    };
    #endregion
}
