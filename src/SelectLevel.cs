/*
 * Level select screen and level editor switches. BringIn shows the panels and the banner, then
 * runs ClickLevelPack for the pack that holds the current level. ClickLevelPack coordinates the
 * pack open, close and move jobs through LevelPack's shared static state. Editor buttons deselect
 * the current object and close editor menus before they load, save or clear a level, and the
 * checkbox sets Model.isEditor, which decides what is active.
 */
using UnityEngine;
using System.Collections;
using System;

public class SelectLevel : MonoBehaviour {
	
	public UIPanel[] panels;
	public UIStateToggleBtn EditorModeCheckBox;
	public GameObject EditLevelButton;
	
	public void OpenLevelEditor()
	{
		AudioManager.A.OnSound("button_click", 1f);
		LevelEditor.LE.gameObject.SetActiveRecursively(Model.isEditor);

		Show_ScrollView_LevelEditor();	
		
		if (Model.isEditor)
        {
            LevelEditor.ObjectDeSelected();
        }
    }
	
	public void OnEditorModeCheckBoxClick()
	{
		// Checkbox state 0 means editor off; the edit button and the editor object follow the
		// flag.
		Model.isEditor = (EditorModeCheckBox.StateNum == 0 ? false : true);
		EditLevelButton.SetActiveRecursively(Model.isEditor);
		LevelEditor.LE.gameObject.SetActiveRecursively(Model.isEditor);
		if(!Model.isEditor)
		{	
			LevelEditor.LE.ScrollView_ShowOrHide(false,false,false);
		}else
		{
			Show_ScrollView_LevelEditor();
		}
	}
	
	/// <summary>
	/// Each world turns on exactly one of the three editor scroll views, in the order Egypt,
	/// UnderWater, Ice; other worlds leave them unchanged.
	/// </summary>
	private void Show_ScrollView_LevelEditor()
	{
		if(Model.isEditor)
		{
			switch(Model.world)
			{
				case World.Egypt:
					LevelEditor.LE.ScrollView_ShowOrHide(true, false, false);
					break;
				case World.UnderWater:
					LevelEditor.LE.ScrollView_ShowOrHide(false, true, false);
					break;
				case World.Ice:
					LevelEditor.LE.ScrollView_ShowOrHide(false, false, true);
					break;
			}
		}
	}
	
	public void OnEditLevelButtonClick()
	{
		LevelEditor.ObjectDeSelected();
		Model.M.LoadLevel();
		OpenLevelEditor();
		LevelEditor.LE.DismissAllEditorMenu();
	}
	
	public void OnTestLevelButtonClick()
	{		
		LevelEditor.ObjectDeSelected();
		LevelEditor.LE.DismissAllEditorMenu();
		// Saving comes before reloading, so the loaded level includes the latest edits.
		SaveLoadManager.SaveLevel();
		Model.M.LoadLevel();
		OpenLevelEditor();
	}
	
	public void OnClearAllButtonClick()
	{
		LevelEditor.ObjectDeSelected();
		LevelEditor.LE.DismissAllEditorMenu();
		Model.M.ClearLevel();
	}
	
	public void OnBackButtonClick()
	{
		AudioManager.A.OnSound("button_click", 1f);
		Messenger.Broadcast(GuiEvents.WorldSelectBringIn);
		Dismiss();
		
		Messenger.Broadcast(GuiEvents.StopLevelPack);
		// The string form of StopCoroutine matches the string-started ClickLevelPack coroutines
		// used here.
		StopCoroutine("ClickLevelPack");
	}
	
	void BringIn()
    {			
		foreach (UIPanel panel in panels)
            panel.BringIn();
			
		StartCoroutine("ClickLevelPack", LevelPack.GetLevelPackByLvlNumber(Model.CurrentLevel));
		
		AdWhirl.CreateBanner();
    }

    public void Dismiss()
    {
        foreach (UIPanel panel in panels)
            panel.Dismiss();
    }
	
	public void LoadLevelButton()
	{	
		Messenger.Broadcast(GuiEvents.StopLevelPack);
		StopCoroutine("ClickLevelPack");
		
		AudioManager.A.OnSound("button_click", 1f);
		Model.M.LoadLevel();
		Dismiss();
		Messenger.Broadcast(GuiEvents.InGameMenuBringIn);
	}
	
	public void OnClickLevelPack()
	{	
		// The touched collider sits two levels below the object that holds the LevelPack, and taps
		// on closed packs are ignored.
		GameObject Object = MyController.touch_Down.collider_world.gameObject;
		LevelPack levelPack = Object.transform.parent.parent.gameObject.GetComponent<LevelPack>();
		if(levelPack.isLevelPackClosed == false)
			StartCoroutine("ClickLevelPack", levelPack);	
	}
	
	IEnumerator ClickLevelPack(LevelPack clickedLevelPack)
	{
		// Waits one frame before reading pack state.
		yield return null;
		LevelPack.clicked_point_path_i = clickedLevelPack.point_path_i;
		
		// A tap is dropped while any pack is still opening or closing, so animations never
		// overlap.
		if(LevelPack.SomeOneOpeningClosing())
			yield break;
			
		// The pack at path index 0 toggles in place: closed or floating packs open, an opened one
		// closes, and the packs at indexes 1 and 2 start tweening.
		if(LevelPack.clicked_point_path_i == 0)
		{
			if(clickedLevelPack.levelPackState == LevelPackState.closed ||
				clickedLevelPack.levelPackState == LevelPackState.floating)
				clickedLevelPack.jobOpenPack.start();
			
			if(clickedLevelPack.levelPackState == LevelPackState.opened)
				clickedLevelPack.jobClosePack.start();
				
			LevelPack.GetLevelPackByPath_i(1).StartTweening();
			LevelPack.GetLevelPackByPath_i(2).StartTweening();			
			yield break;
		}

		LevelPack OpenedLevelPack = LevelPack.GetLevelPackByState(LevelPackState.opened);
		// For other packs, the opened pack is closed first and its close job is awaited, and only
		// then do all packs start moving.
		if(OpenedLevelPack)
			yield return StartCoroutine(OpenedLevelPack.jobClosePack.startAsCoroutine());
			
		foreach(LevelPack lp in LevelPack.levelPack_array)
		{
			lp.jobMovePack.start();
		}
	}
	
	void OnEnable()
    {
        Messenger.AddListener(GuiEvents.SelectLevelBringIn, BringIn);
    }
	
	void OnDisable()
    {
        Messenger.RemoveListener(GuiEvents.SelectLevelBringIn, BringIn);
    }
}
