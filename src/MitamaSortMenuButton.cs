using UnityEngine;


/// <summary>
/// ミタマソートメニューのボタン専用スクリプト
/// </summary>
public class MitamaSortMenuButton : MonoBehaviour
{
	/// <summary>
	/// INVALID until OnCreate assigns a value; type buttons set only sortType.
	/// </summary>
	public MitamaSortType	sortType  = MitamaSortType.INVALID;		// ボタンのソートタイプ
	/// <summary>
	/// Order buttons set only sortOrder.
	/// </summary>
	public MitamaSortOrder	sortOrder = MitamaSortOrder.INVALID;	// ソートの昇降
}
