/*
 * World select screen: it shows star totals per world, unlocks worlds by total stars, and sends
 * the player to level select. Picking a new world sets Model.world and asks for its background to
 * load; when GameBackgroundWasLoaded arrives, UnloadAssets frees unused assets and opens level
 * select. Picking the world that is already loaded skips loading and goes straight to that unload
 * step. A loading message stays up from the click until UnloadAssets hides it.
 */
using UnityEngine;
using System.Collections;

public class WorldSelect : MonoBehaviour {
	
	public UIPanel[] panels;
	
	public UIButton EgyptWorldButton;
	public UIButton IceWorldButton;
	public UIButton UnderWaterWorldButton;
	
	public SpriteText totalStarsInAllWorld;
	public SpriteText totalScoreInAllWorld;
	
	public void Egypt()
	{
		AudioManager.A.OnSound("button_click", 1f);
		AllEtceteraManager.ShowLoadingMessage("Loading ...");
		
		// The same check repeats in UnderWater and IceWorld, so each background is only reloaded
		// when the world really changes.
		if(Model.world != World.Egypt)
		{
			Model.world = World.Egypt;
			Messenger<World>.Broadcast(GameEvents.LoadGameBackground, World.Egypt);
		}else
		{
			UnloadAssets_msg();
		}
	}

	public void UnderWater()
	{
		AudioManager.A.OnSound("button_click", 1f);
		AllEtceteraManager.ShowLoadingMessage("Loading ...");
		
		if(Model.world != World.UnderWater)
		{
			Model.world = World.UnderWater;
			Messenger<World>.Broadcast(GameEvents.LoadGameBackground, World.UnderWater);
		}else
		{
			UnloadAssets_msg();
		}
	}

	public void IceWorld()
	{
		AudioManager.A.OnSound("button_click", 1f);
		AllEtceteraManager.ShowLoadingMessage("Loading ...");
		
		if(Model.world != World.Ice)
		{
			Model.world = World.Ice;
			Messenger<World>.Broadcast(GameEvents.LoadGameBackground, World.Ice);
		}else
		{
			UnloadAssets_msg();
		}
	}
	
	private void UnloadAssets_msg()
	{
		StartCoroutine("UnloadAssets");
	}
	
	/// <summary>
	/// Waits Model.waitSec_02, then waits for unused assets to be freed before dismissing and
	/// opening level select, so the old world's assets are gone before play continues.
	/// </summary>
	private IEnumerator UnloadAssets()
	{
		yield return Model.waitSec_02;
		yield return Resources.UnloadUnusedAssets();
        Dismiss();
		AllEtceteraManager.HideLoadingMessage();
		Messenger.Broadcast(GuiEvents.SelectLevelBringIn);
	}
	
	private void InvokeSelectLevelBringIn()
	{
	}
	
	public void OnBackButtonClick()
	{
		AudioManager.A.OnSound("button_click", 1f);
		Messenger.Broadcast(GuiEvents.MainMenuBringIn);
		Dismiss();
	}
	
	public void OnInAppButtonClick()
	{
		AudioManager.A.OnSound("button_click", 1f);
		// The broadcast does not need a listener to be registered.
		Messenger.Broadcast(GuiEvents.InAppBringIn, MessengerMode.DONT_REQUIRE_LISTENER);
		Dismiss();
	}

    void BringIn()
    {
		// Any loaded level is cleared before the counts are shown.
		Model.M.ClearLevel();
		
		CheckStarsInWorld();
		
        foreach (UIPanel panel in panels)
            panel.BringIn();
    }

    public void Dismiss()
    {
        foreach (UIPanel panel in panels)
            panel.Dismiss();
    }
	
	/// <summary>
	/// Counts stars for levels 1 to 30 of each world and adds bought stars. Egypt is never locked
	/// here. With 40+25+0 stars and none bought, the total is 65, so UnderWater unlocks (60 or
	/// more), Ice stays locked (under 180) and the score shows 1625.
	/// </summary>
	public void CheckStarsInWorld()
	{
		int iStarsEgypt;
		int iStarsUnderWater;
		int iStarsIce;
		
		int iStarsTotal = 0;
		
		// Bought stars are reloaded first so the total includes recent purchases.
		SaveLoadManager.LoadBuyedStars();
		
        iStarsEgypt = SaveLoadManager.GetStarsInWorld_ByRange("Egypt", 1, 30);
        iStarsUnderWater = SaveLoadManager.GetStarsInWorld_ByRange("UnderWater", 1, 30);
        iStarsIce = SaveLoadManager.GetStarsInWorld_ByRange("Ice", 1, 30);
		
		iStarsTotal = iStarsEgypt + iStarsUnderWater + iStarsIce + SaveLoadManager.GetBuyedStars();
		
		EgyptWorldButton.transform.FindChild("stars").GetComponent<SpriteText>().Text = iStarsEgypt.ToString();
		IceWorldButton.transform.FindChild("stars").GetComponent<SpriteText>().Text = iStarsIce.ToString();
		UnderWaterWorldButton.transform.FindChild("stars").GetComponent<SpriteText>().Text = iStarsUnderWater.ToString();
		
		if(iStarsTotal >= 180)
		{
			IceWorldButton.transform.FindChild("world_lock").gameObject.SetActiveRecursively(false); //world_lock
			IceWorldButton.controlIsEnabled = true;
		}else
		{
			IceWorldButton.transform.FindChild("world_lock").gameObject.SetActiveRecursively(true); //world_lock
			IceWorldButton.controlIsEnabled = false;
		}
		
		if(iStarsTotal >= 60)
		{
			UnderWaterWorldButton.transform.FindChild("world_lock").gameObject.SetActiveRecursively(false); //world_lock
			UnderWaterWorldButton.controlIsEnabled = true;
		}else
		{
			UnderWaterWorldButton.transform.FindChild("world_lock").gameObject.SetActiveRecursively(true); //world_lock
			UnderWaterWorldButton.controlIsEnabled = false;
		}
		totalStarsInAllWorld.Text = iStarsTotal.ToString();
		// 25 points per star, matching the per-star score in LevelComplete.
		totalScoreInAllWorld.Text = (iStarsTotal * 25).ToString();	
	}
	
	void OnEnable()
    {
        Messenger.AddListener(GuiEvents.WorldSelectBringIn, BringIn);
		// Counts are refreshed when the view-closed event fires, since bought stars may have
		// changed.
		Messenger.AddListener(GuiEvents.TapJoyViewClosed, CheckStarsInWorld);
		Messenger.AddListener(GameEvents.GameBackgroundWasLoaded, UnloadAssets_msg);
    }
	
	void OnDisable()
    {
        Messenger.RemoveListener(GuiEvents.WorldSelectBringIn, BringIn);
		Messenger.RemoveListener(GuiEvents.TapJoyViewClosed, CheckStarsInWorld);
		Messenger.RemoveListener(GameEvents.GameBackgroundWasLoaded, UnloadAssets_msg);
    }

}
