/*
 * Shows the level-failed panel on LevelFailBringIn and handles its buttons. Retry and next both
 * bring back the in-game menu and reload through Model.M.LoadLevel, while select level opens level
 * selection. Each button plays the click sound and then hides the panel.
 */
using UnityEngine;

public class LevelFail : MonoBehaviour {

    public UIPanel panel_fail;


    public void BringIn()
    {
        panel_fail.BringIn();

    }

    public void Dismiss()
    {
        panel_fail.Dismiss();
    }
	
	

    public void OnRetryButtonClick()
    {
		AudioManager.A.OnSound("button_click", 1f);
		Messenger.Broadcast(GuiEvents.InGameMenuBringIn);
        Model.M.LoadLevel();
        Dismiss();
    }

	public void OnSelectLevelButtonClick()
    {
		AudioManager.A.OnSound("button_click", 1f);
		Messenger.Broadcast(GuiEvents.SelectLevelBringIn);
        Dismiss();
    }

	public void OnNextLevelButtonClick()
    {
		AudioManager.A.OnSound("button_click", 1f);
		Messenger.Broadcast(GuiEvents.InGameMenuBringIn);
		// Next level makes the same calls as retry.
		Model.M.LoadLevel();
		Dismiss();
    }
	
	void OnEnable()
    {
        Messenger.AddListener(GuiEvents.LevelFailBringIn, BringIn);
    }
	
	void OnDisable()
    {
        Messenger.RemoveListener(GuiEvents.LevelFailBringIn, BringIn);
    }
}
