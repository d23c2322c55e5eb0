using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Builds every screen of the game. Each Create* instantiates the part that the layout's UIType
/// names (UILayoutBase.GetPrefabObject), sets its NGUI widgets from the layout and puts it under
/// the root object of the layout's layer. Layout positions count from the top-left corner of a
/// 540 x 960 image; without a parent they are turned into the layer root's coordinates, with a
/// parent they are offsets from the parent (y downwards). The layer roots, the cameras, the fade
/// masks and the common dialogs live as long as the application; the parts a scene built are
/// destroyed by ChangeScene.
/// </summary>
public class UIManager : MonoBehaviour
{
	#region 定数
	private const int	IMAGE_WIDTH				= 540;		// レイアウト画像の幅
	private const int	IMAGE_HEIGHT			= 960;		// レイアウト画像の高さ
	private const float	DISABLE_MASK_ALPHA		= 0.5f;		// 入力を遮るマスクのアルファ
	private const float	LONG_TAP_DURATION		= 0.5f;		// 長押しと判定する秒数
	private const int	MASK_DEPTH				= 150000;	// フェードマスクの描画順
	private const string FADE_MASK_SPRITE		= "fadeMask";
	private const string SCROLL_BAR_FG_SPRITE	= "com_prt_scroll_01";	// リストのスクロールバー
	private const string SCROLL_BAR_BG_SPRITE	= "com_prt_scroll_00";
	private const int	SCROLL_BAR_SIZE			= 12;

	/// <summary>
	/// Drawing order of the layer roots: a later entry is drawn over an earlier one. The panel depth
	/// of each root is its index here.
	/// </summary>
	private static readonly UILayer[] layerOrder = {
		UILayer.LAYER_REARMOST,
		UILayer.LAYER_BG_EFFECT,
		UILayer.LAYER_REAR,
		UILayer.LAYER_MIDDLE,
		UILayer.LAYER_LIST,
		UILayer.LAYER_LIST_PARTS,
		UILayer.LAYER_FG_EFFECT,
		UILayer.LAYER_FRONT,
		UILayer.LAYER_FOREFRONT,
		UILayer.LAYER_MASK,
	};
	#endregion

	#region シングルトン
	static private UIManager _instance = null;

	/// <summary>
	/// Looks for an instance in the scene, then the prefab under Resources, then makes a bare
	/// object; a new one is kept under the persistent Managers object.
	/// </summary>
	static public UIManager Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = FindObjectOfType( typeof( UIManager ) ) as UIManager;

				if( _instance == null )
				{
					string path = "prefab/script/" + typeof( UIManager ).ToString();
					Object prefab = Resources.Load(path);
					GameObject obj = (prefab != null) ? Instantiate(prefab) as GameObject : null;
					if( obj != null )
					{
						_instance = obj.GetComponent<UIManager>();
					}
					if( _instance == null )
					{
						obj = new GameObject( typeof( UIManager ).ToString() );
						_instance = obj.AddComponent<UIManager>();
					}

					GameObject mgrs = GameObject.Find( "Managers" );
					if( mgrs == null )
					{
						mgrs = new GameObject( "Managers" );
					}
					DontDestroyOnLoad( mgrs );
					_instance.transform.parent = mgrs.transform;
				}
			}
			return _instance;
		}
	}
	#endregion

	#region 変数
	private bool				isInitializedFirst	= false;

	private GameObject			uiRoot				= null;		// UIのルート
	private Camera				rootCamera			= null;		// UIカメラ
	private GameObject			anchorCamera		= null;		// UIカメラのアンカー
	private GameObject			topEffectCamera		= null;
	private GameObject			fgEffectCamera		= null;
	private GameObject			bgEffectCamera		= null;
	private GameObject			mitamaListCamera	= null;

	private Dictionary<UILayer, GameObject>	layerObject	= new Dictionary<UILayer, GameObject>();
	private Dictionary<UILayer, int>		layerDepth	= new Dictionary<UILayer, int>();

	// シーンを跨いで残すオブジェクト（フェード、ナウローディング、読み込み進捗）
	private List<GameObject>	persistentObjects	= new List<GameObject>();

	private FadeManager			fadeManager			= null;
	private QuakeEffect			quakeEffect			= null;
	private MitamaList			_mitamaList			= null;
	private bool				isUpdateLayerPanel	= false;

	private UIAtlas				uiCommonAtlas		= null;
	private UIAtlas				uiSceneAtlas		= null;
	private UIFont				uiMainFont			= null;

	// 共通ダイアログ
	private ConfirmDialog					confirmDialog			= null;
	private YesNoDialog						yesNoDialog				= null;
	private NetErrorYesNoDialog				retryYesNoDialog		= null;
	private ErrorDialog						errorDialog				= null;
	private OtherMenuConfirmDialog			otherMenuConfirmDialog	= null;
	private WebViewDialog					webViewDialog			= null;
	private PurchaseHougyokuMenu			purchaseMenu			= null;
	private IncreasePossessMitamaNumDialog	increaseMitamaDialog	= null;
	private WarningDialog					tipsDialog				= null;

	public	Color				defaultBlack				= Color.black;
	public	Color				defaultWhite				= Color.white;
	public	Color				defaultMidashiColor			= new Color( 1.0f, 0xC0 / 255.0f, 0.0f );		// 見出し（黄色系）
	public	Color				defaultGeneralHeaderColor	= new Color( 0x93 / 255.0f, 0x31 / 255.0f, 0.0f );	// ウィンドウ見出し（茶）
	#endregion

	#region プロパティ
	public int ImageWidth
	{
		get { return IMAGE_WIDTH; }
	}

	public int ImageHeight
	{
		get { return IMAGE_HEIGHT; }
	}

	/// <summary>
	/// Screen pixels per layout pixel: the image is fitted into the screen without cropping.
	/// </summary>
	public float ImageToScreenRatio
	{
		get { return GetImageToScreenRatio(); }
	}

	/// <summary>
	/// Width of the bar left on either side when the screen is wider than the fitted image.
	/// </summary>
	public int ScreenOffsetX
	{
		get { return (int)( ( Screen.width - IMAGE_WIDTH * GetImageToScreenRatio() ) / 2.0f ); }
	}

	public float DisableMaskAlpha
	{
		get { return DISABLE_MASK_ALPHA; }
	}

	public float LongTapDurationDefault
	{
		get { return LONG_TAP_DURATION; }
	}

	public UIAtlas UICommonAtlas
	{
		get
		{
			if( uiCommonAtlas == null )
			{
				uiCommonAtlas = AtlasManager.Instance.GetCommonAtlas();
			}
			return uiCommonAtlas;
		}
	}

	/// <summary>
	/// The atlas of the scene now shown; the layouts that name no atlas draw from it.
	/// </summary>
	public UIAtlas UISceneAtlas
	{
		get
		{
			if( uiSceneAtlas == null )
			{
				uiSceneAtlas = AtlasManager.Instance.GetAtlas( SceneManager.Instance.NowScene );
			}
			return uiSceneAtlas;
		}
	}

	public UIFont UIMainFont
	{
		get
		{
			if( uiMainFont == null )
			{
				uiMainFont = AtlasManager.Instance.GetFont();
			}
			return uiMainFont;
		}
	}

	public Camera RootCamera
	{
		get { InitializeFirst(); return rootCamera; }
	}

	public GameObject AnchorCamera
	{
		get { InitializeFirst(); return anchorCamera; }
	}

	public GameObject UITopEffectCamera
	{
		get { InitializeFirst(); return topEffectCamera; }
	}

	public GameObject UIFgEffectCamera
	{
		get { InitializeFirst(); return fgEffectCamera; }
	}

	public GameObject UIBgEffectCamera
	{
		get { InitializeFirst(); return bgEffectCamera; }
	}

	public GameObject UIMitamaListCamera
	{
		get { InitializeFirst(); return mitamaListCamera; }
	}

	/// <summary>
	/// Root of the fade layer: the fade masks and the now-loading display live under it.
	/// </summary>
	public GameObject fadeMaskLayerObject
	{
		get { return GetLayerObject( UILayer.LAYER_MASK ); }
	}

	/// <summary>
	/// The mitama list, built once for the mitama scene and shared by its menus.
	/// </summary>
	public MitamaList mitamaList
	{
		get { return _mitamaList; }
	}

	public bool IsFinishBuildMitamaList
	{
		get { return _mitamaList != null && _mitamaList.IsFinishBuildList; }
	}
	#endregion

	#region 初期化
	/// <summary>
	/// Builds what lives as long as the application: the UI root with its cameras and one root
	/// object per layer, the fade masks, the common dialogs and the loading progress window. Runs
	/// once.
	/// </summary>
	public void InitializeFirst()
	{
		if( isInitializedFirst )
		{
			return;
		}
		isInitializedFirst = true;

		CreateUIRoot();
		CreateFadeMask();
		CreateDialogs();

		// 読み込み中の進捗表示もフェードのレイヤーに常駐させる
		ResourceManager.Instance.CreateLoadingUI();
		KeepLayerObjects( UILayer.LAYER_MASK );
	}

	/// <summary>
	/// Per-scene set-up for the scenes that load their resources first (SceneBase).
	/// </summary>
	public void Init()
	{
		InitializeFirst();
		InitScene();

		// 御魂シーンでは共有の御魂リストを用意する
		if( SceneManager.Instance.NowScene == SceneType.ST_MITAMA && _mitamaList == null )
		{
			CreateMitamaList();
		}
	}

	/// <summary>
	/// Per-scene set-up for the scenes that start straight away (title, attention): the scene
	/// atlas is read at once.
	/// </summary>
	public void InitSync()
	{
		InitializeFirst();
		InitScene();
		uiSceneAtlas = AtlasManager.Instance.GetAtlas( SceneManager.Instance.NowScene );
	}

	/// <summary>
	/// Called once the scene's resources are loaded: the atlases and the font are read again.
	/// </summary>
	public void InitAfter()
	{
		InitializeFirst();
		uiSceneAtlas	= AtlasManager.Instance.GetAtlas( SceneManager.Instance.NowScene );
		uiCommonAtlas	= AtlasManager.Instance.GetCommonAtlas();
		uiMainFont		= AtlasManager.Instance.GetFont();
	}

	/// <summary>
	/// The common resources were loaded again (a new asset bundle list): forget the old ones.
	/// </summary>
	public void RebuildUI()
	{
		ReleaseResourceReference();
	}

	/// <summary>
	/// Called by SceneManager while the screen is black, just before the next scene loads: the
	/// open dialogs are closed, every part the scene built is destroyed and the atlases change over to
	/// the next scene's (AtlasManager.PrepareChangeScene drops the old scene's and requests the new one's).
	/// </summary>
	public void ChangeScene()
	{
		CloseDialogs();

		foreach( KeyValuePair<UILayer, GameObject> pair in layerObject )
		{
			// リストのレイヤーは共有の御魂リストが自分で管理する
			if( pair.Key == UILayer.LAYER_LIST || pair.Key == UILayer.LAYER_LIST_PARTS )
			{
				continue;
			}
			foreach( Transform child in pair.Value.transform )
			{
				if( !persistentObjects.Contains( child.gameObject ) )
				{
					Destroy( child.gameObject );
				}
			}
		}

		uiSceneAtlas = null;
		AtlasManager.Instance.PrepareChangeScene();
		InitScene();
	}

	private void InitScene()
	{
		layerDepth.Clear();
		foreach( UILayer layer in layerOrder )
		{
			SetEnablePanel( true, layer );
		}
		if( anchorCamera != null )
		{
			anchorCamera.transform.localPosition = Vector3.zero;
		}
	}

	private void ReleaseResourceReference()
	{
		uiCommonAtlas	= null;
		uiSceneAtlas	= null;
		uiMainFont		= null;
	}

	/// <summary>
	/// UI root > UI camera > anchor > one root per layer, and the effect and list cameras beside
	/// the UI camera.
	/// </summary>
	private void CreateUIRoot()
	{
		uiRoot = new GameObject( "UIRoot" );
		DontDestroyOnLoad( uiRoot );

		GameObject cameraObj = CreateChild( uiRoot, "UICamera" );
		rootCamera = cameraObj.AddComponent<Camera>();
		cameraObj.AddComponent<UICamera>();

		anchorCamera = CreateChild( cameraObj, "Anchor" );

		for( int i = 0; i < layerOrder.Length; i++ )
		{
			UILayer layer = layerOrder[ i ];
			GameObject obj = CreateChild( anchorCamera, layer.ToString() );
			UIPanel panel = obj.AddComponent<UIPanel>();
			panel.depth = i;
			layerObject[ layer ] = obj;
		}

		bgEffectCamera		= CreateCamera( "UIBgEffectCamera" );
		fgEffectCamera		= CreateCamera( "UIFgEffectCamera" );
		topEffectCamera		= CreateCamera( "UITopEffectCamera" );
		mitamaListCamera	= CreateCamera( "UIMitamaListCamera" );
	}

	private GameObject CreateCamera( string name )
	{
		GameObject obj = CreateChild( uiRoot, name );
		obj.AddComponent<Camera>();
		return obj;
	}

	private static GameObject CreateChild( GameObject parent, string name )
	{
		GameObject obj = new GameObject( name );
		obj.transform.parent = parent.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		return obj;
	}

	/// <summary>
	/// Two full-screen masks on the fade layer, black and white, handed to the FadeManager, which
	/// also builds the now-loading display there.
	/// </summary>
	private void CreateFadeMask()
	{
		GameObject blackMask = CreateFadeMaskSprite( "FadeMask", Color.black );
		GameObject etcMask = CreateFadeMaskSprite( "EtcFadeMask", Color.white );

		fadeManager = gameObject.AddComponent<FadeManager>();
		fadeManager.Init( blackMask, etcMask );
	}

	/// <summary>
	/// What the layer holds now stays across scenes.
	/// </summary>
	private void KeepLayerObjects( UILayer layer )
	{
		foreach( Transform child in GetLayerObject( layer ).transform )
		{
			persistentObjects.Add( child.gameObject );
		}
	}

	private GameObject CreateFadeMaskSprite( string name, Color color )
	{
		UILayoutActiveSprite layout = new UILayoutActiveSprite( UILayer.LAYER_MASK, FADE_MASK_SPRITE,
																IMAGE_WIDTH / 2, IMAGE_HEIGHT / 2,
																IMAGE_WIDTH * 2, IMAGE_HEIGHT * 2 );
		layout.uiAtlas = AtlasManager.Instance.GetCommonMinAtlas();
		GameObject obj = CreateActiveSprite( layout, null, UISprite.Type.Simple );
		obj.name = name;

		UISprite sprite = obj.GetComponent<UISprite>();
		sprite.color = color;
		sprite.depth = MASK_DEPTH;
		return obj;
	}

	/// <summary>
	/// Each dialog on an object of its own, because their buttons call back by message name and
	/// several dialogs share names such as ClickedOKBtn.
	/// </summary>
	private void CreateDialogs()
	{
		confirmDialog			= AddDialog<ConfirmDialog>();
		yesNoDialog				= AddDialog<YesNoDialog>();
		retryYesNoDialog		= AddDialog<NetErrorYesNoDialog>();
		errorDialog				= AddDialog<ErrorDialog>();
		otherMenuConfirmDialog	= AddDialog<OtherMenuConfirmDialog>();
		webViewDialog			= AddDialog<WebViewDialog>();
		purchaseMenu			= AddDialog<PurchaseHougyokuMenu>();
		increaseMitamaDialog	= AddDialog<IncreasePossessMitamaNumDialog>();
		tipsDialog				= AddDialog<WarningDialog>();
	}

	private T AddDialog<T>() where T : MenuBase
	{
		GameObject obj = CreateChild( gameObject, typeof( T ).ToString() );
		return obj.AddComponent<T>();
	}

	/// <summary>
	/// The list builds its parts, hidden, on the two list layers, which ChangeScene leaves to it;
	/// the mitama menus show it and point it at their own rectangle and callbacks.
	/// </summary>
	private void CreateMitamaList()
	{
		GameObject obj = CreateChild( gameObject, "MitamaList" );
		_mitamaList = obj.AddComponent<MitamaList>();
		// 最初は図鑑の並びで空のボタンを作っておく
		_mitamaList.OnCreate( new RECTS16( 6, 382, 520, 416 ), null, string.Empty, string.Empty, MitamaList.Type.DICTIONARY );
		_mitamaList.SetEnable( false );
	}
	#endregion

	#region 更新
	void Update()
	{
		if( confirmDialog == null )
		{
			return;
		}

		confirmDialog.OnUpdate();
		yesNoDialog.OnUpdate();
		retryYesNoDialog.OnUpdate();
		errorDialog.OnUpdate();
		otherMenuConfirmDialog.OnUpdate();
		webViewDialog.OnUpdate();
		purchaseMenu.OnUpdate();
		increaseMitamaDialog.OnUpdate();
		tipsDialog.OnUpdate();
	}

	void LateUpdate()
	{
		// パネルの描画を更新する
		if( isUpdateLayerPanel )
		{
			isUpdateLayerPanel = false;
			foreach( KeyValuePair<UILayer, GameObject> pair in layerObject )
			{
				UIPanel panel = pair.Value.GetComponent<UIPanel>();
				if( panel != null && panel.enabled )
				{
					panel.Refresh();
				}
			}
		}
	}
	#endregion

	#region レイヤー
	/// <summary>
	/// Root object of a layer. MAX_LAYER_TYPE has the value of LAYER_MASK, so the dialogs that
	/// default to it are drawn on the fade layer, over the other layers.
	/// </summary>
	private GameObject GetLayerObject( UILayer layer )
	{
		InitializeFirst();

		GameObject obj;
		if( !layerObject.TryGetValue( layer, out obj ) )
		{
			obj = layerObject[ UILayer.LAYER_MIDDLE ];
		}
		return obj;
	}

	public GameObject GetListPartsLayerObject()
	{
		return GetLayerObject( UILayer.LAYER_LIST_PARTS );
	}

	/// <summary>
	/// Shows or hides a whole layer.
	/// </summary>
	public void SetEnablePanel( bool isEnable, UILayer layer )
	{
		GameObject obj;
		if( layerObject.TryGetValue( layer, out obj ) )
		{
			UIPanel panel = obj.GetComponent<UIPanel>();
			panel.enabled = isEnable;
		}
	}

	/// <summary>
	/// Asks for the layer panels to be redrawn at the end of the frame.
	/// </summary>
	public void SetUpdateLayerPanel( bool isUpdate )
	{
		isUpdateLayerPanel = isUpdate;
	}

	/// <summary>
	/// Moves an object built for the UI onto the matching panel of the 3D scene, keeping its
	/// place.
	/// </summary>
	public void Put3DScene( GameObject obj, UILayoutBase layout )
	{
		GameObject panel = CameraManager.Instance.Get3DPanelLayer( layout.layer );
		if( panel == null )
		{
			return;
		}
		Transform trans = obj.transform;
		Vector3 pos = trans.localPosition;
		Vector3 scale = trans.localScale;
		trans.parent = panel.transform;
		trans.localPosition = pos;
		trans.localScale = scale;
		SetLayerRecursively( obj, panel.layer );
	}

	/// <summary>
	/// Makes child a child of parent, keeping where it is on the screen. The child takes the
	/// parent's render layer unless null_mask is set (a camera keeps its own). A null parent leaves
	/// the child on its layer.
	/// </summary>
	public static void RelateParentChild( GameObject parent, GameObject child, bool null_mask = false )
	{
		if( parent == null || child == null )
		{
			return;
		}
		child.transform.parent = parent.transform;
		if( !null_mask )
		{
			SetLayerRecursively( child, parent.layer );
		}
	}

	private static void SetLayerRecursively( GameObject obj, int layer )
	{
		obj.layer = layer;
		foreach( Transform child in obj.transform )
		{
			SetLayerRecursively( child.gameObject, layer );
		}
	}

	/// <summary>
	/// Turns the UI input on or off (scene changes and menu animations turn it off).
	/// </summary>
	public static void SetEventNotification( bool _enable )
	{
		UIManager manager = Instance;
		if( manager.rootCamera != null )
		{
			UICamera uiCamera = manager.rootCamera.GetComponent<UICamera>();
			uiCamera.enabled = _enable;
		}
	}
	#endregion

	#region 座標変換
	private static float GetImageToScreenRatio()
	{
		return Mathf.Min( (float)Screen.width / IMAGE_WIDTH, (float)Screen.height / IMAGE_HEIGHT );
	}

	/// <summary>
	/// Layout point (top-left origin, y down) to the local position under a layer root (centre
	/// origin, y up, screen pixels).
	/// </summary>
	public static Vector3 ScreenToWorldPoint( float x, float y )
	{
		float ratio = GetImageToScreenRatio();
		return new Vector3( ( x - IMAGE_WIDTH / 2.0f ) * ratio, ( IMAGE_HEIGHT / 2.0f - y ) * ratio, 0.0f );
	}

	public static Vector3 ScreenToWorldPoint( Vector3 point )
	{
		float ratio = GetImageToScreenRatio();
		return new Vector3( ( point.x - IMAGE_WIDTH / 2.0f ) * ratio, ( IMAGE_HEIGHT / 2.0f - point.y ) * ratio, point.z );
	}

	/// <summary>
	/// Layout point to the screen's viewport, (0, 0) bottom-left to (1, 1) top-right.
	/// </summary>
	public static Vector3 LayoutToViewportPoint( int x, int y )
	{
		return LayoutToViewportPoint( new Vector3( x, y, 0.0f ) );
	}

	public static Vector3 LayoutToViewportPoint( Vector3 point )
	{
		float ratio = GetImageToScreenRatio();
		float offsetX = ( Screen.width - IMAGE_WIDTH * ratio ) / 2.0f;
		float offsetY = ( Screen.height - IMAGE_HEIGHT * ratio ) / 2.0f;
		float x = ( offsetX + point.x * ratio ) / Screen.width;
		float y = 1.0f - ( offsetY + point.y * ratio ) / Screen.height;
		return new Vector3( x, y, point.z );
	}

	/// <summary>
	/// Layout rectangle to the layer root's coordinates: x, y as ScreenToWorldPoint, the size in
	/// screen pixels.
	/// </summary>
	public static Rect GetScreenSizeRect( Rect rect )
	{
		float ratio = GetImageToScreenRatio();
		return new Rect( ( rect.x - IMAGE_WIDTH / 2.0f ) * ratio, ( IMAGE_HEIGHT / 2.0f - rect.y ) * ratio,
						 rect.width * ratio, rect.height * ratio );
	}

	public static Color GetColorFromRGB( int r, int g, int b )
	{
		return new Color( r / 255.0f, g / 255.0f, b / 255.0f, 1.0f );
	}
	#endregion

	#region パーツ生成
	/// <summary>
	/// Instantiates the part of the layout's kind and places it: under the layer root at the
	/// layout point, or under parent at the layout offset.
	/// </summary>
	private GameObject InstantiateParts( UILayoutBase layout, GameObject parent )
	{
		GameObject obj = Instantiate( layout.GetPrefabObject() ) as GameObject;
		obj.name = obj.name.Replace( "(Clone)", string.Empty );
		PutParts( obj, layout, parent );
		return obj;
	}

	private void PutParts( GameObject obj, UILayoutBase layout, GameObject parent )
	{
		Transform trans = obj.transform;
		if( parent != null )
		{
			float ratio = GetImageToScreenRatio();
			trans.SetParent( parent.transform, false );
			trans.localPosition = new Vector3( layout.PosX * ratio, -layout.PosY * ratio, 0.0f );
			SetLayerRecursively( obj, parent.layer );
		}
		else
		{
			GameObject layerObj = GetLayerObject( layout.layer );
			trans.SetParent( layerObj.transform, false );
			trans.localPosition = ScreenToWorldPoint( layout.PosX, layout.PosY );
			SetLayerRecursively( obj, layerObj.layer );
		}
		trans.localRotation = Quaternion.identity;
		trans.localScale = Vector3.one;
	}

	/// <summary>
	/// Pivot, size (when the layout gives one) and the next depth of the layer.
	/// </summary>
	private void SetWidget( UIWidget widget, UILayoutBase layout )
	{
		widget.pivot = layout.uiPivot;
		if( layout.IsValidWH() )
		{
			widget.width = layout.Width;
			widget.height = layout.Height;
		}
		widget.depth = NextDepth( layout.layer );
	}

	private int NextDepth( UILayer layer )
	{
		int depth;
		layerDepth.TryGetValue( layer, out depth );
		layerDepth[ layer ] = depth + 1;
		return depth;
	}

	private void SetSprite( UISprite sprite, UILayoutBase layout, string spriteName, UISprite.Type type )
	{
		sprite.atlas = ( layout.uiAtlas != null ) ? layout.uiAtlas : UISceneAtlas;
		sprite.spriteName = spriteName;
		sprite.type = type;
		SetWidget( sprite, layout );
	}

	private UIFont GetLabelFont( UILayoutBase layout )
	{
		if( layout.uiFont != null )
		{
			return layout.uiFont;
		}
		UIFont font = UIMainFont;
		return ( font != null ) ? font : AtlasManager.Instance.GetFontMin();
	}

	private void SetLabel( UILabel label, UILayoutLabel layout, string text )
	{
		label.bitmapFont = GetLabelFont( layout );
		label.fontSize = layout.FontSize;
		label.overflowMethod = layout.IsValidWH() ? UILabel.Overflow.ShrinkContent : UILabel.Overflow.ResizeFreely;
		SetWidget( label, layout );
		label.text = text;
		SetLabelEffect( label, layout.uiLabelEffect, layout.EffectColor );
	}

	private static void SetLabelEffect( UILabel label, UILabelEffect effect, Color color )
	{
		switch( effect )
		{
		case UILabelEffect.SHADOW:
			label.effectStyle = UILabel.Effect.Shadow;
			break;
		case UILabelEffect.OUTLINE:
			label.effectStyle = UILabel.Effect.Outline;
			break;
		default:
			label.effectStyle = UILabel.Effect.None;
			break;
		}
		label.effectColor = color;
	}

	/// <summary>
	/// Fits the object's box collider to the widget.
	/// </summary>
	private static void FitCollider( GameObject obj, UIWidget widget )
	{
		BoxCollider col = obj.GetComponent<BoxCollider>();
		if( col != null )
		{
			SetWidgetCollider( col, widget, widget.width, widget.height );
		}
	}

	/// <summary>
	/// Sizes a box collider to w x h around the widget's pivot.
	/// </summary>
	public static void SetWidgetCollider( BoxCollider col, UIWidget widget, float w, float h )
	{
		col.size = new Vector3( w, h, 1.0f );
		col.center = GetPivotToCenter( widget.pivot, w, h );
	}

	/// <summary>
	/// From a w x h rectangle's pivot to its centre.
	/// </summary>
	private static Vector3 GetPivotToCenter( UIWidget.Pivot pivot, float w, float h )
	{
		int px = (int)pivot % 3;
		int py = (int)pivot / 3;
		return new Vector3( w * ( 1 - px ) * 0.5f, -h * ( 1 - py ) * 0.5f, 0.0f );
	}

	public GameObject CreateSprite( UILayoutSprite layout, GameObject parent = null, UISprite.Type type = UISprite.Type.Simple )
	{
		GameObject obj = InstantiateParts( layout, parent );
		SetSprite( obj.GetComponent<UISprite>(), layout, layout.SpriteName, type );
		return obj;
	}

	/// <summary>
	/// A sprite that takes touches (and so blocks them from what lies behind).
	/// </summary>
	public GameObject CreateActiveSprite( UILayoutActiveSprite layout, GameObject parent = null, UISprite.Type Type = UISprite.Type.Simple )
	{
		GameObject obj = InstantiateParts( layout, parent );
		UISprite sprite = obj.GetComponent<UISprite>();
		SetSprite( sprite, layout, layout.SpriteName, Type );
		FitCollider( obj, sprite );
		return obj;
	}

	/// <summary>
	/// A plain widget used as the root of a group of parts.
	/// </summary>
	public GameObject CreateUIWidget( UILayoutBase layout, GameObject parent = null )
	{
		GameObject obj = new GameObject( "UIWidget" );
		PutParts( obj, layout, parent );
		SetWidget( obj.AddComponent<UIWidget>(), layout );
		return obj;
	}

	/// <summary>
	/// An invisible widget with a collider, for touch areas.
	/// </summary>
	public GameObject CreateCollisionBox( UILayoutCollisionBox layout, GameObject parent = null )
	{
		GameObject obj = InstantiateParts( layout, parent );
		UIWidget widget = obj.GetComponent<UIWidget>();
		SetWidget( widget, layout );
		FitCollider( obj, widget );
		return obj;
	}

	public GameObject CreateLabel( UILayoutLabel layout, GameObject parent = null )
	{
		GameObject obj = InstantiateParts( layout, parent );
		SetLabel( obj.GetComponent<UILabel>(), layout, layout.LabelMessage );
		return obj;
	}

	/// <summary>
	/// A button: the sprite, the message sent to the layout's target on a click (and a long tap),
	/// the sound and the press effect. The button is named after its click function.
	/// </summary>
	public GameObject CreateButton( UILayoutButton layout, GameObject parent = null, UISprite.Type Type = UISprite.Type.Simple )
	{
		GameObject obj = InstantiateParts( layout, parent );
		if( !string.IsNullOrEmpty( layout.CallbackFunc ) )
		{
			obj.name = layout.CallbackFunc;
		}

		UISprite sprite = obj.GetComponent<UISprite>();
		SetSprite( sprite, layout, layout.SpriteName, Type );
		FitCollider( obj, sprite );

		UIButton button = obj.GetComponent<UIButton>();
		button.tweenTarget = obj;
		SetButtonSprite( button, layout.SpriteName );

		UIButtonInteract interact = obj.GetComponent<UIButtonInteract>();
		interact.SetMessage( layout.TargetObject, layout.CallbackFunc, layout.LongTapCallbackFunc );
		interact.SetSeLabel( layout.SELabel );

		UIButtonEffect effect = obj.GetComponent<UIButtonEffect>();
		effect.SetEffectType( layout.EffectType );
		return obj;
	}

	/// <summary>
	/// A button with a centred label (white, black outline) as its child "Label".
	/// </summary>
	public GameObject CreateButtonWithLabel( UILayoutButton layout, string label, GameObject parent = null,
											 int fontSize = UILayoutLabel.DefaultButtonFontSize, UISprite.Type Type = UISprite.Type.Simple )
	{
		GameObject button = CreateButton( layout, parent, Type );

		UILayoutLabel labelLayout = new UILayoutLabel( layout.layer, label, fontSize, 0, 0, UILabelEffect.OUTLINE, Color.black );
		labelLayout.uiPivot = UIWidget.Pivot.Center;
		labelLayout.uiFont = layout.uiFont;
		GameObject labelObj = CreateLabel( labelLayout, button );
		labelObj.name = "Label";
		labelObj.GetComponent<UILabel>().color = Color.white;
		return button;
	}

	/// <summary>
	/// Changes the sprite a button shows, in every state.
	/// </summary>
	public void ChangeButtonSprite( string spriteName, UIButton button )
	{
		if( button == null )
		{
			return;
		}
		SetButtonSprite( button, spriteName );
		GameObject target = ( button.tweenTarget != null ) ? button.tweenTarget : button.gameObject;
		UISprite sprite = target.GetComponent<UISprite>();
		if( sprite == null )
		{
			sprite = button.GetComponentInChildren<UISprite>();
		}
		if( sprite != null )
		{
			sprite.spriteName = spriteName;
		}
	}

	private static void SetButtonSprite( UIButton button, string spriteName )
	{
		button.normalSprite = spriteName;
		button.hoverSprite = spriteName;
		button.pressedSprite = spriteName;
		button.disabledSprite = spriteName;
	}

	/// <summary>
	/// A texture; isCollider gives it a collider for touches.
	/// </summary>
	public GameObject CreateTexture( UILayoutTexture layout, GameObject parent = null, bool isCollider = false )
	{
		GameObject obj = InstantiateParts( layout, parent );
		UITexture texture = obj.GetComponent<UITexture>();
		texture.mainTexture = layout.texture;
		texture.uvRect = layout.uvRect;
		SetWidget( texture, layout );
		if( isCollider )
		{
			obj.AddComponent<BoxCollider>();
			FitCollider( obj, texture );
		}
		return obj;
	}

	/// <summary>
	/// A slider with the sprites "Foreground" and "Background". isBackground puts the background
	/// behind the bar (otherwise it is a frame drawn over it), isReverseValue fills from the other
	/// end, isBar fills the bar instead of stretching it. isEffected is not used: no gauge effect
	/// is drawn.
	/// </summary>
	public GameObject CreateGauge( UILayoutGauge layout, GameObject parent = null, UISprite.Type Type = UISprite.Type.Sliced,
								   bool isBackground = true, bool isReverseValue = false, bool isBar = false, bool isEffected = false )
	{
		GameObject obj = InstantiateParts( layout, parent );
		UISlider slider = obj.GetComponent<UISlider>();
		UISprite fg = obj.transform.Find( "Foreground" ).GetComponent<UISprite>();
		UISprite bg = obj.transform.Find( "Background" ).GetComponent<UISprite>();

		SetGaugeSprites( slider, fg, bg, layout, layout.FgSpriteName, layout.BgSpriteName, Type, isBackground );
		if( isBar )
		{
			fg.type = UISprite.Type.Filled;
			fg.fillDirection = UISprite.FillDirection.Horizontal;
		}
		fg.invert = isReverseValue;
		return obj;
	}

	/// <summary>
	/// Both sprites take the layout's rectangle at the slider's place.
	/// </summary>
	private void SetGaugeSprites( UISlider slider, UISprite fg, UISprite bg, UILayoutBase layout,
								  string fgName, string bgName, UISprite.Type type, bool isBackground )
	{
		SetSprite( bg, layout, bgName, type );
		SetSprite( fg, layout, fgName, type );
		if( !isBackground )
		{
			// 枠として前に描く
			int depth = bg.depth;
			bg.depth = fg.depth;
			fg.depth = depth;
		}
		slider.foregroundWidget = fg;
		slider.backgroundWidget = bg;
	}

	/// <summary>
	/// Colours the bar of a gauge.
	/// </summary>
	public static void SetGaugeColor( GameObject gauge, Color color )
	{
		UISlider slider = gauge.GetComponent<UISlider>();
		if( slider != null && slider.foregroundWidget != null )
		{
			slider.foregroundWidget.color = color;
		}
	}

	/// <summary>
	/// A gauge with a third sprite, "Add", that shows the experience about to be added.
	/// </summary>
	public GameObject CreateExperienceBar( UILayoutExperienceBar layout, GameObject parent = null, UISprite.Type Type = UISprite.Type.Simple )
	{
		GameObject obj = InstantiateParts( layout, parent );
		UISlider slider = obj.GetComponent<UISlider>();
		UISprite fg = obj.transform.Find( "Foreground" ).GetComponent<UISprite>();
		UISprite bg = obj.transform.Find( "Background" ).GetComponent<UISprite>();
		UISprite add = obj.transform.Find( "Add" ).GetComponent<UISprite>();

		SetGaugeSprites( slider, fg, bg, layout, layout.FgSpriteName, layout.BgSpriteName, Type, true );
		SetSprite( add, layout, layout.AddSpriteName, Type );

		UIExperienceBar bar = obj.GetComponent<UIExperienceBar>();
		bar.Initialize( slider, add );
		return obj;
	}

	/// <summary>
	/// A scroll bar with the sprites "Foreground" and "Background".
	/// </summary>
	public GameObject CreateScrollBar( UILayoutScrollBar layout, GameObject parent = null, UISprite.Type Type = UISprite.Type.Sliced )
	{
		GameObject obj = InstantiateParts( layout, parent );
		SetScrollBarSprites( obj, layout, layout.FgSpriteName, layout.BgSpriteName, Type );
		return obj;
	}

	private void SetScrollBarSprites( GameObject bar, UILayoutBase layout, string fgName, string bgName, UISprite.Type type )
	{
		UISprite fg = bar.transform.Find( "Foreground" ).GetComponent<UISprite>();
		UISprite bg = bar.transform.Find( "Background" ).GetComponent<UISprite>();
		SetSprite( bg, layout, bgName, type );
		SetSprite( fg, layout, fgName, type );
		fg.pivot = UIWidget.Pivot.Center;
		bg.pivot = UIWidget.Pivot.Center;
	}

	/// <summary>
	/// A scrolling list (UIScrollList) over the layout's rectangle, its items item-sized.
	/// </summary>
	public GameObject CreateScrollList( UILayoutScrollList layout, GameObject parent = null, UISprite.Type Type = UISprite.Type.Simple )
	{
		GameObject obj = CreateScrollParts( layout, parent, Type, false );
		UIScrollList list = obj.AddComponent<UIScrollList>();
		list.Init( layout );
		return obj;
	}

	/// <summary>
	/// A list that turns page by page (UIScrollPager), centring one item at a time.
	/// </summary>
	public GameObject CreateScrollPager( UILayoutScrollList layout, GameObject parent = null, UISprite.Type Type = UISprite.Type.Simple )
	{
		GameObject obj = CreateScrollParts( layout, parent, Type, true );
		UIScrollPager pager = obj.AddComponent<UIScrollPager>();
		pager.Init( layout );
		return obj;
	}

	/// <summary>
	/// ScrollList > ListView > ScrollView [panel, scroll view] > UIGrid, and ScrollList > scrollbar.
	/// The view is clipped to the layout's rectangle and the grid's cells are the item size.
	/// </summary>
	private GameObject CreateScrollParts( UILayoutScrollList layout, GameObject parent, UISprite.Type type, bool isPager )
	{
		GameObject obj = InstantiateParts( layout, parent );
		bool isHorizontal = ( layout.listDirection == UIDirection.HORIZONTAL );

		Transform view = obj.transform.Find( "ListView" ).Find( "ScrollView" );
		UIPanel panel = view.GetComponent<UIPanel>();
		panel.depth = GetLayerObject( layout.layer ).GetComponent<UIPanel>().depth;
		panel.clipping = UIDrawCall.Clipping.SoftClip;
		Vector3 center = GetPivotToCenter( layout.uiPivot, layout.Width, layout.Height );
		panel.baseClipRegion = new Vector4( center.x, center.y, layout.Width, layout.Height );

		UIScrollView scrollView = isPager ? view.gameObject.AddComponent<UIScrollPagerView>() : view.gameObject.AddComponent<UIScrollView>();
		scrollView.movement = isHorizontal ? UIScrollView.Movement.Horizontal : UIScrollView.Movement.Vertical;

		Transform gridTrans = view.Find( "UIGrid" );
		UIGrid grid = gridTrans.GetComponent<UIGrid>();
		grid.arrangement = isHorizontal ? UIGrid.Arrangement.Horizontal : UIGrid.Arrangement.Vertical;
		grid.cellWidth = layout.ItemWidth;
		grid.cellHeight = layout.ItemHeight;
		if( isPager )
		{
			gridTrans.gameObject.AddComponent<UICenterOnChild>();
		}

		// バーはリストの右（横リストは下）に置く
		GameObject bar = obj.transform.Find( "scrollbar" ).gameObject;
		int barW = isHorizontal ? layout.Width : SCROLL_BAR_SIZE;
		int barH = isHorizontal ? SCROLL_BAR_SIZE : layout.Height;
		UILayoutScrollBar barLayout = new UILayoutScrollBar( layout.layer, SCROLL_BAR_FG_SPRITE, SCROLL_BAR_BG_SPRITE, layout.listDirection,
															 0, 0, barW, barH );
		barLayout.uiAtlas = ( layout.uiAtlas != null ) ? layout.uiAtlas : UICommonAtlas;
		SetScrollBarSprites( bar, barLayout, barLayout.FgSpriteName, barLayout.BgSpriteName, type );
		bar.transform.localPosition = center + ( isHorizontal
			? new Vector3( 0.0f, -( layout.Height / 2.0f + layout.ScrollbarOffset ), 0.0f )
			: new Vector3( layout.Width / 2.0f + layout.ScrollbarOffset, 0.0f, 0.0f ) );
		bar.SetActive( layout.IsDispScrollBar );
		return obj;
	}

	/// <summary>
	/// A text input over a background sprite; the layout's text shows while it is empty.
	/// </summary>
	public GameObject CreateInputForm( UILayoutInputForm layout, GameObject parent = null, int maxChars = 0,
									   UIInput.KeyboardType keyboard = UIInput.KeyboardType.Default,
									   UIInput.Validation validation = UIInput.Validation.None,
									   UISprite.Type Type = UISprite.Type.Sliced )
	{
		GameObject obj = InstantiateParts( layout, parent );
		UISprite bg = obj.GetComponent<UISprite>();
		SetSprite( bg, layout, layout.BgSpriteName, Type );
		FitCollider( obj, bg );

		UILabel label = obj.GetComponentInChildren<UILabel>();
		label.bitmapFont = GetLabelFont( layout );
		label.fontSize = layout.FontSize;
		label.pivot = UIWidget.Pivot.Left;
		label.width = layout.Width - layout.FontSize;
		label.height = layout.FontSize;
		label.depth = NextDepth( layout.layer );
		label.color = defaultBlack;
		label.transform.localPosition = new Vector3( -label.width / 2.0f, 0.0f, 0.0f );

		UIInput input = obj.GetComponent<UIInput>();
		input.label = label;
		input.characterLimit = maxChars;
		input.keyboardType = keyboard;
		input.validation = validation;
		input.defaultText = layout.LabelMessage;
		return obj;
	}

	/// <summary>
	/// A tooltip: a background sprite with a label over it, as UITooltip's parts.
	/// </summary>
	public GameObject CreateTooltip( UILayoutTooltip layout, UILayoutLabel text, GameObject parent = null, UISprite.Type Type = UISprite.Type.Sliced )
	{
		GameObject obj = InstantiateParts( layout, parent );
		UISprite bg = obj.GetComponent<UISprite>();
		SetSprite( bg, layout, layout.SpriteName, Type );

		UILabel label = obj.GetComponentInChildren<UILabel>();
		SetLabel( label, text, text.LabelMessage );
		label.transform.localPosition = new Vector3( text.PosX, -text.PosY, 0.0f );

		UITooltip tooltip = obj.GetComponent<UITooltip>();
		tooltip.background = bg;
		tooltip.text = label;
		return obj;
	}

	/// <summary>
	/// A label whose number counts up (UICountNumber).
	/// </summary>
	public GameObject CreateCounterLabel( UILayoutCounterLabel layout, GameObject parent = null )
	{
		GameObject obj = CreateLabel( layout, parent );
		UICountNumber counter = obj.AddComponent<UICountNumber>();
		counter.Init( obj.GetComponent<UILabel>(), layout.CountNumber, layout.AnimeTime, layout.IsEnableSkip, layout.IsEnableAutoFade );
		return obj;
	}

	/// <summary>
	/// A counting label for experience, with level-ups (UICountExpNumber).
	/// </summary>
	public GameObject CreateCounterExpLabel( UILayoutCounterLabel layout, GameObject parent = null )
	{
		GameObject obj = CreateLabel( layout, parent );
		UICountExpNumber counter = obj.AddComponent<UICountExpNumber>();
		counter.Init( obj.GetComponent<UILabel>(), layout.CountNumber, layout.AnimeTime, layout.IsEnableSkip, layout.IsEnableAutoFade );
		return obj;
	}

	/// <summary>
	/// A counting label for training points (UICountTrainingPt).
	/// </summary>
	public GameObject CreateCounterTrainingPtLabel( UILayoutCounterLabel layout, GameObject parent = null )
	{
		GameObject obj = CreateLabel( layout, parent );
		UICountTrainingPt counter = obj.AddComponent<UICountTrainingPt>();
		counter.Init( obj.GetComponent<UILabel>(), layout.CountNumber, layout.AnimeTime, layout.IsEnableSkip );
		return obj;
	}

	/// <summary>
	/// A counting label for competition points (UICountCompetitionPt).
	/// </summary>
	public GameObject CreateCounterCompePtLabel( UILayoutCounterLabel layout, GameObject parent = null )
	{
		GameObject obj = CreateLabel( layout, parent );
		UICountCompetitionPt counter = obj.AddComponent<UICountCompetitionPt>();
		counter.Init( obj.GetComponent<UILabel>(), layout.CountNumber, layout.AnimeTime, layout.IsEnableSkip );
		return obj;
	}

	/// <summary>
	/// A label that sends its messages page by page (UISendMessage).
	/// </summary>
	public GameObject CreateMessageLabel( UILayoutMessageLabel layout, GameObject parent = null )
	{
		GameObject obj = CreateLabel( layout, parent );
		UISendMessage sender = obj.AddComponent<UISendMessage>();
		sender.Init( obj.GetComponent<UILabel>(), layout.LabelMessages, layout.IsEnableSkip );
		return obj;
	}

	/// <summary>
	/// One left-aligned label per line of text, the first at (x, y), each next one lineSpace
	/// lower.
	/// </summary>
	public UILabel[] CreateMultiColumnString( UILayer layer, string text, int fontSize, int x, int y, int lineSpace,
											  UIFont font = null, GameObject parent = null )
	{
		string[] lines = ( text ?? string.Empty ).Replace( "\r", string.Empty ).Split( '\n' );
		UILabel[] labels = new UILabel[ lines.Length ];
		for( int i = 0; i < lines.Length; i++ )
		{
			UILayoutLabel layout = new UILayoutLabel( layer, lines[ i ], fontSize, x, y + lineSpace * i );
			layout.uiPivot = UIWidget.Pivot.TopLeft;
			layout.uiFont = font;
			labels[ i ] = CreateLabel( layout, parent ).GetComponent<UILabel>();
		}
		return labels;
	}
	#endregion

	#region 演出
	/// <summary>
	/// Shakes an object for the given number of frames, up to amplitude pixels each way, and puts
	/// it back. Run it as a coroutine.
	/// </summary>
	public static IEnumerator ShakeSprite( GameObject obj, int frameNum, float amplitude )
	{
		Vector3 pos = obj.transform.localPosition;
		for( int i = 0; i < frameNum; i++ )
		{
			float power = amplitude * ( frameNum - i ) / frameNum;
			float dx = ( i % 2 == 0 ) ? power : -power;
			float dy = ( i % 4 < 2 ) ? power : -power;
			obj.transform.localPosition = pos + new Vector3( dx, dy, 0.0f );
			yield return null;
			if( obj == null )
			{
				yield break;
			}
		}
		obj.transform.localPosition = pos;
	}

	/// <summary>
	/// Shakes the whole screen once, as for a heavy hit.
	/// </summary>
	public void StartQuakeEffect()
	{
		if( quakeEffect == null )
		{
			quakeEffect = AnchorCamera.AddComponent<QuakeEffect>();
			quakeEffect.Init( QuakeEffect.Type.DAMAGE );
		}
		quakeEffect.StartQuake();
	}

	/// <summary>
	/// No touch effect is drawn, so none is ever playing.
	/// </summary>
	public bool IsActiveTouchEffect()
	{
		return false;
	}
	#endregion

	#region フェード
	public void FadeIn( float time = -1.0f )
	{
		InitializeFirst();
		fadeManager.FadeIn( time );
	}

	public void FadeOut( float time = -1.0f, float maxAlpha = 1.0f, bool isBlackFadeMask = true )
	{
		InitializeFirst();
		fadeManager.FadeOut( time, maxAlpha, isBlackFadeMask );
	}

	/// <summary>
	/// True from a FadeOut until the FadeIn after it has cleared the screen.
	/// </summary>
	public bool IsFading()
	{
		return fadeManager != null && fadeManager.IsFading();
	}

	public bool IsBlackOut()
	{
		return fadeManager != null && fadeManager.IsBlackOut();
	}

	public void SetDispNowLoading( bool isDisp )
	{
		InitializeFirst();
		fadeManager.SetDispNowLoading( isDisp );
	}
	#endregion

	#region ダイアログ
	/// <summary>
	/// Shuts the dialogs still open when the scene goes, so the next one can open them again.
	/// </summary>
	private void CloseDialogs()
	{
		if( confirmDialog == null )
		{
			return;
		}
		if( confirmDialog.IsActiveConfirmDialog() )			{ confirmDialog.DeactiveMenu(); }
		if( yesNoDialog.IsActiveYesNoDialg() )				{ yesNoDialog.DeactiveMenu(); }
		if( retryYesNoDialog.IsActiveYesNoDialg() )			{ retryYesNoDialog.DeactiveMenu(); }
		if( errorDialog.IsActiveErrorDialog() )				{ errorDialog.DeactiveMenu(); }
		if( purchaseMenu.IsActivePurchaseMenu() )			{ purchaseMenu.DeactiveMenu(); }
		if( increaseMitamaDialog.IsActivePurchaseMenu() )	{ increaseMitamaDialog.DeactiveMenu(); }
		if( tipsDialog.IsActiveTipsDialog() )				{ tipsDialog.DeactiveMenu(); }
	}

	/// <summary>
	/// A message with an OK button; func gets the button pressed. False while one is open.
	/// </summary>
	public bool CreateConfirmDialog( string msg, ConfirmDialog.ConfirmDialogCallbackFunc func = null )
	{
		InitializeFirst();
		if( !confirmDialog.OnCreate( msg, func ) )
		{
			return false;
		}
		confirmDialog.OnOpen( MenuBase.ANIME.NONE );
		return true;
	}

	public bool CreateConfirmDialog( string title, string msg, ConfirmDialog.ConfirmDialogCallbackFunc func )
	{
		InitializeFirst();
		if( !confirmDialog.OnCreate( title, msg, func ) )
		{
			return false;
		}
		confirmDialog.OnOpen( MenuBase.ANIME.NONE );
		return true;
	}

	public bool IsActiveConfirmDialog()
	{
		return confirmDialog != null && confirmDialog.IsActiveConfirmDialog();
	}

	/// <summary>
	/// A question with Yes and No; func gets true for Yes. False while one is open.
	/// </summary>
	public bool CreateYesNoDialog( string msg, YesNoDialog.YesNoDialogCallbackFunc func, bool isDisableYes = false,
								   E_SE se = E_SE.JOB_END, MenuBase.ANIME anime = MenuBase.ANIME.NONE )
	{
		InitializeFirst();
		if( !yesNoDialog.OnCreate( msg, func, isDisableYes, UILayer.MAX_LAYER_TYPE, se ) )
		{
			return false;
		}
		yesNoDialog.OnOpen( anime );
		return true;
	}

	public bool CreateYesNoDialog( string title, string msg, YesNoDialog.YesNoDialogCallbackFunc func, bool isDisableYes = false,
								   E_SE se = E_SE.JOB_END, MenuBase.ANIME anime = MenuBase.ANIME.NONE )
	{
		InitializeFirst();
		if( !yesNoDialog.OnCreate( title, msg, func, isDisableYes, UILayer.MAX_LAYER_TYPE, se ) )
		{
			return false;
		}
		yesNoDialog.OnOpen( anime );
		return true;
	}

	public bool IsActiveYesNoDialog()
	{
		return yesNoDialog != null && yesNoDialog.IsActiveYesNoDialg();
	}

	public void CloseYesNoDialog()
	{
		if( IsActiveYesNoDialog() )
		{
			yesNoDialog.CloseYesNoDialog();
		}
	}

	/// <summary>
	/// The network error question: Yes retries. Kept apart from the Yes/No dialog so both can be
	/// open.
	/// </summary>
	public bool CreateRetryYesNoDialog( string msg, YesNoDialog.YesNoDialogCallbackFunc func )
	{
		InitializeFirst();
		if( !retryYesNoDialog.OnCreate( msg, func ) )
		{
			return false;
		}
		retryYesNoDialog.OnOpen( MenuBase.ANIME.NONE );
		return true;
	}

	public bool IsActiveRetryYesNoDialog()
	{
		return retryYesNoDialog != null && retryYesNoDialog.IsActiveYesNoDialg();
	}

	public bool CreateErrorDialog( string title, string msg, ErrorDialog.PushConfirmButtonCallback func )
	{
		InitializeFirst();
		if( !errorDialog.OnCreate( title, msg, func ) )
		{
			return false;
		}
		errorDialog.OnOpen( MenuBase.ANIME.NONE );
		return true;
	}

	public bool CreateOtherMenuConfirmDialog( string msg, OtherMenuConfirmDialog.ConfirmDialogCallbackFunc func = null )
	{
		InitializeFirst();
		if( !otherMenuConfirmDialog.OnCreate( msg, func ) )
		{
			return false;
		}
		otherMenuConfirmDialog.OnOpen( MenuBase.ANIME.NONE );
		return true;
	}

	/// <summary>
	/// A framed web view of url; func runs when it is closed, CRfunc when a load error is
	/// confirmed.
	/// </summary>
	public void CreateWebViewDialog( string url, string title,
									 WebViewDialog.WebViewDialogCallbackFunc func = null,
									 WebViewDialog.WebViewDialogCancelRetryCallbackFunc CRfunc = null,
									 UILayer layer = UILayer.LAYER_FRONT, bool isEnableClose = true )
	{
		InitializeFirst();
		webViewDialog.OnCreate( url, title, func, CRfunc, layer, isEnableClose );
		webViewDialog.OnOpen( MenuBase.ANIME.NONE );
	}

	/// <summary>
	/// The Hougyoku shop.
	/// </summary>
	public bool CreatePurchaseMenu( PurchaseHougyokuMenu.ClickedPurchaseBtnCallbackFunc purchaseBtnFunc = null,
									PurchaseHougyokuMenu.ClosePurchaseMenuCallbackFunc closeFunc = null )
	{
		InitializeFirst();
		if( !purchaseMenu.OnCreate( purchaseBtnFunc, closeFunc ) )
		{
			return false;
		}
		purchaseMenu.OnOpen( MenuBase.ANIME.NONE );
		return true;
	}

	public bool IsActivePurchaseMenu()
	{
		return purchaseMenu != null && purchaseMenu.IsActivePurchaseMenu();
	}

	/// <summary>
	/// The dialog that buys room for more mitama.
	/// </summary>
	public bool CreateIncreasePossessMitama( IncreasePossessMitamaNumDialog.PushDecideBtnCallbackFunc func )
	{
		InitializeFirst();
		if( !increaseMitamaDialog.OnCreate( func ) )
		{
			return false;
		}
		increaseMitamaDialog.OnOpen( MenuBase.ANIME.NONE );
		return true;
	}

	public bool IsActiveIncreasePossessMitamaMenu()
	{
		return increaseMitamaDialog != null && increaseMitamaDialog.IsActivePurchaseMenu();
	}

	/// <summary>
	/// The tips shown while a battle loads.
	/// </summary>
	public bool CreateTipsDialog()
	{
		InitializeFirst();
		if( !tipsDialog.OnCreate() )
		{
			return false;
		}
		tipsDialog.OnOpen( MenuBase.ANIME.NONE );
		return true;
	}

	public bool IsActiveTipsDialog()
	{
		return tipsDialog != null && tipsDialog.IsActiveTipsDialog();
	}

	public void CloseTipsDialog()
	{
		if( IsActiveTipsDialog() )
		{
			tipsDialog.OnClose( MenuBase.ANIME.NONE );
		}
	}
	#endregion
}
