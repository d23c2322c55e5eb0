/*
 * Shows an attribute-matchup marker as two sprites: an advantage mark, and a vertically flipped
 * disadvantage mark 16 units below it. Init creates both hidden. SetCompatibility compares a
 * player unit's attribute with the stored one, makes at most one mark visible and records which in
 * dispType. Update then slides that sprite away from its start position each frame. isActive, set
 * by SetActivate, gates both SetCompatibility and the motion. Init must run first, since later
 * calls index the sprite array without null checks.
 */
using UnityEngine;

// ゲーム内で表示する属性相性の管理
public class AttrCompatibility : MonoBehaviour
{
	// 属性相性を表示するスプライトの最大数
	private const int MAX_SPRITE_NUM = 2;
	
	// 属性相性表示アニメ時間（秒）
	private const float AnimeTime = 0.5f;

	// 属性相性スプライト
	private UISprite[] aishouSprite = new UISprite[MAX_SPRITE_NUM];

	// 属性相性を表示する種別
	private enum DispType
	{
		DT_NONE = -1,
		ADVANCE = 0,		// 有利属性
		DISADVANCE,		// 不利属性
		MAX_DISP_TYPE,
		INVALID = -1
	}

	// 属性
	private Attribute attribute = Attribute.INVALID_ATTRIBUTE;

	// 各表示スプライトの初期座標
	private Vector3[] defPosition = new Vector3[MAX_SPRITE_NUM];

	// 属性相性を表示する幅
	private float amplitudeY;

	// 属性相性の表示種別
	private DispType dispType = DispType.INVALID;

	// アクティブ状態
	private bool isActive = true;

	/// <summary>
	/// posX and posY are the top-left corner of the advantage sprite, and each sprite is 24×16, so
	/// with posY = 100 the disadvantage sprite is laid out at posY 116.
	/// </summary>
	public void Init( int posX, int posY,
	                 Attribute attr, UILayer layer, GameObject parent )
	{
		isActive = true;

		int spWidth  = 24;
		int spHeight = 16;

		// 有利属性表示
		string fileNameA = "btl_mrk_aishou_00";
		UILayoutSprite cLayoutA = new UILayoutSprite( layer,
		                                             fileNameA, posX, posY, spWidth, spHeight, false );
		cLayoutA.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject objA = UIManager.Instance.CreateSprite( cLayoutA );
		objA.name = "EnemyAdvancedAttrCompatible";
		UIManager.RelateParentChild(parent, objA, false );
	
		aishouSprite[(int)DispType.ADVANCE] = objA.GetComponent<UISprite>();
		aishouSprite[(int)DispType.ADVANCE].alpha = 0.0f;
		Vector3 defPos = objA.transform.localPosition;
		defPosition[(int)DispType.ADVANCE] = new Vector3( defPos.x, defPos.y, defPos.z );
		
		// 不利属性表示
		posY += spHeight;
		string fileNameB = "btl_mrk_aishou_01";
		UILayoutSprite cLayoutB = new UILayoutSprite( layer,
		                                             fileNameB, posX, posY, spWidth, spHeight, false );
		cLayoutB.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject objB = UIManager.Instance.CreateSprite( cLayoutB );
		// Rotating 180 degrees about X turns the disadvantage mark upside down, making it the
		// vertical mirror of the advantage mark.
		objB.transform.localRotation = Quaternion.Euler(180.0f, 0.0f, 0.0f);
		objB.name = "EnemyDisAdvancedAttrCompatible";
		UIManager.RelateParentChild(parent, objB, false );

		aishouSprite[(int)DispType.DISADVANCE] = objB.GetComponent<UISprite>();
		aishouSprite[(int)DispType.DISADVANCE].alpha = 0.0f;
		Vector3 defPos2 = objB.transform.localPosition;
		defPosition[(int)DispType.DISADVANCE] = new Vector3( defPos2.x, defPos2.y, defPos2.z );

		// 振幅
		amplitudeY = 10.0f;
		
		
		// 現在の表示状態
		dispType = DispType.INVALID;
		// 属性
		attribute = attr;
	}

	// アクティブ状態の設定
	public void SetActivate( bool active )
	{
		// Only stores the flag; sprite alpha does not change until the next SetCompatibility call,
		// though Update stops moving the sprite at once.
		isActive = active;
	}
	
	// 属性相性の設定
	public void SetCompatibility( UnitBase unit )
	{
		// When inactive, both marks are hidden whatever the unit is.
		if( !isActive )
		{
			aishouSprite[(int)DispType.ADVANCE].alpha = 0.0f;
			aishouSprite[(int)DispType.DISADVANCE].alpha = 0.0f;
			dispType = DispType.INVALID;
		}
		else if( unit.unitType == UnitBase.UnitType.UT_PLAYER )
		{
			// 同属性
			if( unit.attribute == attribute )
			{
				aishouSprite[(int)DispType.ADVANCE].alpha = 0.0f;
				aishouSprite[(int)DispType.DISADVANCE].alpha =0.0f;
				dispType = DispType.INVALID;
			}
			// 有利属性
			else if (UnitBase.IsAdvanceAttr(unit.attribute, attribute))
			{
				// IsAdvanceAttr receives the player's attribute first and this marker's attribute
				// second; a true result shows the upward-moving advantage mark.
				aishouSprite[(int)DispType.ADVANCE].alpha = 1.0f;
				aishouSprite[(int)DispType.DISADVANCE].alpha = 0.0f;
				dispType = DispType.ADVANCE;
			}
			// 不利属性
			else
			{
				// Any differing attribute that is not an advantage is treated as a disadvantage.
				aishouSprite[(int)DispType.ADVANCE].alpha = 0.0f;
				aishouSprite[(int)DispType.DISADVANCE].alpha = 1.0f;
				dispType = DispType.DISADVANCE;
			}
		}
		else
		{
			// 敵の場合
			// 属性情報未確定だから表示しない
			aishouSprite[(int)DispType.ADVANCE].alpha = 0.0f;
			aishouSprite[(int)DispType.DISADVANCE].alpha = 0.0f;
			dispType = DispType.INVALID;
		}
	}

	// priority値を加算
	public void AddPriority( int add )
	{
		// Raises the draw depth of both sprites by add; before Init both entries are null and
		// nothing changes.
		for( int i = 0 ; i < MAX_SPRITE_NUM ; ++i )
		{
			if( aishouSprite[i] != null ) aishouSprite[i].depth += add;
		}		
	}

	private void Update()
	{
		// 属性相性バー表示
		if( isActive )
		{
			// t is a sawtooth from 0 up to just under 0.5 that restarts every 0.5 s, so the offset
			// amplitudeY*t grows from 0 to just under 5 units and then jumps back; at Time.time
			// 1.3, t = 0.3 and the offset is 3.
			float t = Mathf.Repeat( Time.time, AnimeTime );

			switch ( dispType )
			{
			case DispType.ADVANCE:
				if( aishouSprite[(int)DispType.ADVANCE] != null )
				{
					aishouSprite[(int)DispType.ADVANCE].gameObject.transform.localPosition
						= new Vector3( defPosition[(int)DispType.ADVANCE].x,
					        defPosition[(int)DispType.ADVANCE].y + (amplitudeY*t),
						    defPosition[(int)DispType.ADVANCE].z );
				}
				break;
			case DispType.DISADVANCE:
				if( aishouSprite[(int)DispType.DISADVANCE] != null )
				{
					aishouSprite[(int)DispType.DISADVANCE].gameObject.transform.localPosition
						= new Vector3( defPosition[(int)DispType.DISADVANCE].x,
					        defPosition[(int)DispType.DISADVANCE].y - (amplitudeY*t),
						    defPosition[(int)DispType.DISADVANCE].z );
				}
				break;
			// Hidden marks keep their last position; only their alpha hides them.
			default:	// 表示しない
				break;
			}
		}
	}
	
}
