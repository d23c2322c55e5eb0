/*
 * Draws a two-sprite lock-on reticle over the enemy in the chosen slot and tints it red when that
 * slot's defeat flag is set. While visible, the two sprites spin in opposite directions. OnCreate
 * builds the sprites, and Init then records each target's centre position, the camera layout
 * positions and the enemy list. SetLockonMarker moves the reticle, and SetVisible shows or hides
 * it. Each target change clears isLockOn on every enemy and sets it only on the new target.
 * OnUpdate hides the reticle once its target dies.
 */
using UnityEngine;

public class LockonMarker : MonoBehaviour
{
	/// <summary>
	/// Indexed by enemy slot and filled by Init. A slot whose sprite was null stays at
	/// Vector3.zero.
	/// </summary>
	private Vector3      [] lockonPos;
	private Vector2      [] layoutPos;
	/// <summary>
	/// True marks a slot whose enemy is drawn with a red reticle instead of white.
	/// </summary>
	private bool         [] defeatCriterion;
	/// <summary>
	/// Always two sprites: index 0 spins forward and index 1 spins backward.
	/// </summary>
	private GameObject   [] lockonObject = new GameObject[2];

	private float                 animeTime;
	/// <summary>
	/// Seconds per full turn. At animeTime 0.5 the angle is 0.5 / 2 * 360 = 90 degrees.
	/// </summary>
	private float MaxAnimeTime  = 2.0f;

	/// <summary>
	/// -1 means no target. Every use checks it against the array bounds first.
	/// </summary>
	private int targetSlot = -1;

	private bool isVisible;

	private GameObject lockonMarker;
	private UnitEnemy [] unitEnemys;

	private CameraBattle cameraScript;

	/// <summary>
	/// True when the marker is hidden but SetVisible(true) would actually show it, because the
	/// target slot is valid and its enemy is alive.
	/// </summary>
	public bool IsCallSetVisible()
	{
		return !isVisible && targetSlot >= 0 && targetSlot < unitEnemys.Length && unitEnemys[targetSlot].IsAlive();
	}
	public void SetVisible( bool bVisible, bool bCameraMove = false )
	{
		isVisible = bVisible;
		if( bVisible == true )
		{
			if( targetSlot >= 0 && targetSlot < unitEnemys.Length && unitEnemys[targetSlot].IsAlive() )
			{
				UISprite s0 = lockonObject[0].GetComponent<UISprite>();
			s0.color = (defeatCriterion[targetSlot] == true) ? Color.red : Color.white;
				s0.alpha = 1.0f;
				UISprite s1 = lockonObject[1].GetComponent<UISprite>();
				s1.color = (defeatCriterion[targetSlot] == true) ? Color.red : Color.white;
				s1.alpha = 1.0f;
				unitEnemys[targetSlot].isLockOn = true;
				if( cameraScript != null && bCameraMove )
				{
					cameraScript.LookTargetEnemy( targetSlot, layoutPos[targetSlot] );
				}
			}
			else
			{
				isVisible = false;
				if( targetSlot >= 0 && targetSlot < unitEnemys.Length )
				{
					unitEnemys[targetSlot].isLockOn = false;
				}
				UISprite s0 = lockonObject[0].GetComponent<UISprite>();
				s0.alpha = 0;
				UISprite s1 = lockonObject[1].GetComponent<UISprite>();
				s1.alpha = 0;
			}
		}
		else
		{
			UISprite s0 = lockonObject[0].GetComponent<UISprite>();
		s0.alpha = 0;
			UISprite s1 = lockonObject[1].GetComponent<UISprite>();
			s1.alpha = 0;

			if( targetSlot >= 0 && targetSlot < unitEnemys.Length )
			{
				unitEnemys[targetSlot].isLockOn = false;
			}
		}
	}

	public void SetCameraScirpt( CameraBattle cam )
	{
		cameraScript = cam;
	}

	public void OnCreate()
	{
		if( lockonMarker != null )
			Destroy( lockonMarker );
		lockonMarker = new GameObject("LockonMarker");

		// The first sprite's parent becomes the root's parent before both sprites move under the
		// root. The root therefore sits where UIManager placed the sprite, and uls is reused for
		// Put3DScene.
		UILayoutSprite uls = new UILayoutSprite( UILayer.LAYER_MIDDLE, "btl_prt_lockon_00", 0, 0, false );
		uls.uiPivot = UIWidget.Pivot.Center;
		lockonObject[0] = UIManager.Instance.CreateSprite( uls, null, UISprite.Type.Simple );
		lockonMarker.transform.parent        = lockonObject[0].transform.parent;
		lockonMarker.transform.localPosition = Vector3.zero;
		lockonMarker.transform.localScale    = Vector3.one;
		UIManager.RelateParentChild( lockonMarker, lockonObject[0], false );
		UISprite s0 = lockonObject[0].GetComponent<UISprite>();
		s0.alpha = 0.0f;

		UILayoutSprite uls1 = new UILayoutSprite( UILayer.LAYER_MIDDLE, "btl_prt_lockon_01", 0, 0, false );
		uls1.uiPivot = UIWidget.Pivot.Center;
		lockonObject[1] = UIManager.Instance.CreateSprite( uls1, null, UISprite.Type.Simple );
		UIManager.RelateParentChild( lockonMarker, lockonObject[1], false );

		UISprite s1 = lockonObject[1].GetComponent<UISprite>();
		s1.alpha = 0.0f;

		isVisible = false;
		UIManager.Instance.Put3DScene( lockonMarker, uls );
	}

	/// <summary>
	/// Array sizes come from sprites.Length. The pos and ue arrays are kept as given, not copied.
	/// Defeat flags start false. Both reticle sprites take the depth prio, so OnCreate must already
	/// have run.
	/// </summary>
	public void Init( UIWidget[] sprites, Vector2[] pos, UnitEnemy[] ue , int prio)
	{
		this.lockonPos = new Vector3[sprites.Length];
		this.layoutPos = pos;
		this.unitEnemys = ue;
		this.defeatCriterion = new bool[sprites.Length];
		for (int i = 0; i < sprites.Length; i++)
		{
			if (sprites[i] == null)
			 continue;
			UIWidget.Pivot wasPivot = sprites[i].pivot;	// ターゲットのPivotを取得
			// Switching to a centre pivot lets the read position be the sprite's centre. The
			// original pivot is restored right after.
			sprites[i].pivot = UIWidget.Pivot.Center;
			Vector3 tempPos = sprites[i].gameObject.transform.localPosition;
			lockonPos[i] = tempPos;
			sprites[i].pivot = wasPivot;	// ターゲットのPivotを戻す
		}
		this.isVisible = false;
		for (int i = 0; i < 2; i++)
		{
			UISprite s0 = lockonObject[i].GetComponent<UISprite>();
			s0.depth = prio;
		}

	}

	/// <summary>
	/// Ignored before Init, or when the new array's length differs. The passed array is kept as
	/// given. Colours change only while the marker is visible.
	/// </summary>
	public void UpdateDefeatCriterion( bool[] isDefeat )
	{
		if( defeatCriterion == null )
			return;
		
		if( defeatCriterion.Length == isDefeat.Length )
		{
			defeatCriterion = isDefeat;
			if( isVisible && 0 <= targetSlot && targetSlot < defeatCriterion.Length )
			{
				UISprite s0 = lockonObject[0].GetComponent<UISprite>();
			s0.color = (defeatCriterion[targetSlot] == true) ? Color.red : Color.white;
				UISprite s1 = lockonObject[1].GetComponent<UISprite>();
				s1.color = (defeatCriterion[targetSlot] == true) ? Color.red : Color.white;
			}
		}
	}

	public void OnFinalize()
	{
		isVisible = false;
		// Both sprites are children of the root, so destroying the root removes them too.
		Destroy( lockonMarker );
		lockonPos        = null;
		defeatCriterion  = null;
		lockonObject     = null;
		lockonMarker     = null;
		unitEnemys       = null;
	}

	/// <summary>
	/// targetSlot is stored even when no enemies are set. The bounds check uses lockonPos, so
	/// layoutPos and defeatCriterion must be at least as long.
	/// </summary>
	public void SetLockonMarker( int target, bool bCameraMove = true)
	{
		targetSlot = target;
		if( unitEnemys == null ) return;

		for( int i = 0; i < unitEnemys.Length; i++ )
		{
			unitEnemys[i].isLockOn = false;
		}
		if( 0 <= target && target < lockonPos.Length )
		{
			Vector3 pos = lockonPos[target];
			lockonObject[0].transform.localPosition = pos;
			UISprite s0 = lockonObject[0].GetComponent<UISprite>();
			s0.color = (defeatCriterion[target] == true) ? Color.red : Color.white;
			lockonObject[1].transform.localPosition = pos;
			UISprite s1 = lockonObject[1].GetComponent<UISprite>();
			s1.color = (defeatCriterion[target] == true) ? Color.red : Color.white;
			// Visibility is left to SetVisible; a hidden marker is shown by the battle's IsCallSetVisible check.
			animeTime = 0.0f;
			unitEnemys[target].isLockOn = true;
			if( cameraScript != null && bCameraMove )
			{
				cameraScript.LookTargetEnemy( target, layoutPos[target] );
			}
		}
		else
		{
			UISprite s0 = lockonObject[0].GetComponent<UISprite>();
			s0.alpha = 0f;
			UISprite s1 = lockonObject[1].GetComponent<UISprite>();
			s1.alpha = 0f;

			isVisible = false;
			if( cameraScript != null && bCameraMove )
			{
				cameraScript.LookTargetEnemy( -1, Vector3.one );
			}
		}
	}

	/// <summary>
	/// Sends the camera -1 without touching the marker or targetSlot.
	/// </summary>
	public void ResetTargetCamera()
	{
		if( cameraScript != null )
		{
			cameraScript.LookTargetEnemy( -1, Vector3.one );
		}
	}

	public void OnUpdate()
	{
		if( isVisible == true )
		{
			animeTime += Time.deltaTime;
			float deg = animeTime / MaxAnimeTime * 360.0f;
			if( lockonObject[0] != null )
			{
				lockonObject[0].transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, deg );
			}
			if( lockonObject[1] != null )
			{
				lockonObject[1].transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, -deg );
			}
			// Hides the marker through SetVisible, which also clears the dead enemy's isLockOn.
			if( targetSlot >= 0 && targetSlot < unitEnemys.Length && unitEnemys[targetSlot].IsAlive() == false )
			{
				isVisible = false;
				SetVisible( false );
			}
		}
	}
};
