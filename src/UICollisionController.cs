using UnityEngine;

/// <summary>
/// UIアニメ中の当たり判定制御
/// Sits on the root camera and turns UI input off while the tweens it was attached for play:
/// Init counts one more running animation, OnFinishAnimation (the tween's finish delegate) one
/// less, and input comes back when none is left.
/// </summary>
public class UICollisionController : MonoBehaviour
{
	private int animationCount = 0;		// 再生中のアニメ数

	public void Init()
	{
		animationCount++;
		UIManager.SetEventNotification(false);
	}

	public void OnFinishAnimation()
	{
		if (animationCount > 0)
		{
			animationCount--;
		}
		if (animationCount == 0)
		{
			UIManager.SetEventNotification(true);
		}
	}
}
