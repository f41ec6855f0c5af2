/*
 * String keys for GUI messages sent through Messenger, each valued as its own field name; MyButton
 * subscribes to StopLevelPack, so a sender reaches it only by using that same key.
 */
using UnityEngine;

public static class GuiEvents 
{
	public static string WorldSelectBringIn = "WorldSelectBringIn";
	public static string SelectLevelBringIn = "SelectLevelBringIn";
	public static string MainMenuBringIn = "MainMenuBringIn";
	public static string InAppBringIn = "InAppBringIn";
	public static string InGameMenuBringIn = "InGameMenuBringIn";
	public static string PauseMenuBringIn = "PauseMenuBringIn";
	public static string LevelCompleteBringIn = "LevelCompleteBringIn";
	public static string LevelFailBringIn = "LevelFailBringIn";
	public static string ClickLevelPack = "ClickLevelPack";
	public static string StopLevelPack = "StopLevelPack";
	/// <summary>
	/// A separate key from StopLevelPack: MyButton registers CloseImmediate only under
	/// StopLevelPack, not under this one.
	/// </summary>
	public static string StopLevelPackButtons = "StopLevelPackButtons";
	public static string LevelCompleteAnimation = "LevelCompleteAnimation";
	public static string ShowTutorial = "ShowTutorial";
	public static string ShowTapjoyBanner = "ShowTapjoyBanner";
	public static string ShowCredits = "ShowCredits";
	public static string TapJoyViewClosed = "TapJoyViewClosed";
	
	public static string UpdateClicksToDeleteBlackHoles = "UpdateClicksToDeleteBlackHoles";
}
