/*
 * Shows experience as a UISlider for the current amount, plus a red filled sprite for current plus
 * gained, both as fractions of the amount needed for the next level. Initialize must run first.
 * The overlay copies the bar's size and transform and sits between background and foreground in
 * depth, so only the gained part shows beyond the bar.
 */
using UnityEngine;

/// <summary>
/// 経験値UI
/// </summary>
public class UIExperienceBar : MonoBehaviour
{
	UISlider expSlider;				// 現在値
	UISprite additionSprite;		// 累加値

	int nowExperience;				// 現在の経験値
	int addExperience;				// 追加の経験値

	int needNextLevelExp		= 1;	// レベルアップに必要な経験値

	public void Initialize( UISlider _slider, UISprite spr )
	{
		// 帯（プログレスバー）
		expSlider = _slider;

		// つまみ
		additionSprite = spr;

		UIWidget bar = expSlider.foregroundWidget;
		bar.color = UIManager.GetColorFromRGB( 75, 204, 252 );

		additionSprite.type = UISprite.Type.Filled;
		additionSprite.fillDirection = UISprite.FillDirection.Horizontal;
		additionSprite.pivot = bar.pivot;
		additionSprite.width = bar.width;
		additionSprite.height = bar.height;
		additionSprite.transform.localPosition = bar.gameObject.transform.localPosition;
		additionSprite.transform.localRotation = bar.gameObject.transform.localRotation;
		additionSprite.transform.localScale    = bar.gameObject.transform.localScale;
		additionSprite.color = Color.red;
		additionSprite.fillAmount = 0;

		// 描画順
		UIWidget back = expSlider.backgroundWidget;
		additionSprite.depth = (int)back.depth+1;
		bar.depth = (int)additionSprite.depth+1;
	}

	/// <summary>
	/// 経験値バーを設定
	/// </summary>
	/// <param name="now">現在の経験値</param>
	/// <param name="need">レベルＵＰに必要な経験値</param>
	public void SetNowExperience(int now, int need)
	{
		// init用の為このコードを使わないこと(例:ユーザーが最大レベル)
		needNextLevelExp = need;
		nowExperience = now;
		
		// 不正チェック
		if( needNextLevelExp <= 0 )
		{
			Debug.LogError("次レベルまでの経験値が不正です!" + "\n" + "１以上を設定してください。" );
			needNextLevelExp = 1;
		}
		else if( nowExperience < 0 )
		{
			Debug.LogError("現在の経験値が不正です!" + "\n" + "０以上を設定してください。" );
			nowExperience = 0;
		}
		
		// 現在経験値の割合を表示する
		expSlider.value = (float)nowExperience / (float)needNextLevelExp;
	}

	/// <summary>
	/// この関数を呼ぶ前にSetNowExperienceを呼んでください。
	/// </summary>
	/// <param name="add">足す経験値+引く経験値</param>
	public void SetAddExp( int add )
	{
		addExperience = add;

		// 不正チェック
		if( addExperience < 0 )
		{
			Debug.LogError("足しこむ経験値が不正です!" + "\n" + "０以上を設定してください。" );
			addExperience = 0;
		}

		// The fill is (now + add) / need; 30 now, 50 added and 100 needed fill 0.8 while the
		// slider sits at 0.3.
		float _ratio = ((float)(nowExperience + addExperience) / (float)needNextLevelExp);
	
		additionSprite.fillAmount = _ratio;
	}
}
