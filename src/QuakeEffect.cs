/*
 * Shakes the attached object around its local position; the header comment allows UI or 3D
 * objects. Init records that position and picks the 3D scene camera or the UI root camera by the
 * object's transform root. It then turns a small viewport offset into a world-space amplitude.
 * StartQuake runs ExecQuake, which requests twelve position animations from UIAnimeManager, 1/30 s
 * each, stepping left, up, right and down around the saved position, then in smaller steps and
 * back. isQuake blocks a second shake while one runs, and OnDisable resets a shake that is cut
 * short.
 */
using UnityEngine;
using System.Collections;

//--------------------------------------------------------
/// <summary>
/// 振動エフェクト
/// 
/// アタッチ対象物のUnityのXを中心に
/// 8つの位置に移動する事で振動表現を行う;
/// 
/// UnityのXの位置をデフォルトの位置として
/// 振幅の移動したい距離をあらかじめVector3で指定しておき
/// 
/// デフォルトの位置地点を中心に
/// 上記8つの位置に移動する事で振動を表現する
/// 
///(Y)→(-X,Y)
///↑_________↓
///| ↑   ↓   |   
///| (X,Y)   |
///| ↑   ↓   |      
///| (X,-Y) ←|   
///(-X,-Y)
/// 
/// クエストダメージなら(3,10,0)が良いだろう
/// 
/// </summary>
/// <remarks>
/// 使用を想定しているオブジェクトはUI、3Dオブジェクト両方。
/// </remarks>
//--------------------------------------------------------
public class QuakeEffect
	: MonoBehaviour
{
    /// <summary>
    /// 振動タイプ
    /// </summary>
    public enum Type
    {
        DAMAGE,  // クエストでのダメージをイメージ

        MAX_TYPE,
        INVALID = -1,
    }
	//----------------------------
	// 変数                      
	//----------------------------
	private bool isQuake = false;		    //振動させるかどうか
	/// <summary>
	/// Only DAMAGE has an amplitude rule in Init; other values leave AmplitudeVec unchanged.
	/// </summary>
	private Type quakeType = Type.INVALID;  //振動タイプ
    
	/// <summary>
	/// Local position captured by Init; every shake target is an offset from it, so an object moved
	/// after Init snaps back to this spot when shaken.
	/// </summary>
	private Vector3 defPosition = Vector3.zero;	            //「振動対象物」のデフォルトのポジション
    
    //カメラの情報を保存しておく。
    private Camera rootCamera = null;
    //カメラから見た場合のviewportPosを使って判定無くす。
    private Vector3 AmplitudeVec = Vector3.zero;
    //カメラから見た場合のviewportPos保存しておく。
    private Vector3 defViewportPos = Vector3.zero;

    //2Dオブジェクトかどうか
    private bool is2dObject = true;
	

	//--------------------------------------------------------------
	/// <summary>
	/// プロパティ：振動させるか
	/// </summary>
	//--------------------------------------------------------------
	public bool IsQuake
	{
		// True from StartQuake until the last step's wait ends or OnDisable clears it.
		get{ return isQuake; }
	}
	
	//--------------------------------------------------------------
	/// <summary>
	/// 振動させる前に１回だけ呼ぶ必要あり
	/// </summary>
	//--------------------------------------------------------------
	public void Init( Type type )
	{
		quakeType = type;
        // Init must come before StartQuake: it sets rootCamera, and StartQuake will not start
        // while rootCamera is null.
        isQuake = false;
		Vector3 pos = this.gameObject.transform.localPosition;
        defPosition = new Vector3( pos.x, pos.y, pos.z );

        ///////////////////////////////
        // 当たっているカメラを取得する
        // 2D3Dで
        GameObject worldObject = this.gameObject.transform.root.gameObject;
        if ( worldObject != null )
        {
            // 3D
            if( worldObject == CameraManager.Instance.Get3DSceneRoot )
            {
                // An object whose transform root is the 3D scene root uses the 3D camera; any
                // other root uses the UI root camera.
                rootCamera = CameraManager.Instance.Get3DSceneCamera;
                is2dObject = false;
            }
            // 2D
            else 
            {
                rootCamera = UIManager.Instance.RootCamera;
                is2dObject = true;
            }
        }       
        /////////////////////////
        // 2DorUI
        if( rootCamera != null )
        {
            // 位置を取得
            Vector3 wP = this.gameObject.transform.position;
            // UIかどうかと親のスケールで調整をしてくれているかはワカランが・・・
            defViewportPos = rootCamera.WorldToViewportPoint(wP);

            //////////////
            // 座標チェック用の値を算出。
            float uiWidth = 0.0f;
            //2Dの場合、orthogonalSizeを使って出す。
            float orthogonalSize = 0.0f;

            // 本当は、カメラからオブジェクトまでの距離使ったほうがいいのかもしれないが・・・
            float amplitude = 5.0f;

            // UI（UnityPixel / UIManager.ImageWidth） == int(PcPixel)になる。
            uiWidth = UIManager.Instance.ImageWidth;

            // ui renderCamera、root3D、root2Dの違い&状態（WorldorViewport）だけで細かい数値調整はできないのかな？？
            // それか直書きなのか？
            switch( quakeType )
            {
                // DAMAGE reads the parent's lossy scale, so the object needs a parent here; for 2D
                // the camera's orthographic size is divided by the parent's world y scale,
                // multiplied by amplitude 5 and divided by ImageWidth.
                case Type.DAMAGE:

                    // （orthogonalSize / parentsScaleY ) or (cameraY - myY) * 5　が最大値になる(あくまで予想・・・)
                    orthogonalSize = ( rootCamera.orthographicSize / this.gameObject.transform.parent.lossyScale.y);

                    // Example for 2D: orthographicSize 1, parent lossyScale.y 1 and ImageWidth 500
                    // give (1 × 5) / 500 = 0.01 viewport units on x and y; for 3D the offset is 5
                    // / 500 = 0.01 without the camera size.
                    Vector3 damageVec = is2dObject ? new Vector3( ((orthogonalSize*amplitude)/uiWidth), ((orthogonalSize*amplitude)/uiWidth), 0 ) : new Vector3( amplitude/uiWidth, amplitude/uiWidth, 0 );
                    // Adding the object's own viewport position keeps its z, the distance from the
                    // camera, so converting back lands at the same depth.
                    damageVec += defViewportPos;
                    // ViewPortから世界に戻す
                    damageVec = rootCamera.ViewportToWorldPoint( damageVec );
                    // AmplitudeVec is the world-space difference between the shifted point and the
                    // object; its x and y become the shake's step sizes.
                    AmplitudeVec = damageVec - wP;
                break;
            }
        }
	}
	
	
	//--------------------------------------------------------------
	/// <summary>
	/// 振動開始
	/// </summary>
	//--------------------------------------------------------------
	public void StartQuake()
	{
		// No second coroutine starts while one is running, and no shake starts at all if Init
		// found no camera.
		if (!isQuake && rootCamera != null)
		{
			isQuake = true;
            StartCoroutine(ExecQuake());
        }
    }

    //--------------------------------------------------------------
    /// <summary>
    /// 振動実行
    /// </summary>
    //--------------------------------------------------------------
    private IEnumerator ExecQuake()
    {
        //アニメーションタイム
        float animeTime = 1.0f / 30.0f;
        //振動移動先位置 左へ移動
        Vector3 move_1 = this.defPosition - new Vector3(this.AmplitudeVec.x, 0.0f, 0.0f);
        //アタッチ対象物のアニメーション設定
        {
            // Each step asks UIAnimeManager to move the object to a target over animeTime, then
            // waits that long. With AmplitudeVec (3, 10, 0) and defPosition at the origin, the
            // targets are (-3,0), (0,10), (3,0), (0,-10) twice, then (-1.5,0), (0,3.33), (0.75,0)
            // and (0,0): twelve steps, 0.4 s.
            UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(
                UIAnimeType.UAT_POSITION_3D, animeTime, move_1);
            UIAnimeManager.Instance.RequestAnime(this.gameObject, param);
        }
        // WaitForSeconds runs on scaled time, so Time.timeScale changes the pacing of the steps.
        yield return new WaitForSeconds(animeTime);

        //振動移動先位置 上へ移動
        Vector3 move_2 = this.defPosition + new Vector3(0.0f, this.AmplitudeVec.y, 0.0f);
        //アタッチ対象物のアニメーション設定
        {
            UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(
                UIAnimeType.UAT_POSITION_3D, animeTime, move_2);
            UIAnimeManager.Instance.RequestAnime(this.gameObject, param);
        }
        yield return new WaitForSeconds(animeTime);

        //振動移動先位置  右へ移動
        Vector3 move_3 = this.defPosition + new Vector3(this.AmplitudeVec.x, 0.0f, 0.0f);
        //アタッチ対象物のアニメーション設定
        {
            UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(
                UIAnimeType.UAT_POSITION_3D, animeTime, move_3);
            UIAnimeManager.Instance.RequestAnime(this.gameObject, param);
        }
        yield return new WaitForSeconds(animeTime);

        //振動移動先位置 下へ移動
        Vector3 move_4 = this.defPosition - new Vector3(0.0f, this.AmplitudeVec.y, 0.0f);
        //アタッチ対象物のアニメーション設定
        {
            UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(
                UIAnimeType.UAT_POSITION_3D, animeTime, move_4);
            UIAnimeManager.Instance.RequestAnime(this.gameObject, param);
        }
        yield return new WaitForSeconds(animeTime);

        //振動移動先位置 左へ移動
        Vector3 move_5 = this.defPosition - new Vector3(this.AmplitudeVec.x, 0.0f, 0.0f);
        //アタッチ対象物のアニメーション設定
        {
            UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(
                UIAnimeType.UAT_POSITION_3D, animeTime, move_5);
            UIAnimeManager.Instance.RequestAnime(this.gameObject, param);
        }
        yield return new WaitForSeconds(animeTime);

        //振動移動先位置 上へ移動
        Vector3 move_6 = this.defPosition + new Vector3(0.0f, this.AmplitudeVec.y, 0.0f);
        //アタッチ対象物のアニメーション設定
        {
            UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(
                UIAnimeType.UAT_POSITION_3D, animeTime, move_6);
            UIAnimeManager.Instance.RequestAnime(this.gameObject, param);
        }
        yield return new WaitForSeconds(animeTime);

        //振動移動先位置  右へ移動
        Vector3 move_7 = this.defPosition + new Vector3(this.AmplitudeVec.x, 0.0f, 0.0f);
        //アタッチ対象物のアニメーション設定
        {
            UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(
                UIAnimeType.UAT_POSITION_3D, animeTime, move_7);
            UIAnimeManager.Instance.RequestAnime(this.gameObject, param);
        }
        yield return new WaitForSeconds(animeTime);

        //振動移動先位置 下へ移動
        Vector3 move_8 = this.defPosition - new Vector3(0.0f, this.AmplitudeVec.y, 0.0f);
        //アタッチ対象物のアニメーション設定
        {
            UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(
                UIAnimeType.UAT_POSITION_3D, animeTime, move_8);
            UIAnimeManager.Instance.RequestAnime(this.gameObject, param);
        }
        yield return new WaitForSeconds(animeTime);

        //振動移動先位置 左へ移動(小)
        Vector3 move_9 = this.defPosition - new Vector3(this.AmplitudeVec.x / 2.0f, 0.0f, 0.0f);
        //アタッチ対象物のアニメーション設定
        {
            // The last three offsets shrink to a half, a third and a quarter of the amplitude
            // before the return step.
            UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(
                UIAnimeType.UAT_POSITION_3D, animeTime, move_9);
            UIAnimeManager.Instance.RequestAnime(this.gameObject, param);
        }
        yield return new WaitForSeconds(animeTime);

        //振動移動先位置 上へ移動(小)
        Vector3 move_10 = this.defPosition + new Vector3(0.0f, this.AmplitudeVec.y / 3.0f, 0.0f);
        //アタッチ対象物のアニメーション設定
        {
            UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(
                UIAnimeType.UAT_POSITION_3D, animeTime, move_10);
            UIAnimeManager.Instance.RequestAnime(this.gameObject, param);
        }
        yield return new WaitForSeconds(animeTime);

        //振動移動先位置  右へ移動(小)
        Vector3 move_11 = this.defPosition + new Vector3(this.AmplitudeVec.x / 4.0f, 0.0f, 0.0f);
        //アタッチ対象物のアニメーション設定
        {
            UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(
                UIAnimeType.UAT_POSITION_3D, animeTime, move_11);
            UIAnimeManager.Instance.RequestAnime(this.gameObject, param);
        }
        yield return new WaitForSeconds(animeTime);

        //振動移動先のデフォルトの位置
        Vector3 move_default = this.defPosition;
        //アタッチ対象物のアニメーション設定
        {
            // The final step returns the object exactly to defPosition.
            UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(
                UIAnimeType.UAT_POSITION_3D, animeTime, move_default);
            UIAnimeManager.Instance.RequestAnime(this.gameObject, param);
        }
        yield return new WaitForSeconds(animeTime);

		// Cleared when the coroutine completes; if the object is disabled mid-shake, OnDisable
		// clears it and puts the object back at its default position.
		this.isQuake = false;
	}

	/// <summary>
	/// Unity calls this when the component or its object is disabled; a shake in progress still has
	/// isQuake set, so this is where it is cleared and undone.
	/// </summary>
	private void OnDisable()
	{
		if (isQuake)
		{
			isQuake = false;
			TweenPosition tween = GetComponent<TweenPosition>();
			// A TweenPosition on the object, if present, is disabled before localPosition is
			// reset, so it does not move the object afterwards.
			if (tween != null) tween.enabled = false;
			this.gameObject.transform.localPosition = defPosition;
		}
	}

}
