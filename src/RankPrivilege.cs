/*
 * Builds the rank privilege screen: a background sprite that becomes the root, a title frame and
 * label, and a vertical scroll list with one row per training rank. Each row shows the rank number
 * made from digit sprites, an optional special-rank sprite, and up to two privilege lines
 * formatted from the rank data. Initialize fetches the ReceptionManager that the back button
 * writes the next scene to. CreateLayout must run before SetActive or Destroy, because rootObj is
 * only assigned there.
 */
using UnityEngine;
using System;

public class RankPrivilege : ReceptionUIBase {
	/// <summary>
	/// Null until CreateLayout assigns the background sprite to it. The title, the list and the
	/// back button are attached under it, so destroying it removes the whole screen.
	/// </summary>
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
		// Looked up on this same GameObject; ClickedRankPrivilegeBackBtn sets NextScene through
		// it.
		receptionMgr = this.gameObject.GetComponent<ReceptionManager>();
	}
	public void CreateLayout() {
		int parent_depth = 0;

		//背景
		int bg_x = 0;
		int bg_y = 0;
		UILayoutActiveSprite bgSprite = new UILayoutActiveSprite( UILayer.LAYER_MIDDLE, "bg_jit_0000", bg_x, bg_y );
		bgSprite.uiPivot = UIWidget.Pivot.TopLeft;
		rootObj = UIManager.Instance.CreateActiveSprite( bgSprite, null, UISprite.Type.Simple );

		//会話ウインドウ
		int msg_base_x = 62;
		int msg_base_y = 99;
		UILayoutSprite msgBaseSprite = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_prt_title_base", msg_base_x, msg_base_y );
		msgBaseSprite.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject msgBaseObj = UIManager.Instance.CreateSprite( msgBaseSprite, null, UISprite.Type.Simple );

		UISprite msgBaseSp = msgBaseObj.GetComponent<UISprite>();
		// The title frame's depth becomes the base that every row's depth bands below are added
		// to.
		parent_depth = msgBaseSp.depth;

		UIManager.RelateParentChild( rootObj, msgBaseObj );


		int label_x = 270;
		int label_y = 124;
		UILayoutLabel labelRankPriviledge = new UILayoutLabel( UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg( E_SYS_MSG.SYUREN_COMD_KAIKYUTOKUTEN ), 24, label_x, label_y, UILabelEffect.OUTLINE, Color.white );
		GameObject objLabelRankPriviledge = UIManager.Instance.CreateLabel( labelRankPriviledge, null );

		UIManager.RelateParentChild( rootObj, objLabelRankPriviledge );

		//リスト
		int disp_num = 7; //表示数
		int list_w = 510;
		int list_h = 96;
		int list_area_w = list_w + 15; //15は余りスペース
		int list_area_h = list_h * disp_num + 21; //ページ送りボタン分
		int list_x = 9;
		int list_y = 163;
		// The list is centred, so the top-left corner (9, 163) is moved by half the area. With
		// integer division that gives x = 9 + 525/2 = 271 and y = 163 + 693/2 = 509.
		UILayoutScrollList listFriend = new UILayoutScrollList( UILayer.LAYER_MIDDLE, UIDirection.VERTICAL,
			list_x + list_area_w / 2, list_y + list_area_h / 2, list_area_w, list_area_h, list_w, list_h, false, 3, false, true );
		listFriend.uiPivot = UIWidget.Pivot.Center;
		GameObject objFriendList = UIManager.Instance.CreateScrollList( listFriend, null, UISprite.Type.Sliced );
		scrollList = objFriendList.GetComponent<UIScrollList>();

		UIManager.RelateParentChild( rootObj, objFriendList );

		// Rows cover rank ids from 1 up to one less than the adjust parameter. Ids with no rank
		// data are skipped, so the list can hold fewer rows than that range.
		for( int rank_max = DataManager.Instance.adjust_param.GetValue( E_PARAM.SYUREN_KAIKYU_NEXT ), rank_id = 1;
			rank_id < rank_max; rank_id++ ) {
			FTrainingRankData work = DataManager.GetTrainingRank( rank_id );
			if( work == null ) {
				continue;
			}
			GameObject listBase = null;
	//リスト
			int list_base_width = 510;
			int list_base_height = 96;
			int list_base_x = 15 + list_base_width / 2;
			int list_base_y = 163 + list_base_height / 2;

			UILayoutSprite listBaseSprite
				= new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_win_stutes", list_base_x, list_base_y, list_base_width, list_base_height );
			listBaseSprite.uiPivot = UIWidget.Pivot.Center;
			listBase = UIManager.Instance.CreateSprite( listBaseSprite, null, UISprite.Type.Sliced );


			UISprite listBaseSp = listBase.GetComponent<UISprite>();
			// Depth bands: each layer adds rank_max times its band index (0 row base, 1 rank
			// frame, 2 digits, 3 special mark, 4 privilege text) plus rank_id, so bands stay apart
			// while rank_id is below rank_max. With parent_depth 10, rank_max 20 and rank_id 3 the
			// depths are 13, 33, 53, 73 and 93.
			listBaseSp.depth = parent_depth + rank_max * 0 + rank_id;

			UIManager.RelateParentChild( rootObj, listBase, false );

	//ランク数値
			string nameS = work.Name;
			int rank_x = 116 - 2;
			int rank_y = 196;
			int rank_w = 28;
			int rank_h = 28;

			UILayoutSprite rankBaseSprite
				= new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_status_num_kyu", rank_x, rank_y, rank_w, rank_h );
			rankBaseSprite.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject rankBaseObj = UIManager.Instance.CreateSprite( rankBaseSprite, null, UISprite.Type.Simple );

			UISprite rankBaseSp = rankBaseObj.GetComponent<UISprite>();
			rankBaseSp.depth = parent_depth + rank_max * 1 + rank_id;

			UIManager.RelateParentChild( listBase, rankBaseObj, false );


			// The digits come from the rank name. A leading non-digit is skipped, then two
			// characters are taken if more than two remain, otherwise one. For a name "X12Y", idx
			// is 1 and 3 characters remain, so rank_s is "12"; for "5Y", idx is 0 and 2 remain, so
			// rank_s is "5". The name needs at least one character because nameS[0] is read.
			string rank_s = string.Empty;
			int idx = 0;
			int len = 1;
			int nm = 0;
			if( !int.TryParse( string.Format( "{0}", nameS[0] ), out nm ) ) {
				idx = 1;
			}
			if( nameS.Length - idx > 2 ) {
				len = 2;
			}
			rank_s = nameS.Substring( idx, len );
			// Two digits are drawn at x 78 and 92, each picking the sprite "com_status_num_0" plus
			// that character. A single digit sits at 86, between those positions. Both digits
			// share depth band 2.
			if( rank_s.Length > 1 ) {
				int rank_num_x = 78;
				int rank_num_y = 196;
				int rank_num_w = 28;
				int rank_num_h = 28;
				UILayoutSprite rankNumSprite
					= new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_status_num_0" + rank_s[0], rank_num_x, rank_num_y, rank_num_w, rank_num_h );
				rankNumSprite.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject rankNumObj = UIManager.Instance.CreateSprite( rankNumSprite, null, UISprite.Type.Simple );

				UISprite rankNumSp = rankNumObj.GetComponent<UISprite>();
				rankNumSp.depth = parent_depth + rank_max * 2 + rank_id;

				UIManager.RelateParentChild( listBase, rankNumObj, false );

				rank_num_x = 92;
				rank_num_y = 196;
				UILayoutSprite rankNumSprite2
					= new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_status_num_0" + rank_s[1], rank_num_x, rank_num_y, rank_num_w, rank_num_h );
				rankNumSprite2.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject rankNumObj2 = UIManager.Instance.CreateSprite( rankNumSprite2, null, UISprite.Type.Simple );

				UISprite rankNumSp2 = rankNumObj2.GetComponent<UISprite>();
				rankNumSp2.depth = parent_depth + rank_max * 2 + rank_id;

				UIManager.RelateParentChild( listBase, rankNumObj2, false );
			}
			else {
				int rank_num_x = 86;
				int rank_num_y = 196;
				int rank_num_w = 28;
				int rank_num_h = 28;
				UILayoutSprite rankNumSprite
					= new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_status_num_0" + rank_s[0], rank_num_x, rank_num_y, rank_num_w, rank_num_h );
				rankNumSprite.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject rankNumObj = UIManager.Instance.CreateSprite( rankNumSprite, null, UISprite.Type.Simple );
				UISprite rankNumSp = rankNumObj.GetComponent<UISprite>();
				rankNumSp.depth = parent_depth + rank_max * 2 + rank_id;

				UIManager.RelateParentChild( listBase, rankNumObj, false );
			}
			// A name containing 神 wins over 極, so at most one mark is added, at x 58 to the left
			// of the digits.
			if( nameS.IndexOf( "神" ) >= 0 ) {
				int kami_x = 58;
				int kami_y = 196;
				int kami_w = 28;
				int kami_h = 28;
				UILayoutSprite kamiSprite
					= new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_status_num_kami", kami_x, kami_y, kami_w, kami_h );
				kamiSprite.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject kamiObj = UIManager.Instance.CreateSprite( kamiSprite, null, UISprite.Type.Simple );
				UISprite kamiSp = kamiObj.GetComponent<UISprite>();
				kamiSp.depth = parent_depth + rank_max * 3 + rank_id;

				UIManager.RelateParentChild( listBase, kamiObj, false );
			}
			else if( nameS.IndexOf( "極" ) >= 0 ) {
				int kiwami_x = 58;
				int kiwami_y = 196;
				int kiwami_w = 28;
				int kiwami_h = 28;
				UILayoutSprite kiwamiSprite
					= new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_status_num_kiwami", kiwami_x, kiwami_y, kiwami_w, kiwami_h );
				kiwamiSprite.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject kiwamiObj = UIManager.Instance.CreateSprite( kiwamiSprite, null, UISprite.Type.Simple );

				UISprite kiwamiSp = kiwamiObj.GetComponent<UISprite>();
				kiwamiSp.depth = parent_depth + rank_max * 3 + rank_id;

				UIManager.RelateParentChild( listBase, kiwamiObj, false );
			}

			//特権
			string privilegeType = string.Empty;
			// Each row has two privilege slots. Slot 0 with a parameter of zero or less shows the
			// no-privilege message. Slot 1 always goes through the switch, and a type outside the
			// three cases leaves the text empty. Each label sits 24 pixels below the last, at y
			// 183 and 207.
			for( int num = 0; num < 2; num++ ) {
				if( work.PrivilegeParam( num ) <= 0 && num == 0 ) {
					privilegeType = SysMsgManager.GetMsg( E_SYS_MSG.SYUREN_KAIKYUTOKUTEN_NO );
				}
				else {
					switch( work.PrivilegeType( num ) ) {
					case PrivilegeType.PRT_HAKU:
						privilegeType = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.KAIKYUTOKUTEN_HAKU ), work.PrivilegeParam( num ) );
						break;
					case PrivilegeType.PRT_DROP:
						privilegeType = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.KAIKYUTOKUTEN_DROP ), work.PrivilegeParam( num ) );
						break;
					case PrivilegeType.PRT_EXPERIENCE:
						privilegeType = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.KAIKYUTOKUTEN_EXP ), work.PrivilegeParam( num ) );
						break;
					}
				}

				int privilege_type_x = 165;
				int privilege_type_y = 183 + 24 * num;
				UILayoutLabel typeLabel
					= new UILayoutLabel( UILayer.LAYER_MIDDLE, privilegeType, 20, privilege_type_x, privilege_type_y );
				typeLabel.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject objWinRate = UIManager.Instance.CreateLabel( typeLabel, null );

				UILabel winRateLabel = objWinRate.GetComponent<UILabel>();
				winRateLabel.depth = parent_depth + rank_max * 4 + rank_id;

				UIManager.RelateParentChild( listBase, objWinRate, false );

				// Cleared so that a later slot whose type matches no case shows empty text instead
				// of this slot's text.
				privilegeType = string.Empty;
			}
				scrollList.AddItem( listBase );

		}
		// Called once, after every row has been added.
		scrollList.DispStart();
		// The handler is passed by name as a string, so it must match the method
		// ClickedRankPrivilegeBackBtn.
		CreateBackBtn( "ClickedRankPrivilegeBackBtn", UILayer.LAYER_MIDDLE, rootObj );

	}

	public void OnFinalize() {

	}

	private void ClickedRankPrivilegeBackBtn() {
		// Only sets NextScene to the top scene; nothing is destroyed here.
		receptionMgr.NextScene = ReceptionManager.E_SCENE.TOP;
	}

	void OnDestroy() {
		// Unity calls this when the component is destroyed; it removes rootObj and every object
		// under it.
		Destroy();
	}

}
