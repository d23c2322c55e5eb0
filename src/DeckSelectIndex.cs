/*
 * Unity component that holds one public deck number on its GameObject.
 */
using UnityEngine;

public class DeckSelectIndex : MonoBehaviour {
    //  デッキ番号
    public int deckIndex;
}
