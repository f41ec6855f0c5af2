// Stand-in for the Amazon in-app purchasing plugin: every purchase answers unpaid; only a test raises a successful one.
using System;
using UnityEngine;

public class AmazonReceipt
{
	public string sku;
	public string token;

	public AmazonReceipt() { }
	public AmazonReceipt(string sku) { this.sku = sku; }
}

public static class AmazonIAP
{
	public static void initiateItemDataRequest(string[] skus) { }

	public static void initiatePurchaseRequest(string sku)
	{
		AmazonIAPManager.RaisePurchaseFailed(sku);
	}
}

public static class AmazonIAPManager
{
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;

	internal static void RaisePurchaseFailed(string sku)
	{
		EngineHost.Print("purchase failed: " + sku);
		foreach (Action<string> h in PluginEvents.Live(purchaseFailedEvent)) h(sku);
	}

	// For tests only: the store answers that the purchase was paid.
	public static void RaisePurchaseSuccessful(AmazonReceipt receipt)
	{
		EngineHost.Print("purchase successful: " + receipt.sku);
		foreach (Action<AmazonReceipt> h in PluginEvents.Live(purchaseSuccessfulEvent)) h(receipt);
	}
}
