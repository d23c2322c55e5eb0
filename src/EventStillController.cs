/*
 * Manages event stills. Before an event starts, it scans the script for mini-still commands and
 * requests each distinct atlas once. On request, it shows and removes a mini-still sprite, and a
 * tutorial still with a close button. Update reapplies the mini-still's sprite depth every frame,
 * and Destroy removes whichever stills are still shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventStillController : MonoBehaviour {

	// ミニスチル
	private GameObject m_objStill;
	private GameObject m_objTutorialStill;

	public void ReqeustResourceLoad()
	{
		this.LoadStillAtlus();
	}

	public void Init()
	{
	}

	private void LoadStillAtlus()
	{
		var the_list = new List<int>();
		// Reads the static script data, so it needs a finished build. A still used by several
		// commands is requested only once.
		for (int i = 0 ; i < EventManager.m_ScriptData.NUM ; i ++)
		{
			var the_command = EventManager.m_ScriptData.GetCommandID(i);
			if (the_command == EventCommand.eEventCommand.MiniStillShow)
			{
				var the_arg = EventManager.m_ScriptData.GetArgument(i, 0);
				if (the_list.Contains(the_arg) == false) {
					the_list.Add(the_arg);
				}
			}
		}

		for (int i = 0 ; i < the_list.Count ; i ++)
		{
			var atlas_name = EventUtil.GetEventMiniStillAtlasName(the_list[i]);
			AtlasManager.Instance.RequestResourceLoadAsync(
				atlas_name, AtlasManager.ResourceType.ATLAS, null);
		}
	}

	public void PutMiniStill(int nStill)
	{
		string name = EventUtil.GetEventMiniStillName(nStill);
		// Centered horizontally, with the bottom pivot at y 661.
		var uiLS = new UILayoutSprite(
			UILayer.LAYER_FRONT, name, UIManager.Instance.ImageWidth/2, 661, false);
		uiLS.uiAtlas = AtlasManager.Instance.GetEventMiniStillAtlas(nStill);
		uiLS.uiPivot = UIWidget.Pivot.Bottom;

		m_objStill = UIManager.Instance.CreateSprite(
			uiLS, null);

		UpdateMiniStillDepth();
	}

	private void UpdateMiniStillDepth()
	{
		if(m_objStill) {
			UISprite sp = m_objStill.GetComponent<UISprite>();
			// Reapplied every frame from Update, so the still keeps depth 60004.
			sp.depth = 60004;
		}
	}

	public void PopMiniStill()
	{
		GameObject.Destroy(m_objStill.gameObject);
		m_objStill = null;
	}

	public void PushTutorialStill(int nStillID)
	{
		m_objTutorialStill = new GameObject("TutorialStill");
		var stillName = "stl_tutorial_" + string.Format("{0:000}", nStillID);
		var uiLS = new UILayoutSprite(
			UILayer.LAYER_FOREFRONT, stillName, UIManager.Instance.ImageWidth/2, UIManager.Instance.ImageHeight/2, false);
		uiLS.uiAtlas = AtlasManager.Instance.GetTutorialAtlas(nStillID);

		GameObject obj = UIManager.Instance.CreateSprite(
			uiLS, null);
		UIManager.RelateParentChild(m_objTutorialStill, obj, true);

		// The close button's rectangle starts at the still's top-left corner and is then shifted
		// by half its 72 size to give a center. With PosX 320 and Width 400, x becomes 120 and
		// then 156.
		RECTS16 rect = new RECTS16((short)(uiLS.PosX - uiLS.Width / 2),
		                       (short)(uiLS.PosY - uiLS.Height / 2),
		                       (short)72, (short)72);
		
		rect.x += (short)(rect.w / 2);
		rect.y += (short)(rect.h / 2);
		// The button calls CallbackCloseTutorial on the event command's object.
		var uiLB = new UILayoutButton(UILayer.LAYER_FOREFRONT, "com_btn_batu", EventManager.Instance.m_Command.gameObject, "CallbackCloseTutorial", rect ,true,E_SE.COMMON_END, string.Empty);
		obj = UIManager.Instance.CreateButton(uiLB, null);
		UIManager.RelateParentChild(m_objTutorialStill, obj, false);
	}

	public void PopTutorialStill()
	{
		// Frees the tutorial atlas, then destroys the container, which holds the still and its
		// close button.
		AtlasManager.Instance.DeleteAtlas(AtlasManager.AtlasType.Type.AT_TUTORIAL);
		GameObject.Destroy(m_objTutorialStill.gameObject);
		m_objTutorialStill = null;
	}

	private void Update()
	{
		UpdateMiniStillDepth();
	}

	public void Destroy()
	{
		if(m_objStill != null)
		{
			this.PopMiniStill();
		}
		if (m_objTutorialStill != null)
		{
			this.PopTutorialStill();
		}
	}
}
