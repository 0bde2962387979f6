/*
 * Declares native rating functions linked into the app binary ("__Internal"), beside public Init,
 * Show and GetResult methods that currently do not call them.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public static class RatingBinding {

	[DllImport("__Internal", EntryPoint = "_RatingInit")]
	static extern void _RatingInit(string appID);

	[DllImport("__Internal", EntryPoint = "_RatingShow")]
	static extern void _RatingShow();

	[DllImport("__Internal", EntryPoint = "_RatingResult")]
	static extern int _RatingResult();


	private const string iOSAppID = "YOUR_IOS_APP_ID";
	

	public static void Init(){
	}
	
	
	public static void Show(){
	}

	public static int GetResult(){
		// Yields 0 on every call, with no query to the native side.
		return 0;
	}
}
