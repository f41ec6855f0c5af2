/*
 * Shows the pause panels on PauseMenuBringIn and hides them when a button is pressed or the
 * level-complete animation starts. Main menu, select level and next level clear the level and stop
 * the game before switching screens; retry only stops the game and reloads.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {
	
    public UIPanel[] panels;
    /// <summary>
    /// Set by BringIn and cleared by Dismiss, so Dismiss does nothing when the panels are not
    /// shown, for example on a LevelCompleteAnimation that arrives without a pause.
    /// </summary>
    bool isBringedIn;

    void BringIn()
    {
        isBringedIn = true;
        foreach (UIPanel panel in panels)
            panel.BringIn();
    }

    public void Dismiss()
    {
        if (!isBringedIn)
            return;
        foreach (UIPanel panel in panels)
            panel.Dismiss();
        isBringedIn = false;
    }
	
	public void OnBackButtonClick()
	{
		AudioManager.A.OnSound("button_click", 1f);
		Messenger.Broadcast(GuiEvents.InGameMenuBringIn);
		Dismiss();
	}
	
	public void OnRetryButtonClick()
	{
		// Unlike the other buttons, retry does not call ClearLevel before LoadLevel.
		Model.M._StopGame();
		AudioManager.A.OnSound("button_click", 1f);
		Messenger.Broadcast(GuiEvents.InGameMenuBringIn);
		Model.M.LoadLevel();
		Dismiss();
	}

    public void OnMainMenuButtonClick()
    {
		Model.M.ClearLevel();
		Model.M._StopGame();

		AudioManager.A.OnSound("button_click", 1f);
        Messenger.Broadcast(GuiEvents.MainMenuBringIn);
        Dismiss();
    }

	public void OnSelectLevelButtonClick()
    {
		Model.M.ClearLevel();
		Model.M._StopGame();
		AudioManager.A.OnSound("button_click", 1f);

		Messenger.Broadcast(GuiEvents.SelectLevelBringIn);
        Dismiss();
    }

	public void OnNextLevelButtonClick()
    {
		Model.M.ClearLevel();
		Model.M._StopGame();
		AudioManager.A.OnSound("button_click", 1f);
		// If no next level can be entered, the player goes to level selection instead, and no
		// level is loaded.
		if(!Model.M.CanGoToNextLevel())
		{
			Messenger.Broadcast(GuiEvents.SelectLevelBringIn);
		}else
		{
			Messenger.Broadcast(GuiEvents.InGameMenuBringIn);
			Model.M.LoadLevel();
		}
		
		Dismiss();
    }
	
	void OnEnable()
    {
        Messenger.AddListener(GuiEvents.PauseMenuBringIn, BringIn);
		Messenger.AddListener(GuiEvents.LevelCompleteAnimation, Dismiss);
    }
	
	void OnDisable()
    {
        Messenger.RemoveListener(GuiEvents.PauseMenuBringIn, BringIn);
		Messenger.RemoveListener(GuiEvents.LevelCompleteAnimation, Dismiss);
    }
	
}
