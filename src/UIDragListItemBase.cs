using UnityEngine;

[AddComponentMenu("MyNGUI/UIDragListItemBase")]
public class UIDragListItemBase : MonoBehaviour
{
	protected UIWidget uiWidget;
	
	protected int itemIndex = -1;
	public int ItemIndex{
		get{return itemIndex;}
	}
	protected Vector3 defaultScale = Vector3.one;

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	/// <param name="index">Index.</param>
	public virtual void Init(int index, bool _isJobSelect)
	{
		itemIndex = index;
		// The object must carry a UIWidget, because its pivot is set below.
		uiWidget = gameObject.GetComponent<UIWidget>();

		Vector3 scale = gameObject.transform.localScale;
		// The current scale is saved as the default so later resizing can go back to it.
		defaultScale = new Vector3(scale.x, scale.y, scale.z);
		
		// A right pivot means later size changes grow the widget from its right edge.
		uiWidget.pivot = UIWidget.Pivot.Right;
	}

	/// <summary>
	/// Raises the focus event.
	/// </summary>
	/// <param name="isFocus">If set to <c>true</c> is focus.</param>
	public virtual void OnFocus(bool isFocus)
	{
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
