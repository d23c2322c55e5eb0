/*
 * Passes drag deltas on to the TerritorySelect given to Init, so Init must run before any drag.
 */
using UnityEngine;

public class TerritorySelectItem : MonoBehaviour {

    private TerritorySelect territorySelect;

    public TerritorySelectItem()
    {
    }

    public void Init(TerritorySelect _territorySelect)
    {
        territorySelect = _territorySelect;
    }

    private void OnDrag(Vector2 delta)
    {
        territorySelect.Drag(delta);
    }
}
