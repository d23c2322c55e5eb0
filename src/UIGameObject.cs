using UnityEngine;

/// <summary>
/// UIパーツを管理するゲームオブジェクト
/// </summary>
public class UIGameObject : MonoBehaviour {

	/// <summary>
	/// staticかどうか
	/// </summary>
	public bool isStatic;
}
