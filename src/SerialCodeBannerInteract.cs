using UnityEngine;

// 引き継ぎコードバナー用コンポーネント
public class SerialCodeBannerInteract : MonoBehaviour
{
	// 引き継ぎコードバナー押下中フラグ
	bool isClick = false;

	// URL文字列(Android)
	string androidURL = string.Empty;
	// URL文字列(iOS)
	string iOSURL = string.Empty;

	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Init(string _androidURL, string _iOSURL)
	{
		// URLの初期化
		androidURL = _androidURL;
		// Init also clears the press flag, so a reinitialised banner accepts the next click.
		iOSURL = _iOSURL;
		
		// 押下フラグを初期化
		isClick = false;
	}

	/// <summary>
	/// 「Collider」がクリックされた時に呼ばれる
	/// </summary>
	void OnClick()
	{
		// 押下中でなければ判定
		if (!isClick)
		{
			// 押下中フラグを有効にする
			isClick = true;
			
			// OpenURL clears the flag again before returning.
			OpenURL();
		}
	}
	
	/// <summary>
	/// URLを開きます
	/// </summary>
	private void OpenURL()
	{
		// URLを開く
		Application.OpenURL(androidURL);
		
		// 押下中フラグを無効にする
		isClick = false;
	}
}
