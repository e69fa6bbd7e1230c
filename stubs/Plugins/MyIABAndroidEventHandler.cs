// Stand-in for the Android in-app billing plug-in and its event handler (the store's billing service is
// not available here). Billing answers as for an account that paid nothing: a purchase does not go
// through and a restore finds no item. Only a test's own call may mark an item owned (OwnedItems); the
// purchase and the restore then report it. It records and prints what it is asked.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MyIABAndroidEventHandler : MonoBehaviour
{
	public static string ItemID_AD_REMOVE = "ad_remove";
	public static int ItemIndex_AD_REMOVE = 0;
	static readonly string[] itemIDs = { ItemID_AD_REMOVE };

	// The items the store account holds; empty unless a test adds one.
	public static readonly List<string> OwnedItems = new List<string>();

	public bool[] ItemStatus = new bool[itemIDs.Length];
	public bool isBillingSupported;
	public bool isRestoreTransactions;
	public bool isPurchaseCheckDone;

	public virtual IEnumerator IABInit()
	{
		PluginLog.Add("IAB init");
		yield return null;
		isBillingSupported = true;
	}

	public virtual IEnumerator IABRestoreTransaction(string itemId)
	{
		PluginLog.Add("IAB restore " + itemId);
		yield return null;
		for (int i = 0; i < itemIDs.Length; i++) ItemStatus[i] = OwnedItems.Contains(itemIDs[i]);
		isRestoreTransactions = true;
	}

	public virtual IEnumerator purchaseProduct(string itemId, bool debug)
	{
		PluginLog.Add("IAB purchase " + itemId);
		yield return null;
		int i = System.Array.IndexOf(itemIDs, itemId);
		bool paid = OwnedItems.Contains(itemId);
		if (i >= 0) ItemStatus[i] = paid;
		PluginLog.Add("IAB purchase " + itemId + (paid ? " owned" : " not paid"));
		isPurchaseCheckDone = true;
	}

	public virtual void stopBillingService() { PluginLog.Add("IAB billing stopped"); }
}
