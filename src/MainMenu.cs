/*
 * Main menu screen: it brings its panels in on Awake and again whenever MainMenuBringIn is
 * broadcast. Clearing any loaded level and removing the banner happen at the same time. Play and
 * Credits dismiss the panels and pass control on through Messenger broadcasts. The sound toggle
 * turns all audio on or off.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class MainMenu : MonoBehaviour
{
    public static MainMenu instance;
	
	public UIPanel[] panels;
	
    IDictionary<string, Action> statesOfPanelBringIn = new Dictionary<string, Action>();
    IDictionary<string, Action> statesOfPanelDismiss = new Dictionary<string, Action>();

    UIStateToggleBtn isEditorModeToggleButton;
    GameObject EditLevelButton;

    GameObject[] MoveToDownGo;
    GameObject[] MoveToUpGo;
	
    UIPanel[] InGameMenuButtons;
    UIPanel[] PauseMenuButtons;
    UIPanel[] LevelCompletePanel;
    UIPanel[] LevelFailedPanel;
    UIPanel[] InAppPanel;


    string currentState;
    string previousState;

    protected ParticleSystem starParticleSystem;
	
    public UIStateToggleBtn SoundButton;
	
    void Awake()
    {
        // The menu shows at once when the object first loads.
        BringIn();
    }

    public void LevelFailedPanelBringIn()
    {
        // Records the failed state and sets in-game menu as the state to return to, then shows
        // every failed-level panel.
        currentState = "LevelFailed";
        previousState = "InGameMenu";
        foreach (UIPanel panel in LevelFailedPanel)
        {
            panel.BringIn();
        }
    }
	
	public void PlayButtonClick()
	{
		AudioManager.A.OnSound("button_click", 1f);
		Messenger.Broadcast(GuiEvents.WorldSelectBringIn);
		// Panels are dismissed after the broadcast, so the world-select screen has already started
		// to appear.
		Dismiss();
	}

    public void Dismiss()
    {
        foreach(UIPanel o in panels)
            o.Dismiss();
    }

    public void BringIn()
    {
		// Take care of the firstLoad situation
		// where whe haven't got the Model.M instance.
        if (Model.M != null)
        {
            Model.M.ClearLevel();
        }
		
        foreach (UIPanel o in panels)
            o.BringIn();

		// The banner is removed whenever the main menu appears; SelectLevel creates it again.
		AdWhirl.DestroyBanner();
    }
	
	public void OnClickSoundButton()
	{
		AudioManager.A.OnSound("button_click", 1f);
		// State 0 of the toggle means sound on, and any other state means sound off.
		bool enableSound = (SoundButton.StateNum == 0 ? true : false);
        AudioManager.A.AllSoundOnOff(enableSound);
	}
	
	public void OnCreditsButtonClick()
	{
		Dismiss();
		Messenger.Broadcast(GuiEvents.ShowCredits);
	}
	
	/// <summary>
	/// Opens on MainMenuBringIn and stops listening when the object is disabled.
	/// </summary>
	void OnEnable()
    {
        Messenger.AddListener(GuiEvents.MainMenuBringIn, BringIn);
    }
	
	void OnDisable()
    {
        Messenger.RemoveListener(GuiEvents.MainMenuBringIn, BringIn);
    }
}
