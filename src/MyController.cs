/*
 * Reads the left mouse button each frame and turns presses into actions. It raycasts through the
 * scene camera and the main camera, stores both hits for the press and the release, hands presses
 * on uiButton colliders to View, and otherwise routes to in-game handling or, when Model.isEditor
 * is set, to level-editor selection, dragging, resizing and panels. Awake sets the static instance
 * C. Editor picks go through GetTopObject, which takes the physics object with the lowest z, and
 * GetMainPhysObject, which climbs to the owning MainPhysObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyController : MonoBehaviour 
{
	public 	Camera 				SceneCamera;
	static 	int 				layerMask = -5;
	MainPhysObject mainPhysObjectToDrag;
	
	public static MyController 			C;
	public Vector3 						worldPos;
	public Vector2 						screenPos;

	public static MyTouch 				touch_Down;
	public static MyTouch 				touch_Up;
	public static bool					touchUp;
	public static bool					touchDown;
	public static bool					wheel;
	public static Collider				collider_scene;
	
	public RaycastHit					current_hit;
	public RaycastHit 					scene_hit;
	
	static Dictionary<string, int>		cx;
	
	//**************************
	public static RaycastHit hit_scene
	{
		// Raycasts anew on every read, up to 100 units with layerMask; on a miss the returned hit
		// has a null collider and transform.
		get
		{ 
			RaycastHit hit;
			Physics.Raycast(View.SceneCamera.ScreenPointToRay(Input.mousePosition), out hit, 100, layerMask);
			return hit;
		}
	}
	//**************************
	//*************************
	public static RaycastHit hit_world
	{
		get
		{
			RaycastHit hit;
			Physics.Raycast(View.MainCamera.ScreenPointToRay(Input.mousePosition), out hit, 100, layerMask);
			return hit;
		}
	}
	//**************************
	//***************************************
	public static RaycastHit[] hit_world_all
	{
		get
		{
            // Unlike the two single raycasts, this converts the mouse to a world point and casts
            // along +Z for 300 units without layerMask.
            return Physics.RaycastAll(View.MainCamera.ScreenToWorldPoint(Input.mousePosition), Vector3.forward, 300);
		}
	}
	//**************************
	//************************
	public RaycastHit GetTopObject()
	{
		RaycastHit[] hit = hit_world_all;
		// Falls back to the stored single-ray hit when no hit carries a MainPhysObject below z 0.
		RaycastHit topHit = current_hit;
		float currZ = 0;
		MainPhysObject mainPhysObject;
		for (int i=0; i<hit.Length; i++)
		{
			mainPhysObject = hit[i].transform.gameObject.GetComponent<MainPhysObject>();
			if (mainPhysObject)
			{
				// Keeps the lowest z: with objects at z -1 and -3 the -3 hit wins; objects at z 0
				// or above are never picked.
				if (mainPhysObject.transform.position.z < currZ)
				{
					currZ = mainPhysObject.transform.position.z;
					topHit = hit[i];
				}
			}
		}
		return topHit;
	}
	//**************************
	//*************************
	public static Vector2 MouseWorldPos
	{
		get
		{ 
			// The Vector3 result is narrowed to Vector2, dropping z; the setter discards
			// assignments.
			return View.MainCamera.ScreenToWorldPoint(Input.mousePosition);
		}
		set
		{
		}
	}
	//************************
	//***************************
	public static Vector2 MouseScenePos
	{
		get
		{ 
			return View.SceneCamera.ScreenToWorldPoint(Input.mousePosition);
		}
		set
		{
		}
	}
	//**************************
	void Awake()
	{
		C = this;
	}
	
	void Update()
	{
		touchUp 	= Input.GetMouseButtonUp(0);
		touchDown 	= Input.GetMouseButtonDown(0);
		
		// Each property read below raycasts again, so a press costs six raycasts and a release
		// four.
		if (touchDown)
		{
			touch_Down.hit_scene 			= hit_scene;
			touch_Down.collider_scene 		= hit_scene.collider;
			touch_Down.hit_world 			= hit_world;
			touch_Down.collider_world 		= hit_world.collider;

			current_hit 					= hit_world;
			scene_hit 						= hit_scene;
			
			// These early returns also skip the touch-up block below in the same frame; a uiButton
			// press goes to View and never reaches editor or game handling.
			if(!touch_Down.collider_world) return;
			if (touch_Down.collider_world.tag == "Untagged") return; 
			if (touch_Down.collider_world.tag == "LevelEditPanel") return; 
			if (touch_Down.collider_world.tag == "uiButton") 
				{
					View.V.uiButtonDown(touch_Down.collider_world.transform);
					return;
				}
			if (Model.isEditor) EditorHitObject();
			if (!Model.isEditor) GameHitObject_TouchDown();
		}
		if (touchUp)
		{
			touch_Up.hit_scene 				= hit_scene;
			touch_Up.collider_scene 		= hit_scene.collider;
			touch_Up.hit_world 				= hit_world;
			touch_Up.collider_world 		= hit_world.collider;
			if (!Model.isEditor) GameHitObject_TouchUp();
		}
		// Release is matched against the press's collider, so releasing anywhere after pressing a
		// uiButton still calls uiButtonUp for that button.
		if (touchUp && touch_Down.collider_world)
			if (touch_Down.collider_world.tag == "uiButton") View.V.uiButtonUp(touch_Down.collider_world.transform);
	}
	//*******************************
	void GameHitObject_TouchDown()
	{
		// BallMove and BallStop consume the press; any other scene hit starts scene rotation.
		if(!touch_Down.hit_scene.transform) return;
		if(touch_Down.hit_scene.transform.tag == "BallMove")
		{
			GameObject theObject = touch_Down.hit_scene.transform.gameObject;
			theObject.GetComponent<BallMove>().OnBeginFollowObject();
			return;
		}
		if(touch_Down.hit_scene.transform.tag == "BallStop")
		{
			GameObject theObject = touch_Down.hit_scene.transform.gameObject;
			theObject.GetComponent<BallStop>().Stop();
			return;
		}
		Rotor();
	}
	//*******************************
	//********************************
	void GameHitObject_TouchUp()
	{
		// Acts only on a tap: press and release must hit the same scene collider, and the game
		// must have started.
		if (touch_Down.collider_scene != touch_Up.collider_scene) return;
		if (!Model.gameStarted) return;
		if(!touch_Up.hit_scene.transform) return;
		if(touch_Up.hit_scene.transform.tag == "Balls")
		{
			GameObject theObject = touch_Up.hit_scene.transform.gameObject;
			if (theObject.GetComponent<Ball>().ballInfo.ballType == AuxClasses.BallType.BallBomb) StartCoroutine(theObject.GetComponent<BallBomb>().StartExplosion());
		}
		if(touch_Up.hit_scene.transform.tag == "Door")
		{
			GameObject theObject = touch_Up.hit_scene.transform.gameObject;
			theObject.transform.parent.gameObject.GetComponent<Door>().UseDoor();
		}
		if(touch_Up.hit_scene.transform.tag == "Magnet")
		{
			GameObject theObject = touch_Up.hit_scene.transform.gameObject;
			theObject.GetComponent<BallMagnet>().MagnetOn();
		}
	}
	//********************************
	public void Rotor()
	{
		Model.rotateScene.RotateByTouchInit();
	}
	
	void EditorHitObject()
	{
		//*** Rotor clock/counterclockwise
		if (touch_Down.collider_world.tag == "rotor")
		{
			LevelEditor.ObjectDeSelected();
			Rotor();
			return;
		}
		
		//*** editor_object_rotate
		if (current_hit.transform)
			switch (current_hit.collider.transform.tag)
			{
			case "editor_obj_rotate":
				print ("editor_obj_rotate");
				OnRotate();
				break;
			case "editor_obj_resize_height_bottom":
				// Each resize handle sends a fixed 0.1 step; the Vector2 widens to Vector3 with z
				// 0.
				OnResize(new Vector2(0,-0.1f));
				break;
			case "editor_obj_resize_height_top":
				OnResize(new Vector2(0,0.1f));
				break;
			case "editor_obj_resize_width_bottom":
				OnResize(new Vector2(-0.1f,0));
				break;
			case "editor_obj_resize_width_top":
				OnResize(new Vector2(0.1f,0));
				break;
			case "Wall":
				WallHitted();
				break;
			case "Door":
				DoorHitted();
				break;
			default:
				DefaultHit();
				break;
			}
	}
	//********************************
	//***************************************************************************
	MainPhysObject GetMainPhysObject(Transform transf)
	{
		MainPhysObject mainPhysObject = null;
		GameObject gm = transf.gameObject;
		// Climbs parents until a MainPhysObject is found; reaching the object named Scene returns
		// null even if Scene carries one, since the name test comes first.
		while(true)
		{
			mainPhysObject = gm.GetComponent<MainPhysObject>();
			if (gm.name == "Scene") return null;
			if (mainPhysObject) return mainPhysObject;
			gm = gm.transform.parent.gameObject;
		}
	}
	//***************************************************************************
	void OnDragObject()
	{
		LevelEditor.ObjectDeSelected();
		mainPhysObjectToDrag = GetMainPhysObject(current_hit.transform);
		// Starts a drag only when an owner exists and the hit collider is not tagged DontDragMe.
		if (mainPhysObjectToDrag && current_hit.collider.tag != "DontDragMe") mainPhysObjectToDrag.OnBeginDragObject(current_hit);
	}
	//********************************
	void OnResize(Vector3 v)
	{
		// The broadcast reaches the selected object and all its children; DontRequireReceiver
		// avoids an error when none handles it.
		LevelEditor.selectedObject.BroadcastMessage("OnBeginResizeObject", v, SendMessageOptions.DontRequireReceiver);
	}
	//********************************
	//*******************************
	void OnRotate()
	{
		LevelEditor.selectedObject.BroadcastMessage("OnBeginRotateWheel", current_hit, SendMessageOptions.DontRequireReceiver);
	}
	//*******************************
	/***********************
	 * editor objects hit
	***************************************************
	 ***************************************************/
	void WallHitted()
	{
		LevelEditor.LE.LevelEditorPanelBringIn("ObjectsDeletePanel");
		LevelEditor.LE.LevelEditorPanelBringIn("MoveUpDownInZPanel");
		OnDragObject();
	}
	//***********************************************************************
	void DoorHitted()
	{
		OnDragObject();
		LevelEditor.LE.LoadFromDoorToEditorPanel();
		LevelEditor.LE.LevelEditorPanelBringIn("DoorPanel");
		LevelEditor.LE.LevelEditorPanelBringIn("ObjectsDeletePanel");
	}
	//*******************************************************************
	//**************
	void CalcMaxLastZOrder()
	{
		// Walks the direct children of the first MainPhysObject under Model.scene; lastZOrder only
		// moves down, e.g. from -2 to -5 when a child sits at -5.
		foreach (Transform w in Model.scene.transform.GetComponentInChildren<MainPhysObject>().transform)
		if (w.position.z < LevelEditor.lastZOrder) LevelEditor.lastZOrder = w.position.z;
	}
	//**************
	void DefaultHit()
	{
		// Replaces the single-ray hit with the lowest-z physics object before dragging and loading
		// panels.
		current_hit = GetTopObject();
		OnDragObject();
		LevelEditor.LE.DismissAllEditorMenu();
		LevelEditor.LE.LoadFromMoveUpDownInZ();
		LevelEditor.LE.LevelEditorPanelBringIn("ObjectsDeletePanel");
		LevelEditor.LE.LevelEditorPanelBringIn("MoveUpDownInZPanel");
		//*** Cannon
		if (current_hit.transform.tag == "Cannon")
		{
			LevelEditor.LE.LoadFromCannonToEditorPanel();
			LevelEditor.LE.LevelEditorPanelBringIn("CannonPanel");
		}
		//*** Basket
		if (current_hit.transform.tag == "Basket")
		{
			LevelEditor.LE.LoadFromBasketToEditorPanel();
			LevelEditor.LE.LevelEditorPanelBringIn("BasketPanel");
			LevelEditor.LE.LevelEditorPanelBringIn("ObjectsDeletePanel");
		}
		//*** BallStop
		if (current_hit.transform.tag == "BallStop")
		{
			LevelEditor.LE.LoadFromBallStopToEditorPanel();
			LevelEditor.LE.LevelEditorPanelBringIn("BallStopPanel");
		}
		//*** Ball
		if (current_hit.transform.tag == "Balls")
		{
			// Only bomb balls get an extra panel; other balls keep just the delete and Z panels.
			if (current_hit.transform.gameObject.GetComponent<Ball>().ballInfo.ballType == AuxClasses.BallType.BallBomb)
			{
				LevelEditor.LE.LoadFromBallBombToEditorPanel();
				LevelEditor.LE.LevelEditorPanelBringIn("BallBombPanel");
			}
		}
		else
		//*** Box etc
		if (HasMainPhysObject(current_hit))
		{
			LevelEditor.LE.LoadFromSimpleObjectToEditorPanel();
			LevelEditor.LE.LevelEditorPanelBringIn("RotationPanel");
		}
		else
		
		if (current_hit.transform.tag == "Magnet")
		{
			LevelEditor.LE.LoadFromBallMagnetToEditorPanel();
			LevelEditor.LE.LevelEditorPanelBringIn("BallMagnetPanel");
		}
		else
		if (current_hit.transform.tag == "rotor")
		{
			LevelEditor.LE.DismissAllEditorMenu();
		}
	}
	//********************************
	bool HasMainPhysObject(RaycastHit current_hit)
	{
		// Reads the selected object's rotateOrNotThisObject flag; false when nothing is selected.
		if(LevelEditor.selectedObject)
			return LevelEditor.selectedObject.GetComponent<MainPhysObject>().rotateOrNotThisObject;
		return false;
	}
	//********************************
}
