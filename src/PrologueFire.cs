/*
 * Plays a looping keyframe animation on one front-layer sprite. Create builds the sprite at the
 * first keyframe's position and alpha. After that, each Update in which no tween is still running
 * starts tweens toward the next keyframe and advances the index. The tweens are handed to
 * UIAnimeManager, and their completion callbacks clear the two playing flags that gate Update.
 * After the last segment the sprite snaps back to the first keyframe and the cycle starts again.
 * CreateFireList supplies six fixed keyframe lists, chosen by an index from 0 to 5, for callers to
 * pass to Create.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrologueFire : MonoBehaviour {

    //***************************************************************************
    // プログラムフィールド
    //***************************************************************************
    private List<PrologueKeyFrame> fireList;
    /// <summary>
    /// Names the keyframe that the next segment starts from. Start sets it to 0 before the first
    /// Update, and Update wraps it modulo the list length.
    /// </summary>
    private int index = -1;
    /// <summary>
    /// Set when a position tween is requested and cleared by PosAnimeCallback. Update advances only
    /// while both this and isAlphaPlaying are false.
    /// </summary>
    private bool isPosPlaying;
    private bool isAlphaPlaying;
    private UILayoutSprite lytSpr;
    private GameObject objSpr;
    /// <summary>
    /// Until Create sets this, Update does nothing, so the component can sit idle with no
    /// keyframes.
    /// </summary>
    private bool isInitialized;

    //***************************************************************************
    // メソッド
    //***************************************************************************
    public void Create(List<PrologueKeyFrame> _fireList)
    {
        // The caller's list is stored by reference. It must be non-null and non-empty, because
        // element 0 is read right away; CreateFireList returns null for an index outside 0 to 5.
        fireList = _fireList;

        // Layout coordinates are truncated to int here, while ResetAnimation later places the
        // sprite from the unrounded floats.
        lytSpr = new UILayoutSprite(UILayer.LAYER_FRONT, "tut_prt_fire",
            (int)fireList[0]._pos.x, (int)fireList[0]._pos.y, 544, 564, false) { uiPivot = UIWidget.Pivot.TopLeft };
        objSpr = UIManager.Instance.CreateSprite(lytSpr);

        objSpr.GetComponent<UISprite>().alpha = fireList[0]._alpha;

        isInitialized = true;
    }

    //-----------------------------------------------------------------------------
    private void PosAnimeCallback()
    {
        // UpdateAnimation passes this method's name as a string, so renaming it means changing
        // that string too.
        isPosPlaying = false;
    }

    //-----------------------------------------------------------------------------
    private void AlphaAnimeCallback()
    {
        // Also bound by name from UpdateAnimation; clearing this flag lets Update start the next
        // segment.
        isAlphaPlaying = false;
    }

    //-----------------------------------------------------------------------------
    private void ResetAnimation()
    {
        // Snaps straight back to keyframe 0 with no tween, and clears both flags so the next
        // Update can begin the first segment again.
        objSpr.transform.localPosition = UIManager.ScreenToWorldPoint(fireList[0]._pos.x, fireList[0]._pos.y);
        objSpr.GetComponent<UISprite>().alpha = fireList[0]._alpha;

        isAlphaPlaying = false;
        isPosPlaying = false;
    }

    //-----------------------------------------------------------------------------
    private void UpdateAnimation()
    {
        // With four keyframes, indexes 0, 1 and 2 start segments 0→1, 1→2 and 2→3. At index 3 the
        // sprite resets, Update turns the index into (3+1)%4 = 0, and the loop goes on. A
        // one-keyframe list resets on every frame.
        if (index >= fireList.Count - 1)
        {
            ResetAnimation();
            return;
        }
        PrologueKeyFrame curKey = fireList[index];
        PrologueKeyFrame nextKey = fireList[index + 1];
        // The segment's length is the difference of the two keyframe times. For the first list's
        // first segment, that is frame_to_duration(8) minus frame_to_duration(1).
        float animeTime = nextKey._time - curKey._time;

        // アルファアニメーション
        if (curKey._alpha != nextKey._alpha)
        {
            // The flag is set only when the alpha really changes. If neither alpha nor position
            // changes, no flag is set, and the next Update moves past that segment at once without
            // waiting out its time.
            UIAnimeRequestParamFloat param = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, animeTime, nextKey._alpha, this, "AlphaAnimeCallback");
            UIAnimeManager.Instance.RequestAnime(objSpr, param);
            isAlphaPlaying = true;
        }

        // 位置アニメーション
        if (curKey._pos != nextKey._pos)
        {
            // The position tween uses screen coordinates, the same space as the keyframe _pos
            // values, and runs alongside any alpha tween over the same time.
            UIAnimeRequestParamVector2D param = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN, animeTime, nextKey._pos, this, "PosAnimeCallback");
            UIAnimeManager.Instance.RequestAnime(objSpr, param);
            isPosPlaying = true;
        }
    }

	// Use this for initialization
	void Start () {
        index = 0;	
	}
	
	// Update is called once per frame
	void Update () {
        // Both tweens of a segment must finish before the next one starts, so a segment lasts as
        // long as its slower tween.
        if (isInitialized == true
            && isAlphaPlaying == false
            && isPosPlaying == false)
        {
            UpdateAnimation();
            // Runs after UpdateAnimation in every case, including the reset, where it wraps the
            // last index back to 0.
            index = (index + 1) % fireList.Count;
        }
	}

    /// <summary>
    /// Fades in, holds full alpha, then fades out, while the sprite drifts diagonally with x and y
    /// changing by equal and opposite amounts. Lists 4 to 6 repeat the timing and alpha of lists 1
    /// to 3 at other positions.
    /// </summary>
    private static List<PrologueKeyFrame> CreateFireList1()
    {
        List<PrologueKeyFrame> ret = new List<PrologueKeyFrame>();
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(1), new Vector2(-352.65f, -239.9f), new Vector2(100.0f, 100.0f), 0, 0.0000f));
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(8), new Vector2(-337.3f, -255.25f), new Vector2(100.0f, 100.0f), 0, 1.0000f));
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(37), new Vector2(-273.7f, -318.85f), new Vector2(100.0f, 100.0f), 0, 1.0000f));
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(44), new Vector2(-258.35f, -334.2f), new Vector2(100.0f, 100.0f), 0, 0.0000f));
        return ret;
    }
    private static List<PrologueKeyFrame> CreateFireList2()
    {
        List<PrologueKeyFrame> ret = new List<PrologueKeyFrame>();
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(1), new Vector2(-338.7f, -180.95f), new Vector2(100.0f, 100.0f), 0, 0.0000f));
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(12), new Vector2(-325.4f, -194.25f), new Vector2(100.0f, 100.0f), 0, 0.8600f));
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(70), new Vector2(-255.3f, -264.35f), new Vector2(100.0f, 100.0f), 0, 0.1200f));
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(79), new Vector2(-244.4f, -275.25f), new Vector2(100.0f, 100.0f), 0, 0.0000f));
        return ret;
    }
    private static List<PrologueKeyFrame> CreateFireList3()
    {
        List<PrologueKeyFrame> ret = new List<PrologueKeyFrame>();
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(1), new Vector2(-272f, -282f), new Vector2(100.0f, 100.0f), 0, 0.0000f));
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(21), new Vector2(-267.25f, -286.75f), new Vector2(100.0f, 100.0f), 0, 1.0000f));
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(106), new Vector2(-247f, -307f), new Vector2(100.0f, 100.0f), 0, 1.0000f));
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(124), new Vector2(-242.7f, -311.3f), new Vector2(100.0f, 100.0f), 0, 0.0000f));
        return ret;
    }
    private static List<PrologueKeyFrame> CreateFireList4()
    {
        List<PrologueKeyFrame> ret = new List<PrologueKeyFrame>();
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(1), new Vector2(123.45f, 792.3f), new Vector2(100.0f, 100.0f), 0, 0.0000f));
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(8), new Vector2(138.8f, 776.95f), new Vector2(100.0f, 100.0f), 0, 1.0000f));
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(37), new Vector2(202.4f, 713.35f), new Vector2(100.0f, 100.0f), 0, 1.0000f));
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(44), new Vector2(217.75f, 698f), new Vector2(100.0f, 100.0f), 0, 0.0000f));
        return ret;
    }
    private static List<PrologueKeyFrame> CreateFireList5()
    {
        List<PrologueKeyFrame> ret = new List<PrologueKeyFrame>();
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(1), new Vector2(157.35f, 693.25f), new Vector2(100.0f, 100.0f), 0, 0.0000f));
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(12), new Vector2(170.65f, 679.95f), new Vector2(100.0f, 100.0f), 0, 0.8600f));
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(70), new Vector2(240.75f, 609.85f), new Vector2(100.0f, 100.0f), 0, 0.1200f));
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(79), new Vector2(251.65f, 598.95f), new Vector2(100.0f, 100.0f), 0, 0.0000f));
        return ret;
    }
    private static List<PrologueKeyFrame> CreateFireList6()
    {
        List<PrologueKeyFrame> ret = new List<PrologueKeyFrame>();
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(1), new Vector2(268f, 678f), new Vector2(100.0f, 100.0f), 0, 0.0000f));
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(21), new Vector2(272.75f, 673.25f), new Vector2(100.0f, 100.0f), 0, 1.0000f));
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(106), new Vector2(293f, 653f), new Vector2(100.0f, 100.0f), 0, 1.0000f));
        ret.Add(new PrologueKeyFrame(PrologueKeyFrame.frame_to_duration(124), new Vector2(297.3f, 648.7f), new Vector2(100.0f, 100.0f), 0, 0.0000f));
        return ret;
    }
    /// <summary>
    /// Maps 0 to 5 onto the six lists and builds a new list on every call.
    /// </summary>
    static public List<PrologueKeyFrame> CreateFireList(int index)
    {
        switch (index)
        {
            case 0: return CreateFireList1();
            case 1: return CreateFireList2();
            case 2: return CreateFireList3();
            case 3: return CreateFireList4();
            case 4: return CreateFireList5();
            case 5: return CreateFireList6();
        }
        // Any other index gives null, which Create cannot accept.
        return null;
    }
}
