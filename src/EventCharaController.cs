/*
 * Shows, hides and animates up to three character portraits on the event screen, one slot per
 * position, with the position enum cast to an index. ReqeustResourceLoad queues atlases for every
 * still used by CharaShow commands. PushFace builds a portrait from that atlas and plays a slide,
 * fade or no animation, PopFace marks a slot free and plays the exit, and DeleteFace destroys the
 * sprites of freed slots. Animation progress is reported through EventManager's FinishAnime flag,
 * which is cleared when an animation starts and set again by the FinishAnime callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//イベント画面人物制御クラス
public class EventCharaController : MonoBehaviour
{
	//キャラ情報
	private struct CharaCtrlData
	{
		public GameObject	objSprite;			// スプライト
		public int	nCharaID;					// キャラID
		public byte	byteCuurentAlpa;			// 現在のα値
		
		//初期化
		public void Init()
		{
			objSprite			= null;
			nCharaID			= -1;
			byteCuurentAlpa		= 0;
		}
	}
	/// <summary>
	/// Indexed by the position enum value, so positions must cast to 0, 1 or 2.
	/// </summary>
	private CharaCtrlData[] m_CharaCtrlData = new CharaCtrlData[3];
	private const short m_Y	= 255;						// キャラのスプライトのY座標
	
	//イベント戦闘人物のリソース読み込みをリクエスト
	public void ReqeustResourceLoad()
	{
		//人物画像アトラスの読み込みリクエストを投げる
		LoadCharaAtlus();
	}
	
	//初期化
	public void Init()
	{

	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Awake is called when the script instance is being loaded.
	void Awake()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	void OnDestroy()
	{

	}
	
	//イベント戦闘用人物のアトラスの読み込みリクエストを投げる
	private void LoadCharaAtlus()
	{
		List<int> charaNum = new List<int>();
		
		for (int i = 0 ; i < EventManager.m_ScriptData.NUM; ++i)
		{
			if(EventManager.m_ScriptData.GetCommandID(i)==EventCommand.eEventCommand.CharaShow)
			{
				// Argument 1 of CharaShow is the character ID, but atlases are keyed by the
				// character's still ID, so two characters sharing a still produce one request.
				int charaID		= EventManager.m_ScriptData.GetArgument(i, 1);
				int CharaStillID	= DataManager.GetNPC(charaID).StillID;
				
				if (	charaNum.Contains(CharaStillID)==false)
				{
					charaNum.Add(CharaStillID);
				}
			}
		}
		
		for (int i = 0; i < charaNum.Count; ++i)
		{
			string atlasName = EventUtil.GetEventCharaStillName(charaNum[i]);
			AtlasManager.Instance.RequestResourceLoadAsync(atlasName, AtlasManager.ResourceType.ATLAS);
		}
	}
	
	//顔を取得
	public void PushFace(EventDefs.eCharaPos eCharaPos, int nCharaID, EventDefs.eCharaFaceID eFaceID, EventDefs.eCharaAnime eAnime)
	{
		
		// Any portrait already in this slot is replaced: its sprite is destroyed and the slot is
		// reset before the new one is built.
		int	nIndex = (int)eCharaPos;
		
		if ( m_CharaCtrlData[nIndex].objSprite != null )
		{
			//いるならはがす
			GameObject.Destroy(m_CharaCtrlData[nIndex].objSprite.gameObject);
			m_CharaCtrlData[nIndex].objSprite = null;
		}
		//初期化
		m_CharaCtrlData[nIndex].Init();
		m_CharaCtrlData[nIndex].nCharaID	= nCharaID;
		m_CharaCtrlData[nIndex].byteCuurentAlpa	= 0;
		
		//キャラの表示
		int nCharaStillID = DataManager.GetNPC(nCharaID).StillID;
		
		// The texture name is built from the still ID and the face, e.g. still 12 with face 3
		// gives stl_cha_event_0012_3.
		string texName = GetFaceTextureName(nCharaStillID, eFaceID);
		
		//スプライトで人物を設定
		UILayoutSprite	layout	= new UILayoutSprite(UILayer.LAYER_FRONT, texName, GetCharaStartPoint(eCharaPos, eAnime), m_Y, false);
		layout.uiAtlas			= AtlasManager.Instance.GetEventCharaAtlas(nCharaStillID);
		layout.uiPivot			= UIWidget.Pivot.TopLeft;
		m_CharaCtrlData[nIndex].objSprite		= UIManager.Instance.CreateSprite(layout, null);
		
		// Slide and fade clear FinishAnime and rely on the FinishAnime callback to set it again,
		// while immediate display sets it at once. An animation value not listed here leaves the
		// flag as it was.
		switch(eAnime)
		{
		case EventDefs.eCharaAnime.SLIDE:
			EventManager.Instance.m_Command.FinishAnime	= false;
			SlideIn(eCharaPos);											//スライドでイン
			break;
			
		case EventDefs.eCharaAnime.IMMEDIATE:					// 即表示
			EventManager.Instance.m_Command.FinishAnime	= true;
			break;
		case EventDefs.eCharaAnime.FADE:
			EventManager.Instance.m_Command.FinishAnime	= false;
			FadeIn(eCharaPos);											//でフェードでイン
			break;
		}
	}
	
	//顔をはがす
	public void PopFace(EventDefs.eCharaPos eCharaPos, EventDefs.eCharaAnime eAnime)
	{
		
		int	nIndex = (int)eCharaPos;
		
		// Only a slot with a live sprite can be popped; an empty slot logs an error and leaves
		// FinishAnime untouched.
		if ( m_CharaCtrlData[nIndex].objSprite == null )
		{
			//キャラがいないなら虚空
			Debug.LogError("位置: "+eCharaPos+"に人物が配置されていません");
			return;
		}
		
		//人物IDの登録を消す
		m_CharaCtrlData[(int)eCharaPos].nCharaID = -1;	
		
		switch(eAnime)
		{
		case EventDefs.eCharaAnime.SLIDE:
			EventManager.Instance.m_Command.FinishAnime	= false;
			SlideOut(eCharaPos);											//スライドでアウト
			break;
			
		case EventDefs.eCharaAnime.IMMEDIATE:					// 即消去
			EventManager.Instance.m_Command.FinishAnime	= true;
			break;
		case EventDefs.eCharaAnime.FADE:
			EventManager.Instance.m_Command.FinishAnime	= false;
			FadeOut(eCharaPos);											//でフェードでアウト
			break;
		}
	}
	
	//顔を消す
	public void DeleteFace(bool bForce = false)
	{
		// Without bForce, only slots already freed by PopFace are cleared; with bForce, all three
		// slots are freed and cleared.
		for(int i= 0; i<3; i++)
		{
			//強制削除の場合
			if (bForce==true)
			{
				m_CharaCtrlData[i].nCharaID = -1;
			}
			
			//人物IDの登録が消えていて、スプライトが残っているならはがす
			if ( m_CharaCtrlData[i].nCharaID == -1 && m_CharaCtrlData[i].objSprite != null )
			{
				GameObject.Destroy(m_CharaCtrlData[i].objSprite.gameObject);
				m_CharaCtrlData[i].Init();
			}			
		}
	}
	
	//顔のテクスチャ名を取得
	private string GetFaceTextureName(int nStillID, EventDefs.eCharaFaceID eFaceID)
	{
		string szTexName = "stl_cha_event_" + String.Format("{0:0000}" + "_{1}", nStillID, (int)eFaceID);
		return szTexName;
	}
	
	//スタート地点のxピクセル値を返す
	private short GetCharaStartPoint(EventDefs.eCharaPos eCharaPos, EventDefs.eCharaAnime eAnime)
	{
		short sCharaX = 0;
		
		//スライド登場・スライド退場は画面外の始点を返す
		if ( (int)eAnime == (int)EventDefs.eCharaAnime.SLIDE )
		{
			switch ( eCharaPos ) 
			{
			case EventDefs.eCharaPos.CENTER:
				sCharaX = -198;
				break;
			case EventDefs.eCharaPos.LEFT:
				sCharaX = -338;
				break;
			case EventDefs.eCharaPos.RIGHT:
				sCharaX = 368;
				break;
			}
		}
		else	//それ以外は終点を返す
		{
			sCharaX = GetCharaEndPoint(eCharaPos);
		}
		
		return sCharaX;
	}
	
	//終点地点のxピクセル値を返す
	private short GetCharaEndPoint(EventDefs.eCharaPos eCharaPos)
	{
		short sCharaX = 0;
		
		// Gives the final X for each position; a position not listed returns 0.
		switch ( eCharaPos ) 
		{
		case EventDefs.eCharaPos.CENTER:
			sCharaX = 15;
			break;
		case EventDefs.eCharaPos.LEFT:
			sCharaX = -125;
			break;
		case EventDefs.eCharaPos.RIGHT:
			sCharaX = 155;
			break;
		}
		
		return sCharaX;
	}
	
	//スライドインの表現
	private void SlideIn(EventDefs.eCharaPos eCharaPos)
	{
		float fTime = 0.3f;	//アニメ時間
		
		//座標
		Vector2 vec		= new Vector2((float)GetCharaEndPoint(eCharaPos), m_Y);
		// Only the position animation carries the FinishAnime callback, so the slide counts as
		// finished when the move ends. The alpha animation runs alongside over the same 0.3
		// seconds.
		UIAnimeRequestParamVector2D param = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN, fTime, vec, this, "FinishAnime");
		UIAnimeManager.Instance.RequestAnime(m_CharaCtrlData[(int)eCharaPos].objSprite, param);
		//透過度
		UISprite uiSprite			= m_CharaCtrlData[(int)eCharaPos].objSprite.GetComponent<UISprite>();
		uiSprite.alpha	= 0.0f;
		UIAnimeRequestParamFloat paramAlpha = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, fTime, 1.0f);
		UIAnimeManager.Instance.RequestAnime(m_CharaCtrlData[(int)eCharaPos].objSprite, paramAlpha);
	}

	//スライドアウトの表現
	private void SlideOut(EventDefs.eCharaPos eCharaPos)
	{
		float fTime = 0.3f;	//アニメ時間
		//座標
		Vector2 vec	= new Vector2((float)GetCharaStartPoint(eCharaPos, EventDefs.eCharaAnime.SLIDE), m_Y);
		UIAnimeRequestParamVector2D param = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN, fTime, vec, this, "FinishAnime");
		UIAnimeManager.Instance.RequestAnime(m_CharaCtrlData[(int)eCharaPos].objSprite, param);
		//透過度
		UISprite uiSprite			= m_CharaCtrlData[(int)eCharaPos].objSprite.GetComponent<UISprite>();
		uiSprite.alpha	= 1.0f;
		UIAnimeRequestParamFloat paramAlpha = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, fTime, 0.0f);
		UIAnimeManager.Instance.RequestAnime(m_CharaCtrlData[(int)eCharaPos].objSprite, paramAlpha);
	}
	
	//フェードインの表現
	private void FadeIn(EventDefs.eCharaPos eCharaPos)
	{
		float fTime = 0.3f;	//アニメ時間

		//透過度
		UISprite uiSprite			= m_CharaCtrlData[(int)eCharaPos].objSprite.GetComponent<UISprite>();
		uiSprite.alpha	= 0.0f;
		// Alpha starts at 0, and the callback on this request sets FinishAnime when the fade
		// completes.
		UIAnimeRequestParamFloat paramAlpha = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, fTime, 1.0f, this, "FinishAnime");
		UIAnimeManager.Instance.RequestAnime(m_CharaCtrlData[(int)eCharaPos].objSprite, paramAlpha);
	}
	
	//フェードアウトの表現
	private void FadeOut(EventDefs.eCharaPos eCharaPos)
	{
		float fTime = 0.3f;	//アニメ時間
		
		//透過度
		UISprite uiSprite			= m_CharaCtrlData[(int)eCharaPos].objSprite.GetComponent<UISprite>();
		uiSprite.alpha	= 1.0f;
		UIAnimeRequestParamFloat paramAlpha = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, fTime, 0.0f, this, "FinishAnime");
		UIAnimeManager.Instance.RequestAnime(m_CharaCtrlData[(int)eCharaPos].objSprite, paramAlpha);
	}
	
	//アニメ終了
	private void FinishAnime()
	{
		// Named as the completion callback in the animation requests above; it tells EventManager
		// that the current command's animation is done.
		EventManager.Instance.m_Command.FinishAnime	= true;
	}
	
	//話者を知る
	public void NotifySpeaker(int nSpeaker)
	{
		foreach (CharaCtrlData data in m_CharaCtrlData)
		{
			if (data.objSprite == null)		//人物がいなかったら次のループへ
			{ continue; }
			
			UISprite uiSprite = data.objSprite.GetComponent<UISprite>();
			if (uiSprite == null)			//コンポーネントがなかったら次のループ
			{ continue; }
			
			//しゃべってたら描画順を前にして、白くしたままにする
			if (data.nCharaID == nSpeaker)
			{
				uiSprite.depth = 60003;
				uiSprite.color = Color.white;
			}
			else	//しゃべっていなかったら描画順を後にしてグレーアウトさせる
			{
				uiSprite.depth = 60002;
				uiSprite.color = Color.gray;
			}
		}
	}
	
	//破棄
	public void Destroy()
	{
		for(int i= 0; i<m_CharaCtrlData.Length; i++)
		{
			if (m_CharaCtrlData[i].objSprite != null)
			{
				GameObject.Destroy(m_CharaCtrlData[i].objSprite.gameObject);
				m_CharaCtrlData[i].objSprite	= null;
			}
		}
		
		//イベント人物・背景画像用アトラスを削除
		AtlasManager.Instance.DeleteAtlas(AtlasManager.AtlasType.Type.AT_EVENT);
		
		//自分を破棄
		GameObject.Destroy(this);
	}
}
