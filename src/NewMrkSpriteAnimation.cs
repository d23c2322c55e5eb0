/*
 * Cycles the sprite names of all registered NEW mark sprites in step, repeating forever: seven
 * swaps at SEC_PER_SPR each, then a NEXT_ANIME_WAIT_SEC pause. Init adds sprites to a list, and
 * Update drives both the swap timer and the pause timer.
 */
#define ENABLE_LOG

using UnityEngine;
using System.Collections.Generic;

//============================================================
/// <summary>
/// NEWマーク点滅アニメーションクラス
/// </summary>
//============================================================
public class NewMrkSpriteAnimation
    :MonoBehaviour
{
    //==================================================================
    private const float SEC_PER_FRAME   = 0.033333335f;        // 1フレームの秒数
    private const float SEC_PER_SPR     = 0.06666667f;      // 1枚の画像当たりの秒数
    private const float NEXT_ANIME_WAIT_SEC = 4.0f;         // 次のアニメーション開始までの時間
    private const int SPRITE_NUM        = 7;                // 画像枚数

    //==================================================================
    private List<UISprite> mrkUISpr = null;                 // 点滅開始する画像
    private int     sprIdx = 0;                             // 表示画像インデックス
    private float   animeTimer = 0.0f;                      // 画像変更用カウンタ
    private float   waitTimer = 0.0f;                       // インターバル用カウンタ
    private string  sprNameHeader = "com_icon_new_";        // アニメーション用画像名称

    /// <summary>
    /// Starts true, so the first cycle begins on the first Update without a pause.
    /// </summary>
    private bool    isStartSprAnime = true;      // スプライトアニメーション中かどうか

    //------------------------------------------------------
    /// <summary>
    /// イニシャライズ
    /// </summary>
    //------------------------------------------------------
    public void Init( GameObject mrkObj )
    {
        // 初回作成
        if( mrkUISpr == null )
            mrkUISpr = new List<UISprite>();
        // The list is created on the first call only; later calls append, so one component can
        // drive several marks. Init must run before the first swap, because Update reads
        // mrkUISpr.Count.
        mrkUISpr.Add( mrkObj.GetComponent<UISprite>() );
    }
    //------------------------------------------------------
    /// <summary>
    /// 演出update関数
    /// </summary>
    //------------------------------------------------------
    void Update()
    {
        // 間隔調整
        if( isStartSprAnime == false )
        {
            waitTimer += Time.deltaTime;
            if( waitTimer >= NEXT_ANIME_WAIT_SEC )
            {
                isStartSprAnime = true;  // スプライトアニメーション中かどうか
                waitTimer = 0.0f;
            }
        }
        // マーク点滅　画像切り替える
        else if( isStartSprAnime == true )
        {
            animeTimer += Time.deltaTime;
            if( animeTimer >= SEC_PER_SPR )
            {
                sprIdx ++;
                if( sprIdx == SPRITE_NUM )
                {
                    sprIdx = 0;
                    // The seventh swap wraps the index to 0, so a cycle shows 01 to 06 and ends on
                    // 00 before the pause.
                    isStartSprAnime = false;
                }
                // スプライト画像切り替え
                for (int index = 0; index < mrkUISpr.Count; index++)
                {
                    mrkUISpr[ index ].spriteName = sprNameHeader + string.Format("{0:00}", sprIdx);
                }
                
                animeTimer = 0.0f;
            }
        }
    }
}
