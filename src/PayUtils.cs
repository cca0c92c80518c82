/*
 * Starts a purchase for a charge point by calling the static doPayment method on the Android Java
 * class named in className, building a new AndroidJavaClass each time.
 */
using UnityEngine;

public class PayUtils : MonoBehaviour {
	private static string className = "com.garbenix.utils.PayUtils";

	public static void doPayment(string chargePoint){
		AndroidJavaClass jc = new AndroidJavaClass (className);
		jc.CallStatic ("doPayment", chargePoint);
	}

    public void successCallback(string _content)
    {
    }
    public void cancelCallback(string _content)
    {
    }
    public void failCallback(string _content)
    {
    }
}
