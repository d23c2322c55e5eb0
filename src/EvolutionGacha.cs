using UnityEngine;

/// <summary>
/// 進化ガチャ処理
/// </summary>
public class EvolutionGacha : MonoBehaviour
{
	GameObject		objRoot;		// ルートオブジェクト

	/// <summary>
	/// 進化ガチャ開始
	/// </summary>
	public void DoGacha(){

		// Each call creates a new root object that ClickedOKButton destroys.
		objRoot	= new GameObject( "EvolutionGachaBase" );

		UIManager.Instance.CreateConfirmDialog( "獲得しました" , null );
	}

	/// <summary>
	/// OKを押した時
	/// </summary>
	void ClickedOKButton(){

		Destroy( objRoot );
	}
}
