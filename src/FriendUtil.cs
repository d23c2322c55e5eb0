/*
 * Builds NGUI friend plates through UIManager. Each plate has an attribute-tinted base (a button
 * or a plain sprite), an inner strip, faint boxes behind the parameter texts, labels for level,
 * bond points, remaining or last-play time and name, and a mitama icon carrying an attribute ring
 * and a level label. The list builder stacks plates by index and returns their roots. The two
 * single-plate builders wrap one plate under an empty root and give every widget a depth band
 * computed from indexID and dataNum. The approval builder adds yes/no buttons and can hand widgets
 * back through caller lists, while the stat helpers read the mitama table in DataManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Holds only static methods and no fields, so every call rebuilds widgets from the singletons it
/// reads and keeps nothing between calls.
/// </summary>
public class FriendUtil {
	
	/// <summary>
	/// Selects which plate variant the builders lay out; the branches below handle FRIEND_SELECT,
	/// JOB_RESULT, FRIEND_LIST and FRIEND_PLATE, and no branch here treats INVALID or NUM.
	/// </summary>
	public enum E_TYPE{
		FRIEND_SELECT,
		JOB_RESULT,
		FRIEND_LIST,
		FRIEND_PLATE,
		INVALID,
		NUM
	};
	                          
	//レイアウトを作成する
	public static List<GameObject> CreateFriendPlate(UILayer layer, E_TYPE type, List<VFriend> friend, bool isFriend, string callbackFunc = "", UnityEngine.GameObject target = null, string callbackFunc2 = "", UnityEngine.GameObject target2 = null){
		
		// Builds one plate per entry of friend and returns their roots in list order; an empty
		// list returns an empty list and creates nothing. Each root is the base sprite or button
		// itself, with every other widget hung under it, so destroying a root removes its whole
		// plate.
		List<GameObject> plateList = new List<GameObject>();
		// Stride between stacked FRIEND_SELECT plates: each plate is 108 tall, so 120 leaves a
		// 12-unit gap, and plate i is centred at y = 215 + 120·i, giving 215, 335 and 455 for the
		// first three.
		int base_top = 120;	//個々のプレートを連結するための間隔
		
		for( int i = 0; i < friend.Count; i++)
		{ 	
			// Only FRIEND_SELECT stacks by index; every other type uses the same centre (20, 389)
			// for each entry, so with several friends those plates share one position.
			RECTS16 rects = (type == E_TYPE.FRIEND_SELECT)? new RECTS16(270, (short)(215 + i * base_top), 500, 108): new RECTS16(20, 389, 500, 108);
			
			// Converts the centre-based rect to its top-left corner, the origin for all offsets
			// below; the first FRIEND_SELECT plate (270, 215, 500, 108) gives (20, 161).
			POINTS16 rects_point = new POINTS16( (short)(rects.x - rects.w /2), (short)(rects.y - rects.h/2) );
			
			GameObject base_0 = null;
			if(type == E_TYPE.FRIEND_SELECT)
			{
				// In selection mode the plate is a button sending callbackFunc to target, named
				// with the friend's mitama ID, the same name the icon button receives further
				// down.
				UILayoutButton ui_layout = new UILayoutButton(layer, "com_prt_friend_base", target, callbackFunc, rects, true, E_SE.CMN_CHOICE, String.Empty);
				base_0 = UIManager.Instance.CreateButton(ui_layout, null, UISprite.Type.Sliced);
				base_0.name = friend[i].GetFriendMitamaID().ToString();
				
			}else{
				UILayoutActiveSprite ui_layout = new UILayoutActiveSprite(layer, "com_prt_friend_base", (int)rects.x, (int)rects.y, (int)rects.w, (int)rects.h);
				ui_layout.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
				base_0 = UIManager.Instance.CreateActiveSprite(ui_layout, null, UISprite.Type.Sliced);
			}		
			// Read before any child is attached, so GetComponentInChildren returns the base sprite
			// rather than the strip or icons added later.
			UISprite sprite = base_0.GetComponentInChildren<UISprite>();
			// The int overload looks up the mitama's attribute; an unknown attribute yields a
			// zeroed, fully transparent colour after the error log.
			Color attrColor = GetAttrColor( friend[i].GetFriendMitamaID());
			sprite.color = attrColor;
			if(type == E_TYPE.FRIEND_SELECT)
			{
				// NGUI buttons tween to their hover and pressed colours, so setting both to the
				// tint keeps the plate from changing colour when touched.
				UIButton button = base_0.GetComponent<UIButton>();
				button.hover   = attrColor;
				button.pressed = attrColor;
			}
			
			
			// Inner strip inset 12 units from the top-left; at 476 wide it ends at 488, leaving 12
			// units at the right of the 500-wide plate.
			UILayoutSprite ui_layout2 = new UILayoutSprite(layer, "com_prt_friend_base_01", (rects_point.x +12), (rects_point.y +12), 476, 50, true);
			ui_layout2.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject base1 = UIManager.Instance.CreateSprite(ui_layout2, null, UISprite.Type.Sliced);
			UIManager.RelateParentChild(base_0, base1, false);
			// The friend mark appears only on selection plates for actual friends, 425 units in,
			// over the right end of the inner strip.
			if( type == E_TYPE.FRIEND_SELECT && isFriend == true){
				UILayoutSprite ui_layout = new UILayoutSprite(layer, "com_mrk_friend", (rects_point.x + 425), (rects_point.y + 22), true);
				ui_layout.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject base1_1 = UIManager.Instance.CreateSprite(ui_layout, null, UISprite.Type.Simple);
				UIManager.RelateParentChild(base_0, base1_1, false);
			}		
			
			RECTS16 baseRects = new RECTS16(rects_point.x, rects_point.y , rects.w, rects.h);
			// Adds the faint boxes behind the level, bond-point and time texts; baseRects is
			// passed as a top-left corner because CreateParamBase adds its offsets to x and y
			// directly.
			CreateParamBase(layer, baseRects, type, base_0);
		
			// The stored level is shown plus one, so a stored 0 displays as 1; the mitama level
			// below uses the same offset.
			string str0 = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_LEVEL), friend[i].GetFriendLevel() + 1);
			int size = 18;
			// Left-pivot label at top + 73 − 9 + 18 = top + 82, the same row the JOB_RESULT time
			// text uses, and 5 units inside the first parameter box at +106.
			POINTS16 point0 = new POINTS16( (short)(rects_point.x +111), (short)(rects_point.y + 73 - size/2 +size));
			UILayoutLabel ui_label0 = new UILayoutLabel(layer, str0, size, point0 );
			ui_label0.uiPivot = UIWidget.Pivot.Left;
			GameObject obj0 = UIManager.Instance.CreateLabel(ui_label0, null);
			UILabel label0 = obj0.GetComponent<UILabel>();
			label0.color = Color.white;
			obj0.transform.parent = base_0.transform;
			
			if(type == E_TYPE.FRIEND_SELECT){
				string str1 ="";
				int size1 = 18;
				// Bond points come from the tuning table, one value for strangers and another for
				// friends, chosen by isFriend.
				if(!isFriend){
					str1 = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_KIZUNA_POINT),
					                     DataManager.Instance.adjust_param.GetValue(E_PARAM.NINMU_SUKETTO_KIZUNA_TANIN) );
				}else{
					str1 = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_KIZUNA_POINT),
					                     DataManager.Instance.adjust_param.GetValue(E_PARAM.NINMU_SUKETTO_KIZUNA_FRIEND));
				}
				
				// size1 and size are both 18, so this label also lands at top + 82, 5 units inside
				// the second box at +210.
				POINTS16 point1 = new POINTS16( (short)(rects_point.x+215), (short)(rects_point.y + 73 - size1/2 + size));
				UILayoutLabel ui_label1 = new UILayoutLabel(layer, str1, size1, point1 );
				ui_label1.uiPivot = UIWidget.Pivot.Left;
				GameObject obj1 = UIManager.Instance.CreateLabel(ui_label1, null);
				UILabel label1 = obj1.GetComponent<UILabel>();
				label1.color = Color.white;
				obj1.transform.parent = base_0.transform;
				
				//残存時間の表示
				System.TimeSpan limitTime = System.TimeSpan.FromHours(friend[i].GetLimitTime().Hour);
				// limitTime is only the Hour component of the friend's limit time taken as a span,
				// and sa is what remains of it after the time elapsed since the friend's last
				// play; a limit hour of 12 and 9 h 30 min elapsed give sa = 2 h 30 min.
				System.TimeSpan playTime = System.DateTime.Now - friend[i].GetFriendPlayTime();
				System.TimeSpan sa = limitTime - playTime;
				
				// The hours message is the starting text. One hour or more reformats it with the
				// same value, and under one hour switches to the minutes message, so 2 h 30 min
				// shows 2 and 0 h 20 min shows 20. A negative remainder such as −1 h matches
				// neither branch and keeps this first text with −1.
				string limitTimeStr = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_TIME_00), sa.Hours);
				if( sa.Hours >= 1 ){
					limitTimeStr = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_TIME_00), sa.Hours);
				}else if( sa.Hours == 0 ){
					limitTimeStr = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_TIME_01), sa.Minutes);
				}
				
				
				int size2 = 18;
				// x + 353 sits 4 units inside the third box at +349; the y offset adds size, which
				// equals size2, so this row is also top + 82.
				POINTS16 timePoint = new POINTS16( (short)(rects_point.x+353), (short)(rects_point.y + 73 - size2/2 + size));
				UILayoutLabel ui_timeLabel = new UILayoutLabel(layer, limitTimeStr, size2, timePoint );
				ui_timeLabel.uiPivot = UIWidget.Pivot.Left;
				GameObject timeObj = UIManager.Instance.CreateLabel(ui_timeLabel, null);
				UILabel timeLabel = timeObj.GetComponent<UILabel>();
				timeLabel.color = Color.white;
				timeObj.transform.parent = base_0.transform;			
				
			}else if(type == E_TYPE.JOB_RESULT){
				//最終起動時間
				string str1 = "";
				// Last-play text by elapsed time: 30 days or more gives a fixed message, 1–29 days
				// shows whole days, otherwise whole hours when at least 1, else minutes. For
				// example, 2 days 5 hours shows 2 days and 45 minutes shows 45. A play time in the
				// future makes every component negative and falls through to the minutes message.
				System.DateTime lastPlayTime = friend[i].GetFriendPlayTime();
				System.TimeSpan passedTime = System.DateTime.Now - lastPlayTime;
				if( passedTime.Days >= 30){
					str1 = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_LASTPLAY_00);
				}else if( passedTime.Days >= 1){
					str1 = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_LASTPLAY_01), passedTime.Days);
				}else if( passedTime.Hours >= 1){
					str1 = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_LASTPLAY_02), passedTime.Hours);
				}else {
					str1 = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_LASTPLAY_03), passedTime.Minutes);
				}
				
				POINTS16 point1 = new POINTS16( (short)(rects_point.x+215), (short)(rects_point.y + 82) );
				UILayoutLabel ui_label1 = new UILayoutLabel(layer, str1, 18, point1 );
				ui_label1.uiPivot = UIWidget.Pivot.Left;
				GameObject obj1 = UIManager.Instance.CreateLabel(ui_label1, null);
				UILabel label1 = obj1.GetComponent<UILabel>();
				label1.color = Color.white;
				// Parented to the plate like the other texts, so it follows the plate's position
				// and lifetime.
				UIManager.RelateParentChild(base_0,obj1,false);
				
				
			}
			

			string str2 = friend[i].GetFriendName();
			int size3 = 24;
			// Name row at top + 26 + 12 = top + 38 with a 24-size label, above the level and time
			// row at +82.
			POINTS16 point2 = new POINTS16( (short)(rects_point.x + 111), (short)(rects_point.y + 26 + size3/2) );
			UILayoutLabel ui_label2 = new UILayoutLabel(layer, str2, 24, point2 );
			ui_label2.uiPivot = UIWidget.Pivot.Left;
			GameObject obj2 = UIManager.Instance.CreateLabel(ui_label2, null);
			obj2.transform.parent = base_0.transform;
			
			//アイコンの登録
			int mitama_id = friend[i].GetFriendMitamaID();
			GameObject obj3 = null;
			string pictureName = MitamaUtil.GetMitama_S_FileName(mitama_id);
			// Selection and list plates get a tappable icon that sends callbackFunc2 to target;
			// results and plain plates get a non-interactive sprite. Either way obj3 is the icon
			// that the ring and level label hang from.
			if(type == E_TYPE.FRIEND_SELECT || type == E_TYPE.FRIEND_LIST){
				UILayoutButton rec_layout3 = new UILayoutButton(layer, pictureName, target, callbackFunc2,  (rects_point.x + 58), (rects_point.y + 54), 94, 94, E_SE.CMN_CHOICE, String.Empty);
				rec_layout3.uiAtlas = AtlasManager.Instance.GetMitama_S_StillAtlas(pictureName);
				obj3 = UIManager.Instance.CreateButton( rec_layout3, null, UISprite.Type.Simple);
				obj3.name = friend[i].GetFriendMitamaID().ToString();
				obj3.transform.parent = base_0.transform;
			}
			
			if( type == E_TYPE.JOB_RESULT || type == E_TYPE.FRIEND_PLATE ){
				UILayoutActiveSprite rec_layout3 = new UILayoutActiveSprite(layer, pictureName, (rects_point.x + 58), (rects_point.y + 54), 94, 94);
				rec_layout3.uiAtlas = AtlasManager.Instance.GetMitama_S_StillAtlas(pictureName);
				obj3 = UIManager.Instance.CreateActiveSprite(rec_layout3, null, UISprite.Type.Simple);
				obj3.transform.parent = base_0.transform;
				
			}
			
			
			// The ring uses the icon's anchor point at +58, +54 and is 104 square against the
			// icon's 94, so it is 10 units larger.
			RECTS16 rects3 = new RECTS16( (short)(rects_point.x + 58 ), (short)(rects_point.y + 54), 104, 104 );
			
			FArrayMitamaData mitamaData = DataManager.GetArrayMitama();
			// The attribute picks the ring sprite: the three known attributes map to circle
			// sprites 00, 01 and 02, and anything else only logs.
			Attribute attr = mitamaData.GetAttribute(friend[i].GetFriendMitamaID());
			UILayoutSprite ui_layout3 = null;
			switch (attr){
			case Attribute.ATT_START:
				ui_layout3 = new UILayoutSprite(layer, "com_prt_circle_00", rects3, true);
				break;
			case Attribute.ATT_TOTSU:
				ui_layout3 = new UILayoutSprite(layer, "com_prt_circle_01", rects3, true);
				break;
			case Attribute.ATT_SAI:
				ui_layout3 = new UILayoutSprite(layer, "com_prt_circle_02", rects3, true);
				break;
			default:
				Debug.LogError("Attribute Value Error");
				break;
			}
			GameObject circle = UIManager.Instance.CreateSprite(ui_layout3, null, UISprite.Type.Simple);
		    // The ring is parented to obj3, the icon made above for each plate type.
		    circle.transform.parent = obj3.transform;
			
			// Level text anchor: 14 + 32 = 46 units in and 94 down from the plate's top-left.
			int lvx = rects_point.x + 14 +32;
			int lvy = rects_point.y + 94;
			string lvStr = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SORT_LV) + (friend[i].GetFriendMitamaLevel() + 1);
			UILayoutLabel ui_lvLabel = new UILayoutLabel(layer, lvStr, 16, lvx, lvy, UILabelEffect.OUTLINE, Color.black);
			GameObject obj_lvLabel = UIManager.Instance.CreateLabel(ui_lvLabel, null);
			UILabel lvLabel = obj_lvLabel.GetComponent<UILabel>();
			lvLabel.color = UIManager.Instance.defaultWhite;
			
			Vector3 scale = obj_lvLabel.transform.localScale;
			// Narrows the level text to 80 percent of its width and keeps its height.
			obj_lvLabel.transform.localScale = new Vector3( scale.x*0.8f, scale.y, scale.z);
	
			// Hung under the icon rather than the plate, so it moves, hides and is destroyed with
			// the icon.
			UIManager.RelateParentChild(obj3, obj_lvLabel, false);
			
			// Only the root goes into the result; every widget built above is reached through its
			// hierarchy.
			plateList.Add(base_0);	
		}

		return plateList;
	}
	
	//プレート表示(マスタ所持助っ人リスト表示用)
	public static GameObject CreateFriendPlate(UILayer layer, E_TYPE type, VFriend friend, int indexID, int dataNum, int baseDepth, RECTS16 rect, bool isFriend, string callbackFunc = "", UnityEngine.GameObject target = null, string callbackFunc2 = "", UnityEngine.GameObject target2 = null){

		// Builds one plate for the entry at indexID among dataNum entries and returns an empty
		// root named FriendPlate that holds it. The caller supplies the centre rect, so no index
		// stacking happens here. Depths are set explicitly so plates drawn together layer in a
		// fixed order.
		GameObject base0 = new GameObject("FriendPlate");
		
		//プレート左上座標
		POINTS16 basePoint = new POINTS16( (short)(rect.x - rect.w /2), (short)(rect.y - rect.h/2) );
		
		//見魂IDの取得
		int mitama_id = friend.GetFriendMitamaID();
		
		//Depthの設定
		int baseDepth0 = baseDepth                + indexID;		//ベース部分
		// Each layer gets a band dataNum + 1 wide, offset by indexID within it, so while indexID
		// stays between 0 and dataNum the same layer of two plates never shares a depth and each
		// layer sits above the previous one. With baseDepth 10, dataNum 4 and indexID 2 the layers
		// get 12, 17, 22, 27 and 32, and labels get 42, leaving band 5 unused.
		int baseDepth1 = baseDepth + dataNum + 1  + indexID;		//ベース部分の下に敷く部分
		int baseDepth2 = baseDepth + (dataNum+1) *2 + indexID;	//フレンドアイコン
		int baseDepth3 = baseDepth + (dataNum+1) *3 + indexID;	//見魂アイコン
		int baseDepth4 = baseDepth + (dataNum+1)* 4 + indexID;	//アイコン枠
		
		int topDepth   = baseDepth + (dataNum+1) *6 + indexID;	//ラベルなど
		
		GameObject base_0 = null;
		// Selection and list plates become buttons named by indexID, whereas the list builder
		// names them by mitama ID.
		if(type == E_TYPE.FRIEND_SELECT || type == E_TYPE.FRIEND_LIST)
		{
			UILayoutButton ui_layout = new UILayoutButton(layer, "com_prt_friend_base", target, callbackFunc, rect, true, E_SE.CMN_CHOICE, String.Empty);
			base_0 = UIManager.Instance.CreateButton(ui_layout, null, UISprite.Type.Sliced);
			base_0.name = indexID.ToString();
		}else{
			UILayoutActiveSprite ui_layout = new UILayoutActiveSprite(layer, "com_prt_friend_base", (int)rect.x, (int)rect.y, (int)rect.w, (int)rect.h);
			ui_layout.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			base_0 = UIManager.Instance.CreateActiveSprite(ui_layout, null, UISprite.Type.Sliced);
		}
		// Read before children are attached, so this is the base sprite, which takes the lowest
		// band.
		UISprite sprite = base_0.GetComponentInChildren<UISprite>();
		Color attrColor = GetAttrColor( mitama_id);
		sprite.color = attrColor;
		sprite.depth = baseDepth0;
		
		if(type == E_TYPE.FRIEND_SELECT || type == E_TYPE.FRIEND_LIST)
		{
			UIButton button = base_0.GetComponent<UIButton>();
			button.hover   = attrColor;
			button.pressed = attrColor;
		}
		
		// Inserts the empty root between base_0 and its former parent. The root sits at zero
		// offset and unit scale, so re-parenting base_0 under it leaves base_0's placement
		// unchanged. The caller receives this root, not the button.
		base0.transform.parent = base_0.transform.parent;
		base0.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		base0.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		base_0.transform.parent = base0.transform;
		
		UILayoutSprite ui_layout2 = new UILayoutSprite(layer, "com_prt_friend_base_01", (basePoint.x + 12), (basePoint.y + 12), 476, 50, true);
		ui_layout2.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject base1 = UIManager.Instance.CreateSprite(ui_layout2, null, UISprite.Type.Sliced);
		UISprite base1Sprite = base1.GetComponentInChildren<UISprite>();
		base1Sprite.depth = baseDepth1;
		UIManager.RelateParentChild(base_0, base1, false);
		
		// The friend mark is shown on selection, list and plain plates when isFriend is true, and
		// never on results plates.
		if(type == E_TYPE.FRIEND_SELECT || type == E_TYPE.FRIEND_LIST || type == E_TYPE.FRIEND_PLATE){
			if(isFriend == true){
				UILayoutSprite ui_layout = new UILayoutSprite(layer, "com_mrk_friend", (basePoint.x + 425), (basePoint.y + 22), true);
				ui_layout.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject base1_1 = UIManager.Instance.CreateSprite(ui_layout, null, UISprite.Type.Simple);
				UISprite flag = base1_1.GetComponentInChildren<UISprite>();
				flag.depth = baseDepth2;
				UIManager.RelateParentChild(base_0, base1_1, false);
			}		
		}
		
		RECTS16 baseRects = new RECTS16(basePoint.x, basePoint.y , rect.w, rect.h);
		// The boxes are parented to base_0 and get no explicit depth.
		CreateParamBase(layer, baseRects, type, base_0);
		
		//レベルの作成
		string levelStr = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_LEVEL), friend.GetFriendLevel() + 1);
		int size = 18;
		// The trailing −1 lifts the level row to top + 81, matching the last-play row at +82 − 1
		// below, while the selection-mode bond and time rows stay at +82.
		POINTS16 levelPoint = new POINTS16( (short)(basePoint.x +111), (short)(basePoint.y + 73 - size/2 +size-1));
		UILayoutLabel levelLabel = new UILayoutLabel(layer, levelStr, size, levelPoint );
		levelLabel.uiPivot = UIWidget.Pivot.Left;
		GameObject levelObj = UIManager.Instance.CreateLabel(levelLabel, null);
		UILabel levelComp = levelObj.GetComponent<UILabel>();
		levelComp.color = Color.white;
		levelComp.depth = topDepth;
		levelObj.transform.parent = base_0.transform;
			
		if(type == E_TYPE.FRIEND_SELECT){
			//絆ポイント
			string str1 = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_KIZUNA_POINT);
			int size1 = 18;
			if(!isFriend){
				str1 += DataManager.Instance.adjust_param.GetValue(E_PARAM.NINMU_SUKETTO_KIZUNA_TANIN);
			}else{
				str1 += DataManager.Instance.adjust_param.GetValue(E_PARAM.NINMU_SUKETTO_KIZUNA_FRIEND);
			}
			
			POINTS16 point1 = new POINTS16( (short)(basePoint.x+215), (short)(basePoint.y + 73 - size1/2 + size) );
			UILayoutLabel ui_label1 = new UILayoutLabel(layer, str1, size1, point1 );
			ui_label1.uiPivot = UIWidget.Pivot.Left;
			GameObject obj1 = UIManager.Instance.CreateLabel(ui_label1, null);
			UILabel label1 = obj1.GetComponent<UILabel>();
			label1.color = Color.white;
			label1.depth = topDepth;
			obj1.transform.parent = base_0.transform;
			
			//残存時間
			string timeStr = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_TIME_00), (friend.GetLimitTime() - System.DateTime.Now).Hours);
			
			int size2 = 18;
			POINTS16 timePoint = new POINTS16( (short)(basePoint.x+353), (short)(basePoint.y + 73 - size2/2 + size) );
			UILayoutLabel ui_timeLabel = new UILayoutLabel(layer, timeStr, size2, timePoint );
			ui_timeLabel.uiPivot = UIWidget.Pivot.Left;
			GameObject timeObj = UIManager.Instance.CreateLabel(ui_timeLabel, null);
			UILabel timeLabel = timeObj.GetComponent<UILabel>();
			timeLabel.color = Color.white;
			timeLabel.depth = topDepth;
			timeObj.transform.parent = base_0.transform;			
			
		}else if(type == E_TYPE.JOB_RESULT || type == E_TYPE.FRIEND_LIST || type == E_TYPE.FRIEND_PLATE){
			//最終起動時間
			System.TimeSpan passedTime = System.DateTime.Now - friend.GetFriendPlayTime();
			string str1 = "";
			if( passedTime.Days >= 30){
				str1 = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_LASTPLAY_00);
			}else if( passedTime.Days >= 1){
				str1 = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_LASTPLAY_01), passedTime.Days);
			}else if( passedTime.Hours >= 1){
				str1 = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_LASTPLAY_02), passedTime.Hours);
			}else {
				str1 = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_LASTPLAY_03), passedTime.Minutes);
			}
				
			POINTS16 point1 = new POINTS16( (short)(basePoint.x+215), (short)(basePoint.y + 82 - 1) );
			UILayoutLabel ui_label1 = new UILayoutLabel(layer, str1, 18, point1 );
			ui_label1.uiPivot = UIWidget.Pivot.Left;
			GameObject obj1 = UIManager.Instance.CreateLabel(ui_label1, null);
			UILabel label1 = obj1.GetComponent<UILabel>();
			label1.color = Color.white;
			label1.depth = topDepth;
			UIManager.RelateParentChild(base_0,obj1,false);
			
		}
		
		//ユーザー名の作成
		string str2 = friend.GetFriendName();
		int size3 = 24;
		POINTS16 point2 = new POINTS16( (short)(basePoint.x + 111), (short)(basePoint.y + 26 + size3/2) );
		UILayoutLabel ui_label2 = new UILayoutLabel(layer, str2, 24, point2 );
		ui_label2.uiPivot = UIWidget.Pivot.Left;
		GameObject obj2 = UIManager.Instance.CreateLabel(ui_label2, null);
		UILabel userNameLabel = obj2.GetComponentInChildren<UILabel>();
		// Labels share topDepth, the highest band, so they draw over the icon, ring and boxes.
		userNameLabel.depth = topDepth;
		obj2.transform.parent = base_0.transform;
		
		//アイコンの作成
		
		GameObject existIcon = null;
		
		//選択ボタン時には選択ボタンを作成
		string pictureName = MitamaUtil.GetMitama_S_FileName(mitama_id);
		if(type == E_TYPE.FRIEND_SELECT || type == E_TYPE.FRIEND_LIST){
			// Button icon with top-left pivot at +6, +2, named by indexID; it sends callbackFunc2
			// to target.
			UILayoutButton rec_layout3 = new UILayoutButton(layer, pictureName, target, callbackFunc2, (basePoint.x + 6), (basePoint.y + 2), 94, 94, E_SE.CMN_CHOICE, String.Empty);
			rec_layout3.uiAtlas     = AtlasManager.Instance.GetMitama_S_StillAtlas(pictureName);
			rec_layout3.uiPivot     = UIWidget.Pivot.TopLeft;
			existIcon = UIManager.Instance.CreateButton( rec_layout3, null, UISprite.Type.Simple);
			existIcon.name = indexID.ToString();
			existIcon.transform.parent = base_0.transform;
			
			UISprite iconSprite = existIcon.GetComponentInChildren<UISprite>();
			iconSprite.depth = baseDepth3;
			
		}
		
		//見魂に提出、リザルトの時はただのアイコンを作成して、子に
		if( type == E_TYPE.JOB_RESULT || type == E_TYPE.FRIEND_PLATE){
			// The plain icon sits at +12, +6, which is 6 units right of and 4 below the button
			// icon's position.
			UILayoutActiveSprite rec_layout3 = new UILayoutActiveSprite(layer, pictureName, (basePoint.x + 6 + 6), (basePoint.y + 2 + 4), 94, 94);
			rec_layout3.uiAtlas = AtlasManager.Instance.GetMitama_S_StillAtlas(pictureName);
			rec_layout3.uiPivot = UIWidget.Pivot.TopLeft;
			existIcon = UIManager.Instance.CreateActiveSprite(rec_layout3, null, UISprite.Type.Simple);
			existIcon.transform.parent = base_0.transform;
			
			UISprite iconSprite = existIcon.GetComponentInChildren<UISprite>();
			iconSprite.depth = baseDepth3;
			
		}
		
		//円型属性アイコン
		RECTS16 rects3 = new RECTS16( (short)(basePoint.x +1 + 6 ), (short)(basePoint.y -3 + 4), 104, 104 );
		FArrayMitamaData mitamaData = DataManager.GetArrayMitama();
		Attribute attr = mitamaData.GetAttribute(mitama_id);
		UILayoutSprite ui_layout3 = null;
		switch (attr){
		case Attribute.ATT_START:
			ui_layout3 = new UILayoutSprite(layer, "com_prt_circle_00", rects3, true);
			break;
		case Attribute.ATT_TOTSU:
			ui_layout3 = new UILayoutSprite(layer, "com_prt_circle_01", rects3, true);
			break;
		case Attribute.ATT_SAI:
			ui_layout3 = new UILayoutSprite(layer, "com_prt_circle_02", rects3, true);
			break;
		default:
			Debug.LogError("Attribute Value Error");
			break;
		}
		ui_layout3.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject circle = UIManager.Instance.CreateSprite(ui_layout3, null, UISprite.Type.Simple);
		UISprite circleSprite = circle.GetComponentInChildren<UISprite>();
		circleSprite.depth = baseDepth4;
		// existIcon is assigned only for the four handled types; the ring, rarity mark and level
		// label all hang from it.
		circle.transform.parent = existIcon.transform;
		
		//レアリティアイコン
		string rarityIcon = MitamaUtil.GetRarityMarkSpriteName(mitama_id);
		// Rarity mark, 28 square, one unit inside the plain icon's top-left corner, drawn one
		// depth above the ring.
		UILayoutSprite ui_layout4 = new UILayoutSprite(layer, rarityIcon, (basePoint.x + 6 + 6+1), (basePoint.y + 2 + 4+1), 28, 28 , true );
		ui_layout4.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject rarityObj = UIManager.Instance.CreateSprite(ui_layout4, null, UISprite.Type.Simple);
		UISprite raritySprite = rarityObj.GetComponentInChildren<UISprite>();
		raritySprite.depth = baseDepth4 +1;
		rarityObj.transform.parent = existIcon.transform;
		
		//見魂レベルの表示
		string lvStr = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SORT_LV) + (friend.GetFriendMitamaLevel() + 1);
		POINTS16 lvPoint = new POINTS16((short)(basePoint.x + 74 + 6), (short)(basePoint.y + 72 + 16 +4));
		// This label always uses the front layer whatever layer is passed. Its right pivot at +80,
		// +92 fixes the right edge, so longer level text grows leftward.
		UILayoutLabel ui_lvLabel = new UILayoutLabel(UILayer.LAYER_FRONT, lvStr, 16, lvPoint, UILabelEffect.OUTLINE,  Color.black);
		ui_lvLabel.uiPivot = UIWidget.Pivot.Right;
		GameObject obj_lvLabel = UIManager.Instance.CreateLabel(ui_lvLabel, null);
		UILabel lvLabel = obj_lvLabel.GetComponent<UILabel>();
		lvLabel.color = Color.white;
		lvLabel.alpha = 1.0f;
		lvLabel.depth = topDepth;
		Vector3 lvScale = obj_lvLabel.transform.localScale;
		obj_lvLabel.transform.localScale = new Vector3( lvScale.x*0.8f, lvScale.y, lvScale.z);
		UIManager.RelateParentChild(existIcon, obj_lvLabel, false);
			
		return base0;
	}
	//プレート表示(承認画面用)
	public static GameObject CreateFriendApprovalPlate(UILayer layer, VFriend friend, 
	    int indexID, int dataNum, int baseDepth, RECTS16 rect, string callbackFunc = "", UnityEngine.GameObject target = null, 
		string callbackFunc2 = "", UnityEngine.GameObject target2 = null, string callbackFunc3 = "", UnityEngine.GameObject target3 = null,
		UIAtlas uiInputAtlas = null, List<UISprite> baseUISprite = null, List<UISprite> nameBaseUISprite = null,
		List<UISprite> attrUISprite = null, List<UISprite> stillUISprite = null, List<UISprite> rarityUISprite = null,
		List<UILabel> mitamaLvUILabel = null, List<UILabel> userNameUILabel = null, List<UILabel> userLvUILabel = null,
		List<UILabel> timeUILabel = null){

		// Builds an approval plate: a non-interactive base, the mitama icon as a button, and
		// yes/no buttons, with no type switch. Each optional list, when non-null, receives exactly
		// one created widget per call, giving the caller direct references without searching the
		// hierarchy.
		GameObject base0 = new GameObject("FriendApprovalPlate");
		
		//プレート左上座標
		POINTS16 basePoint = new POINTS16( (short)(rect.x - rect.w /2), (short)(rect.y - rect.h/2) );
		
		//見魂IDの取得
		int mitama_id = friend.GetFriendMitamaID();
		
		//Depthの設定
		int baseDepth0 = baseDepth                + indexID;		//ベース部分
		int baseDepth1 = baseDepth + dataNum + 1  + indexID;		//ベース部分の下に敷く部分
		int baseDepth2 = baseDepth + (dataNum+1) *2 + indexID;	//ボタン
		int baseDepth3 = baseDepth + (dataNum+1) *3 + indexID;	//見魂アイコン
		int baseDepth4 = baseDepth + (dataNum+1) *4 + indexID;	//円形属性アイコン
		// Same banding as the other single-plate builder, but labels take band 5 instead of 6;
		// baseDepth 0, dataNum 9 and indexID 3 give 3, 13, 23, 33 and 43, with labels at 53.
		int topDepth   = baseDepth + (dataNum+1) *5 + indexID;	//ラベルなど
		
		GameObject base_0 =null;
		{
			UILayoutActiveSprite ui_layout = new UILayoutActiveSprite(layer, "com_prt_friend_base", (int)rect.x, (int)rect.y, (int)rect.w, (int)rect.h);
			ui_layout.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			base_0 = UIManager.Instance.CreateActiveSprite(ui_layout, null, UISprite.Type.Sliced);
		
		}
		// Read before children exist, so this is the base sprite.
		UISprite sprite = base_0.GetComponentInChildren<UISprite>();
		Color attrColor = GetAttrColor( mitama_id);
		sprite.color = attrColor;
		sprite.depth = baseDepth0;
		
		base0.transform.parent = base_0.transform.parent;
		base0.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		base0.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		base_0.transform.parent = base0.transform;
		if(baseUISprite != null){
			baseUISprite.Add(sprite);
		}
		
		// This inner strip is 440 wide, 36 narrower than on the other plates, ending at 452 from
		// the left edge.
		UILayoutSprite ui_layout2 = new UILayoutSprite(layer, "com_prt_friend_base_01", (basePoint.x + 12), (basePoint.y + 12), 440, 50, true);
		ui_layout2.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject base1 = UIManager.Instance.CreateSprite(ui_layout2, null, UISprite.Type.Sliced);
		UISprite base1Sprite = base1.GetComponentInChildren<UISprite>();
		base1Sprite.depth = baseDepth1;
		UIManager.RelateParentChild(base_0, base1, false);
		if(nameBaseUISprite != null){
			nameBaseUISprite.Add(base1Sprite);
		}
		
		RECTS16 baseRects = new RECTS16(basePoint.x, basePoint.y , rect.w, rect.h);
		// Uses two boxes: the level box at +106 and a 235-wide box at +210 for the last-play text,
		// ending at +445.
		CreateApprovalParamBase(layer, baseRects, base_0);
		
		//レベルの作成
		string levelStr = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_LEVEL), friend.GetFriendLevel() + 1);
		int size = 18;
		POINTS16 levelPoint = new POINTS16( (short)(basePoint.x +111), (short)(basePoint.y + 73 - size/2 +size-1));
		UILayoutLabel levelLabel = new UILayoutLabel(layer, levelStr, size, levelPoint );
		levelLabel.uiPivot = UIWidget.Pivot.Left;
		GameObject levelObj = UIManager.Instance.CreateLabel(levelLabel, null);
		UILabel levelComp = levelObj.GetComponent<UILabel>();
		levelComp.depth = topDepth;
		levelComp.color = Color.white;
		levelObj.transform.parent = base_0.transform;
		if(userLvUILabel != null){
			userLvUILabel.Add(levelComp);
		}
		
		//最終起動時間
		System.TimeSpan passedTime = System.DateTime.Now - friend.GetFriendPlayTime();
		string str1 = "";
		if( passedTime.Days >= 30){
			str1 = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_LASTPLAY_00);
		}else if( passedTime.Days >= 1){
			str1 = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_LASTPLAY_01), passedTime.Days);
		}else if( passedTime.Hours >= 1){
			str1 = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_LASTPLAY_02), passedTime.Hours);
		}else {
			str1 = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_LASTPLAY_03), passedTime.Minutes);
		}
				
		POINTS16 point1 = new POINTS16( (short)(basePoint.x+215), (short)(basePoint.y + 82  - 1) );
		UILayoutLabel ui_label1 = new UILayoutLabel(layer, str1, 18, point1 );
		ui_label1.uiPivot = UIWidget.Pivot.Left;
		GameObject obj1 = UIManager.Instance.CreateLabel(ui_label1, null);
		UILabel label1 = obj1.GetComponent<UILabel>();
		label1.color = Color.white;
		label1.depth = topDepth;
		UIManager.RelateParentChild(base_0,obj1,false);
		
		if(timeUILabel != null){
			timeUILabel.Add(label1);
		}
			
		//ユーザー名の作成
		string str2 = friend.GetFriendName();
		int size3 = 24;
		POINTS16 point2 = new POINTS16( (short)(basePoint.x + 111), (short)(basePoint.y + 26 + size3/2) );
		UILayoutLabel ui_label2 = new UILayoutLabel(layer, str2, 24, point2 );
		ui_label2.uiPivot = UIWidget.Pivot.Left;
		GameObject obj2 = UIManager.Instance.CreateLabel(ui_label2, null);
		UILabel userNameLabel = obj2.GetComponent<UILabel>();
		userNameLabel.depth = topDepth;
		obj2.transform.parent = base_0.transform;
		
		if(userNameUILabel != null){
			userNameUILabel.Add(userNameLabel);
		}
		
		//アイコンの作成
		GameObject obj3 = null;
		
		//見魂アイコン
		string pictureName = MitamaUtil.GetMitama_S_FileName(mitama_id);
		// The icon sends callbackFunc3 to target3 and is named by indexID; target and target2
		// belong to the yes and no buttons.
		UILayoutButton rec_layout3 = new UILayoutButton(layer, pictureName, target3, callbackFunc3, (basePoint.x + 6 + 6), (basePoint.y + 2 + 4), 94, 94, E_SE.CMN_CHOICE, String.Empty);
		rec_layout3.uiAtlas     = AtlasManager.Instance.GetMitama_S_StillAtlas(pictureName);
		rec_layout3.uiPivot     = UIWidget.Pivot.TopLeft;
		rec_layout3.EffectType  = UIButtonEffect.EffectType.START;
		obj3 = UIManager.Instance.CreateButton( rec_layout3, null, UISprite.Type.Simple);
		UISprite objSprite = obj3.GetComponentInChildren<UISprite>();
		objSprite.depth = baseDepth3;
		obj3.name = indexID.ToString();
		obj3.transform.parent = base_0.transform;
		if(stillUISprite != null){
			stillUISprite.Add(objSprite);
		}
			
		//見魂レアリティ
		string objName = MitamaUtil.GetRarityMarkSpriteName(mitama_id);
		UILayoutSprite ui_layout4 = new UILayoutSprite(layer, objName, (basePoint.x + 6 + 6 +1), (basePoint.y + 2 + 4 +1), 28, 28, true);
		ui_layout4.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject obj4 = UIManager.Instance.CreateSprite(ui_layout4, null, UISprite.Type.Simple);
		// The rarity mark is parented to the plate rather than the icon and gets no explicit
		// depth.
		obj4.transform.parent = base_0.transform;
		if(rarityUISprite != null){
			rarityUISprite.Add(obj4.GetComponent<UISprite>());
		}
		
		//円型属性アイコン
		RECTS16 rects3 = new RECTS16( (short)(basePoint.x +1 + 6 ), (short)(basePoint.y -3 + 4), 104, 104 );
		FArrayMitamaData mitamaData = DataManager.GetArrayMitama();
		Attribute attr = mitamaData.GetAttribute(mitama_id);
		UILayoutSprite ui_layout3 = null;
		switch (attr){
		case Attribute.ATT_START:
			ui_layout3 = new UILayoutSprite(layer, "com_prt_circle_00", rects3, true);
			break;
		case Attribute.ATT_TOTSU:
			ui_layout3 = new UILayoutSprite(layer, "com_prt_circle_01", rects3, true);
			break;
		case Attribute.ATT_SAI:
			ui_layout3 = new UILayoutSprite(layer, "com_prt_circle_02", rects3, true);
			break;
		default:
			Debug.LogError("Attribute Value Error");
			break;
		}
		ui_layout3.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject circle = UIManager.Instance.CreateSprite(ui_layout3, null, UISprite.Type.Simple);
		UISprite circleSprite = circle.GetComponentInChildren<UISprite>();
		circleSprite.depth = baseDepth4;
		// The ring hangs under the icon button, so it moves and is destroyed with it.
		circle.transform.parent = obj3.transform;
		if(attrUISprite != null){
			attrUISprite.Add(circleSprite);	
		}
		
		//承認ボタン
		RECTS16 yesRects = new RECTS16((short)(baseRects.x + 78+65), (short)(baseRects.y + 100 + 32), 156, 64);
		GameObject yesButton = null;
		UILayoutButton chooseYesBtnLayout = new UILayoutButton(layer, "com_btn_ys_00", target, callbackFunc, yesRects, true, E_SE.CMN_CHOICE, String.Empty);
		chooseYesBtnLayout.uiAtlas        = AtlasManager.Instance.GetCommonAtlas();
		chooseYesBtnLayout.EffectType     = UIButtonEffect.EffectType.START;
		yesButton = UIManager.Instance.CreateButton(chooseYesBtnLayout, null, UISprite.Type.Sliced);
		yesButton.name = "ApprovalButton_" + indexID.ToString();
		
		UISprite yesSprite = yesButton.GetComponentInChildren<UISprite>();
		yesSprite.depth = baseDepth2;
		UIManager.RelateParentChild(base_0, yesButton, false);
		
		// oriOk and kazOk are both 0, so the caption is placed at its parent button's origin.
		int oriOk = 0;
		int kazOk = 0;
			
		string yesRecruitStr = SysMsgManager.GetMsg(E_SYS_MSG.CMD_FRIEND_RECOGNIZE_YES_00);
		int yesRecruitSize = 28;
		// Created directly under yesButton with centre pivot on the middle layer, whatever layer
		// is passed.
		UILayoutLabel yesRecruitLayout = new UILayoutLabel(UILayer.LAYER_MIDDLE, yesRecruitStr, yesRecruitSize, oriOk, kazOk, UILabelEffect.OUTLINE,  Color.black);
		yesRecruitLayout.uiPivot = UIWidget.Pivot.Center;
		GameObject yesRecruitLabelObj = UIManager.Instance.CreateLabel(yesRecruitLayout, yesButton);
		UILabel yesRecruitLabel = yesRecruitLabelObj.GetComponent<UILabel>();
		yesRecruitLabel.color = UIManager.Instance.defaultWhite;
		yesRecruitLabel.depth = topDepth;
		
		//否認ボタン
		RECTS16 noRects = new RECTS16((short)(baseRects.x + 266+65), (short)(baseRects.y + 100 + 32), 156, 64);
		GameObject noButton = null;
		UILayoutButton chooseNoBtnLayout = new UILayoutButton(layer, "com_btn_ys_00", target2, callbackFunc2, noRects, true, E_SE.CMN_CHOICE, String.Empty);
		chooseNoBtnLayout.uiAtlas        = AtlasManager.Instance.GetCommonAtlas();
		chooseNoBtnLayout.EffectType     = UIButtonEffect.EffectType.START;
		noButton = UIManager.Instance.CreateButton(chooseNoBtnLayout, null, UISprite.Type.Sliced);
		noButton.name = "DenialButton_" + indexID.ToString();
		
		UISprite noSprite = noButton.GetComponentInChildren<UISprite>();
		noSprite.depth = baseDepth2;
		UIManager.RelateParentChild(base_0, noButton, false);
		
		int oriNg = 0;
		int kazNg = 0;
		
		string noRecruitStr = SysMsgManager.GetMsg(E_SYS_MSG.CMD_FRIEND_RECOGNIZE_NO_00);
		int noRecruitSize = 28;
		// Same placement as the yes caption, at the no button's origin on the middle layer.
		UILayoutLabel noRecruitLayout = new UILayoutLabel(UILayer.LAYER_MIDDLE, noRecruitStr, noRecruitSize, oriNg, kazNg, UILabelEffect.OUTLINE, Color.black);
		noRecruitLayout.uiPivot = UIWidget.Pivot.Center;
		GameObject noRecruitLabelObj = UIManager.Instance.CreateLabel(noRecruitLayout, noButton);
		UILabel noRecruitLabel = noRecruitLabelObj.GetComponent<UILabel>();
		noRecruitLabel.color = UIManager.Instance.defaultWhite;
		noRecruitLabel.depth = topDepth;
		
		//見魂レベルの表示
		string lvStr = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SORT_LV) + (friend.GetFriendMitamaLevel() + 1);
		POINTS16 lvPoint = new POINTS16((short)(basePoint.x + 74 + 6), (short)(basePoint.y + 72 + 16 +4));
		// Unlike the other single-plate builder, this label uses the passed layer; the right pivot
		// at +80, +92 makes longer text grow leftward.
		UILayoutLabel ui_lvLabel = new UILayoutLabel(layer, lvStr, 16, lvPoint, UILabelEffect.OUTLINE,  Color.black);
		ui_lvLabel.uiPivot = UIWidget.Pivot.Right;
		GameObject obj_lvLabel = UIManager.Instance.CreateLabel(ui_lvLabel, null);
		UILabel lvLabel = obj_lvLabel.GetComponent<UILabel>();
		lvLabel.color = Color.white;
		lvLabel.alpha = 1.0f;
		lvLabel.depth = topDepth;
		Vector3 lvScale = obj_lvLabel.transform.localScale;
		obj_lvLabel.transform.localScale = new Vector3( lvScale.x*0.8f, lvScale.y, lvScale.z);
		UIManager.RelateParentChild(obj3, obj_lvLabel, false);
		if(mitamaLvUILabel != null){
			mitamaLvUILabel.Add(lvLabel);
		}
		
		return base0;
	}
   

	
	/// <summary>
	/// Maps each of the three attributes to a fixed opaque colour written as 0–255 channels over
	/// 255, for example 158/255 ≈ 0.62. Any other value logs and returns the default Color, with
	/// every channel, including alpha, at 0.
	/// </summary>
	public static Color GetAttrColor( Attribute attr )
	{
		switch( attr )
		{
		case Attribute.ATT_START:
			 return new Color( 158.0f/255.0f, 36.0f/255.0f, 30.0f/255.0f, 1.0f );
		case Attribute.ATT_TOTSU:
			return new Color( 33.0f/255.0f, 68.0f/255.0f, 111.0f/255.0f, 1.0f );
		case Attribute.ATT_SAI:
			return new Color( 74.0f/255.0f, 118.0f/255.0f, 26.0f/255.0f, 1.0f );
		default:
			Debug.LogError( "Invalid Attribute" );
			break;
		}
		return new Color();//invalid
	}
	
	/// <summary>
	/// Looks up the attribute in the mitama table first; calls passing an int resolve here, so the
	/// plate builders pass mitama IDs directly.
	/// </summary>
	public static Color GetAttrColor( int mitamaID )
	{
		FArrayMitamaData mitama = DataManager.GetArrayMitama();
		Attribute attr = mitama.GetAttribute(mitamaID);
		
		return GetAttrColor(attr);
	}
	
	//パラメータ背景を作成*********************************************************************************************************************************************
	public static void CreateParamBase( UILayer _layer, RECTS16 _rect, E_TYPE type, GameObject parentObj = null){

		// Adds one faint box per parameter field, positioned from the plate's top-left. rects
		// stays null for any type other than the four handled, and the loop then reads its Length,
		// so callers must pass one of those four. FRIEND_SELECT boxes span +106–206, +210–345 and
		// +349–484, each 4 units apart.
		RECTS16[] rects = null;
		
		if( type == E_TYPE.FRIEND_SELECT ){
			//絆ポイントだけ二マス分確保
			rects = new RECTS16[3];
			rects[0] = new RECTS16((short)(_rect.x + 106), (short)(_rect.y + 69), 100, 26);
			rects[1] = new RECTS16((short)(_rect.x + 210), (short)(_rect.y + 69), 135, 26);
			rects[2] = new RECTS16((short)(_rect.x + 349), (short)(_rect.y + 69), 135, 26);
		
		}else if( type == E_TYPE.FRIEND_LIST ){
			rects = new RECTS16[2];
			rects[0] = new RECTS16((short)(_rect.x + 106), (short)(_rect.y + 69), 100, 26);
			rects[1] = new RECTS16((short)(_rect.x + 210), (short)(_rect.y + 69), 235, 26);
			
		}else if(type == E_TYPE.JOB_RESULT || type == E_TYPE.FRIEND_PLATE){
			rects = new RECTS16[2];
			rects[0] = new RECTS16((short)(_rect.x + 106), (short)(_rect.y + 69), 100, 26);
			rects[1] = new RECTS16((short)(_rect.x + 210), (short)(_rect.y + 69), 271, 26);
		}
		
		for( int i = 0 ; i < rects.Length; i++){
			// Each box is the fadeMask sprite set to white at 15 percent alpha, lightening the
			// tinted plate beneath. Without parentObj the boxes are still created but stay
			// unparented.
			UILayoutSprite ui_layout2 = new UILayoutSprite(_layer, "fadeMask", rects[i], true);
			ui_layout2.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject base3 = UIManager.Instance.CreateSprite(ui_layout2, null, UISprite.Type.Simple);
			
			UISprite imgColor = base3.GetComponent<UISprite>();
			imgColor.color = Color.white;
			imgColor.alpha = 0.15f;
			if(parentObj != null){
				UIManager.RelateParentChild(parentObj, base3, false);
			}
		}
			
	}
	
	/// <summary>
	/// Same layout as the FRIEND_LIST case of CreateParamBase, fixed for approval plates: a
	/// 100-wide box at +106 and a 235-wide box at +210.
	/// </summary>
	private static void CreateApprovalParamBase( UILayer _layer, RECTS16 _rect, GameObject parentObj = null)
	{
		RECTS16[] rects = null;

		rects = new RECTS16[2];
		rects[0] = new RECTS16((short)(_rect.x + 106), (short)(_rect.y + 69), 100, 26);
		rects[1] = new RECTS16((short)(_rect.x + 210), (short)(_rect.y + 69), 235, 26);
		
		for( int i = 0 ; i < rects.Length; i++){
			UILayoutSprite ui_layout2 = new UILayoutSprite(_layer, "fadeMask", rects[i], true);
			ui_layout2.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject base3 = UIManager.Instance.CreateSprite(ui_layout2, null, UISprite.Type.Simple);
			
			UISprite imgColor = base3.GetComponent<UISprite>();
			imgColor.color = Color.white;
			imgColor.alpha = 0.15f;
			if(parentObj != null){
				UIManager.RelateParentChild(parentObj, base3, false);
			}
		}
	}
	//**************************************************************************************************************************************************************
	
	//生命値
	public static int GetLife( int mitamaID, int level )
	{
		// Reads the mitama's growth type, minimum, maximum and level cap, and lets
		// ParamInterpolateUtil.GetParamAtLevel derive the value at level; the unsigned table
		// values are cast to int before the call.
		GrowthType type = DataManager.GetArrayMitama().GetStaminaGrowthType( mitamaID );
		uint min = DataManager.GetArrayMitama().GetStaminaMinLevel( mitamaID );
		uint max = DataManager.GetArrayMitama().GetStaminaMaxLevel( mitamaID );
		uint lvMax = DataManager.GetArrayMitama().GetLevelMax( mitamaID );
		int life = ParamInterpolateUtil.GetParamAtLevel( type, (int)min, (int)max, level, (int)lvMax );
		return life;
	}
	
	//攻撃値
	public static int GetAttack( int mitamaID, int level )
	{
		// Same derivation as GetLife using the attack growth columns; the level cap is the same
		// table value.
		GrowthType type = DataManager.GetArrayMitama().GetAttackGrowthType( mitamaID );
		uint min = DataManager.GetArrayMitama().GetAttackMinLevel( mitamaID );
		uint max = DataManager.GetArrayMitama().GetAttackMaxLevel( mitamaID );
		uint lvMax = DataManager.GetArrayMitama().GetLevelMax( mitamaID );
		int attack = ParamInterpolateUtil.GetParamAtLevel( type, (int)min, (int)max, level, (int)lvMax );
		return attack;
	}
	
	//レベルの文字列ーーーーー／ーーーー
	public static string GetLevelStr( int mitamaID, int level )
	{		
		// Produces "current/cap", with both numbers converted to MitamaLevel and rendered by
		// MitamaUtil, so both sides use the same rendering.
		int maxLevel = (int)DataManager.GetArrayMitama().GetLevelMax( mitamaID ); 
		string str = String.Format("{0}/{1}", MitamaUtil.GetLevelString( (MitamaLevel)level), MitamaUtil.GetLevelString((MitamaLevel)maxLevel) );
		return str;
	}
	
	/// <summary>
	/// Delegates to MitamaUtil for the speed label of the mitama.
	/// </summary>
	public static string GetSpeed( int mitamaID ){
		return MitamaUtil.GetMitamaSpeedLabel( mitamaID );
	}
}
