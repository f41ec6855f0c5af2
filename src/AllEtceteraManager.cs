/*
 * Thin static wrapper that shows and hides the Android progress dialog through EtceteraAndroid,
 * always with an empty title.
 */
using UnityEngine;

public static class AllEtceteraManager 
{
	public static void ShowLoadingMessage(string message = "Loading ...")
	{
		EtceteraAndroid.showProgressDialog("", message);
	}
	public static void HideLoadingMessage()
	{
		EtceteraAndroid.hideProgressDialog();
	}
}
