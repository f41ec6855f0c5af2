/*
 * Runs the in-game HUD. On InGameMenuBringIn it picks the background sprite from
 * Model.PrefixLoadLevel, shows the saved count of black-hole delete clicks and brings in its
 * panels. The pause and retry buttons do nothing until Model.gameStarted is true. The delete
 * button destroys every BallBlackHole under Model.scene and spends one saved click. The label
 * re-reads the count after each spend and whenever UpdateClicksToDeleteBlackHoles is broadcast,
 * for example after a purchase. The level complete, level fail and tutorial messages hide the
 * panels.
 */
using UnityEngine;

public class InGameMenu : MonoBehaviour
{
	public tk2dSprite background;
	public UIPanel[] panels;
	public UIPanel LevelInfoMenu;
	public SpriteText clicksToDeleteBlackHoles;
	public UIPanel buyBlackHolesBanner_Panel;

	
	void Start () {

	}

	void BringIn()
    {
        print("panel_" + Model.PrefixLoadLevel);
		// The sprite name is built from the level prefix, so a prefix of "2" selects "panel_2".
		background.spriteId = background.GetSpriteIdByName("panel_" + Model.PrefixLoadLevel);
		
		clicksToDeleteBlackHoles.Text = SaveLoadManager.GetBlackholesspClicks().ToString();
		
	    foreach (UIPanel panel in panels)
            panel.BringIn();
	}
	
	public void Dismiss()
	{
        foreach (UIPanel panel in panels)
            panel.Dismiss();
	}
	
	public void OnPauseButtonClick()
	{
        if (!Model.gameStarted)
            return;
		AudioManager.A.OnSound("button_click", 1f);
		Messenger.Broadcast(GuiEvents.PauseMenuBringIn);
		Dismiss();
	}
	
	public void OnRetryButtonClick()
	{
        if (!Model.gameStarted)
            return;
		AudioManager.A.OnSound("button_click", 1f);
		Model.M.LoadLevel();
	}
	
	public void OnDeleteBlackHolesButtonClick()
	{
		int clicks = SaveLoadManager.GetBlackholesspClicks();
		// With no clicks left, nothing is destroyed and no purchase banner is shown.
		if (clicks == 0)
        {
			return;
		}
        BallBlackHole[] bbhs = Model.scene.GetComponentsInChildren<BallBlackHole>();
        // If the scene has no black holes, the click is not spent.
        if (bbhs.Length <= 0)
            return;
        foreach (BallBlackHole o in bbhs)
        {
            o.BallDestroy(true);
        }
		// A negative amount spends one click through the same save call that purchases use to add
		// clicks.
		SaveLoadManager.BuyAndSaveStars("blackholessp" + "_click", -1);
		UpdateClicksToDeleteBlackHoles();
	}
	
	public void BannerBlackHolesButtonClick()
	{
		buyBlackHolesBanner_Panel.BringIn();
	}
	
	public void BannerCloseBlackHolesButtonClick()
	{
		buyBlackHolesBanner_Panel.Dismiss();
	}
	
	public void UpdateClicksToDeleteBlackHoles()
	{
		// Reads the stored count, so the label matches the saved value and not a cached one.
		clicksToDeleteBlackHoles.Text = SaveLoadManager.GetBlackholesspClicks().ToString();
	}
	
	void OnEnable()
    {
        Messenger.AddListener(GuiEvents.InGameMenuBringIn, BringIn);
		Messenger.AddListener(GuiEvents.LevelCompleteBringIn, Dismiss);
		Messenger.AddListener(GuiEvents.LevelFailBringIn, Dismiss);
		Messenger.AddListener(GuiEvents.ShowTutorial, Dismiss);
		Messenger.AddListener(GuiEvents.UpdateClicksToDeleteBlackHoles, UpdateClicksToDeleteBlackHoles);
    }
	
	void OnDisable()
    {
        Messenger.RemoveListener(GuiEvents.InGameMenuBringIn, BringIn);
		Messenger.RemoveListener(GuiEvents.LevelCompleteBringIn, Dismiss);
		Messenger.RemoveListener(GuiEvents.LevelFailBringIn, Dismiss);
		Messenger.RemoveListener(GuiEvents.ShowTutorial, Dismiss);
		Messenger.RemoveListener(GuiEvents.UpdateClicksToDeleteBlackHoles, UpdateClicksToDeleteBlackHoles);
    }
}
