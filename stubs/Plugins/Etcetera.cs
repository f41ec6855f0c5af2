// Stand-in for Prime31's Etcetera plugin for Android: the phone's alert and progress dialogs and the store review prompt.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	static string[] dialogButtons;

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		dialogButtons = new string[] { positiveButton, negativeButton };
		EngineHost.Print("dialog: " + title + " | " + message + " | " + positiveButton + " / " + negativeButton);
	}

	// The player's `answer BUTTON`: false when no dialog is shown or it has no such button.
	public static bool AnswerDialog(string button)
	{
		if (dialogButtons == null) return false;
		string chosen = Array.Find(dialogButtons, b => string.Equals(b, button, StringComparison.OrdinalIgnoreCase));
		if (chosen == null) return false;
		dialogButtons = null;
		EtceteraAndroidManager.RaiseAlertButtonClicked(chosen);
		return true;
	}

	// The player's `review`: the user accepts the store's review prompt.
	public static void AcceptReview()
	{
		EtceteraAndroidManager.RaiseAskForReviewWillOpenMarket();
	}

	public static void showProgressDialog(string title, string message)
	{
		EngineHost.Print("loading shown: " + message);
	}

	public static void hideProgressDialog()
	{
		EngineHost.Print("loading hidden");
	}
}

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;
	public static event Action askForReviewWillOpenMarketEvent;

	internal static void RaiseAlertButtonClicked(string button)
	{
		foreach (Action<string> h in PluginEvents.Live(alertButtonClickedEvent)) h(button);
	}

	internal static void RaiseAskForReviewWillOpenMarket()
	{
		foreach (Action h in PluginEvents.Live(askForReviewWillOpenMarketEvent)) h();
	}
}

static class PluginEvents
{
	// Handlers of destroyed objects (left from an earlier scene) are skipped.
	internal static System.Collections.Generic.IEnumerable<T> Live<T>(T handlers) where T : Delegate
	{
		if (handlers == null) yield break;
		foreach (Delegate d in handlers.GetInvocationList())
		{
			UnityEngine.Object o = d.Target as UnityEngine.Object;
			if (ReferenceEquals(o, null) || o) yield return (T)d;
		}
	}
}
