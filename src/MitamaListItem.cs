/*
 * Forwards drag and press events to the MitamaList passed to Init; before Init runs, every event
 * is silently ignored.
 */
using UnityEngine;

public class MitamaListItem : MonoBehaviour
{
	private MitamaList mitamaList;
	bool isEnabled;

	public void Init(MitamaList mtmList)
	{
		mitamaList = mtmList;
		isEnabled = true;
	}
	
	private void OnDrag(Vector2 delta)
	{
		if(isEnabled && mitamaList != null)
		{
			mitamaList.Drag(delta);
		}
	}
	
	private void OnPress(bool isPress)
	{
		if(isEnabled && mitamaList != null)
		{
			mitamaList.Press(isPress);
		}
	}
}
