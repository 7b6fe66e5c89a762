// A stand-in for Prime31's Google billing plugin. There is no store here: every purchase answers unpaid
// (purchaseFailedEvent) and the inventory holds no purchases. It answers on a later frame, as a store does,
// through a GoogleIABManager object. Only a test's own call may raise purchaseSucceededEvent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GoogleIAB
{
	public static void init(string publicKey) => Debug.Log("GoogleIAB.init");

	public static void queryInventory(string[] skus)
	{
		Debug.Log("GoogleIAB.queryInventory " + string.Join(", ", skus));
		GoogleIABManager.Answer(() => GoogleIABManager.queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(), skus.Select(s => new GoogleSkuInfo { productId = s }).ToList()));
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		Debug.Log("GoogleIAB.purchaseProduct " + sku);
		GoogleIABManager.Answer(() => GoogleIABManager.purchaseFailedEvent?.Invoke("unpaid: no store in this build", 1));
	}
}

public class GoogleIABManager : MonoBehaviour
{
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string, int> purchaseFailedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	Action answer;

	internal static void Answer(Action answer) => new GameObject("GoogleIABManager").AddComponent<GoogleIABManager>().answer = answer;

	void Update()
	{
		Destroy(gameObject);
		answer();
	}
}

public class GooglePurchase
{
	public string productId;
	public override string ToString() => "GooglePurchase " + productId;
}

public class GoogleSkuInfo
{
	public string productId;
	public override string ToString() => "GoogleSkuInfo " + productId;
}

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object list)
		{
			foreach (var item in (IEnumerable)list)
				Debug.Log(item);
		}
	}
}
