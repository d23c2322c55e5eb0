/*
 * Holds a public scroll index field, starting at zero, on a component.
 */
using UnityEngine;

public class GosankeInfoDetail : MonoBehaviour {
    public int scrollIndex = 0;
}
