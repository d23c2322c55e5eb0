/*
 * Holds a tutorial number on a button object, read and written through Index.
 */
using UnityEngine;

//クリック時に取得するチュートリアル番号を保持するクラス
public class OtherMenuTutorialBtnIndex : MonoBehaviour
{
    //チュートリアルたんばん番号
    private ushort uBtnIndex;

    public ushort Index
    {
        get { return uBtnIndex; }
        set { uBtnIndex = value; }
    }
}
