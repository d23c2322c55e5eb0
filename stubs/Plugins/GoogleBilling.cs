// Stand-in for the Google Play in-app billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase,
// GoogleSkuInfo). It answers unpaid: init reports billing not supported, an inventory query fails,
// every purchase is refused. Only a test's own call to GoogleIAB.SetNextPurchasePaidForTest puts a
// product in the store and lets its next purchase succeed. Results arrive through
// GoogleIABManager's events one frame after the call, as a store's replies would.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;

public class GooglePurchase
{
	public string productId { get; private set; }
	public string orderId { get; private set; }
	public string originalJson { get; private set; }
	public string signature { get; private set; }

	public GooglePurchase(string productId, string orderId, string originalJson, string signature)
	{
		this.productId = productId;
		this.orderId = orderId;
		this.originalJson = originalJson;
		this.signature = signature;
	}

	public override string ToString()
	{
		return "<GooglePurchase> productId: " + productId + ", orderId: " + orderId;
	}
}

public class GoogleSkuInfo
{
	public string productId { get; private set; }
	public string title { get; private set; }
	public string price { get; private set; }

	public GoogleSkuInfo(string productId, string title, string price)
	{
		this.productId = productId;
		this.title = title;
		this.price = price;
	}
}

public static class GoogleIAB
{
	// productId -> price, the products a test has put in the store.
	private static Dictionary<string, string> s_products = new Dictionary<string, string>();
	// productIds whose next purchase is paid.
	private static List<string> s_paidNext = new List<string>();
	// Purchases made and not yet consumed; the store reports them in the inventory.
	private static List<GooglePurchase> s_owned = new List<GooglePurchase>();
	private static bool s_initialized;
	private static int s_orderCount;

	private static bool Available { get { return s_products.Count > 0; } }

	/// <summary>
	/// For tests only: puts productId in the store at price (as the store shows it, e.g. "￥120"),
	/// reports billing supported, and makes the next purchase of productId succeed.
	/// </summary>
	public static void SetNextPurchasePaidForTest(string productId, string price)
	{
		s_products[productId] = price;
		s_paidNext.Add(productId);
		if (s_initialized)
		{
			GoogleIABManager.Post(() => GoogleIABManager.RaiseBillingSupported());
		}
	}

	public static void init(string publicKey)
	{
		s_initialized = true;
		if (Available)
		{
			GoogleIABManager.Post(() => GoogleIABManager.RaiseBillingSupported());
		}
		else
		{
			GoogleIABManager.Post(() => GoogleIABManager.RaiseBillingNotSupported("billing is not available"));
		}
	}

	public static void queryInventory(string[] skus)
	{
		if (!Available)
		{
			GoogleIABManager.Post(() => GoogleIABManager.RaiseQueryInventoryFailed("billing is not available"));
			return;
		}
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
		{
			string price;
			if (sku != null && s_products.TryGetValue(sku, out price))
			{
				infos.Add(new GoogleSkuInfo(sku, sku, price));
			}
		}
		List<GooglePurchase> owned = new List<GooglePurchase>(s_owned);
		GoogleIABManager.Post(() => GoogleIABManager.RaiseQueryInventorySucceeded(owned, infos));
	}

	public static void purchaseProduct(string sku)
	{
		if (!s_paidNext.Remove(sku))
		{
			GoogleIABManager.Post(() => GoogleIABManager.RaisePurchaseFailed("purchase refused: " + sku));
			return;
		}
		s_orderCount++;
		string orderId = "STANDIN." + s_orderCount;
		Dictionary<string, object> receipt = new Dictionary<string, object>();
		receipt["orderId"] = orderId;
		receipt["productId"] = sku;
		receipt["purchaseState"] = 0;
		receipt["purchaseToken"] = "token." + s_orderCount;
		string json = JsonMapper.ToJson(receipt);
		// The store signs the purchase data; the stand-in's signature is the data's SHA-1, in base64 as the store's is.
		string signature;
		using (SHA1 sha = SHA1.Create()) signature = Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(json)));
		GooglePurchase purchase = new GooglePurchase(sku, orderId, json, signature);
		s_owned.Add(purchase);
		GoogleIABManager.Post(() => GoogleIABManager.RaisePurchaseSucceeded(purchase));
	}

	/// <summary>Consumes the owned purchase of the product sku.</summary>
	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase = s_owned.Find(p => p.productId == sku);
		if (purchase == null)
		{
			GoogleIABManager.Post(() => GoogleIABManager.RaiseConsumePurchaseFailed("not owned: " + sku));
			return;
		}
		s_owned.Remove(purchase);
		GoogleIABManager.Post(() => GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase));
	}
}

/// <summary>
/// Holds the billing events and delivers the store's replies from its Update, on an object kept
/// across scene loads.
/// </summary>
public class GoogleIABManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	private static GoogleIABManager s_instance;
	private static Queue<Action> s_pending = new Queue<Action>();

	internal static void Post(Action reply)
	{
		s_pending.Enqueue(reply);
		if (s_instance == null)
		{
			GameObject obj = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(obj);
			s_instance = obj.AddComponent<GoogleIABManager>();
		}
	}

	void Update()
	{
		int count = s_pending.Count;
		for (int i = 0; i < count; i++)
		{
			s_pending.Dequeue()();
		}
	}

	internal static void RaiseBillingSupported()
	{
		if (billingSupportedEvent != null) billingSupportedEvent();
	}

	internal static void RaiseBillingNotSupported(string error)
	{
		if (billingNotSupportedEvent != null) billingNotSupportedEvent(error);
	}

	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}

	internal static void RaiseQueryInventoryFailed(string error)
	{
		if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error);
	}

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
	{
		if (purchaseCompleteAwaitingVerificationEvent != null) purchaseCompleteAwaitingVerificationEvent(purchase.originalJson, purchase.signature);
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
	}

	internal static void RaisePurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(error);
	}

	internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
	}

	internal static void RaiseConsumePurchaseFailed(string error)
	{
		if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
	}
}
