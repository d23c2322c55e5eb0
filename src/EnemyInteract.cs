/*
 * Lets the player pick or drop an enemy as the attack target by pressing it. The choice is written
 * to DeckManager's targetSlot by slot index.
 */
using UnityEngine;

public class EnemyInteract : MonoBehaviour {
	private bool isActive = false;
	private int _enemySlot = -1;
	public int enemySlot
	{
		set { this._enemySlot = value; }
		get { return this._enemySlot; }
	}

	public void Activate() {
		isActive = true;
	}
	
	public void Deactivate() {
		isActive = false;
	}
	
	void OnPress (bool isPressed)
	{
		// OnPress is the NGUI press callback. It acts only on press-down, only while Activate has
		// been called, and only in battle state BS_SELECT_KIND_2.
		if ( isActive && isPressed && DeckManager.Instance.BtlCtrl.GetBattleState() == BattleController.BattleState.BS_SELECT_KIND_2 ) {
			if (DeckManager.Instance.targetSlot == enemySlot) {
				// A value of -1 means no forced target, and only then can the player drop the
				// current target. A forced target cannot be cleared this way.
				if (DeckManager.Instance.forceTargetSlot == -1) {
					DeckManager.Instance.InvalidateEnemyTarget(enemySlot);
					string debugMsg = string.Format("Focus out Target [{0}]", this._enemySlot);
					Debug.Log(debugMsg);
				}
			}
			else {
				DeckManager.Instance.targetSlot = enemySlot;
				string debugMsg = string.Format("Focus on Target [{0}]", this._enemySlot);
				Debug.Log(debugMsg);
			}
		}
	}
}
