/*
 * Creates an inactive root GameObject in Init and destroys it in OnFinalize if it still exists.
 * Update is empty, and the leaf size enum only names the sizes.
 */
using UnityEngine;

// 葉っぱオブジェクト
public class LeafEffObject : MonoBehaviour
{
}

// 葉っぱエフェクトクラス
public class BattleLeafEffect : MonoBehaviour
{
	// 葉っぱ種類
	public enum Type
	{
		SMALL = 0,		// 小
		MIDDLE,			// 中
		LARGE,			// 大
		
		MAX_TYPE,
		INVALID = -1,
	};
	
	private GameObject	leafEffectRoot;
	
	// 初期化
	public void Init()
	{
		leafEffectRoot = new GameObject("LeafEffectRoot");
		leafEffectRoot.SetActive( false );
	}

	public void OnFinalize()
	{
		if (leafEffectRoot != null)
		{
			Destroy(leafEffectRoot);
		}
	}

	void Update()
	{
	}
}
