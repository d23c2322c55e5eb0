/*
 * Runs event-script commands one at a time, keyed by the command ID that EventManager's script
 * data reports for a script index. Init builds a table holding a start, a done-check and a cleanup
 * delegate for every command ID. Execute, IsFinish, GetNextCommandIndex and OnFinish each look up
 * the ID for an index and dispatch through that table. Commands that span frames wait on fields
 * that are set from outside this class: the FinishAnime and JumpIndex setters, the EndMessageSend
 * and CallbackCloseTutorial callbacks, or WaitTimeUpdate advancing a millisecond counter. These
 * fields are shared by all commands, and the OnFinish handlers reset them.
 */
using UnityEngine;

//---------------------------------------------------------------------------
// Overview     : イベントコマンド用クラス
// Date         : 2015/02/23
// Description  :
//      コマンド単位のデータ、処理をまとめるクラス
//
// Update       :
//---------------------------------------------------------------------------

public class EventCommand : MonoBehaviour
{
    //-----------------------------------------------------------------------
    // Enum
    //-----------------------------------------------------------------------
    public enum eEventCommand
    {
        /// <summary>
        /// These values are the command IDs that GetCommandID returns, and they also index
        /// m_EventComandFunc, so Init is 0 and EffectRemove is 17. Inserting or reordering a member
        /// shifts every later command onto the wrong handler triple unless the table in Init
        /// changes the same way.
        /// </summary>
        Init,
        End,
        MsgShow,
        MsgHide,
        CharaShow,
        CharaHide,
        Wait,
        BGM,
        SE,
        /// <summary>
        /// The Shake slot dispatches to the ScreenEffect handlers, which shake, fade out or fade in
        /// depending on the command's argument. The BG slot dispatches to the ChangeBG handlers.
        /// </summary>
        Shake,
        BG,
        Choices,
        Jump,
        TutorialStill,
        MiniStillShow,
        MiniStillHide,
        EffectPlay,
        EffectRemove,

        /// <summary>
        /// Num equals the number of real commands, 18. It sizes the handler table and is the
        /// exclusive upper bound in IsValidCommand.
        /// </summary>
        Num,
        /// <summary>
        /// Invalid is the starting value in the dispatch methods. Because it lies below Init it
        /// fails the range check, so Execute and OnFinish do nothing for it and IsFinish reports it
        /// finished.
        /// </summary>
        Invalid = -1,
    }
    //コマンド毎の引数がまとまっているenum---------------------------------------------
    private enum eInitArgument
    {
        /// <summary>
        /// Each argument enum's members are cast to int and passed as the argument slot to
        /// GetArgument, so member order is the order of values in a script command. Here BG_ID
        /// reads slot 0 and BGM_ID slot 1, and ExecuteInit skips either one when it reads -1.
        /// </summary>
        BG_ID,      // 0xffffで設定無し
        BGM_ID,     // 0xffffで設定無し
    }

    private enum eShowMsgArgument
    {
        /// <summary>
        /// ExecuteShowMsg passes the CHARA_ID value both to the message window and to the character
        /// controller's NotifySpeaker, and it casts SPAKER_NAME to EventDefs.eDispSpakerName.
        /// </summary>
        CHARA_ID,       //0xffffでナレーション
        MSG_ID,
        SPAKER_NAME,    //DispSpakerName
    }

    public enum eShowCharaArgument
    {
        /// <summary>
        /// For a ShowChara command the slots are POS 0, CHARA_ID 1, FACE_ID 2 and ANIME 3.
        /// Position, face and animation are cast to their EventDefs enum types as read and passed
        /// to PushFace.
        /// </summary>
        POS,        //配置座標 CHARA_POS
        CHARA_ID,
        FACE_ID,
        ANIME,      //アニメーション eCharaAnime
    }

    private enum eHideCharaArgument
    {
        POS,        //配置座標    CHARA_POS
        ANIME,      //アニメーション   eCharaAnime
    }

    private enum eWaitArgument
    {
        /// <summary>
        /// The value is in milliseconds. ExecuteWait converts it to uint, and IsFinishWait compares
        /// it with the elapsed counter.
        /// </summary>
        WAIT_TIME,      //待ち時間
    }

    private enum ePlayBgmArgument
    {
        BGM_ID,     // ePlayBGM
    }

    private enum ePlaySeArgument
    {
        SE_ID,      //ePlaySE
    }

    private enum eScreenEffectArgument
    {
        SCREEN_EFFECT,      //eScreenEffect
    }

    public enum eChangeBgArgument
    {
        BG_ID,
    }

    public enum eChoicesArgument
    {
        /// <summary>
        /// The two jump targets are slots 0 and 1 and the message ID is slot 2. Both targets go to
        /// ShowChoices together, and IsFinishChoices then waits until JumpIndex is something other
        /// than -1.
        /// </summary>
        JUMP_INDEX_1,   
        JUMP_INDEX_2,    
        MSG_ID,   
    }

    public enum eJumpArgument
    {
        JUMP_INDEX,    
    }

    private enum eTutorialStillArgument
    {
        STILL_ID,
    }

    public enum eShowMiniStillArgument
    {
        MINI_STILL_ID,
    }

    private enum ePlayEffectArgument
    {
        /// <summary>
        /// EFFECT_ID is read relative to EFF_CMN_EFF_START, while POS_X and POS_Y go to
        /// EffectRequestParam exactly as read.
        /// </summary>
        EFFECT_ID,
        POS_X,
        POS_Y,
    }

    private enum eRemoveEffectArgument
    {
        EFFECT_ID,
    }


    //-----------------------------------------------------------------------
    // Data
    //-----------------------------------------------------------------------
    private class EventCommandFunc
    {
        /// <summary>
        /// Runs once when a command starts and receives the script index, so the handler can read
        /// its own arguments.
        /// </summary>
        private ExecuteCommand      m_ExecuteFunc;      //実行コマンド
        /// <summary>
        /// Polled until it returns true. It takes no index, so it can only look at fields of this
        /// class or at outside state.
        /// </summary>
        private IsFinishCommand     m_CheckFunc;        //終了コマンド
        /// <summary>
        /// Runs after the check reports completion, to reset shared fields before the next command.
        /// </summary>
        private OnFinishCommad      m_FinishFunc;      //終了処理

        /// <summary>
        /// Holds the three delegates for one command. Init creates one per command ID, and the
        /// fields have no setters, so they stay fixed afterwards.
        /// </summary>
        public EventCommandFunc( ExecuteCommand _exe, IsFinishCommand _check,OnFinishCommad _finish )
        {
            m_ExecuteFunc   = _exe;
            m_CheckFunc     = _check;
            m_FinishFunc    = _finish;
        }

        public ExecuteCommand   ExecuteFunc { get { return m_ExecuteFunc; } }
        public IsFinishCommand  CheckFunc   { get { return m_CheckFunc; } }
        public OnFinishCommad   FinishFunc  { get { return m_FinishFunc; } }
    }

    /// <summary>
    /// These signatures fix what each handler can see: only the start step receives the script
    /// index.
    /// </summary>
    private delegate void   ExecuteCommand(int nIndex);
    private delegate bool   IsFinishCommand();
    private delegate void   OnFinishCommad();

    /// <summary>
    /// This stays null until Init runs. Execute, IsFinish and OnFinish index it by command ID, so
    /// Init must be called before any of them, and OnDestroy sets it back to null.
    /// </summary>
    private EventCommandFunc[] m_EventComandFunc;   //コマンド毎の関数データの参照ポインタ
    /// <summary>
    /// Added to the anchor camera's GameObject in Init, not to this one, which is why OnDestroy
    /// destroys it explicitly.
    /// </summary>
    private QuakeEffect        m_QuakeEffect;       //震度コンポーネント
    /// <summary>
    /// Written by ExecuteScreenEffect and read by IsFinishScreenEffect. INVALID, or any value that
    /// method does not handle, makes the check report finished at once.
    /// </summary>
    private EventDefs.eScreenEffect m_ScreenEffect = EventDefs.eScreenEffect.INVALID;     //実行中のスクリーンエフェクト
    /// <summary>
    /// Raised from outside this class through the FinishAnime setter. ShowChara and HideChara both
    /// wait on it and clear it in their OnFinish handlers.
    /// </summary>
    private bool                    m_bFinishAnime          = false;   //キャラアニメ再生終了フラグ
    /// <summary>
    /// Set by the EndMessageSend callback and cleared by both OnFinishShowMsg and OnFinishChoices.
    /// </summary>
    private bool                    m_bMessageSended        = false;   //メッセージウィンドウ側の描画が終了したフラグ
    /// <summary>
    /// Set by CallbackCloseTutorial and cleared by OnFinishTutorialStill.
    /// </summary>
    private bool                    m_bFinishTutorialStill  = false;   //チュートリアル用画像を見終わったフラグ
    /// <summary>
    /// Both counters are milliseconds. A wait of 0 leaves WaitTimeUpdate idle and makes
    /// IsFinishWait true at once.
    /// </summary>
    private uint m_nWaitTime        = 0;     //待機時間
    private uint m_nCurrentTime     = 0;     //現在の待機経過時間
    /// <summary>
    /// -1 means no target. Jump sets it directly, a Choices command waits for it to be set through
    /// the public setter, and GetNextCommandIndex turns it into the next index.
    /// </summary>
    private int  m_nJumpIndex       = -1;    //ジャンプ命令
    public bool FinishAnime { get { return m_bFinishAnime;} set { m_bFinishAnime = value; } }
    public int  JumpIndex   { get { return m_nJumpIndex;} set { m_nJumpIndex = value; } }

    //-----------------------------------------------------------------------
    // Method     : Init
    // Description
    //  コマンド毎の関数データを作成する
    //-----------------------------------------------------------------------
    public void Init()
    {
        //コマンド構造体の作成-------------------------------------
        m_EventComandFunc = new EventCommandFunc[(int)eEventCommand.Num]
        {
            new EventCommandFunc(this.ExecuteInit,this.IsFinishInit,this.OnFinishInit),
            new EventCommandFunc(this.ExecuteEnd,this.IsFinishEnd,this.OnFinishEnd),
            new EventCommandFunc(this.ExecuteShowMsg,this.IsFinishShowMsg,this.OnFinishShowMsg),
            new EventCommandFunc(this.ExecuteHideMsg,this.IsFinishHideMsg,this.OnFinishHideMsg),
            new EventCommandFunc(this.ExecuteShowChara,this.IsFinishShowChara,this.OnFinishShowChara),
            new EventCommandFunc(this.ExecuteHideChara,this.IsFinishHideChara,this.OnFinishHideChara),
            new EventCommandFunc(this.ExecuteWait,this.IsFinishWait,this.OnFinishWait),
            new EventCommandFunc(this.ExecutePlayBGM,this.IsFinishPlayBGM,this.OnFinishPlayBGM),
            new EventCommandFunc(this.ExecutePlaySE,this.IsFinishPlaySE,this.OnFinishPlaySE),
            new EventCommandFunc(this.ExecuteScreenEffect,this.IsFinishScreenEffect,this.OnFinishScreenEffect),
            new EventCommandFunc(this.ExecuteChangeBG,this.IsFinishChangeBG,this.OnFinishChangeBG),
            new EventCommandFunc(this.ExecuteChoices,this.IsFinishChoices,this.OnFinishChoices),
            new EventCommandFunc(this.ExecuteJump,this.IsFinishJump,this.OnFinishJump),
            new EventCommandFunc(this.ExecuteTutorialStill,this.IsFinishTutorialStill,this.OnFinishTutorialStill),
            new EventCommandFunc(this.ExecuteShowMiniStill,this.IsFinishShowMiniStill,this.OnFinishShowMiniStill),
            new EventCommandFunc(this.ExecuteHideMiniStill,this.IsFinishHideMiniStill,this.OnFinishHideMiniStill),
            new EventCommandFunc(this.ExecutePlayEffect,this.IsFinishPlayEffect,this.OnFinishPlayEffect),
            new EventCommandFunc(this.ExecuteRemoveEffect,this.IsFinishRemoveEffect,this.OnFinishRemoveEffect),
        };

        // カメラを揺らすためのクラス-------------
        GameObject ancCam = UIManager.Instance.AnchorCamera;
        // AddComponent puts the shake component on the anchor camera, a different GameObject, so
        // destroying this object does not remove it; OnDestroy does that.
        m_QuakeEffect = ancCam.AddComponent<QuakeEffect>();
        // The component is set up once with the DAMAGE type, and every SHAKE screen effect reuses
        // it through StartQuake.
        m_QuakeEffect.Init(QuakeEffect.Type.DAMAGE);
    }

    //-----------------------------------------------------------------------
    // Method       : Execute
    // Description
    //  スクリプトを解釈し、コマンドに応じて処理を呼び出す
    //-----------------------------------------------------------------------
    private bool IsValidCommand(eEventCommand eCmdID)
    {
        // Range check on the enum's int value: 0 through 17 pass, while Invalid (-1), Num (18) or
        // any other cast value fails.
        if (eEventCommand.Init <= eCmdID && eCmdID < eEventCommand.Num)
        {
            return true;
        }
        return false;
    }

    public void Execute(int nIndex)
    {
        eEventCommand eCmdID = eEventCommand.Invalid;

        // コマンド毎の内容を解釈して処理を実行
        eCmdID = EventManager.m_ScriptData.GetCommandID(nIndex);
        // An ID outside the table starts nothing, so no handler runs for that index.
        if (!IsValidCommand(eCmdID))
        {
            return;
        }

        // The handler receives the same index so it can read that entry's arguments.
        m_EventComandFunc[(int)eCmdID].ExecuteFunc(nIndex);

    }

    //-----------------------------------------------------------------------
    // Method       : IsFinish
    // Description
    // フェーズで解釈するコマンド毎に実行の終了判定を返す
    //-----------------------------------------------------------------------
    public bool IsFinish(int nIndex)
    {
        eEventCommand eCmdID    = eEventCommand.Invalid;
        
        eCmdID = EventManager.m_ScriptData.GetCommandID(nIndex);
        if (!IsValidCommand(eCmdID))
        {
            // An unknown command reports finished so that a caller polling it does not wait
            // forever.
            return true;
        }

        // The check takes no index, so its answer depends only on fields set by the matching start
        // step or by callbacks.
        bool bRet = m_EventComandFunc[(int)eCmdID].CheckFunc();
        return bRet;
    }

    //-----------------------------------------------------------------------
    // Method       : GetNextCommandIndex
    // Description
    // 次実行するインデックスを返す
    //-----------------------------------------------------------------------
    public int GetNextCommandIndex(int nIndex)
    {
        eEventCommand eCmdID = eEventCommand.Invalid;
        // There is no IsValidCommand check here because any ID other than Choices and Jump simply
        // advances by one.
        eCmdID = EventManager.m_ScriptData.GetCommandID(nIndex);

        int nRet = 0;
        switch (eCmdID)
        {
            case eEventCommand.Choices:
            case eEventCommand.Jump:
                // JumpIndex must still hold the target here, so this has to run before OnFinish
                // resets it to -1. With a target of 10 this returns 9; after the reset it would
                // return -2.
                nRet = JumpIndex - 1;
                break;

            default:
                // Sequential commands move on to the next script entry, so index 4 gives 5.
                nRet = nIndex + 1;
                break;
        }

        return nRet;
    }

    //-----------------------------------------------------------------------
    // Method       : OnFinish
    // Description
    // フェーズ移行前に値を初期化する等の終了処理
    //-----------------------------------------------------------------------
    public void OnFinish(int nIndex)
    {
        eEventCommand eCmdID    = eEventCommand.Invalid;
         
        eCmdID = EventManager.m_ScriptData.GetCommandID(nIndex);
        if (!IsValidCommand(eCmdID))
        {
            return;
        }

        // The cleanup handlers reset the shared fields the command used, so the next command of
        // the same kind starts from default values.
        m_EventComandFunc[(int)eCmdID].FinishFunc();
    }

    //-----------------------------------------------------------------------
    // Method      : OnDestroy
    // Description
    // 外部の参照ポインタを解放しておく
    //-----------------------------------------------------------------------
    public void OnDestroy()
    {
        // Destroy on the component removes only the QuakeEffect from the anchor camera, not the
        // camera object itself.
        GameObject.Destroy(m_QuakeEffect);
        m_QuakeEffect = null;
        // With the table dropped, this instance has no handlers left to dispatch to.
        m_EventComandFunc = null;
    }


    //-----------------------------------------------------------------------
    // Method      : IsFinishChangeBG
    // Description
    //  常に終了を返す
    //-----------------------------------------------------------------------
    public bool IsFinishChangeBG()
    {
        // The background change is started in ExecuteChangeBG and is not waited on.
        bool bRet = true;
        return bRet;
    }

    //-----------------------------------------------------------------------
    // Method      : ExecuteChangeBG
    // Description
    //  BG_INDEX_NONE以外の場合はBGを変更
    //-----------------------------------------------------------------------
    public void ExecuteChangeBG(int nIndex)
    {
        // Slot 0 holds the background ID. A value of -1 leaves the current background in place.
        int nBgID = EventManager.m_ScriptData.GetArgument(nIndex, (int)eChangeBgArgument.BG_ID);

        // BG_INDEX_NONEは表示変更なし
        if (nBgID != -1)
        {
            EventBgController bgCtrl = EventManager.Instance.m_BgCtrl;
            // PutBG receives the ID exactly as read.
            bgCtrl.PutBG(nBgID);
        }
    }

    //-----------------------------------------------------------------------
    // Method      : OnFinishChangeBG
    // Description
    //  なにもしない
    //-----------------------------------------------------------------------
    public void OnFinishChangeBG()
    {
        ;
    }


    //-----------------------------------------------------------------------
    // Method      : IsFinishChoices
    // Description
    //  ジャンプ命令が出ていない場合は未入力なので、未終了
    //-----------------------------------------------------------------------
    public bool IsFinishChoices()
    {
        // Nothing in this class sets JumpIndex while a Choices command runs, so this stays false
        // until it is set from outside through the public setter.
        bool bRet = ( JumpIndex != -1 );
        return bRet;
    }

    //-----------------------------------------------------------------------
    // Method      : ExecuteChoices
    // Description
    // 選択肢の文字列とジャンプ先を設定
    //-----------------------------------------------------------------------
    public void ExecuteChoices(int nIndex)
    {
        int nJumpIdx_A  = EventManager.m_ScriptData.GetArgument(nIndex, (int)eChoicesArgument.JUMP_INDEX_1);        // キー等のジャンプ先
        int nJumpIdx_B  = EventManager.m_ScriptData.GetArgument(nIndex, (int)eChoicesArgument.JUMP_INDEX_2);        // マウス等のジャンプ先
        // The same MSG_ID lookup that ShowMsg uses supplies the prompt text.
        int nMsgID      = EventManager.m_ScriptData.GetArgument(nIndex, (int)eChoicesArgument.MSG_ID);

        // This local array shadows the JumpIndex property, so building it leaves the jump target
        // unchanged; both targets go to the message window together.
        int[] JumpIndex = new int[2] { nJumpIdx_A, nJumpIdx_B };
        string strMsg = EventManager.m_MsgData.GetMessage(nMsgID);

        EventManager.Instance.m_winMessage.ShowChoices(JumpIndex, strMsg);
    }

    //-----------------------------------------------------------------------
    // Method      : OnFinishChoices
    // Description
    //  入力後はジャンプ用データを初期化して、メッセージ書き込みフラグを削除する
    //-----------------------------------------------------------------------
    public void OnFinishChoices()
    {
        // Resetting JumpIndex lets the next Choices command wait again. GetNextCommandIndex reads
        // it, so it has to be called before this handler. The message flag is cleared the same way
        // OnFinishShowMsg clears it.
        JumpIndex = -1;
        m_bMessageSended = false;
    }


    //-----------------------------------------------------------------------
    // Method      : IsFinishEnd
    // Description
    //  常にイベント終了
    //-----------------------------------------------------------------------
    public bool IsFinishEnd()
    {
        // End starts nothing and finishes on the first check.
        return true;
    }

    //-----------------------------------------------------------------------
    // Method      : ExecuteEnd
    //-----------------------------------------------------------------------
    public void ExecuteEnd(int nIndex)
    {
    }

    //-----------------------------------------------------------------------
    // Method      : OnFinishEnd
    //-----------------------------------------------------------------------
    public void OnFinishEnd()
    {
    }

    //-----------------------------------------------------------------------
    // Method      : IsFinishHideChara
    // Description
    //  キャラアニメ終了後に戻ってきて終了
    //-----------------------------------------------------------------------
    public bool IsFinishHideChara()
    {
        // This shares the flag with ShowChara and stays false until it is raised through the
        // FinishAnime setter.
        return FinishAnime;
    }

    //-----------------------------------------------------------------------
    // Method      : ExecuteHideChara
    // Description
    // 指定した配置にキャラを表示消去する
    //-----------------------------------------------------------------------
    public void ExecuteHideChara(int nIndex)
    {
        // Here POS is slot 0 and ANIME is slot 1, unlike ShowChara, where ANIME is slot 3.
        int eCharaPos   = EventManager.m_ScriptData.GetArgument(nIndex, (int)eHideCharaArgument.POS);
        int eCharaAnime = EventManager.m_ScriptData.GetArgument(nIndex, (int)eHideCharaArgument.ANIME);

        EventCharaController eventCharaCtrl = EventManager.Instance.m_CharaCtrl;
        // Both values are cast to their EventDefs enum types as read.
        eventCharaCtrl.PopFace((EventDefs.eCharaPos)eCharaPos, (EventDefs.eCharaAnime)eCharaAnime);
    }

    //-----------------------------------------------------------------------
    // Method      : OnFinishHideChara
    // Description
    //  キャラアニメ終了処理
    //-----------------------------------------------------------------------
    public void OnFinishHideChara()
    {
        // Clearing the flag keeps the next character command from seeing a stale true and
        // finishing at once.
        FinishAnime = false;
        // DeleteFace is called with false here, whereas ExecuteTutorialStill calls it with true.
        EventManager.Instance.m_CharaCtrl.DeleteFace(false);
    }


    //-----------------------------------------------------------------------
    // Method      : IsFinishHideMiniStill
    // Description
    //  常に終了を返す
    //-----------------------------------------------------------------------
    public bool IsFinishHideMiniStill()
    {
        return true;
    }

    //-----------------------------------------------------------------------
    // Method      : ExecuteHideMiniStill
    // Description
    // ミニイラストを消去する
    //-----------------------------------------------------------------------
    public void ExecuteHideMiniStill(int nIndex)
    {
        // Hides the mini still without any argument, and the command does not wait for it.
        EventManager.Instance.m_StillCtrl.PopMiniStill();
    }

    //-----------------------------------------------------------------------
    // Method      : OnFinishHideMiniStill
    //-----------------------------------------------------------------------
    public void OnFinishHideMiniStill()
    {
        ;
    }


    //-----------------------------------------------------------------------
    // Method      : IsFinishHideMsg
    // Description
    //  消去する側は終了を返しておく
    //-----------------------------------------------------------------------
    public bool IsFinishHideMsg()
    {
        // Hiding does not wait on anything, so the command finishes on the first check.
        return true;
    }

    //-----------------------------------------------------------------------
    // Method      : ExecuteHideMsg
    //-----------------------------------------------------------------------
    public void ExecuteHideMsg(int nIndex)
    {
        // Both the window frame and the message text are hidden; ExecuteTutorialStill makes the
        // same two calls.
        EventMsgWindow msgWin = EventManager.Instance.m_winMessage;
        msgWin.HideMessageWindow();
        msgWin.HideMessage();
    }

    //-----------------------------------------------------------------------
    // Method      : OnFinishHideMsg
    // Description
    //  なにもしない
    //-----------------------------------------------------------------------
    public void OnFinishHideMsg()
    {
    }

    //-----------------------------------------------------------------------
    // Method       : IsFinishInit
    // Description
    //  常にイベント終了にする
    //-----------------------------------------------------------------------
    public bool IsFinishInit()
    {
        // Init finishes on the first check; its background and music are only started.
        return true;
    }

    //-----------------------------------------------------------------------
    // Method      : ExecuteInit
    //-----------------------------------------------------------------------
    public void ExecuteInit(int nIndex)
    {
        // Slot 0 is the starting background, and -1 leaves it unset.
        int nBgID   = EventManager.m_ScriptData.GetArgument(nIndex, (int)eInitArgument.BG_ID);  

        // BG初期設定
        if (nBgID != -1)
        {
            EventBgController bgCtrl = EventManager.Instance.m_BgCtrl;
            bgCtrl.PutBG(nBgID);
        }

        // Slot 1 is the starting music ID.
        int nBgm    = EventManager.m_ScriptData.GetArgument(nIndex, (int)eInitArgument.BGM_ID); 

        // BGM初期設定
        if (nBgm != -1 && 0 <= nBgm && nBgm < (int)E_BGM.MAX_BGM_NUM)
        {
            // The ID must lie between 0 and MAX_BGM_NUM-1. Both -1 and MAX_BGM_NUM are skipped, so
            // a script can set a background with no music.
            SoundManager.Instance.PlayBGM((E_BGM)nBgm);
        }
    }

    //-----------------------------------------------------------------------
    // Method      : OnFinishInit
    // Description
    //  スクリプト再生終了時になにもしない
    //-----------------------------------------------------------------------
    public void OnFinishInit()
    {
        ;
    }

    //-----------------------------------------------------------------------
    // Method      : IsFinishJump
    // Description
    //  常にイベント終了
    //-----------------------------------------------------------------------
    public bool IsFinishJump()
    {
        // Jump needs no waiting, because ExecuteJump has already stored the target in JumpIndex.
        return true;
    }

    //-----------------------------------------------------------------------
    // Method      : ExecuteJump
    // Description
    //  ジャンプ先を設定する
    //-----------------------------------------------------------------------
    public void ExecuteJump(int nIndex)
    {
        // The target is copied as read, and GetNextCommandIndex later subtracts one, so an
        // argument of 10 makes the next index 9.
        JumpIndex = EventManager.m_ScriptData.GetArgument(nIndex, (int)eJumpArgument.JUMP_INDEX);
    }

    //-----------------------------------------------------------------------
    // Method      : OnFinishJump
    // Description
    //  すぐに終了するコマンドなのでジャンプ先を初期化しておく
    //-----------------------------------------------------------------------
    public void OnFinishJump()
    {
        // Reset to -1 so that a later Choices command does not see this target and finish at once.
        JumpIndex = -1;
    }

    //-----------------------------------------------------------------------
    // Method      : IsFinishPlayBGM
    // Description
    //  常に終了
    //-----------------------------------------------------------------------
    public bool IsFinishPlayBGM()
    {
        // The music is started and the command finishes at once, without waiting for playback.
        return true;
    }

    //-----------------------------------------------------------------------
    // Method      : ExecutePlayBGM
    // Description
    // BGM再生
    //-----------------------------------------------------------------------
    public void ExecutePlayBGM(int nIndex)
    {
        // Slot 0 is the music ID, and the range check below is the same as ExecuteInit's.
        int nBgm = EventManager.m_ScriptData.GetArgument(nIndex, (int)ePlayBgmArgument.BGM_ID);

        // BGM再生
        if (nBgm != -1 && 0 <= nBgm && nBgm < (int)E_BGM.MAX_BGM_NUM)
        {
            SoundManager.Instance.PlayBGM((E_BGM)nBgm);
        }
    }

    //-----------------------------------------------------------------------
    // Method      : OnFinishPlayBGM
    // Description
    //  なにもしない
    //-----------------------------------------------------------------------
    public void OnFinishPlayBGM()
    {
    }

    //-----------------------------------------------------------------------
    // Method      : IsFinishPlayEffect
    // Description
    //  常にイベント終了
    //-----------------------------------------------------------------------
    public bool IsFinishPlayEffect()
    {
        // The effect is requested and not waited on.
        return true;
    }

    //-----------------------------------------------------------------------
    // Method      : ExecutePlayEffect
    // Description
    //  3Dエフェクト再生メソッドを呼ぶ
    //-----------------------------------------------------------------------
    public void ExecutePlayEffect(int nIndex)
    {
        // The raw script value is cast to EffectID before the offset below is added.
        EffectID eEffect = (EffectID)EventManager.m_ScriptData.GetArgument(nIndex, (int)ePlayEffectArgument.EFFECT_ID);
        // Script IDs are relative to the UI effect block. For example, a script value of 2 becomes
        // EFF_CMN_EFF_START + 2.
        eEffect += (int)EffectID.EFF_CMN_EFF_START;
        // POS_X and POS_Y are slots 1 and 2 and go into the request unchanged.
        int a_posX  = EventManager.m_ScriptData.GetArgument(nIndex, (int)ePlayEffectArgument.POS_X);
        int a_posY  = EventManager.m_ScriptData.GetArgument(nIndex, (int)ePlayEffectArgument.POS_Y);

        // Only IDs of the UI effect block (EFF_CMN_EFF_START to EFF_CMN_MITAMA_RARE_RAINBOW_SP) are requested. Other values are dropped
        // without a request.
        if (eEffect >= EffectID.EFF_CMN_EFF_START && eEffect <= EffectID.EFF_CMN_MITAMA_RARE_RAINBOW_SP)
        {
            // The request is made as a UI effect on the UI_EFFECT_TOP layer; all the other
            // arguments are fixed.
            EffectRequestParam param = new EffectRequestParam(eEffect, a_posX, a_posY, 0.0f, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_EFFECT_TOP, null);
            EffectManager.Instance.RequestEffect(param);
        }
    }

    //-----------------------------------------------------------------------
    // Method      : OnFinishPlayEffect
    // Description
    //  なにもしない
    //-----------------------------------------------------------------------
    public void OnFinishPlayEffect()
    {
    }

    //-----------------------------------------------------------------------
    // Method      : IsFinishPlaySE
    // Description
    //  常にイベント終了
    //-----------------------------------------------------------------------
    public bool IsFinishPlaySE()
    {
        // The sound starts and the command finishes on the first check.
        return true;
    }

    //-----------------------------------------------------------------------
    // Method      : ExecutePlaySE
    // Description
    //  SE再生
    //-----------------------------------------------------------------------
    public void ExecutePlaySE(int nIndex)
    { 
        // Slot 0 is the sound-effect ID.
        int nSE = EventManager.m_ScriptData.GetArgument(nIndex, (int)ePlaySeArgument.SE_ID);
        // SE IDs outside 0 to COMMON_END-1 are skipped. The sound always plays at half volume.
        if (nSE != -1 && 0 <= nSE && nSE < (int)E_SE.COMMON_END)
        {
            SoundManager.Instance.PlaySE((E_SE)nSE, 0.5f);
        }
    }

    //-----------------------------------------------------------------------
    // Method      : OnFinishPlaySE
    // Description
    //  なにもしない
    //-----------------------------------------------------------------------
    public void OnFinishPlaySE()
    {
    }

    //-----------------------------------------------------------------------
    // Method      : IsFinishRemoveEffect
    // Description
    //  常にイベント終了
    //-----------------------------------------------------------------------
    public bool IsFinishRemoveEffect()
    {
        // Removal is not waited on.
        return true;
    }

    //-----------------------------------------------------------------------
    // Method      : ExecuteRemoveEffect
    // Description
    // 3Dエフェクトを消去するメソッドを呼ぶ
    //-----------------------------------------------------------------------
    public void ExecuteRemoveEffect(int nIndex)
    {
        EffectID eEffect = (EffectID)EventManager.m_ScriptData.GetArgument(nIndex, (int)eRemoveEffectArgument.EFFECT_ID);
        // This is the same offset as ExecutePlayEffect, so a script removes an effect using the
        // relative value it played it with: a value of 2 targets EFF_CMN_EFF_START + 2 in both
        // places.
        eEffect += (int)EffectID.EFF_CMN_EFF_START;

        // This is the same range as ExecutePlayEffect; any other ID is ignored.
        if (eEffect >= EffectID.EFF_CMN_EFF_START && eEffect <= EffectID.EFF_CMN_MITAMA_RARE_RAINBOW_SP)
        {
            EffectManager.Instance.RemoveEffectObject(eEffect);
        }
    }

    //-----------------------------------------------------------------------
    // Method      : OnFinishRemoveEffect
    // Description
    //  なにもしない
    //-----------------------------------------------------------------------
    public void OnFinishRemoveEffect()
    {
    }

    //-----------------------------------------------------------------------
    // Method      : IsFinishScreenEffect
    //-----------------------------------------------------------------------
    public bool IsFinishScreenEffect()
    {
        bool bRet = true;
        // Each case polls the effect started by ExecuteScreenEffect. For INVALID or any other
        // value, bRet stays true.
        switch (m_ScreenEffect)
        {
            case EventDefs.eScreenEffect.SHAKE:
                // Done once the quake component no longer reports that it is shaking.
                bRet = !m_QuakeEffect.IsQuake;
                break;

            case EventDefs.eScreenEffect.BLACK_OUT:
                // The fade-out finishes once the screen is fully black; IsFading stays true after it.
                bRet = UIManager.Instance.IsBlackOut();
                break;

            case EventDefs.eScreenEffect.BLACK_IN:
                // The fade-in finishes once UIManager's IsFading reports that no fade is running.
                bRet = !UIManager.Instance.IsFading();
                break;
        }
        return bRet;
    }

    //-----------------------------------------------------------------------
    // Method      : ExecuteScreenEffect
    // Description
    // スクリーン切り替え　　振動 暗転 明転
    //-----------------------------------------------------------------------
    public void ExecuteScreenEffect(int _nIndex)
    {
        int nScreenEffect = EventManager.m_ScriptData.GetArgument(_nIndex, (int)eScreenEffectArgument.SCREEN_EFFECT);
        // Stored so that IsFinishScreenEffect knows what to poll. The cast accepts any int, and a
        // value matching no case below starts nothing and finishes at once.
        m_ScreenEffect = (EventDefs.eScreenEffect)nScreenEffect;

        switch (m_ScreenEffect)
        {
            case EventDefs.eScreenEffect.SHAKE:
                // Shakes the anchor camera through the component added in Init.
                m_QuakeEffect.StartQuake();
                break;

            case EventDefs.eScreenEffect.BLACK_OUT:
                // FadeOut and FadeIn use fixed arguments, and IsFinishScreenEffect judges their
                // completion in different ways.
                UIManager.Instance.FadeOut(-1f, 1f, true);
                break;

            case EventDefs.eScreenEffect.BLACK_IN:
                UIManager.Instance.FadeIn(-1f);
                break;
        }
    }

    //-----------------------------------------------------------------------
    // Method      : OnFinishScreenEffect
    // Description
    // スクリーンエフェクト　初期化
    //-----------------------------------------------------------------------
    public void OnFinishScreenEffect()
    {
        // Set back to INVALID so the stored effect does not outlive its command.
        m_ScreenEffect = EventDefs.eScreenEffect.INVALID;
    }


    //-----------------------------------------------------------------------
    // Method      : IsFinishShowChara
    // Description
    //  アニメーションが終わっている場合は終了
    //-----------------------------------------------------------------------
    public bool IsFinishShowChara()
    {
        // Stays false until the FinishAnime setter is called with true from outside this class.
        return FinishAnime;
    }

    //-----------------------------------------------------------------------
    // Method      : ExecuteShowChara
    // Description
    // 指示したキャラクタを画面に表示
    //-----------------------------------------------------------------------
    public void ExecuteShowChara(int nIndex)
    {
        // 引数取得--------------------------------------------
        int eCharaPos   = EventManager.m_ScriptData.GetArgument(nIndex, (int)eShowCharaArgument.POS);
        // CHARA_ID is passed as a plain int, while position, face and animation are cast to
        // EventDefs enums.
        int nCharaID    = EventManager.m_ScriptData.GetArgument(nIndex, (int)eShowCharaArgument.CHARA_ID);
        int eFaceID     = EventManager.m_ScriptData.GetArgument(nIndex, (int)eShowCharaArgument.FACE_ID);
        int eAnime      = EventManager.m_ScriptData.GetArgument(nIndex, (int)eShowCharaArgument.ANIME);

        // キャラの顔を出す
        EventCharaController eventCharaCtrl = EventManager.Instance.m_CharaCtrl ;
        // After PushFace, the command waits on FinishAnime rather than on any return value.
        eventCharaCtrl.PushFace((EventDefs.eCharaPos)eCharaPos, nCharaID, (EventDefs.eCharaFaceID)eFaceID, (EventDefs.eCharaAnime)eAnime);
    }

    //-----------------------------------------------------------------------
    // Method      : OnFinishShowChara
    // Description
    //  終了処理
    //-----------------------------------------------------------------------
    public void OnFinishShowChara()
    {
        // Clearing the flag keeps the next ShowChara or HideChara from finishing on its first
        // check.
        FinishAnime = false;
    }


    //-----------------------------------------------------------------------
    // Method      : IsFinishShowMiniStill
    // Description
    //  常にTrue
    //-----------------------------------------------------------------------
    public bool IsFinishShowMiniStill()
    {
        // The slide is only requested, and the command does not wait for it.
        return true;
    }

    //-----------------------------------------------------------------------
    // Method      : ExecuteShowMiniStill
    // Description
    // ミニイラスト表示
    //-----------------------------------------------------------------------
    public void ExecuteShowMiniStill(int nIndex)
    {
        // Slot 0 is the mini still ID, passed to PutMiniStill as read.
        int nStillID = EventManager.m_ScriptData.GetArgument(nIndex, (int)eShowMiniStillArgument.MINI_STILL_ID);

        // ミニイラスト表示側にスライド命令をする
        EventManager.Instance.m_StillCtrl.PutMiniStill(nStillID);
    }

    //-----------------------------------------------------------------------
    // Method      : OnFinishShowMiniStill
    // Description
    //  なにもしない
    //-----------------------------------------------------------------------
    public void OnFinishShowMiniStill()
    {
        ;
    }


    //-----------------------------------------------------------------------
    // Method      : IsFinishShowMsg
    // Description
    //  文字列セット完了したかどうかを返す
    //-----------------------------------------------------------------------
    public bool IsFinishShowMsg()
    {
        // False until EndMessageSend runs, so the command waits for the message window to report
        // that its text is done.
        return m_bMessageSended;
    }

    //-----------------------------------------------------------------------
    // Method      : ExecuteShowMsg
    // Description
    // 文字列取得して、メッセージウィンドウに書き込む
    //-----------------------------------------------------------------------
    public void ExecuteShowMsg(int nIndex)
    {
        EventMsgWindow msgWin = EventManager.Instance.m_winMessage;
        // The window is shown before the text is set.
        msgWin.ShowMessageWindow();

        // 引数取得--------------------------------
        int nCharaID    = EventManager.m_ScriptData.GetArgument(nIndex, (int)eShowMsgArgument.CHARA_ID);
        int nMsgID      = EventManager.m_ScriptData.GetArgument(nIndex, (int)eShowMsgArgument.MSG_ID);
        // The message ID is looked up in the message data to get the text.
        string message  = EventManager.m_MsgData.GetMessage(nMsgID);
        // Slot 2 is cast to eDispSpakerName for the window.
        int eSpakerName = EventManager.m_ScriptData.GetArgument(nIndex, (int)eShowMsgArgument.SPAKER_NAME);

        // メッセージウィンドウとキャラアニメの設定----------------------
        msgWin.ShowMessage(nCharaID, (EventDefs.eDispSpakerName)eSpakerName, message);

        EventCharaController CharCtrl = EventManager.Instance.m_CharaCtrl ;
        // The same character ID goes to NotifySpeaker after the text is sent to the window.
        CharCtrl.NotifySpeaker(nCharaID);
    }

    //-----------------------------------------------------------------------
    // Method      : OnFinishShowMsg
    // Description
    //  アニメ側が終了した後に抜けるから、状態もどしておく
    //-----------------------------------------------------------------------
    public void OnFinishShowMsg()
    {
        // Cleared so the next ShowMsg waits for its own callback.
        m_bMessageSended = false;
    }

    //-----------------------------------------------------------------------
    // Method      : EndMessageSend
    // Description
    // メッセージ表示終了時のコールバック
    //-----------------------------------------------------------------------
    public void EndMessageSend()
    {
        // Within this class, this is the only place that makes IsFinishShowMsg return true.
        m_bMessageSended = true;
    }

    //-----------------------------------------------------------------------
    // Method      : IsFinishTutorialStill
    // Description
    // 閉じる命令が出ていればtrue
    //-----------------------------------------------------------------------
    public bool IsFinishTutorialStill()
    {
        // False until CallbackCloseTutorial runs.
        return m_bFinishTutorialStill;
    }

    //-----------------------------------------------------------------------
    // Method      : ExecuteTutorialStill
    // Description
    // チュートリアル用の画像表示依頼
    //-----------------------------------------------------------------------
    public void ExecuteTutorialStill(int nIndex)
    {
        // キャラの表示を消して、メッセージを閉じる
        EventManager.Instance.m_CharaCtrl.DeleteFace(true);
        // Hides the window and its text the same way ExecuteHideMsg does.
        EventManager.Instance.m_winMessage.HideMessageWindow();
        EventManager.Instance.m_winMessage.HideMessage();

        int nStillID = EventManager.m_ScriptData.GetArgument(nIndex, (int)eTutorialStillArgument.STILL_ID);
        // The still is pushed here and popped in OnFinishTutorialStill, so it stays on screen for
        // as long as the command waits.
        EventManager.Instance.m_StillCtrl.PushTutorialStill( nStillID );
    }

    //-----------------------------------------------------------------------
    // Method      : CallbackCloseTutorial
    // Description
    //  チュートリアルを閉じた時に呼ばれるコールバック
    //-----------------------------------------------------------------------
    public void CallbackCloseTutorial()
    {
        // Within this class, this is the only place that makes IsFinishTutorialStill return true.
        m_bFinishTutorialStill = true;
    }

    //-----------------------------------------------------------------------
    // Method      : OnFinishTutorialStill
    // Description
    // 表示対象ファイルを削除する
    //-----------------------------------------------------------------------
    public void OnFinishTutorialStill()
    {
        // Pops the still that ExecuteTutorialStill pushed and clears the flag, so the next
        // TutorialStill command waits for its own close.
        EventManager.Instance.m_StillCtrl.PopTutorialStill();
        m_bFinishTutorialStill = false;
    }


    //-----------------------------------------------------------------------
    // Method      : IsFinishWait
    // Description
    //  現在の待機時間(ms)が待ち時間(ms)を超えたら完了
    //-----------------------------------------------------------------------
    public bool IsFinishWait()
    {
        // Equal values count as done, so a 500 ms wait ends once the counter reaches 500.
        return ( m_nWaitTime <= m_nCurrentTime );
    }

    //-----------------------------------------------------------------------
    // Method      : ExecuteWait
    // Description
    // 待ち命令
    //-----------------------------------------------------------------------
    public void ExecuteWait(int nIndex)
    {
        // 待ち時間(ms)を更新
        m_nWaitTime = (uint)EventManager.m_ScriptData.GetArgument(nIndex, (int)eWaitArgument.WAIT_TIME);
    }

    //-----------------------------------------------------------------------
    // Method      : WaitTimeUpdate
    // Description
    // 待ち時間の更新はプロセスを回っている間実施する
    //-----------------------------------------------------------------------
    public void WaitTimeUpdate()
    {
        // With no wait set, the counter is left alone, so it does not grow between Wait commands.
        if (m_nWaitTime == 0 )
        {
            return;
        }
        //現在の待機時間更新---------------------
        float deltaTime = Time.smoothDeltaTime;
        // smoothDeltaTime in seconds is turned into whole milliseconds, dropping the fraction each
        // frame. At 0.0167 s each frame adds 16, so a 500 ms wait ends after 32 frames at 512.
        // Nothing in this class calls this method, so it has to be driven every frame while a Wait
        // runs.
        m_nCurrentTime += (uint)(deltaTime*1000f);
    }

    //-----------------------------------------------------------------------
    // Method      : OnFinishWait
    // Description
    //  待ち時間初期化
    //-----------------------------------------------------------------------
    public void OnFinishWait()
    {
        // Both are reset so the next Wait counts from zero; if m_nCurrentTime were left as is, the
        // next wait would finish early.
        m_nWaitTime = 0;
        m_nCurrentTime = 0;
    }
}
