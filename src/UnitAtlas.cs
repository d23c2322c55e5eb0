/*
 * Holds sprite helpers for battle units. A touch handler turns press, release, drag and click
 * events into a click callback, a long-press callback and a release-after-long-press callback. A
 * small component destroys a supplied atlas's material and object when it is itself destroyed.
 * Atlas descriptors map a unit to sprite names. For bosses, Init copies the unit's IDs, then
 * builds still, turn and encounter names plus per-part and aura body layouts from two DataManager
 * master tables.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ASpriteInteract : MonoBehaviour
{
	/// <summary>
	/// ボタンの処理分岐用デリゲート
	/// </summary>
	public	delegate void	PushSpriteCallback();
	/// <summary>
	/// Called through a coroutine from OnClick, and only if no long press has fired since the
	/// current press began.
	/// </summary>
	private	PushSpriteCallback		callbackFunc;
	private ASpriteInteract.PushSpriteCallback longTapCallbackFunc;
	private ASpriteInteract.PushSpriteCallback longTapReleaseCallbackFunc;
	protected bool isPressed;

	private bool isLongTapped;
				  
	/// <summary>
	/// Time.time when the current press began; Update compares the elapsed time against the
	/// threshold to detect a long press.
	/// </summary>
	private  float lastTap;
	/// <summary>
	/// Seconds a press must last before the long-press callback fires, read from UIManager when the
	/// component is created.
	/// </summary>
	private float tapThreasholdTime = UIManager.Instance.LongTapDurationDefault;
	/// <summary>
	/// True while a click is being dispatched, so a repeated click in that window is ignored.
	/// </summary>
	private bool isClickFunc;

	/// <summary>
	/// 送信用フラグ
	/// </summary>
	private bool isSendMsg;

	/// <summary>
	/// 効果音を鳴らすか
	/// </summary>
	public bool isEnableBtn { set; get; }

	void Awake()
	{
		isEnableBtn = false;
	}
	// Update is called once per frame
	void Update ()
	{
		// Long-press detection runs only when a long-press callback is set. Example: with a 0.5 s
		// threshold and a press at 10.0, the callback fires on the first frame after 10.5.
		// Clearing isPressed makes it fire once per press. isSendMsg then blocks the click that
		// follows, and isLongTapped makes OnRelease call the release callback.
		if (longTapCallbackFunc != null) {
			if (isPressed) {
				if (Time.time - lastTap > tapThreasholdTime) {
					longTapCallbackFunc ();

					isSendMsg = true;

					isPressed = false;
					isLongTapped = true;
				}
			}
		}
		
	}

	/// <summary>
	/// スレッショルド外で判定 input configで反映される
	/// </summary>
	/// <param name="delta"></param>
	void OnDrag(Vector2 delta)
	{
		// A drag cancels the pending press, so no long press can fire until the next press begins.
		isPressed = false;
	}

	public void SetPushSpriteCallbackFunc( PushSpriteCallback func ) {
		callbackFunc = func;
				
		}
	public void SetLongTapSpriteCallbackFunc (PushSpriteCallback func)
	{
		longTapCallbackFunc = func;
	}

	public void SetReleaseLongTapSpriteCallbackFunc (PushSpriteCallback func)
	{
		longTapReleaseCallbackFunc = func;
	}
	
	/// <summary>
	/// StartCoroutine runs this body at once up to the yield: it re-enables event notification,
	/// clears the pending flag, then calls the click callback.
	/// </summary>
	IEnumerator clickFuncImpl()
	{
		UIManager.SetEventNotification (true);
		isClickFunc = false;
		callbackFunc();
		yield return null;
	}
	/// <summary>
	/// 正式分岐用　ここで次に飛ばす処理を入れるべし
	/// </summary>
	private void	OnClick()
	{
		// The click is ignored after a long press has fired during this press, when no callback is
		// set, or while a previous click is pending.
		if( isSendMsg == false && callbackFunc != null && isClickFunc == false )
		{
			isClickFunc = true;
			// Notification is switched off here and switched back on in clickFuncImpl or
			// OnDisable.
			UIManager.SetEventNotification(false);
			StartCoroutine( clickFuncImpl() );
		}
	}

	public virtual void OnPress (bool isPress)
	{
		if (isPress) {
			OnTap ();
		} else {
			OnRelease ();
		}
	}

	protected virtual void OnTap ()
	{
		// A new press clears isSendMsg so a short press can click again, and records the start
		// time for Update.
		isPressed = true;

		isSendMsg = false;
		lastTap = Time.time;
	}

	protected virtual void OnRelease ()
	{
		// Release always ends the press; the release callback runs only if Update fired the
		// long-press callback during this press.
		isPressed = false;

		if (isLongTapped) {
			// 長押し → 離した直後
			if (longTapReleaseCallbackFunc != null) {
				longTapReleaseCallbackFunc();
			}

			isLongTapped = false;
		}
	}
	
	void OnDisable()
	{	//入力制御できなくなってしまうため対策 強制入力制御再開
		UIManager.SetEventNotification( true );
		isClickFunc = false;
	}

	void OnDestroy()
	{
		callbackFunc = null;
		longTapCallbackFunc = null;
		isLongTapped = false;
		isPressed = false;
		lastTap = 0.0f;
	}
}


/// <summary>
/// 追加イメージ用のアトラス
/// </summary>
public class AdditiveAtlas : MonoBehaviour
{
	/// <summary>
	/// The atlas whose material and game object are destroyed together with this component.
	/// </summary>
	private UIAtlas addtiveAtlas;

	public void Init( UIAtlas atlas ) {
		addtiveAtlas = atlas;
				
		}

	void OnDestroy() {
		// Skips cleanup when Init was never called.
		if( addtiveAtlas != null ) {
			Destroy( addtiveAtlas.spriteMaterial ); 
			Destroy( addtiveAtlas.gameObject );	
			addtiveAtlas = null;
		}
	}
}



/// <summary>
/// ユニット用アトラス
/// </summary>
public class UnitAtlas
{
	public UIAtlas			uiAtlas;
	public string			stillSpriteName;
	public string			turnSpriteName;
	
	public UnitAtlas()
	{
		uiAtlas				= null;
		stillSpriteName		= string.Empty;
		turnSpriteName		= string.Empty;
	}
}


/// <summary>
/// ボスのアトラス
/// </summary>
public class BossAtlas : UnitAtlas
{
	private UnitBase		unitBoss;

	/// <summary>
	/// ボスのパーツのスプライト
	/// </summary>
	public List<PartsSprite>		partsSprites = new List<PartsSprite>();
	
	/// <summary>
	/// Both IDs stay -1 until Init copies them from the unit.
	/// </summary>
	private int				_bossStillID = -1;
	public	int				BossStillID	{	get{ return _bossStillID;	}	}

	private int				_bossID = -1;
	
	public	int				PartsNum	{	get	{	return partsSprites.Count;	}	}	//見た目上のパーツ数(0パーツなしに対応)
	
	private string			_encountStillName = string.Empty;	//遭遇時に使う静止絵
	public	string			EncountStillName { get { return _encountStillName; } }

	/// <summary>
	/// Set only when the boss data holds a positive ID at part slot 4; otherwise it stays null.
	/// </summary>
	private PartsSprite		_auraSprite;	// おにのオーラ
	public	PartsSprite		AuraSprite { get { return _auraSprite; } }


	/// <summary>
	/// One body sprite of a part: normal and broken sprite names, a placement rectangle from the
	/// master table, and a draw priority.
	/// </summary>
	public class BodyParts {

		public string	partsName;
		public	string	breakPartsName;
		public RECTS16	putPos;	
		public int		priority;

		public BodyParts( string name, string breakName, RECTS16 rect, int prio ) {
			partsName = name;
			breakPartsName = breakName;
			putPos = rect;
			priority = prio;
		}

	}
	
	/// <summary>
	/// A part's master ID, panel sprite name and icon name, together with the body sprites attached
	/// to it.
	/// </summary>
	public class PartsSprite {
		
		public string		partsPanelSpriteName;
		public string		partsIconName;
		public int			partsID = -1;
		
		//パーツにくっつく体のスプライトデータ情報
		public List<BodyParts>	partsBodySpritesInfo  = new List<BodyParts>();
		
		public PartsSprite( int id, string name, string iconName ) {
			partsID = id;
			partsPanelSpriteName = name;
			partsIconName = iconName;
		}

	}

	/// <summary>
	/// Must run before the names and part lists are read; InitImpl casts the unit to UnitBoss.
	/// </summary>
	public void Init( UnitBase unit, UIAtlas atlas )
	{
		unitBoss		= unit;
		_bossID = unitBoss.identify;
		_bossStillID	= unitBoss.stillID;
		uiAtlas			= atlas;
		

		InitImpl();
	}


	/// <summary>
	/// パーツのサイズとか場所とかボスの静止絵は先に埋めてしまう
	/// </summary>
	private void	InitImpl()
	{
		//データを把握する
		string getMasterSpriteName = string.Format( "_{0:0000}", BossStillID );
		
		// Example: BossStillID 12 formats to "_0012", giving "bos_b00_0012" and "bos_t00_0012".
		stillSpriteName = "bos_b00" + getMasterSpriteName;
		turnSpriteName = "bos_t00" + getMasterSpriteName;
		
		//ボス遭遇時に出す静止絵 bos_c00_00 + マスターから出した4桁
		_encountStillName = "bos_c00_00" + getMasterSpriteName;
		

		//ボスマスタからパーツの情報をもらう、idを持っている
		FArrayOniBossData		masterBoss		= DataManager.GetArrayOniBoss();		//bossconectの段階取得
		FArrayOniBossPartsData	masterPartsBoss	= DataManager.GetArrayOniBossParts();	//上で取得した大本から値もらう
		
		UnitBoss bossUnit = (UnitBoss)unitBoss;
		int						partsNum		= bossUnit.partsNum;
		PartsSprite[]			tempPartsSprite = new PartsSprite[partsNum];

		#region partsID

		// i walks master part slots while tempNullforLoop counts filled entries. Slots whose part
		// ID is 0 are skipped, so the loop stops when partsNum parts are found, or logs an error
		// once i passes 100. Example: part IDs 5, 0, 7 with partsNum 2 fill entries 0 and 1 from
		// slots 0 and 2.
		int tempNullforLoop = 0;
		for( int i = 0; tempNullforLoop < partsNum ; ++i ) {
			//bossIDとparts段階でのパーツID
			int				partsID					= masterBoss.GetPartsID( _bossID, i );

			//無限ループ防止
			if( 100 < i ) {
				Debug.LogError( "parts idx error !" );
				break;
			}
			
			//partsIDが0ならパーツ無し
			if( partsID == 0 )
			{
				continue;
			}

			#region parts

			#region 画像情報整理
			//全パーツ分
			//片方ぶんの名前だけ取得
			string partialSpriteName	= string.Format ( "{0:00}",( i + 1 ) );

			// Names use the slot number, not the filled index: slot 2 with still ID 12 gives
			// "bos_t03_0012" and "bos_p03_0012".
			string	partsSpriteName		= "bos_t" + partialSpriteName + getMasterSpriteName;

			string	partsIconName		= "bos_p" + partialSpriteName + getMasterSpriteName;
			#endregion


			//パーツごとのデータは体のやつは３つ
			List<BodyParts> tempPartsStillID  = new List<BodyParts>();
			// Each part has up to three body sprites; slots whose still ID is 0 or less are left
			// out, so the list holds 0 to 3 items.
			for( int j = 0; j < 3; ++ j ) {	
				int				stillID			= masterPartsBoss.GetStillID( partsID, j );
				

				//0なら使わない
				if( 0 < stillID ) {
				
				    string		spriteName		= "bos" + "_" + "b" + string.Format ( "{0:00}",stillID ) + getMasterSpriteName;

					short		posX			= masterPartsBoss.GetSmallPosX ( partsID, j );
					short		posY			= masterPartsBoss.GetSmallPosY ( partsID, j );
		
					short		sizeX			= ( short ) masterPartsBoss.GetSmallSizeX ( partsID, j );
					short		sizeY			= ( short ) masterPartsBoss.GetSmallSizeY ( partsID, j );

					RECTS16		getPutPos		= new RECTS16 ( posX, posY, sizeX, sizeY );
					
					//破損状態にできるかどうか
					bool		canBreak		= masterPartsBoss.GetRecoveryTurn( partsID ) > 0 ? true : false;
					
					// A broken sprite name is built only when the part's recovery turn is
					// positive; otherwise it is empty.
					string		breakSpriteName	= canBreak ? "bos" + "_" + "r" + string.Format ( "{0:00}",stillID ) + getMasterSpriteName : string.Empty;
					
					int			priority		= masterPartsBoss.GetPriority( partsID, j );
					
					BodyParts	bodyParts		= new BodyParts( spriteName, breakSpriteName, getPutPos, priority );
					
					//add a list
					tempPartsStillID.Add ( bodyParts );
				}
			}
			
			//添字ずれてしまうのでもとのやつはNull
			tempPartsSprite[tempNullforLoop++] = new PartsSprite( partsID, partsSpriteName, partsIconName );
			// tempNullforLoop was already incremented, so the entry just written is at index
			// tempNullforLoop - 1.
			tempPartsSprite[tempNullforLoop - 1].partsBodySpritesInfo = tempPartsStillID;			

			#endregion
		}
		#endregion


		//おにのオーラ(パーツで使用してるIDとは違うIDのためここで処理を挟む)
		#region Aura
		int auraID = masterBoss.GetPartsID( _bossID, 4 );
		// The aura uses the same three-slot body lookup as parts but has no panel, icon or broken
		// names.
		if( 0 < auraID ) {
			_auraSprite = new PartsSprite( auraID, string.Empty, string.Empty );

			//ボディ部分のスプライト情報を蓄積
			List<BodyParts> tempAuraStillID  = new List<BodyParts>();
			for( int j = 0; j < 3; ++ j ) {	
				int				stillID			= masterPartsBoss.GetStillID( auraID, j );
				
				//0なら使わない
				if( 0 < stillID ) {
					string		spriteName		= "bos" + "_" + "b" + string.Format ( "{0:00}",stillID ) + getMasterSpriteName;
					
					short		posX			= masterPartsBoss.GetSmallPosX ( auraID, j );
					short		posY			= masterPartsBoss.GetSmallPosY ( auraID, j );

					short		sizeX			= ( short ) masterPartsBoss.GetSmallSizeX ( auraID, j );
					short		sizeY			= ( short ) masterPartsBoss.GetSmallSizeY ( auraID, j );
					RECTS16		getPutPos		= new RECTS16 ( posX, posY, sizeX, sizeY );
					
					//破損状態にできるかどうか(Aura→ラスト2周目アタック状態のため、壊れない)
					string		breakSpriteName	= string.Empty;
					
					int			priority		= masterPartsBoss.GetPriority( auraID, j );
					
					BodyParts	bodyParts		= new BodyParts( spriteName, breakSpriteName, getPutPos, priority );

					//add a list
					tempAuraStillID.Add ( bodyParts );
				}
			}
			_auraSprite.partsBodySpritesInfo = tempAuraStillID;
		}
		#endregion

		// Copies the array in order, so PartsNum equals bossUnit.partsNum; if the loop broke
		// early, the entries it did not reach stay null.
		partsSprites = new List<PartsSprite>( tempPartsSprite );
	}
}
