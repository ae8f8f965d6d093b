// A stand-in for the payment SDK behind ZCStoreEventHandler (not the SDK): it takes no money, so
// it answers every purchase unpaid; only a test's own call to AnswerPaid makes it answer paid.
// Its answer goes back to the listener object by SendMessage, as the SDK's Unity plug-in does.
using UnityEngine;

public static class ZCStore
{
	static string listener;
	static bool paid;
	public static string LastProduct { get; private set; }

	public static void Init(string listenerObjectName) { listener = listenerObjectName; }

	/// <summary>For tests only: the next purchases are answered paid (true) or unpaid (false).</summary>
	public static void AnswerPaid(bool answer) { paid = answer; }

	public static void Purchase(string productId)
	{
		LastProduct = productId;
		Debug.Log("ZCStore: purchase " + productId + (paid ? " paid" : " unpaid"));
		GameObject target = GameObject.Find(listener);
		if (target != null) target.SendMessage(paid ? "OnPurchaseSuccess" : "OnPurchaseFailed", productId);
	}
}
