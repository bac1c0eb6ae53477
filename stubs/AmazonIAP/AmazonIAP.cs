// Stand-in for the Amazon in-app purchase plugin (AmazonIAP, AmazonIAPManager, AmazonItem, AmazonReceipt) as the game's listener uses it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AmazonIAP
{
	public static void Log(string message)
	{
		Debug.Log("AmazonIAP: " + message);
	}
}

// The game only listens; nothing in it starts an Amazon request, so these are never raised here.
public static class AmazonIAPManager
{
	public static event Action itemDataRequestFailedEvent;
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action purchaseUpdatesRequestFailedEvent;
	public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
	public static event Action<bool> onSdkAvailableEvent;
	public static event Action<string> onGetUserIdResponseEvent;
}

public class AmazonItem
{
	public string sku;
	public string price;

	public override string ToString()
	{
		return "AmazonItem " + sku + " " + price;
	}
}

public class AmazonReceipt
{
	public string sku;

	public override string ToString()
	{
		return "AmazonReceipt " + sku;
	}
}
