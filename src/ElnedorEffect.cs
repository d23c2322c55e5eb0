/*
 * Builds a character sprite group from the login atlas: a base sprite with four right-ear
 * variants, four left-ear variants and an eye sprite as children, returned hidden by Create. After
 * StartElnedorAnime, FixedUpdate plays a slide-in whose path depends on the type. The JOB/START
 * slide-in moves, scales and fades the root and pauses while UIManager is fading, while the LOGIN
 * slide-in only moves it. Once the slide-in is done, the ear and eye frame sequences loop, each
 * step with its own duration from a timing table. DestroyObject, also reached from OnDestroy,
 * resets the step indices and destroys the root.
 */
using UnityEngine;

public class ElnedorEffect : MonoBehaviour
{
    /// <summary>
    /// START is an alias of JOB (both are 0), so FixedUpdate's START branch is the one that plays
    /// for JOB; LOGIN is 1.
    /// </summary>
    public enum E_TYPE
    {
        START = JOB,
        JOB = 0,
        LOGIN,

        NUM,

        INVALID,
    }

    /// <summary>
    /// Eye step durations are counts of 1/24 s frames. The slide-in constants use 1/30 s frames:
    /// ≈0.233 s in total, with keys at 0.1 s and ≈0.167 s.
    /// </summary>
    private float SEC_PER_FRAME = 1.0f / 24; // 表情
    private const float SEC_PER_FRAME_SLIDE_IN = 1.0f / 30;
    private const float JOB_SLIDE_IN_ANIME_TIME = SEC_PER_FRAME_SLIDE_IN * 7;
    private const float JOB_SCALE_FIRST_TIME = SEC_PER_FRAME_SLIDE_IN * 3;
    private const float JOB_SCALE_SECOND_TIME = SEC_PER_FRAME_SLIDE_IN * 5;

    /// <summary>
    /// Each entry picks which of the EAR_SPR_NUM ear sprites is visible at that step, and the
    /// matching DispTime array gives how long the step lasts, so each pair needs the same length
    /// (14 for the right ear, 15 for the left).
    /// </summary>
    private int[] rightEarDispSprIndex = new int[] { 1, 3, 2, 0, 1, 3, 0, 1, 2, 0, 3, 0, 1, 1 };
    private int[] leftEarDispSprIndex = new int[] { 0, 2, 3, 0, 2, 0, 1, 0, 3, 2, 0, 2, 0, 1, 1 };
    private float[] rightEarDispTime;
    private float[] leftEarDispTime;
    private int EAR_SPR_NUM = 4;

    private GameObject[] rightEarSprObj;
    private GameObject[] leftEarSprObj;

    /// <summary>
    /// Eye frame sequence, stepped together with eyeDispTime by UpdateEyeParts; both arrays have 10
    /// entries.
    /// </summary>
    private string[] eyeDispSprName = new string[] 
    {
        "qst_cha_eye_00",
        "qst_cha_eye_01",
        "qst_cha_eye_02",
        "qst_cha_eye_00",
        "qst_cha_eye_01",
        "qst_cha_eye_02",
        "qst_cha_eye_00",
        "qst_cha_eye_01",
        "qst_cha_eye_02",
        "qst_cha_eye_00",
    };
    private float[] eyeDispTime;

    /// <summary>
    /// Centre of the rect passed to Create; both slide-ins end their last segment at this screen
    /// point.
    /// </summary>
    private int DEFAULT_POS_X;
    private int DEFAULT_POS_Y;

    private float jobSlideInTimer = 0.0f;
    private GameObject rootObj;
    private UISprite eyeUISprite;
    private UISprite rootUISprite;

    /// <summary>
    /// Root transform captured right after creation. AreaSlideInAnime restores both values when it
    /// ends, while LoginSlideInAnime restores only the scale and this z.
    /// </summary>
    private Vector3 elnedorDefScale = Vector3.one;
    private Vector3 elnedorDefPos = Vector3.zero;

    private E_TYPE type = E_TYPE.INVALID;

    private int rightEarIdx;
    private int leftEarIdx;
    private int eyeIdx;

    private bool isStartAnime = false;
    private float rightEarAnimeTime;
    private float leftEarAnimeTime;
    private float eyeAnimeTime;

    /// <summary>
    /// False while the slide-in plays; once it is true, FixedUpdate switches to looping the ear and
    /// eye frames.
    /// </summary>
    private bool isFinishSlideIn = false;

    /// <summary>
    /// DEFAULT_POS is the rect centre, and for LOGIN every part is shifted left by w. For example,
    /// x = 100 and w = 200 give DEFAULT_POS_X 200, a root at x 0 and right ears at x 181 instead of
    /// 381.
    /// </summary>
    public GameObject Create(int x, int y, int w, int h, E_TYPE _type, UILayer layer = UILayer.LAYER_REARMOST)
    {
        DEFAULT_POS_X = x + w / 2;
        DEFAULT_POS_Y = y + h / 2;

        type = _type;

        rightEarSprObj = new GameObject[EAR_SPR_NUM];
        leftEarSprObj = new GameObject[EAR_SPR_NUM];

        UIAtlas uiAtlas = null;
        uiAtlas = AtlasManager.Instance.GetLoginAtlas();
        // A missing atlas is only logged, and creation continues with a null atlas.
        if (uiAtlas == null)
        {
            Debug.LogError("Can not Load LoginAtlas.");
        }

        int posX_Login = _type == E_TYPE.LOGIN ? w : 0; 

        UILayoutSprite rootSprite = null;
        if (_type == E_TYPE.LOGIN)
        {
            int createPosX = DEFAULT_POS_X - posX_Login;
            int createPosY = DEFAULT_POS_Y;
            rootSprite = new UILayoutSprite(layer, "qst_cha_base", createPosX, createPosY, false);
        }
        else
        {
            rootSprite = new UILayoutSprite(layer, "qst_cha_base", DEFAULT_POS_X, DEFAULT_POS_Y, false);
        }
        rootSprite.uiAtlas = uiAtlas;

        rootObj = UIManager.Instance.CreateSprite(rootSprite, null, UISprite.Type.Simple);
        // Captured before any animation moves or scales the root.
        elnedorDefScale = rootObj.transform.localScale;
        elnedorDefPos = rootObj.transform.localPosition;
        rootObj.name = "ElnedorObj";
        rootUISprite = rootObj.GetComponent<UISprite>();

        // 右耳
        POINTS16[] rightEarPos = new POINTS16[]
        {
            new POINTS16((short)(x + 281 - posX_Login), (short)(y + 39)),
            new POINTS16((short)(x + 281 - posX_Login), (short)(y + 53)),
            new POINTS16((short)(x + 281 - posX_Login), (short)(y + 76)),
            new POINTS16((short)(x + 281 - posX_Login), (short)(y + 76)),
        };
        // The right-ear variants are named with a two-digit index such as "qst_cha_ear_02r",
        // pivoted top-left and parented to the root. Only the variant matching the sequence's
        // first entry (index 1) starts active.
        for (int i = 0; i < rightEarPos.Length; ++i)
        {
            UILayoutSprite spr = new UILayoutSprite(layer, "qst_cha_ear_" + string.Format("{0:00}", i) + "r", rightEarPos[i], false);
            spr.uiPivot = UIWidget.Pivot.TopLeft;
            spr.uiAtlas = uiAtlas;

            rightEarSprObj[i] = UIManager.Instance.CreateSprite(spr, null, UISprite.Type.Simple);

            UIManager.RelateParentChild(rootObj, rightEarSprObj[i]);

            if (rightEarDispSprIndex[0] != i)
            {
                rightEarSprObj[i].SetActive(false);
            }
        }

        // 左耳
        POINTS16[] leftEarPos = new POINTS16[]
        {
            new POINTS16((short)(x + 177 - posX_Login), (short)(y + 39)),
            new POINTS16((short)(x + 176 - posX_Login), (short)(y + 53)),
            new POINTS16((short)(x + 157 - posX_Login), (short)(y + 76)),
            new POINTS16((short)(x + 154 - posX_Login), (short)(y + 76)),
        };
        // The left-ear variants follow the same scheme with an "l" suffix; the sequence's first
        // entry is 0, so "qst_cha_ear_00l" starts active.
        for (int i = 0; i < leftEarPos.Length; ++i)
        {
            UILayoutSprite spr = new UILayoutSprite(layer, "qst_cha_ear_" + string.Format("{0:00}", i) + "l", leftEarPos[i], false);
            spr.uiPivot = UIWidget.Pivot.TopLeft;
            spr.uiAtlas = uiAtlas;

            leftEarSprObj[i] = UIManager.Instance.CreateSprite(spr, null, UISprite.Type.Simple);

            UIManager.RelateParentChild(rootObj, leftEarSprObj[i]);

            if (leftEarDispSprIndex[0] != i)
            {
                leftEarSprObj[i].SetActive(false);
            }
        }

        // The eye sprite starts on "qst_cha_eye_00", which matches eyeDispSprName[0], so the first
        // eye step needs no name change.
        int offsetPosX = 211 - posX_Login;
        int offsetPosY = 128;
        UILayoutSprite eyeLayout = new UILayoutSprite(layer, "qst_cha_eye_00", x + offsetPosX, y + offsetPosY, false);
        eyeLayout.uiPivot = UIWidget.Pivot.TopLeft;
        eyeLayout.uiAtlas = uiAtlas;

        GameObject eyeObj = UIManager.Instance.CreateSprite(eyeLayout, null, UISprite.Type.Simple);
        eyeUISprite = eyeObj.GetComponent<UISprite>();

        UIManager.RelateParentChild(rootObj, eyeObj);

        InitEarParts(x - posX_Login, y);

        InitEyeParts();

        // The group stays hidden until a slide-in calls SetActive(true) on the root.
        rootObj.SetActive(false);

        return rootObj;
    }

    /// <summary>
    /// Restarts the slide-in from the beginning; the ear and eye indices and timers keep their
    /// values.
    /// </summary>
    public void StartElnedorAnime()
    {
        jobSlideInTimer = 0.0f;
        isStartAnime = true;
        isFinishSlideIn = false;
    }

    private void UpdateRightEarParts()
    {
        rightEarAnimeTime += Time.deltaTime;
        rightEarIdx = UpdateEarParts(ref rightEarAnimeTime, rightEarDispTime, rightEarDispSprIndex, rightEarIdx, rightEarSprObj);
    }

    private void UpdateLeftEarParts()
    {
        leftEarAnimeTime += Time.deltaTime;
        leftEarIdx = UpdateEarParts(ref leftEarAnimeTime, leftEarDispTime, leftEarDispSprIndex, leftEarIdx, leftEarSprObj);
    }

    /// <summary>
    /// Shared ear stepper. The timer is passed by ref so it can be reset, and the step index is
    /// returned because ints are copied. When the timer reaches the current step's duration, it
    /// resets to zero (dropping any excess), shows only the sprite named by the next entry and
    /// advances; after the last entry it wraps to entry 0. For example, the right ear starts at
    /// step 0 showing sprite 1, moves to sprite 3 after 2.0 s, then to sprite 2 0.1 s later.
    /// </summary>
    private int UpdateEarParts(ref float earAnimeTime, float[] earDispTime, int[] earDispSprIndex, int earIdx, GameObject[] earSprObj)
    {
        if (earAnimeTime >= earDispTime[earIdx])
        {
            earAnimeTime = 0.0f;

            if (earIdx == earDispSprIndex.Length - 1)
            {
                // 表示スプライト切り替え
                for (int i = 0; i < EAR_SPR_NUM; ++i)
                {
                    if (earDispSprIndex[0] == i)
                    {
                        earSprObj[i].SetActive(true);
                    }
                    else
                    {
                        earSprObj[i].SetActive(false);
                    }
                }
                earIdx = 0;
            }
            else
            {
                // 表示スプライト切り替え
                for (int i = 0; i < EAR_SPR_NUM; ++i)
                {
                    if (i == earDispSprIndex[earIdx + 1])
                    {
                        earSprObj[i].SetActive(true);
                    }
                    else
                    {
                        earSprObj[i].SetActive(false);
                    }
                }
                ++earIdx;
            }
        }
        return earIdx;
    }

    /// <summary>
    /// Same stepping as UpdateEarParts but done by swapping the sprite name. eye_00 holds for 35/24
    /// ≈ 1.46 s, eye_01 and eye_02 for 1/24 s each, then eye_00 holds for 66/24 = 2.75 s.
    /// </summary>
    private void UpdateEyeParts()
    {
        eyeAnimeTime += Time.deltaTime;

        if (eyeAnimeTime >= eyeDispTime[eyeIdx])
        {
            eyeAnimeTime = 0.0f;

            if (eyeIdx == eyeDispSprName.Length - 1)
            {
                // 表示スプライト切り替え
                eyeUISprite.spriteName = eyeDispSprName[0];
                eyeIdx = 0;
            }
            else
            {
                // 表示スプライト切り替え
                ++eyeIdx;
                eyeUISprite.spriteName = eyeDispSprName[eyeIdx];
            }
        }
    }

    private void InitJobSlideIn()
    {
        // 初期位置の設定
        Vector3 pos = UIManager.ScreenToWorldPoint(-410.0f, 1328.0f);
        rootObj.transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
        rootObj.transform.localScale = new Vector3(elnedorDefScale.x * 2.0f, elnedorDefScale.y * 2.0f, elnedorDefScale.z);
    }

    /// <summary>
    /// Job slide-in in three straight segments between screen points converted by
    /// UIManager.ScreenToWorldPoint: (-226,626) to (-70,466) by 0.1 s, on to (86,546) by ≈0.167 s,
    /// then to the rect centre by ≈0.233 s. The default z is kept throughout.
    /// </summary>
    private void AreaSlideInAnime()
    {
        jobSlideInTimer += Time.deltaTime;

        // On the first tick past the total time, the root snaps to the captured local position and
        // scale and the slide-in is marked done; the segment formulas do not run on that tick.
        if (jobSlideInTimer > JOB_SLIDE_IN_ANIME_TIME)
        {
            // スライドイン終了
            rootObj.transform.localPosition = elnedorDefPos;
            rootObj.transform.localScale = elnedorDefScale;
            rootUISprite.alpha = 1.0f;
            jobSlideInTimer = 0.0f;
            isFinishSlideIn = true;
        }
        else
        {
            // 拡大、移動
            if (jobSlideInTimer <= JOB_SCALE_FIRST_TIME)
            {
                Vector3 startPos = UIManager.ScreenToWorldPoint(-226.0f, 626.0f); // 始点
                Vector3 endPos = UIManager.ScreenToWorldPoint(-70.0f, 466.0f);    // 終点
                rootObj.transform.localPosition = new Vector3((endPos.x - startPos.x) / JOB_SCALE_FIRST_TIME * jobSlideInTimer + startPos.x,
                                                        (endPos.y - startPos.y) / JOB_SCALE_FIRST_TIME * jobSlideInTimer + startPos.y,
                                                        elnedorDefPos.z);
            }
            else if (jobSlideInTimer <= JOB_SCALE_SECOND_TIME)
            {
                Vector3 startPos = UIManager.ScreenToWorldPoint(-70.0f, 466.0f); // 始点
                Vector3 endPos = UIManager.ScreenToWorldPoint(86.0f, 546.0f);    // 終点
                rootObj.transform.localPosition = new Vector3((endPos.x - startPos.x) / (JOB_SCALE_SECOND_TIME - JOB_SCALE_FIRST_TIME) * (jobSlideInTimer - JOB_SCALE_FIRST_TIME) + startPos.x,
                                                        (endPos.y - startPos.y) / (JOB_SCALE_SECOND_TIME - JOB_SCALE_FIRST_TIME) * (jobSlideInTimer - JOB_SCALE_FIRST_TIME) + startPos.y,
                                                        elnedorDefPos.z);
            }
            else if (jobSlideInTimer > JOB_SCALE_SECOND_TIME)
            {
                Vector3 startPos = UIManager.ScreenToWorldPoint(86.0f, 546.0f); // 始点
                Vector3 endPos = UIManager.ScreenToWorldPoint((float)DEFAULT_POS_X, (float)DEFAULT_POS_Y);    // 終点
                rootObj.transform.localPosition = new Vector3((endPos.x - startPos.x) / (JOB_SLIDE_IN_ANIME_TIME - JOB_SCALE_SECOND_TIME) * (jobSlideInTimer - JOB_SCALE_SECOND_TIME) + startPos.x,
                                                        (endPos.y - startPos.y) / (JOB_SLIDE_IN_ANIME_TIME - JOB_SCALE_SECOND_TIME) * (jobSlideInTimer - JOB_SCALE_SECOND_TIME) + startPos.y,
                                                        elnedorDefPos.z);
            }

            // サイズ
            if (jobSlideInTimer <= JOB_SCALE_FIRST_TIME)
            {
                // Shrinks uniformly from 2x to 1x over the first 0.1 s (1.5x at 0.05 s). After
                // that only y changes: down to 0.95 at ≈0.167 s and back up to 1.0 at ≈0.233 s,
                // giving a brief squash.
                rootObj.transform.localScale = new Vector3((-(1.0f / JOB_SCALE_FIRST_TIME) * jobSlideInTimer + 2.0f) * elnedorDefScale.x,
                                                     (-(1.0f / JOB_SCALE_FIRST_TIME) * jobSlideInTimer + 2.0f) * elnedorDefScale.y,
                                                     (-(1.0f / JOB_SCALE_FIRST_TIME) * jobSlideInTimer + 2.0f) * elnedorDefScale.z);
            }
            else if (jobSlideInTimer <= JOB_SCALE_SECOND_TIME)
            {
                rootObj.transform.localScale = new Vector3(
                                                        elnedorDefScale.x,
                                                     ((-0.75f * (jobSlideInTimer - JOB_SCALE_FIRST_TIME)) + 1) * elnedorDefScale.y,
                                                        elnedorDefScale.z);
            }
            else if (jobSlideInTimer > JOB_SCALE_SECOND_TIME)
            {
                rootObj.transform.localScale = new Vector3(
                                                        elnedorDefScale.x,
                                                     ((0.75f * (jobSlideInTimer - JOB_SCALE_SECOND_TIME)) + 0.95f) * elnedorDefScale.y,
                                                        elnedorDefScale.z);
            }

            // α
            rootUISprite.alpha = (1.0f / JOB_SLIDE_IN_ANIME_TIME) * jobSlideInTimer;
            // Alpha rises linearly to 1 over the slide-in (≈0.43 at 0.1 s); making the root active
            // on each tick reveals it on the first one.
            rootObj.SetActive(true);
        }
    }

    /// <summary>
    /// Login slide-in with the same timing and segment scheme as the job one. It moves from
    /// (-372,895) to (-124,835) to (0,865) to the rect centre, with no scale or alpha change. On
    /// completion it snaps to the converted rect centre rather than the captured local position.
    /// </summary>
    private void LoginSlideInAnime()
    {
        jobSlideInTimer += Time.deltaTime;

        if (jobSlideInTimer > JOB_SLIDE_IN_ANIME_TIME)
        {
            Vector3 endPos = UIManager.ScreenToWorldPoint((float)DEFAULT_POS_X, (float)DEFAULT_POS_Y);    // 終点
            rootObj.transform.localPosition = new Vector3(endPos.x, endPos.y, elnedorDefPos.z);
            rootObj.transform.localScale = elnedorDefScale;

            jobSlideInTimer = 0.0f;
            isFinishSlideIn = true;
        }
        else
        {
            // 移動
            if (jobSlideInTimer <= JOB_SCALE_FIRST_TIME)
            {
                Vector3 startPos = UIManager.ScreenToWorldPoint(-372.0f, 895.0f); // 始点
                Vector3 endPos = UIManager.ScreenToWorldPoint(-124.0f, 835.0f);    // 終点
                rootObj.transform.localPosition = new Vector3((endPos.x - startPos.x) / JOB_SCALE_FIRST_TIME * jobSlideInTimer + startPos.x,
                                                        (endPos.y - startPos.y) / JOB_SCALE_FIRST_TIME * jobSlideInTimer + startPos.y,
                                                        elnedorDefPos.z);
            }
            else if (jobSlideInTimer <= JOB_SCALE_SECOND_TIME)
            {
                Vector3 startPos = UIManager.ScreenToWorldPoint(-124.0f, 835.0f); // 始点
                Vector3 endPos = UIManager.ScreenToWorldPoint(0.0f, 865.0f);    // 終点
                rootObj.transform.localPosition = new Vector3((endPos.x - startPos.x) / (JOB_SCALE_SECOND_TIME - JOB_SCALE_FIRST_TIME) * (jobSlideInTimer - JOB_SCALE_FIRST_TIME) + startPos.x,
                                                        (endPos.y - startPos.y) / (JOB_SCALE_SECOND_TIME - JOB_SCALE_FIRST_TIME) * (jobSlideInTimer - JOB_SCALE_FIRST_TIME) + startPos.y,
                                                        elnedorDefPos.z);
            }
            else if (jobSlideInTimer > JOB_SCALE_SECOND_TIME)
            {
                Vector3 startPos = UIManager.ScreenToWorldPoint(0.0f, 865.0f); // 始点
                Vector3 endPos = UIManager.ScreenToWorldPoint((float)DEFAULT_POS_X, (float)DEFAULT_POS_Y);    // 終点
                rootObj.transform.localPosition = new Vector3((endPos.x - startPos.x) / (JOB_SLIDE_IN_ANIME_TIME - JOB_SCALE_SECOND_TIME) * (jobSlideInTimer - JOB_SCALE_SECOND_TIME) + startPos.x,
                                                        (endPos.y - startPos.y) / (JOB_SLIDE_IN_ANIME_TIME - JOB_SCALE_SECOND_TIME) * (jobSlideInTimer - JOB_SCALE_SECOND_TIME) + startPos.y,
                                                        elnedorDefPos.z);
            }

            rootObj.SetActive(true);
        }
    }

    private void InitEarParts(int x, int y)
    {
        // Durations in seconds for each ear step, indexed like the DispSprIndex arrays; the right
        // ear's last step, for example, holds for 5.0 s before wrapping.
        rightEarDispTime = new float[]
        {
            2.0f,
            0.1f,
            0.1f,
            0.1f,
            2.1f,
            0.1f,
            0.1f,
            5.0f,
            0.1f,
            0.1f,
            0.1f,
            0.1f,
            0.1f,
            5.0f
        };

        leftEarDispTime = new float[]
        {
            0.1f,
            0.1f,
            0.1f,
            0.1f,
            0.1f,
            0.1f,
            1.0f,
            0.1f,
            0.1f,
            0.1f,
            0.3f,
            0.1f,
            0.1f,
            7.7f,
            5.0f
        };
    }

    private void InitEyeParts()
    {
        eyeDispTime = new float[]
        {
            SEC_PER_FRAME * 35,
            SEC_PER_FRAME * 1,
            SEC_PER_FRAME * 1,
            SEC_PER_FRAME * 66,
            SEC_PER_FRAME * 1,
            SEC_PER_FRAME * 1,
            SEC_PER_FRAME * 2,
            SEC_PER_FRAME * 1,
            SEC_PER_FRAME * 1,
            SEC_PER_FRAME * 51
        };
    }

    /// <summary>
    /// Also reached from OnDestroy. Resets the step indices (not the timers) and destroys the root,
    /// which takes every ear and eye child with it.
    /// </summary>
    public void DestroyObject()
    {
        isStartAnime = false;
        rightEarIdx = 0;
        leftEarIdx = 0;
        eyeIdx = 0;
        Destroy(rootObj);
        rootObj = null;
    }

    /// <summary>
    /// Needs the root from Create; after DestroyObject, rootObj is null.
    /// </summary>
    public void SetActive(bool isActive)
    {
        rootObj.SetActive(isActive);
    }

    // 確認付近
    private float confirmTimer = 0;
    private void Confirm()
    {
        confirmTimer += Time.deltaTime;

        if (confirmTimer >= 2.0f)
        {
        }
    }

    /// <summary>
    /// Time.deltaTime here is the fixed timestep. The JOB/START path freezes entirely, idle loop
    /// included, while UIManager reports a fade, whereas the LOGIN path does not check fading.
    /// Nothing plays before StartElnedorAnime or for INVALID.
    /// </summary>
    private void FixedUpdate()
    {
        if (type == E_TYPE.START)
        {
            if (isStartAnime)
            {
                if (UIManager.Instance.IsFading())
                {
                    return;
                }

                if (!isFinishSlideIn)
                {
                    AreaSlideInAnime();
                }
                else
                {
                    UpdateRightEarParts();
                    UpdateLeftEarParts();
                    UpdateEyeParts();
                }
            }
        }
        else if (type == E_TYPE.LOGIN)
        {
            if (isStartAnime)
            {
                if (!isFinishSlideIn)
                {
                    LoginSlideInAnime();
                }
                else
                {
                    UpdateRightEarParts();
                    UpdateLeftEarParts();
                    UpdateEyeParts();
                }
            }
        }
    }

    private void OnDestroy()
    {
        DestroyObject();
    }
}
