/*
 * Drives one level group in a level-select carousel. The group sits on one of four anchor points
 * read from its parent's children Point_0 to Point_3, floats with looping tweens, and moves along
 * a spline to another anchor. It opens or closes by rotating its Center child and running its
 * buttons' jobs. Every instance registers in a static list, and static helpers search that list by
 * level range, state or anchor index. levelPackState is the flag those helpers read; each
 * coroutine sets it on entry and on finish. Start must run before any Job field is used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LevelPack : MonoBehaviour {

	Transform myTransform;
	/// <summary>
	/// Inclusive range of level numbers in this group; buttons under Center are named by these
	/// numbers, and UpdateStarsPackInfo recognises only starsFrom values 1, 11 and 21.
	/// </summary>
	public int starsFrom;
	public int starsTo;
	public Transform center;
	public Transform All;
	public GameObject level_pack_closed_bg;
	public GameObject level_group_layer_bubble;
	public GameObject level_group_stars;
	public GameObject level_group_lock;
	public GameObject level_group_top;
	public SpriteText starsCollectedInGroup_Text;
	public SpriteText level_group_lock_stars;
	public GoTween _tweenPos;
	public GoTween _tweenRot;
	public GoTween _tweenClose;
	public GoTween _tweenOpen;
	
	Vector3 begPos = new Vector3(0,0,0);
	Vector3 begRot = new Vector3(0,0,0);
	
	Vector3[] point_path = new Vector3[4];
	Vector3[] levels_point_path = new Vector3[11];
	
	/// <summary>
	/// Shared by all groups: when it is 2 a move takes the long path, otherwise the short one.
	/// </summary>
	public static int clicked_point_path_i = 0;
	/// <summary>
	/// Index into point_path of the anchor this group sits on; the inspector value picks the start
	/// position, and each move updates it.
	/// </summary>
	public int point_path_i = 0;
	
	public List<MyButton> packButtons = new List<MyButton>();
	
	/// <summary>
	/// Keyed by starting anchor 0 to 2; each list runs from that anchor to the destination, whose
	/// index becomes the new point_path_i. Anchor 3 has no entry.
	/// </summary>
	IDictionary<int, List<Vector3>> path_short = new Dictionary<int, List<Vector3>>(); 
	IDictionary<int, List<Vector3>> path_long = new Dictionary<int, List<Vector3>>();
	
	public Job jobOpenPack;
	public Job jobClosePack;
	public Job jobMovePack;
	public Job jobButtonsOpen;
	public Job jobButtonsClose;
	
	public LevelPackState levelPackState = LevelPackState.floating;
	
	public bool isLevelPackClosed = false;
	
	/// <summary>
	/// Star thresholds per world name, one per group in the order starsFrom 1, 11, 21; filled in
	/// Start.
	/// </summary>
	public IDictionary<string,List<int>> BalanceStars = new Dictionary<string,List<int>>(); 
	
	/// <summary>
	/// Registry of live groups; each adds itself in Start and removes itself when destroyed.
	/// </summary>
	public static List<LevelPack> levelPack_array = new List<LevelPack>();
	
	/// <summary>
	/// Returns the first registered group whose inclusive range holds levelNum, or null; e.g. 15
	/// matches a group with range 11 to 20.
	/// </summary>
	public static LevelPack GetLevelPackByLvlNumber(int levelNum)
	{
		LevelPack lp = null;
		foreach(LevelPack go in LevelPack.levelPack_array)
		{
			if( levelNum >= go.starsFrom 
				&& levelNum <= go.starsTo)
			{
				lp = go;
				break;
			}
		}
		return lp;
	}	
	
	void Start () 
	{
		LevelPack.levelPack_array.Add(this);
		myTransform = transform;
		// The anchors come from the parent, so groups sharing a parent share the same four
		// positions.
		point_path[0] = myTransform.parent.FindChild("Point_0").localPosition;
		point_path[1] = myTransform.parent.FindChild("Point_1").localPosition;
		point_path[2] = myTransform.parent.FindChild("Point_2").localPosition;
		point_path[3] = myTransform.parent.FindChild("Point_3").localPosition;
		
		myTransform.localPosition = point_path[point_path_i];
		
		All = myTransform.FindChild("All");
		center = All.FindChild("Center");
		
		level_group_stars = center.FindChild("level_group_stars").gameObject;
		level_group_top = center.FindChild("level_group_top").gameObject;
		level_group_lock = center.FindChild("level_group_lock").gameObject;
		
			
		starsCollectedInGroup_Text = level_group_stars.transform.FindChild("stars").GetComponent<SpriteText>();
		
		begPos = myTransform.localPosition;
		begRot = center.localRotation.eulerAngles;
		
		InitPath();
		
		jobOpenPack = new Job(OpenLevelPack(), false);
		jobClosePack = new Job(CloseLevelPack(), false);
		jobMovePack = new Job(LevelPackMoving(), false);
		jobButtonsClose = new Job(ButtonsClose(), false);
		jobButtonsOpen = new Job(ButtonOpen(), false);
		
		jobButtonsClose.runChildSeparately = true;
		jobButtonsOpen.runChildSeparately = true;
		
		// Button jobs are collected 0.05 s later; by then every child of Center named starsFrom to
		// starsTo must exist and carry a MyButton.
		Invoke("GetButtonsJob",0.05f);
		
		
		BalanceStars.Add("Egypt",new List<int>()
										{
											0,
											10,
											20
										}
									);
		
		BalanceStars.Add("UnderWater",new List<int>()
										{
											60,
											100,
											125
										}
									);
		
		BalanceStars.Add("Ice",new List<int>()
										{
											180,
											210,
											240
										}
									);
	}
	
	void GetButtonsJob()
	{
		// Open jobs are added from the highest level down and close jobs from the lowest up, so
		// the buttons open and close in mirrored order.
		for(int i = starsTo; i >= starsFrom; i--)
		{
			Job job = center.FindChild(i.ToString()).gameObject.GetComponent<MyButton>().JobOpenButton;
			jobButtonsOpen.addChildJob(job);
		}
		
		for(int i = starsFrom; i <= starsTo; i++)
		{
			Job job = center.FindChild(i.ToString()).gameObject.GetComponent<MyButton>().JobCloseButton;
			jobButtonsClose.addChildJob(job);
		}
	}
	
	void InitPath()
	{
		// Short moves: 0 goes through 3 to 2, 1 goes to 0, 2 goes to 1.
		path_short.Add(0, new List<Vector3>()
						   	  { 
						   	  		point_path[0], 
						   	  		point_path[3], 
						   		    point_path[2]
						   	  });
		path_short.Add(1, new List<Vector3>()
						   	  { 
						   	  		point_path[1], 
						   	  		point_path[0]  
						   	  });
		path_short.Add(2, new List<Vector3>()
						   	  { 
						   	  		point_path[2], 
						   	  		point_path[1]  
						   	  });
		
		// Long moves go one anchor further: 0 ends at 1, 1 ends at 2, 2 ends at 0.
		path_long.Add(0, new List<Vector3>()
						   	  { 
						   	  		point_path[0], 
						   	  		point_path[3],
						   	  		point_path[2],
						   	  		point_path[1]
						   	  });
		path_long.Add(1, new List<Vector3>()
						   	  { 
						   	  		point_path[1], 
						   	  		point_path[0],
						   	  		point_path[3],
						   	  		point_path[2]
						   	  });
		path_long.Add(2, new List<Vector3>()
						   	  { 
						   	  		point_path[2], 
						   	  		point_path[1],
						   	  		point_path[0]
						   	  });
	}
	
	
	public IEnumerable ButtonsClose()
	{
		yield return null;
	}
	
	public IEnumerable ButtonOpen()
	{
		yield return null;		
	}
	
	public void UpdateStarsPackInfo()
	{
		// The label counts only this world's range, while the unlock test uses the total over
		// levels 1 to 30 of all three worlds plus bought stars.
		int stars = SaveLoadManager.GetStarsInWorld_ByRange(Model.PrefixLoadLevel, starsFrom, starsTo);
		
		starsCollectedInGroup_Text.Text = stars.ToString();
		
		SaveLoadManager.LoadBuyedStars();
		
		stars = SaveLoadManager.GetStarsInWorld_ByRange("Egypt", 1, 30)
				+
				SaveLoadManager.GetStarsInWorld_ByRange("UnderWater", 1, 30)
				+
				SaveLoadManager.GetStarsInWorld_ByRange("Ice", 1, 30)
				+
				SaveLoadManager.GetBuyedStars();
		
		
		print("LEVELPACKS stars = " + stars);

		
		// Starts locked and unlocks when the total reaches this group's threshold; e.g. in Egypt a
		// group with starsFrom 11 needs 10, so a total of 12 unlocks it. Any other starsFrom stays
		// locked with its lock label unchanged.
		isLevelPackClosed = true;
		
		switch(starsFrom)
		{
		case 1:
			// Model.PrefixLoadLevel must be one of the three keys added in Start.
			if(stars >= BalanceStars[Model.PrefixLoadLevel][0])
			{
				isLevelPackClosed = false;
			}
			
			if(isLevelPackClosed)
			{
				
				level_group_lock_stars.Text = BalanceStars[Model.PrefixLoadLevel][0].ToString();
			}
			break;			
		case 11:
			
			if(stars >= BalanceStars[Model.PrefixLoadLevel][1])
			{
				isLevelPackClosed = false;
			}
			
			if(isLevelPackClosed)
			{
				level_group_lock_stars.Text = BalanceStars[Model.PrefixLoadLevel][1].ToString();
			}
			break;
		case 21:
			
			if(stars >= BalanceStars[Model.PrefixLoadLevel][2])
			{
				isLevelPackClosed = false;
			}
			
			if(isLevelPackClosed)
			{
				
				level_group_lock_stars.Text = BalanceStars[Model.PrefixLoadLevel][2].ToString();
			}
			break;
		
		}
		
		// Exactly one of the stars panel and the lock panel ends up active.
		level_group_stars.SetActiveRecursively(!isLevelPackClosed);
		level_group_lock.SetActiveRecursively(isLevelPackClosed);
	}
	
	/// <summary>
	/// With no break, the last match in registration order wins; null when none matches.
	/// </summary>
	public static LevelPack GetLevelPackByState(LevelPackState state)
	{
		LevelPack lpn = null;
		foreach(LevelPack go in levelPack_array)
		{
			if(go.levelPackState == state)
			{
				lpn = go;
			}
		}
		return lpn;
	}
	
	public static LevelPack GetLevelPackByPath_i(int Path_i)
	{
		LevelPack lpn = null;
		foreach(LevelPack go in levelPack_array)
		{
			if(go.point_path_i == Path_i)
			{
				lpn = go;
			}
		}
		return lpn;
	}
	
	/// <summary>
	/// True if any group is opening, closing or moving; false for an empty registry.
	/// </summary>
	public static bool SomeOneOpeningClosing()
	{
		bool flag = false;
		foreach(LevelPack go in levelPack_array)
		{
			if (go.levelPackState == LevelPackState.opening
				||
				go.levelPackState == LevelPackState.closing
				||
				go.levelPackState == LevelPackState.moving)
			{
				flag = true;
			}
		}
		return flag;
	}
	
	
	void ResetCenterPosAndRot()
	{
		All.localPosition = new Vector3(0, 0, 0);
		center.transform.localEulerAngles = begRot;
	}
	
	/// <summary>
	/// Center is turned 10 degrees past begRot, then tweened to begRot.z minus 10, so the endless
	/// ping-pong swings it 20 degrees while All bobs between y 0 and 1.
	/// </summary>
	public void StartTweening()
	{
		StopTweening();
		ResetCenterPosAndRot();
		levelPackState = LevelPackState.floating;
		Vector3 center_end_pos = new Vector3(0,1,0);
		
		center.transform.Rotate(new Vector3(0,0,10f),Space.Self);
		
		_tweenPos = Go.to(All, 0.8f, new GoTweenConfig()
		    .localPosition(center_end_pos)
			.setEaseType(GoEaseType.Linear)
			.setIterations(-1, GoLoopType.PingPong));
		
		_tweenRot = Go.to(center, 2.0f, new GoTweenConfig()
			.localRotation(new Vector3(0,0,begRot.z - 10f))	
			.setEaseType(GoEaseType.Linear)
			.setIterations(-1, GoLoopType.PingPong));
		
	}
	                 
	/// <summary>
	/// This also destroys the movement tween, which LevelPackMoving stores in _tweenClose.
	/// </summary>
	public void StopTweening()
	{
		if(_tweenPos != null)
		{
			_tweenPos.destroy();
		}
		if(_tweenRot != null)
		{
			_tweenRot.destroy();
		}
		
		if(_tweenClose != null)
		{
			_tweenClose.destroy();
		}
		
		if(_tweenOpen != null)
		{
			_tweenOpen.destroy();
		}
	}
	
	/// <summary>
	/// This tween is not stored, so StopTweening cannot stop it; the method waits Model.waitSec_02
	/// while it runs.
	/// </summary>
	IEnumerator resetTweening()
	{
		Go.to(All, 0.2f, new GoTweenConfig()
			.localPosition(Vector3.zero)
			.setEaseType(GoEaseType.Linear));
		yield return Model.waitSec_02;
	}
	
	/// <summary>
	/// Picks the path by clicked_point_path_i and sets point_path_i to the path's end before the
	/// tween starts.
	/// </summary>
	GoSpline GetPathSpline()
	{
		GoSpline spline = null;
		if(clicked_point_path_i == 2)
		{
			spline = new GoSpline(path_long[point_path_i], true);
			Set_new_point_path_i(path_long[point_path_i][path_long[point_path_i].Count - 1]);
		}
		else
		{
			spline = new GoSpline(path_short[point_path_i], true);
			Set_new_point_path_i(path_short[point_path_i][path_short[point_path_i].Count - 1]);
		}
		return spline;
	}
	
	/// <summary>
	/// Maps a position back to its anchor index; the first match wins, and point_path_i stays
	/// unchanged when nothing matches.
	/// </summary>
	void Set_new_point_path_i(Vector3 vec)
	{
		for( int i = 0; i < point_path.Length; i++)
		{
			if(point_path[i] == vec)
			{
				point_path_i = i;
				break;
			}
		}
	}
	
	public IEnumerable LevelPackMoving()
	{
		yield return null;
		levelPackState = LevelPackState.moving;
		StopTweening();
		
		bool finished = false;
		
		// point_path_i already names the destination when onComplete runs: arriving at anchor 0
		// opens the group, any other anchor resumes floating.
		_tweenClose = Go.to(myTransform, 0.5f, new GoTweenConfig()
			.localPositionPath(GetPathSpline(), false)
			.onComplete(theTween => {
				finished = true;
				levelPackState = LevelPackState.floating;
				if(point_path_i == 0)
				{
					jobOpenPack.start();
				}
				else
				{
					StartTweening();
				}
			}));
		
		while(!finished)
		{
			yield return null;		
		}
	}
	
	public IEnumerable OpenLevelPack()
	{
		levelPackState = LevelPackState.opening;
		
		StopTweening();
		
		yield return StartCoroutine("resetTweening");
		
		StopTweening();
		
		bool finished = false;
		
		// Center turns to an absolute 255 degrees; the buttons' open jobs start only after that,
		// and the state becomes opened only after them.
		_tweenOpen = Go.to(center, 0.5f, new GoTweenConfig()
			.localRotation(new Vector3(0, 0, 255))
			.setEaseType(GoEaseType.Linear)
			.onComplete(theTween => {
				finished = true;
			}));
		
		while(!finished)
		{
			yield return null;		
		}
		
		yield return StartCoroutine(jobButtonsOpen.startAsCoroutine());
			
		levelPackState = LevelPackState.opened;
	}
	
	public IEnumerable CloseLevelPack()
	{
		yield return null;
		
		levelPackState = LevelPackState.closing;
		
		// The reverse of opening: buttons close first, then Center turns back to begRot, then the
		// group is marked closed and starts floating.
		yield return StartCoroutine(jobButtonsClose.startAsCoroutine());
		
		StopTweening();
		
		bool finished = false;
		_tweenClose = Go.to(center, 0.5f, new GoTweenConfig()
			.localRotation(begRot)
			.setEaseType(GoEaseType.Linear)
			.onComplete(theTween => {
				finished = true;
				SetCloseState();
				StartTweening();
			}));
		
		while(!finished)
		{
			yield return null;		
		}
		
	}
	
	void SetCloseState()
	{
		levelPackState = LevelPackState.closed;
	}
	
	/// <summary>
	/// Forces a closed, still state at once, without the closing animation.
	/// </summary>
	public void StopLevelPack()
	{
		StopAllCoroutines();
		
		jobButtonsOpen.kill();
		jobButtonsClose.kill();
		jobOpenPack.kill();
		jobClosePack.kill();
		jobMovePack.kill();
		
		StopTweening();
		ResetCenterPosAndRot();
		SetCloseState();
	}
	
	public void StartLevelPack()
	{
		
		// Only the group holding Model.CurrentLevel opens; the others start floating after a
		// random delay of up to 0.1 s, staggering their start.
		if(Model.CurrentLevel >= starsFrom && Model.CurrentLevel <= starsTo)
		{
			jobOpenPack.start();
		}
		else
		{
			
			Invoke("StartTweening", UnityEngine.Random.Range(0.0f, 0.1f));
		}
	}
	
	void OnEnable()
	{
		// Listeners exist only while enabled, so a disabled group ignores both events.
		Messenger.AddListener(GuiEvents.StopLevelPack, StopLevelPack);
		Messenger.AddListener(GuiEvents.SelectLevelBringIn, UpdateStarsPackInfo);
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener(GuiEvents.StopLevelPack, StopLevelPack);
		Messenger.RemoveListener(GuiEvents.SelectLevelBringIn, UpdateStarsPackInfo);
	}
	
	void OnDestroy()
	{
		// Removal keeps the static helpers from returning destroyed groups.
		LevelPack.levelPack_array.Remove(this);
	}
}
