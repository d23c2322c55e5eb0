/*
 * Shows a 3D character model over a UI layer in a battle scene, plays a random entry motion and
 * slides the model sideways. Init loads the prefab once, anchors the model to a faint
 * bottom-pivoted sprite, records that position and rotation as the rest pose and hides it; it also
 * sets up the scene's directional light. SetHide(false) shows the model and picks a random
 * pattern, which goes to the animator's tenkoState and decides whether the slide takes 0.5 or 1
 * second. Update then moves the model left from the rest pose, and SetHide(true) restores the pose
 * and hides it.
 */
using UnityEngine;

public class TenkoManager : MonoBehaviour {
    private GameObject tenkoObject;
    private bool isInitialized;
    private Animator tenkoAnimator;
    private bool isMoveStop;
    /// <summary>
    /// Seconds of sliding since the model was last shown; it is reset only when the model is
    /// hidden.
    /// </summary>
    private float time;
    /// <summary>
    /// Rest pose captured in Init; every frame of movement is computed from it, not from the
    /// current position.
    /// </summary>
    private Vector3 defPos = Vector3.zero;
    private Quaternion defRot;

    /// <summary>
    /// Total leftward travel in image units, multiplied by ImageToScreenRatio when applied.
    /// </summary>
    private float moveValue = 150f;

    /// <summary>
    /// 個別で制御用
    /// </summary>
    private enum E_TENKO_PATTERN {

        /// <summary>
        /// These values are written to tenkoState. START and IDLE share 0, so JUMP_TO_IDLE is 1,
        /// WALK is 6 and NUM is 7.
        /// </summary>
        START = 0,
        IDLE = 0,               //待機
        JUMP_TO_IDLE,        //手を洗おう→待機
        JUMP_TO_WASH,    // 待機→手を洗おう

        ROLLING_JUMP_FAIL,       //ころころジャンプ→ころころ
        ROLLING_JUMP_SUCCESS,    //ころころジャンプ→ぴたっと止まってる

        ROLLING,                // おやすみ転がる
        WALK,                       // おやすみ歩く

        NUM,
        INVALID,
    }

    /// <summary>
    /// モーション切り替え用
    /// </summary>
    private enum E_TENKO_STATE {
        START = 0,
        IDLE = 0,               //待機
        WASH,                   //手を洗おう
        
        LIE,                        //バナナとってる
        SLEEP,                 //ほげー
        
        NUM,
        INVALID,
    }


    /// <summary>
    /// 移動距離を補正
    /// 15FSぐらいで次の状態に移行できるように
    /// </summary>
    private float time15Frame = 0.5f;

    private string tenkoPrefab = "prefab/3Ddata/TenkoQ_A_Battle";

    private ResourceManager resourceMgr;
	/// <summary>
	/// 天幸ちゃんのリソースをロード
	/// </summary>
	public void RequestResourceLoad(){
		if(resourceMgr==null){
			resourceMgr=ResourceManager.Instance;
		}
	}

	/// <summary>
	/// 3D天幸ちゃん初期化
	/// </summary>
	public void Init() {
        Object tenkoRes = Resources.Load(tenkoPrefab);
        
        // The prefab is loaded on every call but used only on the first; later calls change
        // nothing.
        if (!isInitialized && tenkoRes!=null) {
            isInitialized = true;

            tenkoObject = Instantiate(tenkoRes) as GameObject;

            tenkoAnimator = tenkoObject.GetComponent<Animator>();

            // The added component forwards the model's animation event to Finish050NMotion.
            Finish_050N_Motion scr = tenkoObject.AddComponent<Finish_050N_Motion>();
            scr.SetFinishMotion(new Finish_050N_Motion.FinishMotion(Finish050NMotion));

            //アセットバンドルの影響を受けないように明示的に解放
            tenkoRes = null;
            Resources.UnloadUnusedAssets();

            //１回だけ登録すればいい
            int posX = 574;
            int posY = 526;
            // A faint sprite (alpha 0.1) at (574, 526) with a bottom pivot serves as the anchor;
            // the model copies its parent and local position.
            UILayoutSprite setting = new UILayoutSprite(UILayer.LAYER_MIDDLE, "fadeMask", posX, posY);
            setting.uiPivot = UIWidget.Pivot.Bottom;
            GameObject testObj = UIManager.Instance.CreateSprite(setting);

            UISprite panelSp = testObj.GetComponent<UISprite>();
            panelSp.alpha = 0.1f;


            Transform tenkoTrans = tenkoObject.transform;
            tenkoTrans.parent = testObj.transform.parent;
            tenkoTrans.localPosition = testObj.transform.localPosition;
            tenkoTrans.localRotation = Quaternion.Euler(0f, 180f, 0f);
            // A screen ratio of 0.5 gives a scale of 125 on each axis.
            float scale = 250f * UIManager.Instance.ImageToScreenRatio;
            tenkoTrans.localScale = new Vector3(scale, scale, scale);
            Vector3 camPos = UIManager.Instance.AnchorCamera.transform.position;
            Vector3 pos = tenkoObject.transform.position;
            tenkoObject.transform.position = new Vector3(pos.x, pos.y, camPos.z - 1f);
            
           
            // Captured after the z change, so restoring defPos keeps the model at the same depth.
            defPos = tenkoObject.transform.localPosition;
            defRot = tenkoObject.transform.localRotation;
            
            // The model stays hidden until SetHide(false).
            tenkoObject.SetActive(false);
            


            // 戦闘シーン用のライトの角度を設定する
            GameObject directionalLight = GameObject.Find("Directional light");
            // The light's rotation is reset to identity and its color set to gray with 124 in each
            // channel.
            directionalLight.transform.localRotation = Quaternion.identity;
            Light tenkoLight = directionalLight.GetComponent<Light>();
            if (tenkoLight != null)
            {
                tenkoLight.color = UIManager.GetColorFromRGB(124,124,124);
            }
        }

    }

    public void OnFinalize() {
        Destroy(tenkoObject);
    }

    /// <summary>
    /// 天幸ちゃん呼び出し
    /// </summary>
    /// <param name="isHide"></param>
    public void SetHide(bool isHide) {
        
        // A request to show the model while it is already visible is ignored, so the current
        // motion and slide keep running.
        if (tenkoObject.activeSelf && !isHide) {
            //アクティブでなおかつ表示したい場合は( ' ω')行かない。
            return;
        }

        if (!isHide) {
            tenkoObject.SetActive(!isHide);
            // The exclusive maximum gives 1 to 6, JUMP_TO_IDLE through WALK, so showing never
            // picks IDLE.
            int nextState = UnityEngine.Random.Range((int)E_TENKO_PATTERN.JUMP_TO_IDLE, (int)E_TENKO_PATTERN.NUM);
            tenkoAnimator.SetInteger("tenkoState", nextState);
            InitMotionSetting((E_TENKO_PATTERN)nextState);
        } else {
            // Hiding writes 0 to the parameter, restores the position and the rotation that WALK
            // changes, and zeroes time, so the next show slides from the rest pose.
            tenkoAnimator.SetInteger("tenkoState", 0);
            tenkoObject.transform.localPosition = defPos;
            tenkoObject.transform.localRotation = defRot;
            time = 0f;

            tenkoObject.SetActive(!isHide);
        }
    
        
    }


    
    //ころころ動作終了
    private void Finish050NMotion() {
    }

    /// <summary>
    /// モーションに合わせた初期設定
    /// </summary>
    /// <param name="pattern"></param>
    private void InitMotionSetting(E_TENKO_PATTERN pattern) {

        // The four jump patterns set isMoveStop and slide over time15Frame (0.5 s). ROLLING and
        // WALK clear it and slide over twice that, and WALK also turns the model to 270 degrees on
        // Y.
        switch (pattern) {
            case E_TENKO_PATTERN.JUMP_TO_IDLE:
                isMoveStop = true;
                break;

            case E_TENKO_PATTERN.JUMP_TO_WASH:
                isMoveStop = true;
                break;

            case E_TENKO_PATTERN.ROLLING_JUMP_SUCCESS:
                isMoveStop = true;
                break;

            case E_TENKO_PATTERN.ROLLING_JUMP_FAIL:
                isMoveStop = true;
                break;

            case E_TENKO_PATTERN.WALK:
                isMoveStop = false;
                tenkoObject.transform.localRotation = Quaternion.Euler(0f, 270f, 0f);
                break;

            case E_TENKO_PATTERN.ROLLING:
                isMoveStop = false;
                break;
        }

    }


    // Update is called once per frame
    private void Update() {
        if (tenkoObject != null && tenkoObject.activeSelf) {
            // x is the rest x minus elapsed over duration times the travel: with a ratio of 1 and
            // 0.25 s into a 0.5 s slide, x is defPos.x minus 75. The last frame can carry time
            // slightly past the duration, so the final offset can exceed 150 by a fraction.
            if (isMoveStop && time < time15Frame) {
                time += Time.deltaTime;
                float moveX = defPos.x - time / time15Frame * moveValue * UIManager.Instance.ImageToScreenRatio;
                tenkoObject.transform.localPosition = new Vector3(moveX, defPos.y, defPos.z);
            } else if (!isMoveStop && time < time15Frame * 2) {
                time += Time.deltaTime;
                float moveX = defPos.x - time / (time15Frame*2) * moveValue * UIManager.Instance.ImageToScreenRatio;
                tenkoObject.transform.localPosition = new Vector3(moveX, defPos.y, defPos.z);
            }
        }

    }
}
