/*
 * Runs the level-end screen: BringIn picks the normal or best-time panel, fills in score and time,
 * records the level result and starts the ShowStars coroutine, which animates stars and saves the
 * star count. BringIn runs when the LevelCompleteBringIn message arrives, and the animation
 * message triggers it too except in the UnderWater world. panelCurrent is shared by every method
 * and decides which panel is filled, shown and dismissed and where the stars are parented. Stars
 * come from Model.timerStars, a table of time limits keyed 1 to N, and each star is worth 25
 * points.
 */
using System.Collections;
using UnityEngine;


public class LevelComplete : MonoBehaviour {

	public UIPanel panel_best_end;
	public UIPanel panel_end;
	
	private UIPanel panelCurrent;
	
	/// <summary>
	/// Star panels in display order; it needs at least as many entries as the star count ShowStars
	/// can reach, which is five with the table built by OnTimerStarsSaveButtonClick.
	/// </summary>
	public UIPanel[] Stars;
	
	/// <summary>
	/// Points per star; WorldSelect multiplies the total star count by the same 25.
	/// </summary>
	private int score_Coeff = 25;
	
	void Awake()
	{
		panelCurrent = panel_end;
	}
	
	void Show_Panel_End ()
	{
		// Uses Model.M.playTime_Best, which BringIn has already replaced when the current run was
		// faster.
		float score = score_Coeff * GetStarsByTime(Model.M.playTime);
		float score_Best = score_Coeff * GetStarsByTime(Model.M.playTime_Best);
		
		float time = Model.M.playTime;
		float time_Best = Model.M.playTime_Best;
		
		if(score <= 0)score = 0;
		if(score_Best <= 0) score_Best = 0;
		
		panelCurrent.gameObject.transform.FindChild("score").GetComponent<SpriteText>().Text = score.ToString();
		panelCurrent.gameObject.transform.FindChild("time").GetComponent<SpriteText>().Text = GetTimeFormated(time);
		
		// Only the normal panel has best-score and best-time fields.
		if(panelCurrent == panel_end)
		{
			panelCurrent.gameObject.transform.FindChild("score_best").GetComponent<SpriteText>().Text = score_Best.ToString();
			panelCurrent.gameObject.transform.FindChild("time_best").GetComponent<SpriteText>().Text = GetTimeFormated(time_Best);
		}	
		panelCurrent.BringIn();
	}
	
	/// <summary>
	/// Whole minutes without padding, then seconds padded to two digits, with fractions dropped:
	/// 125.7 becomes "2:05".
	/// </summary>
	private string GetTimeFormated(float time)
	{
		int minutes = (int)(time / 60);
		int seconds = (int)(time % 60);
		return string.Format("{0:D1}",minutes) + ":" + string.Format("{0:D2}",seconds);
	}
	
	public void BringIn()
    {
		ChartBoost.Cache_Interstitial();
		// Reads the completed-level count before it is incremented below, so the first completion
		// (count 0) and every tenth one broadcast the banner event, and every other completion
		// shows the interstitial.
		if(SaveLoadManager.GetCompletedLevels("Completed") % 10 == 0)
		{
			Messenger.Broadcast(GuiEvents.ShowTapjoyBanner);
		}else
		{
			ChartBoost.Show_Interstitial();
		}
		
		// This runs before panelCurrent is reassigned, so the stars move to the parent of the
		// panel that was current before.
		DetachStarsToPanel();
		
		// A zero play time never counts as a new best.
		if(Model.M.playTime < Model.M.playTime_Best && Model.M.playTime > 0)
		{
			Model.M.playTime_Best = Model.M.playTime;
			panelCurrent = panel_best_end;
		}else
		{
			panelCurrent = panel_end;
		}
		
		Show_Panel_End();
		// The level record is rebuilt from scratch: "Time" is added here, and "Stars" is added and
		// saved only when ShowStars finishes.
		SaveLoadManager.WorldLevelDataDictionary.Clear();
			
		SaveLoadManager.WorldLevelDataDictionary.Add("Time", Model.M.playTime_Best);
				
		SaveLoadManager.AddAndSaveCompletedLevels("Completed", 1);
		
		StartCoroutine("ShowStars");
    }
	
	IEnumerator ShowStars()
	{
		int _iStars = GetStarsByTime(Model.M.playTime);
		yield return null;
		// A finished level always shows and saves at least one star, even when the time is over
		// every limit.
		if(_iStars == 0) _iStars = 1;
		for(int i = 0; i < _iStars; i++)
		{
			Stars[i].BringIn();
			Stars[i].gameObject.SendMessage("StarParticle", SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds(0.5f);
		}
		
		yield return null;
		SaveLoadManager.WorldLevelDataDictionary.Add("Stars", _iStars);
		SaveLoadManager.SaveLevelData();
		yield return null;

	}
	
	/// <summary>
	/// Keys must run 1..Count. Because the limits shrink as the key grows, the last key whose limit
	/// is still met wins. With limits 52,49,46,43,40, a time of 45 meets keys 1 to 3 and gives 3
	/// stars, 40 gives 5, and 60 gives 0.
	/// </summary>
	int GetStarsByTime(float time)
	{
		int iStars = 0;
		for(int i = 0; i < Model.timerStars.Keys.Count; i++)
		{
			if(time <= Model.timerStars[i + 1])
			{
				iStars = i + 1;
			}
		}
		return iStars;
	}
	
	/// <summary>
	/// Called by Dismiss so the stars go out together with the panel.
	/// </summary>
	void AttachStarsToPanel()
	{
		for(int i = 0; i < Stars.Length; i++)
			Stars[i].transform.parent = panelCurrent.transform;
	}
	
	void DetachStarsToPanel()
	{
		for(int i = 0; i < Stars.Length; i++) 
			Stars[i].transform.parent = panelCurrent.transform.parent;
	}
	
	public void Dismiss()
    {
		AttachStarsToPanel();
        panelCurrent.Dismiss();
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
		Model.M.ClearLevel();
		Model.M._StopGame();
		AudioManager.A.OnSound("button_click", 1f);
		Messenger.Broadcast(GuiEvents.SelectLevelBringIn);
        Dismiss();
    }

	public void OnNextLevelButtonClick()
    {
		AudioManager.A.OnSound("button_click", 1f);
		Model.M.ClearLevel();
		Model.M._StopGame();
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
	
	public void OnTimerStarsSaveButtonClick()
	{
		// Builds a five-step table from the time of this run: 37.2 seconds rounds up to 38 and
		// gives limits 50,47,44,41,38, so matching this time again earns five stars.
		int iMaxTimer = Mathf.CeilToInt(Model.M.playTime);
		AudioManager.A.OnSound("button_click", 1f);
		Model.timerStars.Clear();
		Model.timerStars.Add(1, iMaxTimer + 12);
		Model.timerStars.Add(2, iMaxTimer + 9);
		Model.timerStars.Add(3, iMaxTimer + 6);
		Model.timerStars.Add(4, iMaxTimer + 3);
		Model.timerStars.Add(5, iMaxTimer);
		
		// The old stored entry is dropped before the new table is serialized, and then the level's
		// lines are written.
		SaveLoadManager.WorldLevelDictionary.Remove("TimerStars");
		SaveLoadManager.SerializeTimerStars(Model.timerStars);
		
		SaveLoadManager.WorldLevels[Model.PrefixLoadLevel].SaveLines(SaveLoadManager.WorldLevelDictionary, Model.CurrentLevel);
	}
	
	void BringInAfterAnimation()
	{
		// In the UnderWater world this message does nothing, so the panel only appears when
		// LevelCompleteBringIn is broadcast directly.
		if(Model.world != World.UnderWater) Messenger.Broadcast(GuiEvents.LevelCompleteBringIn);
	}
	
	/// <summary>
	/// Listeners are added and removed in matching pairs so that a disabled object gets no
	/// messages.
	/// </summary>
	void OnEnable()
    {
        Messenger.AddListener(GuiEvents.LevelCompleteBringIn, BringIn);
        Messenger.AddListener(GuiEvents.LevelCompleteAnimation, BringInAfterAnimation);
    }
	
	void OnDisable()
    {
        Messenger.RemoveListener(GuiEvents.LevelCompleteBringIn, BringIn);
        Messenger.RemoveListener(GuiEvents.LevelCompleteAnimation, BringInAfterAnimation);
    }
}
