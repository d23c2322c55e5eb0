/*
 * Loads and shows the event screen's background sprite and a black full-screen mask.
 * ReqeustResourceLoad scans the event script for background commands and queues their atlases.
 * PutBG later builds the sprite from the atlas matching the background ID, Init creates the mask,
 * and Destroy tears both down. The mask sits at depth 60000 and the background at 60001, so the
 * background draws over the mask.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//イベント画面背景制御クラス(背景,マスク)
public class EventBgController : MonoBehaviour
{
	private GameObject m_objBG;						// 背景
	private GameObject m_objMask;					// マスク
	
	//イベント戦闘背景のリソース読み込みをリクエスト
	public void ReqeustResourceLoad()
	{
		//BG画像アトラスの読み込みリクエストを投げる
		LoadBgAtlus();
	}
	
	//初期化
	public void Init()
	{
		//マスクの作成
		CreateMask();
	}
	
	//イベント戦闘背景のアトラスの読み込みリクエストを投げる
	private void LoadBgAtlus()
	{
		// Holds the unique background IDs found in the script, so each atlas is requested once
		// however often its background is used.
		List<int> bgNum = new List<int>();
		
		for (int i = 0 ; i < EventManager.m_ScriptData.NUM; ++i)
		{
			// A command ID of 0 is accepted alongside BG. For either, argument 0 is the background
			// ID, and -1 is skipped.
			if(EventManager.m_ScriptData.GetCommandID(i)==EventCommand.eEventCommand.BG
					|| (int)EventManager.m_ScriptData.GetCommandID(i)==0)
			{
				int bgID = EventManager.m_ScriptData.GetArgument(i, 0);
				if (bgID != -1 && bgNum.Contains(bgID)==false)
				{
					bgNum.Add(bgID);
				}
			}
		}
		
		// Sends one asynchronous atlas load per distinct background; with IDs 3, 5, 3 in the
		// script, only two requests go out.
		for (int i = 0; i < bgNum.Count; ++i)
		{
			string atlasName = EventUtil.GetEventBgAtlasName(bgNum[i]);
			AtlasManager.Instance.RequestResourceLoadAsync(atlasName, AtlasManager.ResourceType.ATLAS);
		}
	}
	
	//背景の設定
	public void PutBG(int nBG)
	{
		//背景の設定
		string bgName = EventUtil.GetEventBgName(nBG);
		
		//スプライトで背景を設定
		UILayoutSprite	layout = new UILayoutSprite(UILayer.LAYER_FRONT, bgName, 0, 0, false);
		layout.uiAtlas = AtlasManager.Instance.GetEventBgAtlas(nBG);
		layout.uiPivot = UIWidget.Pivot.TopLeft;
		// Destroys any earlier background before replacing the reference.
		if (m_objBG != null)
		{
			PopBG();
		}
		m_objBG = UIManager.Instance.CreateSprite(layout, null);
		
		UpdateBGDepth();
	}
	
	//背景をはがす
	private void PopBG()
	{
		GameObject.Destroy(m_objBG.gameObject);
		
		m_objBG = null;
	}
	
	//背景のdepthを更新
	private void UpdateBGDepth()
	{
		if (m_objBG)
		{
			//背景
			UISprite bg = m_objBG.GetComponent<UISprite>();
			bg.depth = 60001;				//背景
		}
	}
	
	//マスクを生成
	private void CreateMask()
	{
		UILayoutActiveSprite layout = new UILayoutActiveSprite(UILayer.LAYER_FRONT, "fadeMask", 0, 0, UIManager.Instance.ImageWidth, UIManager.Instance.ImageHeight);
		layout.uiPivot	= UIWidget.Pivot.TopLeft;											// Pivot指定
		layout.uiAtlas = AtlasManager.Instance.GetCommonAtlas();							// アトラス指定
		m_objMask		= UIManager.Instance.CreateActiveSprite(layout, null);
		
		UISprite uiSprite = m_objMask.GetComponent<UISprite>();
		uiSprite.color		= Color.black;
		uiSprite.alpha	= UIManager.Instance.DisableMaskAlpha;
		
		UpdateMaskDepth();
	}
	
	//マスクのdepthを更新
	private void UpdateMaskDepth()
	{
		if (m_objMask)
		{
			UISprite uiSprite = m_objMask.GetComponent<UISprite>();
			uiSprite.depth	= 60000;		//マスク
		}
	}
	
	//破棄
	public void Destroy()
	{
		if (m_objBG != null)
		{
			//背景破棄
			GameObject.Destroy(m_objBG.gameObject);
			m_objBG = null;
		}

		if (m_objMask != null)
		{
			//マスク破棄
			GameObject.Destroy(m_objMask.gameObject);
			m_objMask = null;
		}
	}
}
