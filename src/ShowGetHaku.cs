/*
 * Shows a gained amount on a counter. Create builds a frame and caption under rootObj and slides
 * it in from 600 units left. The animation then calls FinishHakuSlideInAnime by name, which adds
 * the counter and starts it counting to getGold. Update plays the count sound while the counter
 * animates, and once it stops, fires the callback once.
 */
using UnityEngine;

public class ShowGetHaku : MenuBase {
	
	public delegate void FinishHakuAnimeCallbackFunc();

	private FinishHakuAnimeCallbackFunc		callbackFunc;
	private GameObject						rootObj;
	
	private UICountNumber	getGoldLabel;

	private bool			isFinish;
	private uint			getGold;

	/// <summary>
	/// Slide-in length; the counter itself runs for 1.0 s.
	/// </summary>
	private float slideInAnimeTime = 0.5f;

	public void SetFinishHakuAnimeCallbackFunc(FinishHakuAnimeCallbackFunc func)
	{
		callbackFunc = func;
	}
	
	public void Create(uint _getGold)
	{
		getGold = _getGold;
		
		//	土台
		rootObj = new GameObject("GetHakuRoot");
		//	"左右中"で指定。ゲームサイズの変更に対応しています。
		int posX2 = 37;
		int posY2 = 303;;
		UILayoutSprite layoutSprite2 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_friend_base_01", posX2, posY2, 476, 44, true);
		layoutSprite2.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject countBaseObj2 = UIManager.Instance.CreateSprite(layoutSprite2, null, UISprite.Type.Sliced);	
		UIManager.RelateParentChild(rootObj, countBaseObj2, true);
		
		int posX = 91;
		int posY = 325;
		UILayoutLabel layoutLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.RESULT_GET_HAKU), 24, posX, posY);
		layoutLabel.uiPivot = UIWidget.Pivot.Left;
		GameObject hakuLabelObj = UIManager.Instance.CreateLabel(layoutLabel, null);
		UIManager.RelateParentChild(rootObj, hakuLabelObj, false);
		
		UILabel textLabel = hakuLabelObj.GetComponent<UILabel>();
		textLabel.color = new Color(172f/255f, 40f/255f, 0f);
		
		
		// 下画面滑り込み
		Vector3 afterPoint = rootObj.transform.localPosition;
		// The target is the local origin, so the group moves from (-600,0,0) to (0,0,0).
		rootObj.transform.localPosition = new Vector3(afterPoint.x - 600, afterPoint.y, afterPoint.z);
		
		UIAnimeRequestParamVector paramV = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D,
																		 slideInAnimeTime,
																		 afterPoint,
																		 this,
																		 "FinishHakuSlideInAnime");
		UIAnimeManager.Instance.RequestAnime(rootObj, paramV);
	}
	
	private void FinishHakuSlideInAnime()
	{
		int posX = 464;
		int posY = 325;
		UILayoutCounterLabel layoutCountLabel = new UILayoutCounterLabel(UILayer.LAYER_MIDDLE, 0, 24, true, false, posX, posY);
		layoutCountLabel.uiPivot = UIWidget.Pivot.Right;
		layoutCountLabel.AnimeTime = 1.0f;
		GameObject hakuCountLabelObj = UIManager.Instance.CreateCounterLabel(layoutCountLabel, null);
		// The counter is parented to rootObj, so OnDestroy removes it along with the frame.
		UIManager.RelateParentChild(rootObj, hakuCountLabelObj, false);
		getGoldLabel = hakuCountLabelObj.GetComponent<UICountNumber>();
		getGoldLabel.SetNumber(getGold, false);
	}
	
	void Update()
	{
		// The sound is requested on every frame the counter is animating.
		if (getGoldLabel != null && getGoldLabel.IsAnimating)
		{
			SoundManager.Instance.PlaySE(E_SE.CMN_CNTUP, 0.5f);
		}

		// getGoldLabel is null until the slide-in ends, so completion waits for it. isFinish is
		// set even when no callback exists, so a callback set after that frame is never called.
		if (isFinish == true || getGoldLabel == null || getGoldLabel.IsAnimating)	return;

		isFinish = true;

		if (callbackFunc != null)
		{
			callbackFunc();
		}
	}
	
	private void OnDestroy()
	{
		Destroy(rootObj);
	}
}
