/*
 * A drum-list entry that grows and reveals its details when focused. In job-select mode it also
 * masks jobs whose play-point cost exceeds the player's limit. Init finds the child parts by name
 * before calling the base Init. OnFocus then toggles the parts and the collider, and SetDisableJob
 * runs last so its result decides the collider state.
 */
using UnityEngine;

public class UIJobSelectList : UIDragListItemBase
{
	Transform changeDispTrans = null;
	Transform spriteTrans = null;
	Transform concealTrans = null;
	GameObject maskObj = null;
	GameObject actionPointLabel = null;

	// コライダー
	private BoxCollider _col = null;
	
	public BoxCollider col {
		get {
			return _col;
		}
		set {
			_col = value;
		}
	}

	FArrayJobData jobData;

	bool isJobSelect;

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	/// <param name="index">Index.</param>
	public override void Init(int index, bool _isJobSelect)
	{
		isJobSelect = _isJobSelect;

		jobData = DataManager.GetArrayJob();

		foreach (Transform child in gameObject.transform.GetComponentsInChildren<Transform>(true))
		{
			// The first BoxCollider found in the hierarchy, including this object itself, becomes
			// col. OnFocus and ChangeBtnSpriteSize both use it.
			if (col == null)
			{
				col = child.GetComponent<BoxCollider>();
			}

			if (child.name == "NonChangeScale")
			{
				continue;
			}
			else if (child.name == "ChangeDisp")
			{
				changeDispTrans = child;
				// mask and ActionPoint are only looked up in job-select mode, and SetDisableJob
				// depends on both.
				if( isJobSelect )
				{
					maskObj = changeDispTrans.gameObject.transform.FindChild("mask").gameObject;
					actionPointLabel = changeDispTrans.gameObject.transform.Find("ActionPoint").gameObject;
				}
			}
			else if (child.name == "Background")
			{
				spriteTrans = child;

			}
			else if (child.name == "Conceal")
			{
				concealTrans = child;
			}
			
		}

		base.Init(index, isJobSelect);
	}

	public override void OnFocus(bool isFocus)
	{
		if (isFocus)
		{
			if (changeDispTrans != null)
			{
				changeDispTrans.gameObject.SetActive(true);
			}

			if (spriteTrans != null)
			{
				// Focused buttons are 172 high; unfocused ones are 92.
				ChangeBtnSpriteSize(172);
			}
			if (concealTrans != null)
			{
				concealTrans.gameObject.SetActive(false);
			}
			
			col.enabled = true;
		}
		else
		{
			if (changeDispTrans != null)
			{
				changeDispTrans.gameObject.SetActive(false);
			}

			if (spriteTrans != null)
			{
				ChangeBtnSpriteSize(92);
			}
			if (concealTrans != null)
			{
				concealTrans.gameObject.SetActive(true);
			}
			
			col.enabled = false;

		}

		if( isJobSelect )
		{
			SetDisableJob();
			// SetDisableJob re-enables the collider for an affordable job, so an unfocused item is
			// switched off again afterwards.
			if (!isFocus)
			{
				col.enabled = false;
			}
		}
		
		base.OnFocus(isFocus);
	}

	public void SetState( bool _isJobSelect )
	{
		isJobSelect = _isJobSelect;

	}

	// ボタンのスプライトのサイズを変える
	void ChangeBtnSpriteSize(int height)
	{
		// Sets the sprite height, scales the transform by the screen-adjusted rect over the sprite
		// size, and resizes the collider to that rect.
		UISprite sprite = spriteTrans.gameObject.GetComponent<UISprite>();
		sprite.height = height;
		Rect rect = new Rect(0, 0, sprite.width, height);
		Rect result = UIManager.GetScreenSizeRect(rect);
		spriteTrans.localScale =  new Vector3(result.width / sprite.width, result.height / sprite.height, 1.0f);
		UIManager.SetWidgetCollider(col, sprite, result.width, result.height);
		
	}

	// 職業が使用不能の場合
	void SetDisableJob()
	{
		string clickBtnName = (spriteTrans.parent).name;
		// The job id is the name of Background's parent, so that object must be named with an
		// integer, or int.Parse throws.
		int currectJobId = int.Parse(clickBtnName);

		int playPointCost = jobData.GetPlaypointCost(currectJobId);
		bool isDisable = (playPointCost > DataManager.GetVPlayer().PlaypointLimit);
		
		UILabel labelPlayPoint = actionPointLabel.GetComponent<UILabel>();
		if (isDisable)
		{
			labelPlayPoint.color = Color.red;
			maskObj.SetActive(true);
			col.enabled = false;
		}
		else
		{
			labelPlayPoint.color = Color.black;
			maskObj.SetActive(false);
			col.enabled = true;
		}
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
