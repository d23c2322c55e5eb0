/*
 * Builds the rank selection screen: a title, a back button and one button per training job, with
 * the highest job id first. Each button shows the rank name, the question count and the play point
 * cost. A master marker and a rank-up test banner are added when they apply. With more than
 * DISP_NUM jobs the buttons go into a vertical scroll list; otherwise they stay at fixed positions
 * under rootObj. Pressing a button stores the chosen quest in DeckManager and requests the deck
 * selection scene through the ReceptionManager that Initialize fetched.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RankSelect : ReceptionUIBase {
	/// <summary>
	/// Threshold for scrolling: with more jobs than this, CreateRankList puts the buttons into a
	/// scroll list.
	/// </summary>
	private const int DISP_NUM = 8; //表示数

	private GameObject rootObj = null;

	private ReceptionManager receptionMgr = null;
	private UIScrollList scrollList = null;

	//表示切替
	public void SetActive( bool active ) {
		rootObj.SetActive( active );
	}
	//消去
	public void Destroy() {
		GameObject.Destroy( rootObj );
	}

	//初期化処理
	public void Initialize() {
		receptionMgr = this.gameObject.GetComponent<ReceptionManager>();
	}
	public void CreateLayout() {
		// An empty GameObject serves as the root. SetActive and Destroy use it, so they only work
		// after CreateLayout.
		rootObj = new GameObject( "RankSelectRoot" );

        GameObject objTitle = CreateTitle( SysMsgManager.GetMsg( E_SYS_MSG.SYUREN_COMD_KAIKYUSENTAKU ), UILayer.LAYER_MIDDLE );
        UIManager.RelateParentChild( rootObj, objTitle, true );
		CreateBackBtn( "ClickedRankSelectBackBtn", UILayer.LAYER_MIDDLE, rootObj );

        CreateRankList();
	}

	public void OnFinalize() {

	}

	private void CreateRankList() {
		// Uses the same job count that GetDispJobList iterates, so the choice matches the number
		// of buttons made below. With exactly 8 jobs there is no scroll list.
		bool haveScroll = DataManager.GetVTrainingJob().NUM > DISP_NUM ? true : false;

		if( haveScroll ) {
			//リスト
			int list_x = 270;
			int list_y = 508;
			int list_area_w = 540;
			int list_area_h = 706;
			int list_w = 464;
			int list_h = 84;
			// Centred at (270, 508) with a 540 by 706 area. Items are 464 by 84, the same size as
			// each button.
			UILayoutScrollList listRank = new UILayoutScrollList( UILayer.LAYER_MIDDLE, UIDirection.VERTICAL,
				list_x, list_y, list_area_w, list_area_h, list_w, list_h, false, -5, false, true );
			GameObject objRankList = UIManager.Instance.CreateScrollList( listRank, null, UISprite.Type.Simple );

			UIManager.RelateParentChild( rootObj, objRankList );

			scrollList = objRankList.GetComponent<UIScrollList>();
		}

        // Job ids in descending order. Index i sets both the fixed vertical position and the order
        // in which buttons are added to the scroll list.
        List<int> rankList = GetDispJobList();

        for( int i = 0; i < rankList.Count; i++ ) {
			int main_button_x = 39;
			int main_button_y = 165;
            
            int main_button_width = 464;
			int main_button_height = 84;
			GameObject button = null;

			// Buttons are spaced 86 pixels apart, 2 more than their height. The centre is (39 +
			// 232, 165 + 86*i + 42), so the third button (i = 2) is centred at (271, 379). The
			// click handler is named as a string and receives the clicked button.
			UILayoutButton btnRank = new UILayoutButton( UILayer.LAYER_MIDDLE, "tra_prt_quest_base", this.gameObject, "ClickedRankBtn",
                main_button_x + main_button_width / 2, main_button_y + 86 * i + main_button_height / 2,
                main_button_width, main_button_height, E_SE.CMN_CHOICE, string.Empty );
			button = UIManager.Instance.CreateButton( btnRank, null, UISprite.Type.Sliced );
            // The job id is stored as the object name and ClickedRankBtn parses it back, so the
            // name must stay a plain integer.
            button.name = rankList[i].ToString();
			UIButtonEffect buttonEffect = button.GetComponent<UIButtonEffect>();
			buttonEffect.SetEffectType( UIButtonEffect.EffectType.START );

			UIManager.RelateParentChild( rootObj, button, false );

			// Every text line sits at y = 165 + 43 + 86*i, the button's vertical middle. The count
			// and cost labels use right pivots, so their numbers end at x 305 and 458.
			int movee_count_x = main_button_x + 48;
			int movee_count_y = main_button_y + 43 + 86 * i;
            string name = DataManager.GetArrayTrainingRank().GetName( rankList[i] );
            UILayoutLabel rankName = new UILayoutLabel( UILayer.LAYER_MIDDLE, name, 24, movee_count_x, movee_count_y, 
                                                        UILabelEffect.OUTLINE, UIManager.GetColorFromRGB( 234, 194, 159 ) );
			rankName.uiPivot = UIWidget.Pivot.Left;
            GameObject objRankName = UIManager.Instance.CreateLabel( rankName, null );

			UILabel rankNameLabel = objRankName.GetComponent<UILabel>();
			rankNameLabel.color = UIManager.GetColorFromRGB( 57,34,0 );

			UIManager.RelateParentChild( button, objRankName, false );

			int movee_count_message_x = main_button_x + 167;
			int movee_count_message_y = main_button_y + 43 + 86 * i;
            UILayoutLabel questLabel = new UILayoutLabel( UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg( E_SYS_MSG.SYUREN_QUESTION_NUM ), 18, movee_count_message_x, movee_count_message_y );
			questLabel.uiPivot = UIWidget.Pivot.Left;
            GameObject objQuestLabel = UIManager.Instance.CreateLabel( questLabel, null );

			UILabel scoreLabel = objQuestLabel.GetComponent<UILabel>();
			scoreLabel.color = UIManager.Instance.defaultBlack;

			UIManager.RelateParentChild( button, objQuestLabel, false );

			int trainingQuest_move_x = main_button_x + 266;
			int trainingQuest_move_y = main_button_y + 43 + 86 * i;

			int trainingQuest = DataManager.GetArrayTrainingJob().GetQuestionCount( rankList[i] );

            UILayoutLabel questNumLabel = new UILayoutLabel( UILayer.LAYER_MIDDLE, trainingQuest.ToString(), 18, trainingQuest_move_x, trainingQuest_move_y );
			questNumLabel.uiPivot = UIWidget.Pivot.Right;
            GameObject objQuestNumLabel = UIManager.Instance.CreateLabel( questNumLabel, null );

			UILabel itemNumLabel = objQuestNumLabel.GetComponent<UILabel>();
			itemNumLabel.color = UIManager.Instance.defaultBlack;

			UIManager.RelateParentChild( button, objQuestNumLabel, false );

			int itemNum_move_x = main_button_x + 284;
			int itemNum_move_y = main_button_y + 43 + 86 * i;
            UILayoutLabel usePointLabel = new UILayoutLabel( UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg( E_SYS_MSG.SYUREN_CONSUME_PLAY_POINT ), 18, itemNum_move_x, itemNum_move_y );
			usePointLabel.uiPivot = UIWidget.Pivot.Left;
            GameObject objItemNumLabel = UIManager.Instance.CreateLabel( usePointLabel, null );

			UILabel itemPointLabel = objItemNumLabel.GetComponent<UILabel>();
			itemPointLabel.color = UIManager.Instance.defaultBlack;

			UIManager.RelateParentChild( button, objItemNumLabel, false );

			int itemPoint_move_x = main_button_x + 419;
			int itemPoint_move_y = main_button_y + 43 + 86 * i;
			int usePoint = DataManager.GetArrayTrainingJob().GetPlaypointCost( rankList[i] );

            UILayoutLabel usePointNumLabel = new UILayoutLabel( UILayer.LAYER_MIDDLE, usePoint.ToString(), 18, itemPoint_move_x, itemPoint_move_y );
			usePointNumLabel.uiPivot = UIWidget.Pivot.Right;
            GameObject objUsePointNumLabel = UIManager.Instance.CreateLabel( usePointNumLabel, null );

			UILabel usePointNumLable = objUsePointNumLabel.GetComponent<UILabel>();
			usePointNumLable.color = UIManager.Instance.defaultBlack;

			UIManager.RelateParentChild( button, objUsePointNumLabel, false );

            // マスター解釈のマーカー
            if( IsCreateMasterMarker( rankList[i] ) ) {
    			// The master marker overlaps the button's left edge: 10 pixels left of it and 17
    			// pixels down.
    			int marker_x = main_button_x - 10;
	    		int marker_y = main_button_y + 17 + 86 * i;
		    	UILayoutSprite markerSprite
			    	= new UILayoutSprite( UILayer.LAYER_MIDDLE, "tra_prt_kaiden", marker_x, marker_y, false );
			    markerSprite.uiPivot = UIWidget.Pivot.TopLeft;
			    GameObject objMarker = UIManager.Instance.CreateSprite( markerSprite, null, UISprite.Type.Simple );

			    UIManager.RelateParentChild( button, objMarker, false );
            }
            
            
            // 昇級試験のマーカー
            if( TrainingUtil.IsRankUpTest( (TrainingRank)rankList[i], DataManager.GetVPlayer().TrainingPoint ) ) {
    			// The banner starts 7 pixels above the button's top and is 430 wide. It carries
    			// two labels: a title at x 73 and the test text at x 163.
    			int episodeMarker_x = main_button_x + 17;
	    		int episodeMarker_y = main_button_y - 7 + 86 * i;
		    	int episodeMarker_width = 430;
			    int episodeMarker_height = 28;
			    UILayoutSprite episodeMarkerBaseSprite
				    = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_prt_1nare_base", episodeMarker_x, episodeMarker_y, episodeMarker_width, episodeMarker_height );
			    episodeMarkerBaseSprite.uiPivot = UIWidget.Pivot.TopLeft;
			    GameObject objEpisodeMarkerBase = UIManager.Instance.CreateSprite( episodeMarkerBaseSprite, null, UISprite.Type.Sliced );

			    UISprite episodeMarkerBaseSp = objEpisodeMarkerBase.GetComponent<UISprite>();
			    episodeMarkerBaseSp.color = UIManager.GetColorFromRGB( 62, 37, 0 );

			    UIManager.RelateParentChild( button, objEpisodeMarkerBase, false );

			    int episodeMarkerLabel_x = main_button_x + 34;
			    int episodeMarkerLabel_y = main_button_y + 7 + 86 * i;
			    UILayoutLabel episodeMarkerLabel	= new UILayoutLabel( UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg( E_SYS_MSG.SYUREN_SYOKYUSINSA_TITLE ), 18, episodeMarkerLabel_x, episodeMarkerLabel_y );
			    episodeMarkerLabel.uiPivot = UIWidget.Pivot.Left;
			    GameObject objEpisodeMarkerLabel	= UIManager.Instance.CreateLabel( episodeMarkerLabel, null );

			    UILabel episodeMarkerLabelLabel = objEpisodeMarkerLabel.GetComponent<UILabel>();
			    episodeMarkerLabelLabel.color = UIManager.GetColorFromRGB( 255, 64, 5 );

			    UIManager.RelateParentChild( button, objEpisodeMarkerLabel, false );

			    int episodeMarkerLabel2_x = main_button_x + 124;
			    int episodeMarkerLabel2_y = main_button_y + 7 + 86 * i;
			    UILayoutLabel episodeMarkerLabel2	= new UILayoutLabel( UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg( E_SYS_MSG.SYUREN_SYOUKYUSINSA ), 18, episodeMarkerLabel2_x, episodeMarkerLabel2_y );
			    episodeMarkerLabel2.uiPivot = UIWidget.Pivot.Left;
			    GameObject objEpisodeMarkerLabel2	= UIManager.Instance.CreateLabel( episodeMarkerLabel2, null );

			    UILabel episodeMarkerLabel2Label = objEpisodeMarkerLabel2.GetComponent<UILabel>();
			    episodeMarkerLabel2Label.color = UIManager.Instance.defaultWhite;

			    UIManager.RelateParentChild( button, objEpisodeMarkerLabel2, false );

            }

            //リストで管理可能な分表示
            if( haveScroll ) {
                scrollList.AddItem( button );
            }

        }

        //ボタン用のスクロールリストに登録（※あとでやる場合SetSpriteのタイミングを気を付けてください）
        if( haveScroll ) {
            // Runs once, after every button has been added.
            scrollList.DispStart();
        }

    }

    private void ClickedRankBtn( GameObject obj ) {
        // Relies on the name set in CreateRankList. The rank's entry job id then becomes the quest
        // id. All DeckManager fields are set before the scene request.
        int trainingID = int.Parse( obj.name );

        int trainingJobID = DataManager.GetArrayTrainingRank().GetEntryTrainingJobID( trainingID );
        DeckManager.Instance.questID = trainingJobID; //クエストID設定

        DeckManager.Instance.JobType = JobType.JT_TRAINING;
        DeckManager.Instance.IsTraining = true;

        Debug.Log( "DeckManager.questID = " + DeckManager.Instance.questID );

        receptionMgr.NextScene = ReceptionManager.E_SCENE.DECK_SELECT;
    }

    private void ClickedRankSelectBackBtn() {
        receptionMgr.NextScene = ReceptionManager.E_SCENE.TOP;
    }

    /// <summary>
    /// マスター解釈を知っているかどうかに応じて返す値を変えます
    /// </summary>
    /// <param name="jobId">ランクJobID</param>
    private bool IsCreateMasterMarker(int jobId) {
        // Linear search over all rank entries for one whose entry job id equals jobId. The first
        // match's master flag is returned, and no match gives false.
        VTrainingRankData work = DataManager.GetVTrainingRank();
        VTrainingRank data;

        for( int i = 0; i < work.NUM; i++ ) {
            if( work.GetEntryTrainingJobID( i ) == jobId ) {
                data = work.GetData( i );
                return data.GetMasterF();
            }
        }

        return false;
    }

    private List<int> GetDispJobList() {
        // Collects every job id, sorts ascending and then reverses, so ids [3, 1, 2] come out as
        // [3, 2, 1]. Duplicates are kept.
        List<int> rankList = new List<int>();

        for( int i = 0; i < DataManager.GetVTrainingJob().NUM; i++ ) {
            rankList.Add( (int)DataManager.GetVTrainingJob().GetTrainingJobID( i ) );
        }
        rankList.Sort();
        rankList.Reverse();

        return rankList;
    }

    void OnDestroy() {
		// Removes rootObj and everything under it when this component is destroyed.
		Destroy();
	}

}
