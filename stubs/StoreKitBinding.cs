// Billing stand-in for the App Store purchase plug-in. There is no App Store here: every purchase
// is refused and nothing is restored.
using System;
using System.Linq;
using UnityEngine;

public class StoreKitBinding
{
	static public void requestProductData(string[] productIdentifiers) { }

	// The refusal reaches the scene as a native plug-in's message does.
	static public void purchaseProduct(string productIdentifier, int quantity)
	{
		Console.WriteLine("store: purchase of " + productIdentifier + " refused");
		foreach (GameObject go in GameObject.all.ToList())
			go.SendMessage("PurchaseFailed");
	}

	static public void restoreCompletedTransactions()
	{
		Console.WriteLine("store: nothing was bought, nothing restored");
	}
}
