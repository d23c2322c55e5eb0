/*
 * Shows a result title: two base sprites, one with the area name and one with the job or rank
 * name. After the fade-in ends, Update slides both to the centre. The end of the slide starts a
 * coroutine that adds two caption sprites with scale and alpha animations. The end of the first
 * caption's scale animation fires the registered callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShowTitle : MonoBehaviour 
{
	/// <summary>
	/// NORMAL_RES reads area and job names from the deck; TRAINING_RES uses competition or
	/// training-rank names and the other caption sprite.
	/// </summary>
	public enum E_TYPE
	{
		NORMAL_RES = 0,
		TRAINING_RES,
		INVALID
	}

	public delegate void FinishTitleAnimeCallbackFunc();
	private FinishTitleAnimeCallbackFunc callbackFunc;

	private GameObject areaSpr;
	private GameObject jobSpr;

	/// <summary>
	/// Stays null until the reward coroutine starts after the slide-in.
	/// </summary>
	private List<GameObject> titleSpr;

	/// <summary>
	/// Makes Update start the slide-in only once, on the first frame after fading stops.
	/// </summary>
	private bool isStartAnime;

	private E_TYPE type = E_TYPE.INVALID;

	public void SetFinishTitleAnimeCallbackFunc( FinishTitleAnimeCallbackFunc func )
	{
		callbackFunc = func;
	}

	public List<GameObject> TitleSpr
	{
		get{ return titleSpr; }
	}

	public void Create( E_TYPE _type = E_TYPE.NORMAL_RES )
	{
		// フェードイン開始
		UIManager.Instance.FadeIn();

		type = _type;

		// Area sprite starts at x -540 and the job sprite at x 540; the slide-in moves both to x 0
		// and keeps these Y values.
		int spriteAPosX = -540;
		int spriteAPosY = 15;

		UILayoutSprite layout = new UILayoutSprite
		(
			UILayer.LAYER_MIDDLE,
			"qst_prt_ninmu_base_u",
			spriteAPosX, spriteAPosY
		);

		layout.uiPivot = UIWidget.Pivot.TopLeft;

		areaSpr = UIManager.Instance.CreateSprite
		(
			layout,
			null,
			UISprite.Type.Simple
		);

		// エリア名
		int labelPosX = -270;
		int labelPosY = 41;

		string areaText = string.Empty;
		if( type == E_TYPE.NORMAL_RES )
		{
			areaText = JobSelectUtil.GetAreaName( DeckManager.Instance.areaID, DeckManager.Instance.JobType );
		}
		else
		{
			// A competition ID of 0 shows the training command message instead of a competition
			// name.
			if( DataManager.GetVBattle().CompetitionID == 0 )
			{
				areaText = SysMsgManager.GetMsg( E_SYS_MSG.SYUREN_COMD_SYUREN );
			}
			else
			{
				areaText = DataManager.GetArrayCompetition().GetName( DataManager.GetVBattle().CompetitionID );
			}
		}

		UILayoutLabel areaLayout = new UILayoutLabel
		(
			UILayer.LAYER_MIDDLE,
			areaText,
			24, labelPosX, labelPosY
		);
		
		GameObject areaLabelObj = UIManager.Instance.CreateLabel( areaLayout, null );
		
		UILabel uiLabel = areaLabelObj.GetComponent<UILabel>();
		uiLabel.color = UIManager.Instance.defaultWhite;
		
		UIManager.RelateParentChild( areaSpr, areaLabelObj, false );



		int spriteBPosX = 540;
		int spriteBPosY = 57;

		layout = new UILayoutSprite
		(
			UILayer.LAYER_MIDDLE,
			"qst_prt_ninmu_base_d",
			spriteBPosX, spriteBPosY
		);

		layout.uiPivot = UIWidget.Pivot.TopLeft;
	
		jobSpr = UIManager.Instance.CreateSprite
		(
			layout,
			null,
			UISprite.Type.Simple
		);

		// 職名
		labelPosX = 810;
		labelPosY = 75;

		string jobText = string.Empty;
		// For INVALID, neither branch runs and the job label is empty.
		if( type == E_TYPE.NORMAL_RES )
		{
			jobText = JobSelectUtil.GetJobName( DeckManager.Instance.questID, DeckManager.Instance.JobType );
		}
		else if( type == E_TYPE.TRAINING_RES )
		{
			// Training results map the quest ID to its training rank and show the rank's name.
			int rankID = DataManager.GetArrayTrainingJob().GetBelongTrainingRankID( DeckManager.Instance.questID );
			jobText = DataManager.GetArrayTrainingRank().GetName( rankID );
		}
		
		UILayoutLabel labelLayout = new UILayoutLabel
		(
			UILayer.LAYER_MIDDLE,
			jobText,
			24, labelPosX, labelPosY
		);
		
		GameObject labelObj = UIManager.Instance.CreateLabel( labelLayout, null );
		
		uiLabel = labelObj.GetComponent<UILabel>();
		uiLabel.color = UIManager.Instance.defaultWhite;
		
		UIManager.RelateParentChild( jobSpr, labelObj, false );
	}

	/// <summary>
	/// The Y values must match those used in Create, or the sprites would also move vertically.
	/// </summary>
	public void StartTitleSlideIn()
	{
		int slideInPosX = 0;
		int spriteAPosY = 15;
		int spriteBPosY = 57;

		UIAnimeRequestParamVector2D param = new UIAnimeRequestParamVector2D
		(
			UIAnimeType.UAT_POSITION_SCREEN,
			0.5f,
			new Vector2( slideInPosX, spriteAPosY )
		);
		
		UIAnimeManager.Instance.RequestAnime( areaSpr, param );
		
		// Only the job sprite's animation names FinishTitleSlideIn as its completion method; both
		// slides last 0.5 s, so they end together.
		param = new UIAnimeRequestParamVector2D
		(
			UIAnimeType.UAT_POSITION_SCREEN,
			0.5f,
			new Vector2( slideInPosX, spriteBPosY ),
			this, "FinishTitleSlideIn"
		);
			
		UIAnimeManager.Instance.RequestAnime( jobSpr, param );

	}

	private void FinishTitleSlideIn()
	{
		StartCoroutine( StartJobRewardAnime() );
	}

	private IEnumerator StartJobRewardAnime()
	{
		string sprName = ( type == E_TYPE.NORMAL_RES ) ? "res_caption_reward" : "res_caption_reward_01";

		titleSpr = new List<GameObject>();

		int posX = 270;
		int posY = 146;

		UILayoutSprite layout = new UILayoutSprite
		(
			UILayer.LAYER_MIDDLE,
			sprName,
			posX, posY
		);

		GameObject objSpr = UIManager.Instance.CreateSprite
		(
			layout,
			null,
			UISprite.Type.Simple
		);

		titleSpr.Add( objSpr );

		// The sprite starts at twice its scale and animates to the target over a third of a
		// second.
		Vector3 defScale = objSpr.transform.localScale;
		objSpr.transform.localScale = new Vector3( defScale.x * 2.0f, defScale.y * 2.0f, defScale.z );

		UIAnimeRequestParamVector param = new UIAnimeRequestParamVector
		(
			UIAnimeType.UAT_SCALE,
			0.33333334f,
			new Vector3( 0.5f, 0.5f, 1.0f ),
			this, "FinishJobRewardAnime"
		);

		UIAnimeManager.Instance.RequestAnime( objSpr, param );


		// The wait is half the scale animation's length, so the second caption appears midway
		// through it.
		yield return new WaitForSeconds( 0.16666667f );


		posX = 157;
		posY = 106;

		layout = new UILayoutSprite
		(
			UILayer.LAYER_MIDDLE,
			sprName,
			posX, posY
		);

		layout.uiPivot = UIWidget.Pivot.TopLeft;

		objSpr = UIManager.Instance.CreateSprite
		(
			layout,
			null,
			UISprite.Type.Simple
		);

		titleSpr.Add( objSpr );

		UISprite uiSprite = objSpr.GetComponent<UISprite>();
		uiSprite.alpha = 0.0f;

		UIAnimeRequestParamFloat alphaParam = new UIAnimeRequestParamFloat
		(
			UIAnimeType.UAT_ALPHA,
			0.0f,
			1.0f
		);
		
		UIAnimeManager.Instance.RequestAnime( objSpr, alphaParam );
	}
	
	/// <summary>
	/// Triggered by the end of the first caption's scale animation, not by the alpha fade.
	/// </summary>
	private void FinishJobRewardAnime()
	{
		if( callbackFunc != null )
		{
			callbackFunc();
		}
	}


	// Update is called once per frame
	void Update () 
	{
		// Nothing animates while UIManager is still fading in.
		if( isStartAnime == false )
		{
			if( !UIManager.Instance.IsFading() )
			{
				isStartAnime = true;
				StartTitleSlideIn();
			}
		}
	}

}
