/*
 * Builds a grid of test buttons on this GameObject that each start one growth or gacha animation.
 * Initialize must run first: it attaches the four animation components and then creates the
 * buttons, each named by its index into the label array. A click is routed by that index to one
 * animation, with the status and command UI and all buttons hidden first. The animation's finish
 * callback, ShowBtn, restores them. The last button instead destroys every button and shows the
 * gacha screen.
 */
using UnityEngine;

public class CameraTest : MonoBehaviour
{
    private enum E_TEST_TYPE
    {
        GACHA,        // ガチャ
        STRENGTH,        // 強化
        EVOLUTION,        // 進化
        FREE_GACHA,        // 無料ガチャ

        INVALID
    }

    private const int SPHERE_NUM = 5;

    /// <summary>
    /// Buttons in the same order as strBtn; each button's name is its index, which ClickedTestBtn
    /// parses back.
    /// </summary>
    private GameObject[] objBtn;
    /// <summary>
    /// Set true once a click starts an animation, and read through IsDispAnime.
    /// </summary>
    private bool isDispAnime;

    private ChargeGachaAnimation chargeGachaMgr;
    private MitamaStrengthAnimation strengthMgr;
    private MitamaEvolutionAnimation evolutionMgr;
    private FreeGachaAnimation freeGachaMgr;

    /// <summary>
    /// Label order defines the index ranges used below: 0–4 strength, 5–9 evolution, 10 and 11 paid
    /// gacha, 12–21 free gacha, and the final entry (22) closes the test screen.
    /// </summary>
    private string[] strBtn = {
						  // 強化button
						  "強化玉１", "強化玉２", "強化玉３", "強化玉４", "強化玉５",
						  // 進化button
						  "進化玉１", "進化玉２", "進化玉３", "進化玉４", "進化玉５",
						  // ガチャbutton
						  "ガチャ１０連", "ガチャ１連",
						  // 無料ガチャbutton
						  "無料玉１", "無料玉２", "無料玉３", "無料玉４", "無料玉５",
						  "無料玉６", "無料玉７", "無料玉８", "無料玉９", "無料玉１０",

						  // terminate
						  "ガチャトップ画面",
					  };

    /// <summary>
    /// Inclusive bounds of each range in strBtn; they must be kept in step with that array if
    /// labels are added or moved.
    /// </summary>
    private int STRENGTH_MAX_IDX = 4;
    private int EVOLUTION_MAX_IDX = 9;
    private int CHARGE_GACHA_10_IDX = 10;
    private int CHARGE_GACHA_1_IDX = 11;
    private int FREE_GACHA_MAX_IDX = 21;

    public bool IsDispAnime
    {
        get { return this.isDispAnime; }
    }

    public void Initialize()
    {
        // All four animation components are added before any button exists, so every click handler
        // finds its manager ready.
        this.chargeGachaMgr = gameObject.AddComponent<ChargeGachaAnimation>();
        this.strengthMgr = gameObject.AddComponent<MitamaStrengthAnimation>();
        this.evolutionMgr = gameObject.AddComponent<MitamaEvolutionAnimation>();
        this.freeGachaMgr = gameObject.AddComponent<FreeGachaAnimation>();

        this.Create();
    }


    private void Create()
    {
        int x = 130;
        int y = 150;
        int offsetY = 55;

        // Sized by the labels, so index i of both arrays refers to the same button.
        this.objBtn = new GameObject[this.strBtn.Length];
        for (int i = 0; i < this.strBtn.Length; i++)
        {
            // Two columns: even indices at x 130 and odd at x 380, with each pair sharing a row 55
            // units below the last. For example, i=5 lands at (380, 260).
            int offsetX = (i % 2) * 250;

            UILayoutButton btnLayout = new UILayoutButton(
            UILayer.LAYER_MIDDLE,
            "com_btn_ys_00",
            gameObject,
            "ClickedTestBtn",
            x + offsetX,
            y + (i / 2) * offsetY,
            250, 52,
            E_SE.CMN_CHOICE,
            string.Empty
            );

            btnLayout.uiPivot = UIWidget.Pivot.Center;
            btnLayout.uiAtlas = AtlasManager.Instance.GetCommonAtlas();

            this.objBtn[i] = UIManager.Instance.CreateButton(btnLayout, null, UISprite.Type.Sliced);
            // The index is used as the name because the click handler only receives the GameObject
            // and must recover which button fired.
            this.objBtn[i].name = i.ToString();

            // text
            UILayoutLabel textLayout = new UILayoutLabel(
            UILayer.LAYER_MIDDLE,
            strBtn[i],
            32,
            x + offsetX,
            y + (i / 2) * offsetY);

            textLayout.uiPivot = UIWidget.Pivot.Center;
            // The label uses the same centre point as its button, so the text sits on it.
            GameObject objText = UIManager.Instance.CreateLabel(textLayout, null);

            UIManager.RelateParentChild(this.objBtn[i], objText, false);
        }
    }

    private void ClickedTestBtn(GameObject objButton)
    {
        // Parses the name set in Create; a name that is not a number would make int.Parse throw.
        int idx = int.Parse(objButton.name);

        // The last label closes the test. Its buttons are destroyed rather than hidden, so Create
        // would have to run again to get them back.
        if (idx == this.objBtn.Length - 1)
        {
            for (int i = 0; i < this.objBtn.Length; i++)
            {
                Object.Destroy(this.objBtn[i]);
            }

            GachaManager gachaMgr = gameObject.GetComponent<GachaManager>();
            gachaMgr.Show();
        }
        else
        {
            UserStatus user = gameObject.GetComponent<UserStatus>();
            user.Hide();

            MainCommand cmd = gameObject.GetComponent<MainCommand>();
            cmd.Hide();

            // Buttons are only deactivated here, so ShowBtn can bring the same objects back.
            for (int i = 0; i < this.objBtn.Length; i++)
            {
                this.objBtn[i].SetActive(false);
            }

            // Strength uses idx+1 materials numbered from 1, e.g. idx 3 gives {1,2,3,4}. They are
            // applied to the first mitama of the last used deck with a fixed 1000 and the
            // super-success bonus.
            if (idx <= this.STRENGTH_MAX_IDX)
            {
                // tama strength material
                int[] materialIndex = new int[(idx + 1)];
                for (int i = 0; i < materialIndex.Length; i++)
                {
                    materialIndex[(i)] = (i + 1);
                }

                this.strengthMgr.Init(
                materialIndex,
                MitamaUtil.GetDeckMitama(DataManager.GetVPlayer().LastUsedDeckID)[0],
                1000,
                MitamaStrengthAnimation.E_STRENGTH_BONUS.SUPER_SUCCESS);
                // ShowBtn runs when the animation ends and restores the UI hidden above.
                this.strengthMgr.SetFinishAnimeCallbackFunc(this.ShowBtn);

                gameObject.GetComponent<GachaManager>().HideBG(true);
            }
            else if (idx > this.STRENGTH_MAX_IDX && idx <= this.EVOLUTION_MAX_IDX)
            {

                // tama evolution material
                int[] materialIndex = new int[(idx - this.STRENGTH_MAX_IDX)];
                // Evolution uses idx-4 materials numbered from 1, e.g. idx 7 gives {1,2,3}.
                for (int i = 0; i < materialIndex.Length; i++)
                {
                    materialIndex[(i)] = (i + 1);
                }

                VMitama[] vmitama = MitamaUtil.GetDeckMitama(DataManager.GetVPlayer().LastUsedDeckID);

                // for test
                VMitama targetMitama = vmitama[0];
                // Buttons 5 to 8 each swap the target for the player mitama with a fixed ID. The
                // scan runs to the end, so the last match wins; if none matches, the deck's first
                // mitama stays. Button 9 always keeps the deck's first.
                if (idx == STRENGTH_MAX_IDX + 1)
                {
                    for (int i = 0; i < DataManager.GetVMitama().NUM; i++)
                    {
                        if (DataManager.GetVMitama().GetMitamaID(i) == 3)
                        {
                            targetMitama = DataManager.GetVMitama().GetData(i);
                        }
                    }
                }
                if (idx == STRENGTH_MAX_IDX + 2)
                {
                    for (int i = 0; i < DataManager.GetVMitama().NUM; i++)
                    {
                        if (DataManager.GetVMitama().GetMitamaID(i) == 23)
                        {
                            targetMitama = DataManager.GetVMitama().GetData(i);
                        }
                    }
                }
                if (idx == STRENGTH_MAX_IDX + 3)
                {
                    for (int i = 0; i < DataManager.GetVMitama().NUM; i++)
                    {
                        if (DataManager.GetVMitama().GetMitamaID(i) == 9)
                        {
                            targetMitama = DataManager.GetVMitama().GetData(i);
                        }
                    }
                }
                if (idx == STRENGTH_MAX_IDX + 4)
                {
                    for (int i = 0; i < DataManager.GetVMitama().NUM; i++)
                    {
                        if (DataManager.GetVMitama().GetMitamaID(i) == 14)
                        {
                            targetMitama = DataManager.GetVMitama().GetData(i);
                        }
                    }
                }

                this.evolutionMgr.Init(
                materialIndex,
                targetMitama);
                this.evolutionMgr.SetFinishAnimeCallbackFunc(this.ShowBtn);

                gameObject.GetComponent<GachaManager>().HideBG(true);
            }
            else if (idx == this.CHARGE_GACHA_10_IDX)
            {
                // The ten-pull shows IDs 1 to 10 in order.
                ushort[] mitamaID = new ushort[10] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

                this.chargeGachaMgr.Init(ChargeGachaAnimation.E_TYPE.TEN, mitamaID);
                this.chargeGachaMgr.SetFinishAnimeCallbackFunc(this.ShowBtn);
            }
            else if (idx == this.CHARGE_GACHA_1_IDX)
            {
                ushort[] mitamaID = new ushort[1] { 1 };

                // The single pull passes one ID with the STRAT type.
                this.chargeGachaMgr.Init(ChargeGachaAnimation.E_TYPE.STRAT, mitamaID);
                this.chargeGachaMgr.SetFinishAnimeCallbackFunc(this.ShowBtn);
            }
            else if (idx <= FREE_GACHA_MAX_IDX && idx > CHARGE_GACHA_1_IDX)
            {
                // Free gacha gets idx-11 entries, all ID 1: idx 12 gives one entry and idx 21
                // gives ten.
                ushort[] mitamaID = new ushort[(idx - CHARGE_GACHA_1_IDX)];
                for (int i = 0; i < mitamaID.Length; i++)
                {
                    mitamaID[(i)] = 1;
                }
                this.freeGachaMgr.Init(mitamaID);
                this.freeGachaMgr.SetFinishAnimeCallbackFunc(this.ShowBtn);
            }

            // Reached for every button but the last, after one animation has been started.
            this.isDispAnime = true;
        }
    }


    /// <summary>
    /// Finish callback shared by every animation. It undoes the hiding done in ClickedTestBtn,
    /// showing the buttons, the status and command UI, and the gacha background again.
    /// </summary>
    private void ShowBtn()
    {
        // btn
        for (int i = 0; i < this.strBtn.Length; i++)
        {
            this.objBtn[i].SetActive(true);
        }

        // other
        UserStatus user = gameObject.GetComponent<UserStatus>();
        user.Show();

        MainCommand cmd = gameObject.GetComponent<MainCommand>();
        cmd.Show();

        GachaManager gacha = gameObject.GetComponent<GachaManager>();
        // Called after every animation, including the gacha ones, which did not hide the
        // background.
        gacha.HideBG(false);
    }


    // Update is called once per frame
    private void Update()
    {

    }
}
