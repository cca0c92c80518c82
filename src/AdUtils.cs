/*
 * A static bridge to the Android Java class named in className. Each method creates a new
 * AndroidJavaClass and calls one static Java method of the same name, passing along any string
 * argument. getIsRemoveAd returns whatever bool the Java side reports.
 */
using System.Collections.Generic;using System.Diagnostics;
using UnityEngine;

public class AdUtils 
{
    private static string className = "com.garbenix.utils.AdUtils";

    public enum AdType {
		Box,
		Restart,
		Delete
	}

	/// <summary>
	/// The field is static, so a single AdType value is shared by the whole app, and it starts at
	/// Box.
	/// </summary>
	public static AdType type = AdType.Box;

	public static void loadInterstitialAd(){
		// Both ad loaders log the full call stack before the Java call, so the log shows which
		// caller asked for the ad.
		UnityEngine.Debug.Log (new StackTrace ().ToString ());
		AndroidJavaClass jc = new AndroidJavaClass (className);
		jc.CallStatic ("loadInterstitialAd");
	}

	public static void loadRewardVideoAd(){
		UnityEngine.Debug.Log (new StackTrace ().ToString ());
		AndroidJavaClass jc = new AndroidJavaClass (className);
		jc.CallStatic ("loadRewardVideoAd");
	}

	public static void quitGame() {
		// 退出游戏
		AndroidJavaClass jc = new AndroidJavaClass (className);
		jc.CallStatic("quitGame");
	}

	public static bool getIsRemoveAd() {
		AndroidJavaClass jc = new AndroidJavaClass (className);
		return jc.CallStatic<bool> ("getIsRemoveAd");
	}

	public static void pauseGame() {
		// 暂停 游戏
		AndroidJavaClass jc = new AndroidJavaClass (className);
		jc.CallStatic ("pauseGame");
	}

	public static void finishSession() {
		AndroidJavaClass jc = new AndroidJavaClass (className);
		jc.CallStatic ("finishSession");
	}

	public static void startSession() {
		AndroidJavaClass jc = new AndroidJavaClass (className);
		jc.CallStatic ("startSession");
	}

	/// <summary>
	/// The screen name is passed through unchanged as the only argument to the Java method.
	/// </summary>
	public static void loadInterstitialAdBetweenScreens(string screenname) {
		AndroidJavaClass jc = new AndroidJavaClass (className);
		jc.CallStatic ("loadInterstitialAdBetweenScreens", screenname);
	}
}
