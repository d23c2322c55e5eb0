using UnityEngine;

/// <summary>
/// Handles dragging and interaction for Mitama sprites in the UI.
/// Attach to a Mitama object with a UIWidget and a Collider.
/// </summary>
public class MitamaInteract : MonoBehaviour
{
    private const int AddDepth = 100;
    private UIWidget uiWidget;
    private int defaultDepth;
    private bool isPressed;
    private GameObject hoverObject;
    private Vector3 defaultPos = Vector3.zero;

    // --- Initialization ---
    public void Init(UIWidget widget, int slot)
    {
        uiWidget = widget;
        if (uiWidget)
        {
            defaultDepth = uiWidget.depth;
        }
    }

    private void SetDefaultPos()
    {
        defaultPos.x = transform.position.x;
        defaultPos.y = transform.position.y;
        defaultPos.z = transform.position.z;
    }

    // --- Interaction callbacks ---
    /// <summary>
    /// Called when pressed or released. Handles drag start/end and depth.
    /// </summary>
    private void OnPress(bool isDown)
    {
        if (isDown)
        {
            InputManager.Instance.SetDragObject(gameObject);
            // The start position is captured on each press, so release snaps back to where this
            // drag began.
            SetDefaultPos();
            if (uiWidget)
            {
                // Raising depth by 100 draws the held widget above its siblings; release restores
                // the depth recorded in Init, not this value.
                uiWidget.depth += AddDepth;
            }
        }
        else
        {
            InputManager.Instance.ResetDragObject();
            if (uiWidget)
            {
                uiWidget.depth = defaultDepth;
            }
            transform.position = new Vector3(defaultPos.x, defaultPos.y, defaultPos.z);
        }
        isPressed = isDown;
        Collider collider = GetComponent<Collider>();
        if (collider)
        {
            // Turning the collider off while held keeps raycasts from hitting this widget, so
            // UICamera.currentTouch.current can resolve to whatever lies underneath, such as an
            // enemy.
            collider.enabled = !isPressed;
        }
    }

    /// <summary>
    /// Called when dragging. Updates position and checks for hover over EnemyInteract.
    /// </summary>
    private void OnDrag(Vector2 delta)
    {
        if (isPressed)
        {
            // The NGUI delta is added to local position, while the snap-back restores world
            // position.
            transform.localPosition += (Vector3)delta;
            GameObject currentTouch = UICamera.currentTouch.current;
            if (currentTouch != null)
            {
                var enemyInteract = currentTouch.GetComponent<EnemyInteract>();
                if (enemyInteract != null && hoverObject != currentTouch)
                {
                    string str = string.Format("Drag and Hover {0} on {1}", currentTouch.name, gameObject.name);
                    print(str);
                }
            }
            // Remembering the last hovered object logs each enemy only once per entry rather than
            // on every drag event.
            hoverObject = currentTouch;
        }
    }
}
