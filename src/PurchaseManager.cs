/*
 * Wraps a Google Play in-app billing plugin for a Unity game in a singleton MonoBehaviour whose
 * requests all finish asynchronously. A caller runs Init to start billing, then
 * GetRequestProductList, RequestBuy or FinishTransaction; each of these (Init aside) resets
 * m_eRResult to NOP, and the GoogleIABManager event handlers hooked up in OnEnable later write the
 * outcome there for the caller to poll. The handlers fill three static lists: the store SKUs in
 * charge-table order, the purchase that just succeeded, and the owned purchases reported by the
 * latest inventory query. Product IDs come from DataManager's charge table, whose charge IDs run
 * from 1 to NUM.
 */
using UnityEngine;
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
 
public class PurchaseManager : MonoBehaviour
{
	/// <summary>
	/// Outcome of the latest asynchronous request; NOP means none has been reported since
	/// InitRequestMember, so callers treat it as still waiting.
	/// </summary>
	public enum E_REQUEST{							//-許可を得られるかどうか
		NOP = 0,									//-どこでもだめ
		SUCCESS = 1,
		FAILD = 2,									//-最後に汎用エラー
		PURCHASE_FAILD = 3,							//-課金エラー、iTunes接続、ネットワークエラー、端末異常
		PURCHASE_CANCEL = 4,						//-課金キャンセル
		RECEIPT_FAILD = 5,							//-サーバーチェックエラー
	};

	/// <summary>
	/// Filled lazily by the Instance getter and returned on every later call.
	/// </summary>
	private static PurchaseManager m_Instance;		//-PurchaseManager唯一のインスタンス
	private E_REQUEST m_eRResult;

	/// <summary>
	/// Static, so all instances share these lists; holds only the SKUs whose product ID appears in
	/// the charge table, ordered by charge ID.
	/// </summary>
	private static List<GoogleSkuInfo> m_cSkuList =  new List<GoogleSkuInfo>();

	/// <summary>
	/// Never holds more than one entry: the latest purchase reported by purchaseSucceededEvent.
	/// </summary>
	private static List<GooglePurchase> m_cPurchaseList =  new List<GooglePurchase>();

	/// <summary>
	/// Owned purchases from the last inventory query; callers walk them by index and drop handled
	/// ones with DelAwaitingConfirmation.
	/// </summary>
	private static List<GooglePurchase> m_cAwaitingPurchase =  new List<GooglePurchase>();

	protected bool m_bRequestBuy;						// 購入ボタン押したかどうか
	/// <summary>
	/// Becomes true only when billingSupportedEvent fires; OnStart and billingNotSupportedEvent set
	/// it back to false.
	/// </summary>
	private bool m_bPurchase;

	protected List<string> m_listTI_Data = new List<string>();
	protected List<string> m_listIAID_Data = new List<string>();
	protected int m_iTICurrent = -1;

	public E_REQUEST REQUEST_RESUTL { get { return this.m_eRResult; } }

	///--------------------------------------------------------
	///<summary>
	///TransactionIDの配列
	///</summary>
	///--------------------------------------------------------
	public int					TI_LIST_COUNT { get { return m_listTI_Data.Count; } }
	public int					IAID_LIST_COUNT { get { return m_listIAID_Data.Count; } }
	/// <summary>
	/// Index must lie in 0..TI_LIST_COUNT-1, or the List indexer throws; the same holds for
	/// IAID_LIST_DATA.
	/// </summary>
	public string				TI_LIST_DATA ( int iIndex ) { return m_listTI_Data[ iIndex ]; }
	public string				IAID_LIST_DATA ( int iIndex ) { return m_listIAID_Data[ iIndex ]; }
	public int					TI_CURRENT { get { return m_iTICurrent; } }

	public static PurchaseManager Instance
	{
        get
        {
            // The instance is found in this order: an existing component in the scene, then a
            // component on a prefab loaded from Resources, then a fresh GameObject.
            if( m_Instance==null )			//-まだ参照されてなかったら Prefabから実体を作る
            {
                m_Instance = FindObjectOfType( typeof(PurchaseManager) ) as PurchaseManager;
                if( m_Instance==null )
                {
                    //-----------------------------------------------------------
                    //- PurchaseManager をプレハブからインスタンス化
                    //------------------------------------------------------------
                    string strPrefabPath = "prefab/script/" + typeof(PurchaseManager).ToString();
                    // The path is built from the type name, giving
                    // "prefab/script/PurchaseManager".
                    UnityEngine.Object loaded = Resources.Load(strPrefabPath);
                    // Instantiate runs only if the load succeeded; the "as" cast yields null when
                    // the loaded asset is not a GameObject, which leads to the fallback below.
                    GameObject prefab = (loaded != null) ? Instantiate(loaded) as GameObject : null;
                    if( prefab!=null )
                    {
                        m_Instance = prefab.GetComponent< PurchaseManager >();
                    }
                    //------------------------------------------------------------
                    //-そのプレハブにアタッチしていなかったら作り直す
					//------------------------------------------------------------
					if (m_Instance == null)
					{
						// Reached when there is no prefab, or the prefab lacks the component; a
						// bare object named after the type is created.
						prefab = new GameObject( typeof( PurchaseManager ).ToString() );
						m_Instance = prefab.AddComponent<PurchaseManager>();
                    }
                    //------------------------------------------------------------
                    //- Managers を付けない限りUpdate処理などが走らない
                    //------------------------------------------------------------

                    GameObject managers = GameObject.Find( "Managers" );

                    if( managers == null )
                    {
                        managers = new GameObject ( "Managers" );
					}
                    // DontDestroyOnLoad on the parent, together with the reparenting below, keeps
                    // the manager alive across scene loads. Only objects made here are reparented;
                    // an instance found in the scene stays where it is.
                    DontDestroyOnLoad(managers);
					m_Instance.transform.parent = managers.transform;
                }
			}
            return m_Instance;
        }
    }

	//--------------------------------------------------------------------------
	//--- データ管理準備
	//--------------------------------------------------------------------------
	public void Init()			//-メンバポインタを確実にnullに定義するためにこの関数でポインタ初期化も行う
	{						//-Instaceを利用し始める場合はInstance中で自動的に行われるが
		// OnStart starts the billing plugin and clears the awaiting list; whether billing is
		// supported arrives later through billingSupportedEvent or billingNotSupportedEvent.
		OnStart();			//-呼んでおくのが好ましい

		m_listTI_Data.Clear();
		m_listIAID_Data.Clear();
		m_bRequestBuy = false;
	}

	//--------------------------------------------------------------------------
	//--- リクエストメンバの初期化
	//--------------------------------------------------------------------------
	public void InitRequestMember()
	{
		// Every request method calls this first, so a NOP result means the reply has not come yet.
		m_eRResult = E_REQUEST.NOP;
	}

	//--------------------------------------------------------------------------
	//--- リクエスト結果にNOPが設定されているか
	//--------------------------------------------------------------------------
	public bool IsRequestNop(){
		return ( E_REQUEST.NOP == m_eRResult );
	}

	//--------------------------------------------------------------------------
	//--- リクエスト結果にSUCCESSが設定されているか
	//--------------------------------------------------------------------------
	public bool IsRequestSuccess(){
		return ( E_REQUEST.SUCCESS == m_eRResult );
	}


    /// <summary>
    /// 起動時に1回だけStore情報を受信する
    /// </summary>
	void OnStart()
	{
		//base64 key
		//担当者さんから教えていただいたキー
		//----------------
		string base64key = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";

		//purchase permission inspection
		//購入権限チェック
		//Prepare billing
		//課金の準備
		GoogleIAB.init (base64key);

		m_bPurchase = false;
		// Cleared because the next successful inventory query refills it with the owned purchases.
		m_cAwaitingPurchase.Clear();

		Debug.Log ("PurchaseManager: Start");
	}

	//  MonoBehaviourイベント
	void OnEnable(){
		//connect to Event
		//Event 接続
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		// The nine subscriptions here match the nine removals in OnDisable; the events are static,
		// so an object that does not unsubscribe would keep receiving plugin callbacks.
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
		Debug.Log ("PurchaseManager: OnEnable");
	}

	/// <summary>
	/// Runs on disable and on destroy, removing every handler added in OnEnable.
	/// </summary>
	void OnDisable(){
		//clear all Event
		//Event をすべてクリア
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
		Debug.Log ("PurchaseManager: OnDisable");
	}

	/// <summary>
	/// OSの課金有効・無効が調べられた時に発生する結果受け取り 
	/// 最初に調査しに行くのはこいつ
	/// </summary>

	void billingSupportedEvent() {
		m_bPurchase = true;
		Debug.Log( "billingSupportedEvent" );
	}
	void billingNotSupportedEvent( string error ) {
		m_bPurchase = false;
		Debug.Log( "billingNotSupportedEvent: " + error );
	}

	/// <summary>
	/// 課金情報が取得された時に発生する結果受け取り
	/// </summary>
	/// <param name="purchases">Purchases.</param>
	/// <param name="skus">Skus.</param>
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus ) {
		// Replaces the awaiting list with every purchase the store reports as owned; these are
		// what the AwaitingConfirmation accessors expose.
		m_cAwaitingPurchase.Clear();
		foreach(var v in purchases){
			m_cAwaitingPurchase.Add( v );
		}

		m_cSkuList.Clear();
		// For each charge ID from 1 to NUM, the first SKU whose productId matches is appended, and
		// unmatched IDs are skipped. Example: NUM=3 with the store returning SKUs for IDs 1 and 3
		// gives a two-entry list in which charge 3 sits at index 1, so lookups must go through
		// GetProductListIndex rather than charge ID minus one.
		for( int i = 0 ; i < DataManager.GetArrayCharge().NUM ; i++ ){
			int index = i+1;
			foreach( var v in skus ){
				if( DataManager.GetArrayCharge().GetProductIDforAndroid( index ) == v.productId){
					Debug.Log(v.productId);
					m_cSkuList.Add( v );
					break;
				}
			}
		}
		// Set only after the list is built, so a caller that sees SUCCESS also sees the complete
		// list.
		m_eRResult = E_REQUEST.SUCCESS;

		Debug.Log( "queryInventorySucceededEvent. total purchases: " + purchases.Count + ", total skus: " + skus.Count );
	}

	/// <summary>
	/// 課金以外で失敗した時に発生する
	/// </summary>
	/// <param name="error">Error.</param>
	void queryInventoryFailedEvent( string error ) {
		m_eRResult = E_REQUEST.FAILD;
		Debug.Log( "queryInventoryFailedEvent: " + error );
	}

	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )	{
		// Only clears the buy flag; m_eRResult is left unchanged, so the caller keeps waiting for
		// the succeeded or failed event.
		m_bRequestBuy = false;
	}

	void purchaseSucceededEvent( GooglePurchase purchase )	{
		// Clearing before the add keeps exactly one purchase, the one read by the Transaction
		// accessors at index 0.
		m_cPurchaseList.Clear();
		m_cPurchaseList.Add(purchase);
		m_eRResult = E_REQUEST.SUCCESS;
		Debug.Log( "purchaseSucceededEvent: " + purchase );
	}

	void purchaseFailedEvent( string error )	{
		m_eRResult = E_REQUEST.PURCHASE_FAILD;
		Debug.Log( "purchaseFailedEvent: " + error );
	}

	/// <summary>
	/// Consumption of payment performed
	/// 課金の消費が行われたときに発生する
	/// </summary>
	/// <param name="purchase">Purchase.</param>
	void consumePurchaseSucceededEvent( GooglePurchase purchase ) {
		// A successful consume does not remove the purchase from m_cPurchaseList or from the
		// awaiting list; callers manage those themselves.
		m_eRResult = E_REQUEST.SUCCESS;
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
	}

	void consumePurchaseFailedEvent( string error ) {
		m_eRResult = E_REQUEST.FAILD;
		Debug.Log( "consumePurchaseFailedEvent: " + error );
	}

	#region PurchaseList

	public bool IsProductsList(){
		return ( m_cSkuList.Count > 0 );
	}

	///--------------------------------------------------------
	///<summary>
	///<para>内容:商品数を返す(通信が完了しているか、通信結果が成功しているかを外で調べること)</para>
	///</summary>
	///--------------------------------------------------------
	public int GetProductsNum(){
		return m_cSkuList.Count;
	}

	///--------------------------------------------------------
	///<summary>
	///<para>内容:商品IDを返す</para>
	///</summary>
	///<param name="charge_id"></param>
	///<returns>一覧内取得(chargeだとなし)</returns>
	///--------------------------------------------------------
	public string GetProductsInfo( byte charge_id ){
		
		// GetProductListIndex returns -1 when the store did not return this charge's SKU; the
		// bounds check then yields an empty string.
		int prodct_index = GetProductListIndex(charge_id);

		if( 0 <= prodct_index && prodct_index < m_cSkuList.Count ){
			return m_cSkuList[ prodct_index ].productId;
		}
		return string.Empty;
	}

	///--------------------------------------------------------
	///<summary>
	///<para>内容:商品タイトルを返す</para>
	///</summary>
	///<param name="charge_id"></param>
	///<returns></returns>
	///--------------------------------------------------------
	public string GetProductsTitle( byte charge_id ){

		int prodct_index = GetProductListIndex(charge_id);
		if( 0 <= prodct_index && prodct_index < m_cSkuList.Count ){
			//libraryを使っているかどうかが大きいかもしれない
			byte[] bytes = System.Text.Encoding.GetEncoding("UTF-8").GetBytes(m_cSkuList[ prodct_index ].title);
			// Encoding to UTF-8 bytes and decoding again gives back the same text.
			string s = System.Text.Encoding.UTF8.GetString(bytes);
			return s;
		}
		return string.Empty;
	}

	///--------------------------------------------------------
	///<summary>
	///<para>内容:価格を数値(int)で返す</para>
	///</summary>
	///<param name="charge_id"></param>
	///<returns></returns>
	///--------------------------------------------------------
	public int GetProductsPrice( byte charge_id ){

		//価格が￥100のように日本円に成っているのを数字だけにする
		int prodct_index = GetProductListIndex(charge_id);
		Debug.Log("charge_id :" + charge_id + "nProductIndex : " + prodct_index + "m_cSkuList.Count : " + m_cSkuList.Count);
		if( 0 <= prodct_index && prodct_index < m_cSkuList.Count ){
			//libraryを使っているかどうかが大きいかもしれない
			byte[] bytes = System.Text.Encoding.GetEncoding("UTF-8").GetBytes(m_cSkuList[ prodct_index ].price);
			string s = System.Text.Encoding.UTF8.GetString(bytes);

			// Strips every character that is not a digit: "¥1,200" becomes "1200" and parses to
			// 1200, and "$0.99" becomes "099" and parses to 99.
			s = Regex.Replace(s, @"[^0-9]", "");

			return int.Parse(s);
		}
		return 0;
	}
	#endregion
	///--------------------------------------------------------
	///<summary>
	///<para>内容:トランザクションしている データがあるかどうか</para>
	///</summary>
	///<returns></returns>
	///--------------------------------------------------------
	public bool IsTransactionData(){
		return ( m_cPurchaseList.Count > 0 );
	}
	public string GetTransactionProductInfo(){
		// These accessors read index 0 and need IsTransactionData to be true first; with an empty
		// list the indexer throws.
		return m_cPurchaseList[0].productId;
	}

	public string GetTransactionInfo(){
		return m_cPurchaseList[0].orderId;

	}

	public string GetSignature(){
		return m_cPurchaseList[0].signature;
	}
	public string GetTransactionReceipt(){
		return m_cPurchaseList[0].originalJson;
	}
	public int GetTransactionQuantity(){
		// The quantity is fixed at 1 for every purchase, and the awaiting variant below does the
		// same.
		return 1;
	}

	#region PurchaseRequest

	///--------------------------------------------------------
	///<summary>
	///課金が可能かどうか
	///<para>内容:戻り値をそのまま返す フラグなら外で管理が必要 通信リクエストエラー発生時リセットをする必要あり</para>
	///</summary>
	///<returns></returns>
	///--------------------------------------------------------
	public bool  IsRequestPurchaseValid(){
		// Reflects the last billing-support event, not any purchase result.
		return m_bPurchase;
	}

	///--------------------------------------------------------
	///<summary>
	///購入できるプロダクトの指定
	///<para>内容:課金テーブルのAndroid用プロダクトIDで商品情報を問い合わせる</para>
	///</summary>
	///--------------------------------------------------------
	public void GetRequestProductList(){
		// Resetting the result and clearing the SKU list makes IsProductsList false until
		// queryInventorySucceededEvent fills it again.
		InitRequestMember();

		m_cSkuList.Clear();

		FArrayChargeData cFarrayChargeData = DataManager.GetArrayCharge();
		
		//androidリクエスト普段リクエストは何かのタイミング通信テーブル並み
		string[] strIDList = new string[ cFarrayChargeData.NUM ];
		// Array slot i holds the Android product ID for charge ID i+1.
		for( int i = 0 ; i < cFarrayChargeData.NUM ; ++i ){
			int index = i+1;
			
			strIDList[i] = cFarrayChargeData.GetProductIDforAndroid( index );
		}
		GoogleIAB.queryInventory (strIDList);
	}

	/// <summary>
	/// Returns the zero-based position in the charge table, or -1 if the ID is absent; GetChargeID
	/// returns the one-based charge ID instead, so for the same product the two differ by one.
	/// </summary>
	public int GetProductIndex(string strProductID){
		int iIndex = -1;
		FArrayChargeData cFarrayChargeData = DataManager.GetArrayCharge();
		//androidリクエスト普段リクエストは何かのタイミング通信テーブル並み
		for( int i = 0 ; i < cFarrayChargeData.NUM ; ++i ){
			int index = i+1;
			if( cFarrayChargeData.GetProductIDforAndroid( index ) == strProductID ){
				iIndex = i;
				break;
			}
		}
		return iIndex;
	}
	public int GetProductListIndex(byte charge_id){
		// Maps the charge ID to its Android product ID, then to its position in the store-filtered
		// SKU list; that position is -1 if the store did not return it.
		string strProdcutID = DataManager.GetCharge( charge_id ).ProductIDforAndroid;
		return m_cSkuList.FindIndex( v => v.productId == strProdcutID );
	}

	public byte GetChargeID(string strProductID){
		FArrayChargeData cFarrayChargeData = DataManager.GetArrayCharge();
		//androidリクエスト普段リクエストは何かのタイミング通信テーブル並み
		for( int i = 0 ; i < cFarrayChargeData.NUM ; ++i ){
			int index = i+1;
			if( strProductID.CompareTo( cFarrayChargeData.GetProductIDforAndroid( index ) ) == 0 ){
				return (byte)index;
			}
		}
		// Charge IDs start at 1, so 0 signals that no entry matched.
		return 0;
	}

	///--------------------------------------------------------
	///<summary>
	///<para>内容:指定された課金商品の取得をする 終わったら transactionDataが入っている</para>
	///</summary>
	///<param name="charge_id"></param>
	///--------------------------------------------------------
	public void RequestBuy( byte charge_id ){

		// The outcome arrives later as PURCHASE_FAILD from purchaseFailedEvent, or as SUCCESS from
		// purchaseSucceededEvent once the purchase is stored in m_cPurchaseList.
		m_bRequestBuy = true;
		InitRequestMember();
		int nProductIndex = -1;
		
		//androidリクエスト普段リクエストは何かのタイミング通信テーブル並み
		nProductIndex = GetProductListIndex(charge_id);
		// This needs the charge's SKU to be in m_cSkuList, which GetProductsInfo returning a
		// non-empty string confirms.
		GoogleIAB.purchaseProduct(m_cSkuList[nProductIndex].productId);
	}
	
	///--------------------------------------------------------
	///<summary>
	///<para>内容:課金を消費してトランザクションを終わらせる</para>
	///</summary>
	///--------------------------------------------------------
	public void FinishTransaction(string strTransaction){

		InitRequestMember();
		// The result arrives as SUCCESS or FAILD through the consume event handlers.
		GoogleIAB.consumeProduct(strTransaction);
	}
	#endregion

	#region AwaitingConfirmation
	///--------------------------------------------------------
	///<summary>
	///未完了のトランザクションがあるかどうか
	///</summary>
	///<returns></returns>
	///--------------------------------------------------------
	public bool IsAwaitingConfirmationData(){
		return ( m_cAwaitingPurchase.Count > 0 );
	}

	///--------------------------------------------------------
	///<summary>
	///<para>内容:未完了のトランザクションの数</para>
	///</summary>
	///<returns></returns>
	///--------------------------------------------------------
	public int GetAwaitingConfirmationCount(){
		return m_cAwaitingPurchase.Count;
	}



	///--------------------------------------------------------
	///<summary>
	///<para>内容:未完了トランザクションの指定したIndexの情報</para>
	///</summary>
	///<param name="iIndex"></param>
	///<returns></returns>
	///--------------------------------------------------------
	public string GetAwaitingConfirmationProductInfo( int iIndex ){
		// The index must lie in 0..GetAwaitingConfirmationCount()-1; the other index accessors
		// below have the same range.
		return m_cAwaitingPurchase[ iIndex ].productId;
	}

	///--------------------------------------------------------
	///<summary>
	///<para>内容:未完了トランザクションの指定したIndexの情報</para>
	///</summary>
	///<param name="iIndex"></param>
	///<returns></returns>
	///--------------------------------------------------------
	public string GetAwaitingConfirmationTransactionInfo( int iIndex ){
		return m_cAwaitingPurchase[ iIndex ].orderId;
	}
	
	public string GetAwaitingConfirmationSignature( int iIndex ){
		return m_cAwaitingPurchase[ iIndex ].signature;
	}
	public string GetAwaitingConfirmationReceipt( int iIndex ){
		return m_cAwaitingPurchase[ iIndex ].originalJson;
	}
	public int GetAwaitingConfirmationQuantity( int iIndex ){
		return 1;
	}

	///--------------------------------------------------------
	///<summary>
	///<para>内容:指定したインデックスのものを削除する</para>
	///</summary>
	///<param name="iIndex"></param>
	///--------------------------------------------------------
	public void DelAwaitingConfirmation( int iIndex ){
		// An index past the end is ignored. Later entries shift down by one after a removal, so a
		// loop that removes entries should walk from the end.
		if( iIndex < m_cAwaitingPurchase.Count ){
			m_cAwaitingPurchase.RemoveAt(iIndex);
		}
	}
	#endregion
	
}
