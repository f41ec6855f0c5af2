using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Holds static dictionaries keyed by world name ("Egypt", "UnderWater", "Ice"). Start empties and
/// fills them again each time the scene holding this component is loaded.
/// </summary>
public class SaveLoadManager : MonoBehaviour
{
	/// <summary>
	/// Layout store for each world; after Start its keys are "Egypt", "UnderWater" and "Ice", and
	/// the per-level entry is picked by Model.CurrentLevel.
	/// </summary>
	public static Dictionary<string, SaveAndLoadFile> WorldLevels = new Dictionary<string, SaveAndLoadFile>();
	public static Dictionary<string, SaveAndLoadFile> WorldLevelsData = new Dictionary<string, SaveAndLoadFile>();
	public static Dictionary<string, object> WorldLevelDictionary = new Dictionary<string, object>();
	/// <summary>
	/// Progress entry of the current level, read by LoadLevel and written back by SaveLevelData.
	/// </summary>
	public static Dictionary<string, object> WorldLevelDataDictionary = new Dictionary<string, object>();
	public static Dictionary<string, object> BuyedStarsDictionary = new Dictionary<string, object>();
	public static Dictionary<string, object> CompleteLevelsDictionary = new Dictionary<string, object>();

	private SaveAndLoadFile BuyedStarsData;

	public static string prefixDataPath
	{
		get
		{ 
			return Application.persistentDataPath;
		}
	}
	/// <summary>
	/// The dictionaries are static and outlive the scene, so Start rebuilds them each time it runs.
	/// </summary>
	void Start(){
		Debug.Log("Path to Editor file");
		Debug.Log(prefixDataPath + "/EgyptLevelEditor.txt");
		// Clearing first is needed because Dictionary.Add throws on a duplicate key, which would
		// happen the second time Start runs.
		WorldLevels.Clear();
		WorldLevelsData.Clear();
		// A layout file in the persistent data folder takes precedence; without it the world falls
		// back to the bundled resource, both with "{}" as the default text.
		if (System.IO.File.Exists((prefixDataPath + "/EgyptLevelEditor.txt")) == true)
		{
			WorldLevels.Add ("Egypt", new SaveAndLoadFile(prefixDataPath + "/EgyptLevelEditor.txt", "{}"));
		} 
		else
		{
			WorldLevels.Add ("Egypt", new FileFromResource("EgyptLevelEditor", "{}"));
		}
		if (System.IO.File.Exists((prefixDataPath + "/UnderWaterLevelEditor.txt")) == true)
		{
			WorldLevels.Add ("UnderWater", new SaveAndLoadFile(prefixDataPath + "/UnderWaterLevelEditor.txt", "{}"));
		} 
		else
		{
			WorldLevels.Add ("UnderWater", new FileFromResource("UnderWaterLevelEditor", "{}"));
		}
		if (System.IO.File.Exists((prefixDataPath + "/IceLevelEditor.txt")) == true)
		{
			WorldLevels.Add ("Ice", new SaveAndLoadFile(prefixDataPath + "/IceLevelEditor.txt", "{}"));
		} 
		else
		{
			WorldLevels.Add ("Ice", new FileFromResource("IceLevelEditor", "{}"));
		}

		// Progress stores always use persistent files; the second argument is the default record,
		// a time of 10000 and zero stars.
		WorldLevelsData.Add ("Egypt", new SaveAndLoadFile(prefixDataPath + "/EgyptLevelData.txt", "{\"Time\":10000,\"Stars\":0}"));
		WorldLevelsData.Add ("UnderWater", new SaveAndLoadFile(prefixDataPath + "/UnderWaterLevelData.txt", "{\"Time\":10000,\"Stars\":0}"));
		WorldLevelsData.Add ("Ice", new SaveAndLoadFile(prefixDataPath + "/IceLevelData.txt", "{\"Time\":10000,\"Stars\":0}"));

		LoadCompletedLevels ();
	}
	#region Levels&CompletedLevels Load&Save

	public static float GetFloat(Dictionary<string, object> obj, string key, float def = 0)
	{
		if (obj.ContainsKey(key)) {
			return (float)Convert.ToDouble (obj [key]);
		}
		else
		{
			return def;
		}
	}
	public static int GetInt(Dictionary<string, object> obj, string key, int def = 0)
	{
		if (obj.ContainsKey(key)) {
			return Convert.ToInt32 (obj [key]);
		}
		else
		{
			return def;
		}
	}
	/// <summary>
	/// A present key must hold a real bool or the cast throws; a missing key gives def, which is
	/// true unless the caller passes otherwise.
	/// </summary>
	public static bool GetBool(Dictionary<string, object> obj, string key, bool def = true)
	{
		if (obj.ContainsKey(key)) {
			return (bool)obj [key];
		}
		else
		{
			return def;
		}
	}

	/// <summary>
	/// Requires Model.PrefixLoadLevel to be one of the world keys set up by Start.
	/// </summary>
	public static void LoadLevel()
	{
		WorldLevelDictionary = SaveLoadManager.WorldLevels[Model.PrefixLoadLevel].GetDictionaryFromLine(Model.CurrentLevel);
		WorldLevelDataDictionary = SaveLoadManager.WorldLevelsData[Model.PrefixLoadLevel].GetDictionaryFromLine(Model.CurrentLevel);

		foreach (string key in WorldLevelDictionary.Keys)
		{
			// These three keys hold level-wide settings, not objects, so no prefab is spawned for
			// them.
			if (key == "BGColor")
				continue;

			if (key == "TimerStars")
				continue;

			if (key == "rotateSensor")
				continue;

			// The prefab is looked up first in the world's own resource folder, then at the
			// resource root, so a world can override a shared prefab of the same name.
			string name = Tools.GetClassName(key);
			UnityEngine.Object obj = Resources.Load(Model.PrefixLoadLevel + "/" + name);
			if(!obj)
			{
				obj = Resources.Load(name);
			}
			GameObject go = (GameObject)Instantiate(obj);

			go.transform.parent = Model.scene.transform;
			// Naming the instance after its key lets DeSerializeSimpleObject find the entry
			// through GO.name and lets SerializeSimpleObject write it back under the same key.
			go.name = key;
		}

		Model.SelfDeserializeAll();
		LoadplayTime_Best();
	}

	public static void LoadplayTime_Best()
	{
		// Falls back to 1000 when the progress entry has no "Time".
		Model.M.playTime_Best = GetInt(WorldLevelDataDictionary, "Time", 1000);
	}

	public static void LoadBuyedStars()
	{
		BuyedStarsDictionary.Clear();
		BuyedStarsDictionary = WorldLevelsData["Egypt"].GetDictionaryFromLine(0);
		if (BuyedStarsDictionary.ContainsKey ("Time")) {
			BuyedStarsDictionary.Clear();
		}
		
	}

	public static void LoadCompletedLevels()
	{
		CompleteLevelsDictionary.Clear();
		CompleteLevelsDictionary = WorldLevelsData["Ice"].GetDictionaryFromLine(0);
		if (CompleteLevelsDictionary.ContainsKey ("Time")) {
			CompleteLevelsDictionary.Clear();
		}
	}

	public static void AddAndSaveCompletedLevels(string key = "Completed", int value = 1)
	{
		if (CompleteLevelsDictionary.ContainsKey(key)) {
			CompleteLevelsDictionary[key] = GetInt(CompleteLevelsDictionary, key) + value;
		}
		else
		{
			CompleteLevelsDictionary.Add(key, value);
		}
		WorldLevelsData["Ice"].SaveLines(CompleteLevelsDictionary, 0);
		
	}
	public static int GetCompletedLevels(string key = "Completed")
	{
		if (CompleteLevelsDictionary.ContainsKey (key)) {
			return GetInt(CompleteLevelsDictionary, key);
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// Only the three "sp" keys count here; "tappoints" and "blackholessp" do not make this true
	/// even though GetBuyedStars adds them.
	/// </summary>
	public static bool HaveByedStars ()
	{
		bool bl = false;

		if (BuyedStarsDictionary.ContainsKey ("smallsp")) 
		{
			bl = true;
		} 
		if (BuyedStarsDictionary.ContainsKey ("mediumsp"))
		{
			bl = true;
		} 
		if (BuyedStarsDictionary.ContainsKey ("largesp")) 
		{
			bl = true;
		} 
		return bl;
	}
	public static void BuyAndSaveStars(string key, int stars)
	{
		if (BuyedStarsDictionary.ContainsKey(key)) {
			BuyedStarsDictionary[key] = GetInt(BuyedStarsDictionary, key) + stars;
		}
		else
		{
			BuyedStarsDictionary.Add(key, stars);
		}
		WorldLevelsData["Egypt"].SaveLines(BuyedStarsDictionary, 0);
	}

	public static void SaveLevel()
	{
		// Clearing is required because every Serialize* method uses Add, which would throw on keys
		// left from an earlier save.
		WorldLevelDictionary.Clear();
		// DontRequireReceiver lets objects without a Serialize method be skipped instead of
		// logging an error.
		Model.scene.BroadcastMessage ("Serialize", SendMessageOptions.DontRequireReceiver);
		SerializeBGColor(Model.backGroundColor);
		SerializeTimerStars(Model.timerStars);
		SerializeRotateSensor(Model.rotateSensor);
		// The level-wide settings are added after the broadcast, so an object named "BGColor",
		// "TimerStars" or "rotateSensor" would make these Adds throw.
		WorldLevels[Model.PrefixLoadLevel].SaveLines(WorldLevelDictionary, Model.CurrentLevel);
	}
	
	public static void SaveLevelData()
	{
		WorldLevelsData[Model.PrefixLoadLevel].SaveLines(WorldLevelDataDictionary, Model.CurrentLevel);
	}

	public static int GetStarsInWorld_ByRange(string world, int starsFromLvl, int starsToLvl)
	{ 	
		int starsInThisLavel = 0;
		for (int i = starsFromLvl; i <= starsToLvl; i++) 
		{
			Dictionary<string, object> WorldLevelDataDictionary = WorldLevelsData[world].GetDictionaryFromLine(i);
			starsInThisLavel += SaveLoadManager.GetInt(WorldLevelDataDictionary, "Stars");
		}
		return starsInThisLavel;
	}
	public static int GetBuyedStars()
	{
		// Missing keys count as 0 through GetInt.
		return SaveLoadManager.GetInt(BuyedStarsDictionary, "smallsp") + SaveLoadManager.GetInt(BuyedStarsDictionary, "mediumsp") + SaveLoadManager.GetInt(BuyedStarsDictionary, "largesp") + SaveLoadManager.GetInt(BuyedStarsDictionary, "tappoints") + SaveLoadManager.GetInt(BuyedStarsDictionary, "blackholessp");
	}
	public static int GetBlackholesspClicks()
	{
		return SaveLoadManager.GetInt(BuyedStarsDictionary, "blackholessp_click");
	}
		#endregion

	#region Serialize


	/// <summary>
	/// Writes only red, green and blue; alpha is not stored. With objects null it writes into
	/// WorldLevelDictionary, and GetDictFromGO reuses it to store an object's own colour under the
	/// same "BGColor" key.
	/// </summary>
	public static Dictionary<string, object> SerializeBGColor(Color32 color, Dictionary<string, object> objects = null)
	{
		Dictionary<string, object> BGColor = new Dictionary<string, object>();
		if (objects == null)
		objects = WorldLevelDictionary;
		
		BGColor.Add("Red", color.r);
		BGColor.Add("Green", color.g);
		BGColor.Add("Blue", color.b);
		objects.Add("BGColor", BGColor);

		return objects["BGColor"] as Dictionary<string, object>;
	}

	public static Dictionary<string, object> SerializeRotateSensor(int rotateSensor, Dictionary<string, object> objects = null)
	{
		if (objects == null)
		objects = WorldLevelDictionary;
		objects.Add("rotateSensor", rotateSensor);
		return objects;
	}
	
	/// <summary>
	/// Integer keys are stored as strings ("1", "2", ...); DeSerializeTimerStars reads back only
	/// keys 1 to 5.
	/// </summary>
	public static Dictionary<string, object> SerializeTimerStars(IDictionary<int, int> timerStars)
	{	
		Dictionary<string, object> TimerStars = new Dictionary<string, object>();

		foreach (int key in timerStars.Keys) 
		{
			TimerStars.Add(key.ToString(), timerStars[key]);
		}
		WorldLevelDictionary.Add("TimerStars", TimerStars);
		
		return WorldLevelDictionary["TimerStars"] as Dictionary<string, object>;	
	}

	/// <summary>
	/// Each object is keyed by its GameObject name, so two scene objects with the same name make
	/// Add throw.
	/// </summary>
	public static Dictionary<string, object> SerializeSimpleObject(GameObject GO)
	{
		WorldLevelDictionary.Add(GO.name, GetDictFromGO(GO));
		return WorldLevelDictionary[GO.name] as Dictionary<string, object>;
	}
	
	/// <summary>
	/// The four child parts are nested inside the door's own entry under their child names, which
	/// DeSerializeDoor relies on.
	/// </summary>
	public static Dictionary<string, object> SerializeDoor(GameObject GO)
	{
		Dictionary<string, object> objects = SerializeSimpleObject(GO);
		GameObject LeftDoorPart = GO.transform.FindChild("Left").gameObject;
		GameObject LeftDoorArrowPart = GO.transform.FindChild("LeftArrow").gameObject;
		GameObject RightDoorPart = GO.transform.FindChild("Right").gameObject;
		GameObject RightDoorArrowPart = GO.transform.FindChild("RightArrow").gameObject;
		objects.Add(LeftDoorPart.name, GetDictFromGO(LeftDoorPart));
		objects.Add(LeftDoorArrowPart.name, GetDictFromGO(LeftDoorArrowPart));
		objects.Add(RightDoorPart.name, GetDictFromGO(RightDoorPart));
		objects.Add(RightDoorArrowPart.name, GetDictFromGO(RightDoorArrowPart));

		Door myDoor = GO.GetComponent<Door>();
		objects.Add("doorOpen", myDoor.doorOpen);
		objects.Add("timeToOpen", myDoor.timeToOpen);
		return objects;
	}
	
	/// <summary>
	/// Scratch fields shared by SerializeWall and DeSerializeWall and overwritten on every call.
	/// </summary>
	private static GameObject Walll, WallCircl1, WallCircl2;
	
	public static Dictionary<string, object> SerializeWall(GameObject GO)
	{
		Dictionary<string, object> objects = SerializeSimpleObject(GO);
		Walll = GO.transform.FindChild ("MiddleWall").gameObject;
		WallCircl1 = GO.transform.FindChild ("WallCircl1").gameObject;
		WallCircl2 = GO.transform.FindChild ("WallCircl2").gameObject;
		objects.Add(Walll.name, GetDictFromGO(Walll));
		objects.Add(WallCircl1.name, GetDictFromGO(WallCircl1));
		objects.Add(WallCircl2.name, GetDictFromGO(WallCircl2));
		return objects;
	}
	
	public static Dictionary<string, object> SerializeCannon(GameObject GO)
	{
		Dictionary<string, object> objects = SerializeSimpleObject(GO);
		Cannon myCannon = GO.GetComponent(typeof(Cannon)) as Cannon;
		objects.Add("shootForce", myCannon.cannonRotateInfo.shootForce);
		objects.Add("shootCount", myCannon.cannonRotateInfo.shootCount);
		objects.Add("shootInterval", myCannon.cannonRotateInfo.shootInterval);
		objects.Add("cannonRotationSpeed", myCannon.cannonRotateInfo.cannonRotationSpeed);
		objects.Add("isRandomShoot", myCannon.cannonRotateInfo.isRandomShoot);
		objects.Add("shootBallsType", myCannon.cannonRotateInfo.shootBallsType);
		return objects;
	}
	public static Dictionary<string, object> SerializeBasket(GameObject GO)
	{
		Dictionary<string, object> objects = SerializeSimpleObject(GO);
		Basket myBasket = GO.GetComponent(typeof(Basket)) as Basket;
		objects.Add("basketBallTypeString", myBasket.basketBallTypeString);
		objects.Add("basketBallCount", myBasket.basketBallCount);
		objects.Add("MiddlePartCount", myBasket.MiddlePartCount);
		return objects;
	}
	
	public static Dictionary<string, object> SerializeBallBomb(GameObject GO)
	{
		Dictionary<string, object> objects = SerializeSimpleObject(GO);
		BallBomb myBomb = GO.GetComponent(typeof(BallBomb)) as BallBomb;
		// Rounded to 4 decimals, like positions, to keep the saved numbers short.
		objects.Add("bombTimer", Math.Round(myBomb.bombTimer, 4));
		objects.Add("XplosiveRadius", Math.Round(myBomb.XplosiveRadius, 4));
		objects.Add("isFree", myBomb.isFree);
		return objects;
	}
	
	public static Dictionary<string, object> SerializeBallStop(GameObject GO)
	{
		Dictionary<string, object> objects = SerializeSimpleObject(GO);
		BallStop myStop = GO.GetComponent(typeof(BallStop)) as BallStop;
		objects.Add("isFree", myStop.isFree);
		return objects;
	}
	public static Dictionary<string, object> SerializeBallMagnet(GameObject GO)
	{
		Dictionary<string, object> objects = SerializeSimpleObject(GO);
		BallMagnet myMagnet = GO.GetComponent(typeof(BallMagnet)) as BallMagnet;
		objects.Add("isFree", myMagnet.isFree);
		return objects;
	}
	/// <summary>
	/// Transform values are always written; physics fields and colour are added only when a
	/// MainPhysObject is present.
	/// </summary>
	public static Dictionary<string, object> GetDictFromGO(GameObject GO)
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("position", GetListFromVector3(GO.transform.position));
		dict.Add("eulerAngles", GetListFromVector3(GO.transform.eulerAngles));
		dict.Add("localScale", GetListFromVector3(GO.transform.localScale));
		if(GO.GetComponent <MainPhysObject>()!= null)
		{
			dict.Add("RotationSpeed", GO.GetComponent <MainPhysObject>().RotationSpeed);
			dict.Add("isDestroyable", GO.GetComponent <MainPhysObject>().isDestroyable);
			dict.Add("isDestroyThrough", GO.GetComponent <MainPhysObject>().isDestroyThrough);

			Color32 color = GO.GetComponent <MainPhysObject>().myColor;
			// White is not written because DeSerializeColor returns white when "BGColor" is
			// missing, so the round trip still matches.
			if((Color)color != Color.white)
			{
				SerializeBGColor(color, dict);
			}
		}
		
		return dict;
	}
	
	/// <summary>
	/// Each component is rounded to 4 decimals, e.g. 1.234567 becomes 1.2346.
	/// </summary>
	public static ArrayList GetListFromVector3(Vector3 vect)
	{
		ArrayList li = new ArrayList();
		li.Add(Math.Round(vect.x,4));
		li.Add(Math.Round(vect.y,4));
		li.Add(Math.Round(vect.z,4));
		
		return li;
	}
	
	/// <summary>
	/// Accepts only a List&lt;object&gt; of at least three numbers; an ArrayList such as
	/// GetListFromVector3 returns would throw InvalidCastException.
	/// </summary>
	public static Vector3 GetVector3FromList(object obj)
	{
		List<object> li = (List<object>)obj;
		
		float x = (float)Convert.ToDouble(li[0]);
		float y = (float)Convert.ToDouble(li[1]);
		float z = (float)Convert.ToDouble(li[2]);
		
		return new Vector3(x,y,z);
	}
	#endregion
	#region DeSerialize
	
	/// <summary>
	/// With no saved colour the model's background is reset and null is returned; only r, g and b
	/// of Model.backGroundColor change.
	/// </summary>
	public static Dictionary<string, object> DeSerializeBGColor()
	{
		if(!WorldLevelDictionary.ContainsKey("BGColor"))
		{
			Model.M.BGColorReset();
			return null;
		}
		Dictionary<string, object> objects = WorldLevelDictionary["BGColor"] as Dictionary<string, object>;
		Model.backGroundColor.r = (byte)GetInt(objects, "Red");
		Model.backGroundColor.g = (byte)GetInt(objects, "Green");
		Model.backGroundColor.b = (byte)GetInt(objects, "Blue");
		return objects;
	}

	/// <summary>
	/// Starts from white, whose alpha is 255, so a loaded colour is always opaque.
	/// </summary>
	public static Color32 DeSerializeColor(Dictionary<string, object> objects = null)
	{
		Color32 color = Color.white;
		if(!objects.ContainsKey("BGColor"))
		{
				return color;
			}
		Dictionary<string, object> BGcolor = objects["BGColor"] as Dictionary<string, object>;
		color.r = (byte)GetInt(BGcolor, "Red");
		color.g = (byte)GetInt(BGcolor, "Green");
		color.b = (byte)GetInt(BGcolor, "Blue");
		return color;
	}

	public static int DeSerializeRotateSensor()
	{
		if(!WorldLevelDictionary.ContainsKey("rotateSensor"))
		{
			Model.rotateSensor = 0;
			return 0;
		}
		Model.rotateSensor = GetInt(WorldLevelDictionary, "rotateSensor");
		return Model.rotateSensor;
	}
	
	/// <summary>
	/// Missing slots among 1 to 5 are set to 0 rather than left as they were.
	/// </summary>
	public static Dictionary<string, object> DeSerializeTimerStars()
	{
		if(!WorldLevelDictionary.ContainsKey("TimerStars"))
		{
			Model.M.TimerStarsReset();
			return null;
		}
		Dictionary<string, object> TimerStars = WorldLevelDictionary["TimerStars"] as Dictionary<string, object>;
		
		
		Model.timerStars[1] = GetInt(TimerStars, "1", 0);
		Model.timerStars[2] = GetInt(TimerStars, "2", 0);
		Model.timerStars[3] = GetInt(TimerStars, "3", 0);
		Model.timerStars[4] = GetInt(TimerStars, "4", 0);
		Model.timerStars[5] = GetInt(TimerStars, "5", 0);
		
		return TimerStars;
	}
	
	/// <summary>
	/// Throws KeyNotFoundException when GO.name or any of the three transform keys is absent;
	/// physics fields default to 0, false and false, and colour to white.
	/// </summary>
	public static Dictionary<string, object> DeSerializeSimpleObject(GameObject GO, Dictionary<string, object> objects = null)
	{
		if(objects == null)
			objects = WorldLevelDictionary;
		Dictionary<string, object> obj = objects[GO.name] as Dictionary<string, object>;
		GO.transform.position = GetVector3FromList(obj["position"]);
		GO.transform.eulerAngles = GetVector3FromList(obj["eulerAngles"]);
		GO.transform.localScale = GetVector3FromList(obj["localScale"]);
		if(GO.GetComponent <MainPhysObject>()!= null)
		{
			GO.GetComponent <MainPhysObject>().RotationSpeed = GetFloat(obj, "RotationSpeed");
			GO.GetComponent <MainPhysObject>().isDestroyable = GetBool(obj, "isDestroyable", false);
			GO.GetComponent <MainPhysObject>().isDestroyThrough = GetBool(obj, "isDestroyThrough", false);

			Color32 color = DeSerializeColor(obj);
			GO.GetComponent <MainPhysObject>().myColor = color;
		}

		return obj;
	}
	
	public static Dictionary<string, object> DeSerializeDoor(GameObject GO)
	{
		Dictionary<string, object> objects = DeSerializeSimpleObject(GO, WorldLevelDictionary);
		GameObject LeftDoorPart = GO.transform.FindChild("Left").gameObject;
		GameObject LeftDoorArrowPart = GO.transform.FindChild("LeftArrow").gameObject;
		GameObject RightDoorPart = GO.transform.FindChild("Right").gameObject;
		GameObject RightDoorArrowPart = GO.transform.FindChild("RightArrow").gameObject;
		DeSerializeSimpleObject(LeftDoorPart, objects);
		DeSerializeSimpleObject(LeftDoorArrowPart, objects);
		DeSerializeSimpleObject(RightDoorPart, objects);
		DeSerializeSimpleObject(RightDoorArrowPart, objects);

		Door myDoor = GO.GetComponent<Door>();
		// The child parts are restored before UpdateDoorPositions runs, and the open state is
		// applied after it.
		myDoor.UpdateDoorPositions();
		// "doorOpen" is required and must be a bool, unlike "timeToOpen", which defaults to 0.
		myDoor.doorOpen = (bool)objects["doorOpen"];
		myDoor.timeToOpen = GetFloat(objects, "timeToOpen");
		
		return objects;
	}
	
	
	public static Dictionary<string, object> DeSerializeWall(GameObject GO)
	{	
		Dictionary<string, object> objects = DeSerializeSimpleObject(GO, WorldLevelDictionary);
		Walll = GO.transform.FindChild("MiddleWall").gameObject;
		WallCircl1 = GO.transform.FindChild("WallCircl1").gameObject;
		WallCircl2 = GO.transform.FindChild("WallCircl2").gameObject;
		DeSerializeSimpleObject(Walll, objects);
		DeSerializeSimpleObject(WallCircl1, objects);
		DeSerializeSimpleObject(WallCircl2, objects);

		// The wall's colour is read from its own entry and applied through ChangeColor after the
		// parts are placed.
		Color32 color = DeSerializeColor(objects);
		GO.GetComponent <Wall>().myColor = color;
		GO.GetComponent <Wall>().ChangeColor ();

		return objects;
	}
	
	public static Dictionary<string, object> DeSerializeCannon(GameObject GO)
	{
		Dictionary<string, object> objects = DeSerializeSimpleObject(GO);
		Cannon myCannon = GO.GetComponent(typeof(Cannon)) as Cannon;
		myCannon.cannonRotateInfo.shootForce = GetFloat(objects, "shootForce");
		myCannon.cannonRotateInfo.shootCount = GetInt(objects, "shootCount");
		myCannon.cannonRotateInfo.shootInterval = GetFloat(objects, "shootInterval");
		myCannon.cannonRotateInfo.cannonRotationSpeed = GetFloat(objects, "cannonRotationSpeed");
		myCannon.cannonRotateInfo.isRandomShoot = GetBool(objects, "isRandomShoot");
		// The saved value must deserialize as a List<object> or this cast throws.
		myCannon.cannonRotateInfo.shootBallsType = (List<object>)objects["shootBallsType"];
		return objects;
	}
	public static Dictionary<string, object> DeSerializeBasket(GameObject GO)
	{
		Dictionary<string, object> objects = DeSerializeSimpleObject(GO);
		Basket myBasket = GO.GetComponent(typeof(Basket)) as Basket;
		// These two keys are required; a missing one throws.
		myBasket.basketBallTypeString = (string)objects["basketBallTypeString"];
		myBasket.basketBallCount = Convert.ToInt32(objects["basketBallCount"]);
		// Optional, defaulting to 0 for entries saved without it.
		myBasket.MiddlePartCount = GetInt(objects, "MiddlePartCount", 0);
		return objects;
	}
	
	public static Dictionary<string, object> DeSerializeBallBomb(GameObject GO)
	{
		Dictionary<string, object> objects = DeSerializeSimpleObject(GO);
		BallBomb myBomb = GO.GetComponent(typeof(BallBomb)) as BallBomb;
		// All three bomb keys are required; a missing one throws.
		myBomb.bombTimer = (float)Convert.ToDouble(objects["bombTimer"]);
		myBomb.XplosiveRadius = (float)Convert.ToDouble(objects["XplosiveRadius"]);
		myBomb.isFree = (bool)objects["isFree"];
		return objects;
	}
	public static Dictionary<string, object> DeSerializeBallStop(GameObject GO)
	{
		Dictionary<string, object> objects = DeSerializeSimpleObject(GO);
		BallStop myStop = GO.GetComponent(typeof(BallStop)) as BallStop;
		// A missing "isFree" loads as true, the GetBool default.
		myStop.isFree = GetBool(objects, "isFree");
		return objects;
	}
	public static Dictionary<string, object> DeSerializeBallMagnet(GameObject GO)
	{
		Dictionary<string, object> objects = DeSerializeSimpleObject(GO);
		BallMagnet myMagnet = GO.GetComponent(typeof(BallMagnet)) as BallMagnet;
		// A missing "isFree" loads as true, as for BallStop.
		myMagnet.isFree = GetBool(objects, "isFree");
		return objects;
	}
	#endregion
	
}
