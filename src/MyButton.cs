/*
 * Drives one level-select button. Opening shows stars for its saved count, flies it along a spline
 * from its resting spot to its level point, then makes it clickable and pulses it if it is the
 * current level; closing flies the path backwards and hides it. All buttons share one static path
 * array built by the first to start, and each writes its own start into slot 0 just before
 * copying. The StopLevelPack message snaps a button shut.
 */
using UnityEngine;
using System;
using System.Collections;

public class MyButton : MonoBehaviour
{
	public int								buttonNumber;
	Vector3 begPos = new Vector3(0,0,0);
	Vector3 begScale = new Vector3(0,0,0);
	/// <summary>
	/// Shared by every button: slot 0 is rewritten with the moving button's begPos, slots 1 to 11
	/// hold LevelPoint_0 to LevelPoint_10.
	/// </summary>
	private static Vector3[]				levels_buttons_path;
	private Transform						levels;
	protected 								GoTween _tweenScale;
	private UIButton 						uiButton;
	private GoTween tweenButton;
	private GameObject[]					starsCollected = new GameObject[5];
	public Job								JobOpenButton;
	public Job								JobCloseButton;
	float									openCloseTime = 0.5f;
	LevelPack								buttonsLevelPack;
	
	void Start()
	{	
		begScale = transform.localScale;
		begPos = transform.localPosition;
		uiButton = gameObject.GetComponent<UIButton>();
		starsCollected[0] = gameObject.transform.FindChild("1").gameObject;
		starsCollected[1] = gameObject.transform.FindChild("2").gameObject;
		starsCollected[2] = gameObject.transform.FindChild("3").gameObject;
		starsCollected[3] = gameObject.transform.FindChild("4").gameObject;
		starsCollected[4] = gameObject.transform.FindChild("5").gameObject;
		ButtonRendererOnOff(false);
		Init_Buttons_Pos();
		// Depends on the prefab hierarchy: the LevelPack sits on the great-grandparent, and
		// Init_Buttons_Pos looks one level higher for Levels.
		buttonsLevelPack = transform.parent.parent.parent.GetComponent<LevelPack>();
		// The Job fields are set only here, so CloseImmediate, which kills both, needs Start to
		// have run.
		JobOpenButton = new Job(ButtonOpen(), false);
		JobCloseButton = new Job(ButtonClose(), false);
		
	}
	
	void ButtonRendererOnOff(bool state)
	{
		starsCollected[0].renderer.enabled = state;
		starsCollected[1].renderer.enabled = state;
		starsCollected[2].renderer.enabled = state;
		starsCollected[3].renderer.enabled = state;
		starsCollected[4].renderer.enabled = state;
	}
	
	void Init_Buttons_Pos()
	{
		// Only the first button to start fills the static array; later ones reuse it.
		if (levels_buttons_path != null) 
			return;
		levels_buttons_path = new Vector3[12];
		levels = transform.parent.parent.parent.parent.FindChild("Levels");
		levels_buttons_path[0] = Vector3.zero;
		levels_buttons_path[1] = levels.FindChild("LevelPoint_0").localPosition;
		levels_buttons_path[2] = levels.FindChild("LevelPoint_1").localPosition;
		levels_buttons_path[3] = levels.FindChild("LevelPoint_2").localPosition;
		levels_buttons_path[4] = levels.FindChild("LevelPoint_3").localPosition;
		levels_buttons_path[5] = levels.FindChild("LevelPoint_4").localPosition;
		levels_buttons_path[6] = levels.FindChild("LevelPoint_5").localPosition;
		levels_buttons_path[7] = levels.FindChild("LevelPoint_6").localPosition;
		levels_buttons_path[8] = levels.FindChild("LevelPoint_7").localPosition;
		levels_buttons_path[9] = levels.FindChild("LevelPoint_8").localPosition;
		levels_buttons_path[10] = levels.FindChild("LevelPoint_9").localPosition;
		levels_buttons_path[11] = levels.FindChild("LevelPoint_10").localPosition;	
	}
	
	void UpdateStarsCollectedInfo(int starsCol)
	{
		for (int i=0; i<starsCollected.Length; i++)
		{
			// Example: starsCol 3 shows stars 0 to 2 and hides 3 and 4; any value of 5 or more
			// shows all.
			if (starsCol > i)
				starsCollected[i].SetActiveRecursively(true);
			else
				starsCollected[i].SetActiveRecursively(false);
		}
	}
	//***************************************************
	public IEnumerable ButtonOpen()
	{
		
		UpdateStarsCollectedInfo(SaveLoadManager.GetStarsInWorld_ByRange(Model.PrefixLoadLevel, Convert.ToInt32(name),Convert.ToInt32(name)));
		uiButton.collider.enabled = true;
		transform.up = Vector3.up;
		// Higher-numbered buttons wait less: buttonNumber 2 waits 0.25 s, 5 waits 0.1 s.
		yield return new WaitForSeconds (0.5f/buttonNumber);
		// Set right before the copy because other buttons overwrite slot 0 with their own start.
		levels_buttons_path[0]=begPos;
		ButtonRendererOnOff(true);
		// Takes the start plus LevelPoint_0 up to LevelPoint_buttonNumber: buttonNumber 3 copies 5
		// points; a buttonNumber above 10 exceeds the 12-slot array and Array.Copy throws.
		Vector3[] vecs = new Vector3[buttonNumber+2];
		Array.Copy(levels_buttons_path, vecs, buttonNumber+2);
		ScaleUp();
		bool finish=false;
		// The completion callback makes the button clickable and starts the endless pulse only for
		// Model.CurrentLevel; the loop below keeps the iterator alive until then.
		tweenButton = Go.to( transform, 0.3f, new GoTweenConfig()
                              .localPositionPath( GetSpline(vecs),false)
                              .onComplete( theTween => { finish = true; uiButton.methodToInvoke = "LoadLevelButton"; uiButton.collider.enabled = true;
													if(Model.CurrentLevel == Convert.ToInt32(gameObject.name)) StartButtonTween();} ) );
		while (!finish) yield return null;
	}
	//***************************************************
	//***************************************************
	public IEnumerable ButtonClose()
	{
		uiButton.methodToInvoke = string.Empty;
		uiButton.collider.enabled = false;
		transform.up = Vector3.up;
		StopButtonTween();
		// The opposite of the opening delay: buttonNumber 3 waits 0.15 s, so lower numbers head
		// back first.
		yield return new WaitForSeconds (0.05f*buttonNumber);
		levels_buttons_path[0]=begPos;
		Vector3[] vecs = new Vector3[buttonNumber+2];
		Array.Copy(levels_buttons_path, vecs, buttonNumber+2);
		// Reversed so the button travels from its level point back to begPos.
		Array.Reverse(vecs);
		bool finish=false;
		tweenButton = Go.to( transform, 0.15f, new GoTweenConfig()
                              .localPositionPath( GetSpline(vecs),false)
                              .onComplete( theTween => { finish = true; StopButtonTween(); ScaleDown(); ButtonRendererOnOff(false);} ) );
		while (!finish) yield return null;
	}
	//***************************************************
	//*****************************************************
	GoSpline GetSpline(Vector3[] vecs)
	{
		return new GoSpline(vecs, true);
	}
	//*****************************************************
	//***********************
	void ScaleUp()
	{
		transform.localScale =new Vector3(1f,1f,1f);
	}
	//***********************
	//***********************
	void ScaleDown()
	{
		// Returns to the scale captured in Start, while ScaleUp forces 1,1,1 regardless of it.
		transform.localScale =begScale;
	}
	//***********************
	//*************
	public void StartButtonTween()
	{
		// Iterations -1 repeats the ping-pong without end, until StopButtonTween destroys it.
		_tweenScale = Go.to( transform, 0.7f, new GoTweenConfig().setIterations(-1,GoLoopType.PingPong)
                          .setEaseType(GoEaseType.ElasticIn).scale(new Vector3(0.5f,0.5f,0.5f),false));		
	}
	//**************
	//***************
	public void StopButtonTween()
	{
		if (_tweenScale !=  null)	_tweenScale.destroy();
		if (tweenButton !=  null)	tweenButton.destroy();
	}
	//*******************
	//***************************
	public void CloseImmediate()
	{
		// Kills both jobs and tweens so neither keeps moving the button, then puts it back at
		// begPos; the scale reset waits 0.05 s via Invoke.
		JobCloseButton.kill();
		JobOpenButton.kill();
		StopButtonTween();
		Invoke("ScaleDown", 0.05f);
		transform.localPosition = begPos;
	}
	//**************
	void OnEnable()
	{
		Messenger.AddListener(GuiEvents.StopLevelPack,CloseImmediate );
	}
	void OnDisable()
	{
		Messenger.RemoveListener(GuiEvents.StopLevelPack,CloseImmediate );
	}
}
