/*
 * Places a 3D character model in a UI scene and reacts to taps on it. Init loads the prefab,
 * builds a bottom-pivoted collision box, puts the model at the box's position and wires the box's
 * push callback to ChangeTenkoMotion. Each tap writes a random reaction to the animator parameter
 * tenkoState and may play a matching voice. Taps also count toward a configured total that opens a
 * full-screen overlay. Update sets the parameter back to IDLE once layer 0 leaves Base Layer.000N,
 * and closes the overlay on the next mouse press.
 */
using UnityEngine;

/// <summary>
/// シーンの天幸ちゃん管理用クラス
/// </summary>
public class SceneTenkoManager : MonoBehaviour {

    /// <summary>
    /// Model instance created by Init; it stays null if the prefab does not load.
    /// </summary>
    private GameObject tenkoObject;
    /// <summary>
    /// Tap target for the model; the model copies its position and is shown or hidden together with
    /// it.
    /// </summary>
    private GameObject colObj;
    private Animator tenkoAnimator;

    private string tenkoPrefabPath = "prefab/3Ddata/TenkoQ_A_Scene";

    /// <summary>
    /// Set by a tap and cleared by Update once layer 0 is no longer in Base Layer.000N; while it is
    /// set, further taps change the animation but play no voice.
    /// </summary>
    private bool isChangeMotion;

    // モデルを指定回数だけタップするとおまけの天幸ちゃん
    private int touchCount;
    /// <summary>
    /// Root of the overlay built by DispElnedor, so one Destroy removes the mask and the sprite
    /// together.
    /// </summary>
    private GameObject elnedorRootObj;
    private bool isDispElnedor;
    /// <summary>
    /// リソースをロード
    /// </summary>
    public void RequestResourceLoad() {
    }
    
    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="DefX"></param>
    /// <param name="DefY"></param>
    public void Init(int DefX = 478, int DefY = 235) {
        // When the load returns null, no model or collision box is created.
        Object tenkoResource = Resources.Load(tenkoPrefabPath);
        if (tenkoResource != null) {
            tenkoObject = Instantiate(tenkoResource) as GameObject;

            tenkoAnimator = tenkoObject.GetComponent<Animator>();

            const int tenkoBaseWidth = 118;
            const int tenkoBaseHeight = 164;
            // The box is 118 by 164 image units and, with the bottom pivot, has its bottom center
            // at (DefX, DefY), which is (478, 235) with the defaults.
            UILayoutCollisionBox setting = new UILayoutCollisionBox(UILayer.LAYER_MIDDLE, DefX, DefY, tenkoBaseWidth, tenkoBaseHeight);
            setting.uiPivot = UIWidget.Pivot.Bottom;
            colObj = UIManager.Instance.CreateCollisionBox(setting);

            ASpriteInteract spInteract = colObj.AddComponent<ASpriteInteract>();
            spInteract.SetPushSpriteCallbackFunc(new ASpriteInteract.PushSpriteCallback(ChangeTenkoMotion));
            spInteract.isEnableBtn = true;


            // Copying the box's parent and local position puts the model's origin on the box's
            // bottom-center anchor; the 180 degree Y rotation turns the model around from its
            // authored facing.
            tenkoObject.transform.parent = colObj.transform.parent;
            tenkoObject.transform.localPosition = colObj.transform.localPosition;
            tenkoObject.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
            // The scale follows the screen ratio, so a ratio of 0.5 gives 85 on every axis.
            float scale = 170f * UIManager.Instance.ImageToScreenRatio;
            tenkoObject.transform.localScale = new Vector3(scale, scale, scale);
            Vector3 camPos = UIManager.Instance.AnchorCamera.transform.position;
            Vector3 pos = tenkoObject.transform.position;
            // Only world z changes, to one unit less than the anchor camera's z; x and y stay on
            // the anchor.
            tenkoObject.transform.position = new Vector3(pos.x, pos.y, camPos.z - 1f);

            SetTenkoLight();
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// クリックされたら表示段階を更新
    /// </summary>
    private void ChangeTenkoMotion() {
        //次のステートをランダムで決める
        int nextState = UnityEngine.Random.Range((int)E_STATE.SMILE, (int)E_STATE.NUM);

        // Random.Range with int arguments excludes the maximum, so nextState is 1 to 4 (SMILE
        // through SURPRISE) and a tap never picks IDLE.
        tenkoAnimator.SetInteger("tenkoState", nextState);

        // Only the first tap of a reaction can start a voice; later taps before Update clears the
        // flag only switch the animation.
        if (!isChangeMotion) {
            PlayTenkoVoice(nextState);
        }
        isChangeMotion = true;
        // Taps count only while the model is active. When the count equals the
        // OTH_ELNEDOR_HITOKOTO adjust value, for example on the tenth tap with a value of 10, the
        // count resets to 0 and the overlay opens.
        if (tenkoObject.activeSelf) {
            touchCount++;
            if (touchCount == DataManager.Instance.adjust_param.GetValue(E_PARAM.OTH_ELNEDOR_HITOKOTO)) {
                //  触ったらおまけ表示
                touchCount = 0;
                isDispElnedor = true;
                DispElnedor();
            }
        }
    }

    /// <summary>
    /// ボイスの再生
    /// </summary>
    /// <param name="nextState"></param>
    private void PlayTenkoVoice(int nextState) {
        // A voice that is already playing takes precedence, and the new reaction stays silent.
        if (SoundManager.Instance.IsPlayingVoice()) {
            return;
        }

        switch ((E_STATE)nextState) {
            case E_STATE.SMILE:
                SoundManager.Instance.PlayVoice(E_VOICE.START);
                break;
            case E_STATE.AMAE:
                SoundManager.Instance.PlayVoice(E_VOICE.SPOILT);
                break;
            case E_STATE.ANGRY:
                SoundManager.Instance.PlayVoice(E_VOICE.ANGRY);
                break;
            case E_STATE.SURPRISE:
                SoundManager.Instance.PlayVoice(E_VOICE.QUESTION);
                break;
            // IDLE and any value outside SMILE to SURPRISE play nothing.
            default:
                break;
        }
    }

    /// <summary>
    /// 表示非表示設定
    /// </summary>
    /// <param name="isActive"></param>
    public void SetActive(bool isActive) {
        tenkoObject.SetActive(isActive);
        colObj.SetActive(isActive);
        //ライトが反映されない問題の対策
        if (isActive) {
            SetTenkoLight();
        } else {
            // Hiding restarts the tap count, so after each show the overlay again needs the full
            // number of taps.
            touchCount = 0;
        }
    }

    /// <summary>
    /// 天幸ちゃん用のライトの角度、色をセットする
    /// </summary>
    private void SetTenkoLight() {
        // GameObject.Find matches active objects by name; the light's rotation is reset to
        // identity and its color set to gray with 124 in each channel.
        GameObject directionalLight = GameObject.Find("Directional light");
        directionalLight.transform.localRotation = Quaternion.identity;
        Light tenkoLight = directionalLight.GetComponent<Light>();
        if (tenkoLight != null) {
            tenkoLight.color = UIManager.GetColorFromRGB(124, 124, 124);
        }
    }

    /// <summary>
    /// 天幸ちゃんとコリジョンを破棄
    /// </summary>
    public void DestroyObject() {
        Destroy(tenkoObject);
        Destroy(colObj);
    }

    /// <summary>
    /// おまけ表示
    /// </summary>
    private void DispElnedor() {

        // The mask and the title sprite are both parented under this root so Update can remove the
        // whole overlay at once.
        elnedorRootObj = new GameObject("AkatskiSerihuRoot");

        //画面暗幕
        int pX = UIManager.Instance.ImageWidth / 2;
        int pY = UIManager.Instance.ImageHeight / 2;
        int width = UIManager.Instance.ImageWidth;
        int height = UIManager.Instance.ImageHeight;
        // A black mask covering the full image, centered at half width and height on the forefront
        // layer, using the shared disabled-mask alpha.
        UILayoutActiveSprite setting = new UILayoutActiveSprite(UILayer.LAYER_FOREFRONT, "fadeMask", pX, pY, width, height);
        setting.uiAtlas = UIManager.Instance.UICommonAtlas;
        GameObject maskObj = UIManager.Instance.CreateActiveSprite(setting);

        UISprite maskSprite = maskObj.GetComponent<UISprite>();
        maskSprite.color = Color.black;
        maskSprite.alpha = UIManager.Instance.DisableMaskAlpha;
        UIManager.RelateParentChild(elnedorRootObj, maskObj);

        int posX = UIManager.Instance.ImageWidth / 2;
        int posY = UIManager.Instance.ImageHeight / 2;
        UILayoutSprite uiSetting = new UILayoutSprite(UILayer.LAYER_FOREFRONT, "com_stl_koumei", posX, posY);
        GameObject titleObj = UIManager.Instance.CreateSprite(uiSetting);
        UIManager.RelateParentChild(elnedorRootObj, titleObj, false);
        Vector3 titleScale = titleObj.transform.localScale;
        // The title is scaled by image width over 512 on x and y: an image width of 1024 doubles
        // it and 256 halves it, while z keeps its scale.
        float titleRatio = width / 512f;

        titleObj.transform.localScale = new Vector3(titleScale.x * titleRatio, titleScale.y * titleRatio, titleScale.z);
    }

    private void Update() {

        // This is polled each frame. Once layer 0's current state hash differs from Base
        // Layer.000N, the parameter goes back to IDLE (0) and the flag clears, which lets the next
        // tap play a voice again.
        if (isChangeMotion) {
            AnimatorStateInfo stateInfo = tenkoAnimator.GetCurrentAnimatorStateInfo(0);
            if (stateInfo.nameHash != Animator.StringToHash("Base Layer.000N")) {
                tenkoAnimator.SetInteger("tenkoState", (int)E_STATE.IDLE);
                isChangeMotion = false;
            }
        }

        // Any left-button press while the overlay is shown destroys it.
        if (isDispElnedor) {
            if (Input.GetMouseButtonDown(0)) {
                Destroy(elnedorRootObj);
                isDispElnedor = false;
            }
        }

    }

    /// <summary>
    /// オブジェクトを破棄したときの
    /// </summary>
    void OnDestroy() {

        // Also runs when this component's own object is destroyed, so the model and box are
        // removed even without a call to DestroyObject.
        Destroy(tenkoObject);
        Destroy(colObj);
    }



    /// <summary>
    /// Values are written to the integer tenkoState parameter; NUM is the exclusive upper bound of
    /// the random pick in ChangeTenkoMotion.
    /// </summary>
    private enum E_STATE {
        IDLE = 0,           //通常モーションにもどる
        SMILE,              //照れた笑顔
        AMAE,               //甘えてくる
        ANGRY,              //怒ってるポーズ
        SURPRISE,           //びっくりして周りを気にしている
        NUM,
        INVALID,
    }
}
