/*
 * Implements an in-game level editor: one static selection (`selectedObject`) gets a spawned
 * overlay (`objectEditor`) that follows it every frame. Per-panel text fields and toggles mirror
 * the selected object's component settings. `Load...` methods copy component values into a panel,
 * and toggle methods flip a component flag through the matching panel toggle. Hold-to-repeat
 * coroutines step a value by a signed delta from `IncDecDelta` while mouse button 0 is held,
 * writing both the display and the object. The static selection helpers go through `LE`, which
 * `Awake` sets, so an instance must exist before anything is selected.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelEditor : MonoBehaviour
{
	/// <summary>
	/// Set in `Awake`; the static `ObjectSelected` and `ObjectDeSelected` dereference it, so they
	/// fail if no instance has awakened yet.
	/// </summary>
	public static LevelEditor LE;
	
	/// <summary>
	/// Fixed z that `Update` gives the selection overlay, whatever the selected object's own z.
	/// </summary>
	static public float ZOrderSelectedPanel = -10.0f;

	/// <summary>
	/// Counter that `GetLastZOrder` lowers by 0.001 on every call, so each caller gets a distinct
	/// z: the first call returns 9999.999, the next 9999.998.
	/// </summary>
	static public	float lastZOrder = 10000;
	
	/// <summary>
	/// Panels are found by matching `panel.name` against a string in `LevelEditorPanelBringIn` and
	/// `LevelEditorPanelDismiss`, so the scene object names must equal the strings used there.
	/// </summary>
	public UIPanel[] LevelEditorPanels;
	public GameObject Scroll_Egypt;
	public GameObject Scroll_UnderWater;
	public GameObject Scroll_Ice;

	public static TextAsset bindata;
	public static System.Collections.Hashtable Levels = new System.Collections.Hashtable();

	/// <summary>
	/// The single current selection; the click handlers below call `GetComponent` on it without a
	/// null check, so they assume an object carrying the matching component is selected.
	/// </summary>
	public static GameObject selectedObject ;
	/// <summary>
	/// Overlay created from the "ObjectEditor" resource on selection and destroyed on deselection;
	/// `Update` moves it only while both it and the selection exist.
	/// </summary>
	public static GameObject objectEditor ;
	
	//Panel EditorMenu

    public SpriteText _selectedObjectSizeWidth;
    public SpriteText _selectedObjectSizeHeight;
    
	
	//PanelCollisionMenu
	public SpriteText _amountOfBallsCollisions;
	//Panel BasketBall
	public SpriteText _basketBallCount;
	public SpriteText _basketBallMiddlePartCount;
	public UIScrollList _basketBallTypeSelect;
	//End Panel BasketBall
	
	//Panel GetColodor
	
	private Color32 rgbColor;
	//End Panel  GetColodor
	
	//Panel Ball BouncerMenu
	public SpriteText _xplosiveRadius;
	public SpriteText _bombTimer;
	public UIStateToggleBtn _IsFreeBallBomb;
	public UIStateToggleBtn _IsFreeBallStop;
	public UIStateToggleBtn _IsFreeBallMagnet;
	
	//End Panel Ball BouncerMenu
	//Panel Cannon
	public UIScrollList _fromCannonPanel;
	public UIScrollList _toCannonPanel;
	public SpriteText _shootForce;
	public SpriteText _shootCount;
	public SpriteText _shootInterval;
	public SpriteText _RotationSpeed;
	public UIStateToggleBtn _isRandomShoot;
	
	//End Panel Cannon
	//Panel Door

	public SpriteText _doorTimer;
	public UIStateToggleBtn _doorOpen;

	//End Panel Door
	//Panel SimpleObject
	public UIStateToggleBtn _IsDestroyable;
	public UIStateToggleBtn _isDestroyThrough;
	//Panel SimpleObject
	public SpriteText _simpleObjectRotationSpeed;
	
	//Panel RGBColor
	public SpriteText _redColor;
	public SpriteText _greenColor;
	public SpriteText _blueColor;
	public UISlider  RedSlider;
	public UISlider  GreenSlider;
	public UISlider  BlueSlider;
	
	//End Panel RGBColor
	
	//Panel TimerToGetStar
	public SpriteText _timer_5star;
	public SpriteText _timer_4star;
	public SpriteText _timer_3star;
	public SpriteText _timer_2star;
	public SpriteText _timer_1star;
	
	public UISlider  Timer_5starSlider;
	public UISlider  Timer_4starSlider;
	public UISlider  Timer_3starSlider;
	public UISlider  Timer_2starSlider;
	public UISlider  Timer_1starSlider;
	
	//End Panel TimerToGetStar
	//Panel RotateSensor
	public SpriteText _rotateSensor;
	
	//End Panel RotateSensor
	//Panel MoveUpDownInZ
	public SpriteText _moveUpDownInZ;
	
	//End Panel MoveUpDownInZ
	public float XplosiveRadius
	{
		get{ 
			return (float)System.Convert.ToDouble (_xplosiveRadius.Text ); }
		// One decimal is kept, so 0.123 shows as "0.1" and reads back as 0.1.
		set { _xplosiveRadius.Text = value.ToString ("0.0"); }
	}
	public float BombTimer
	{
		get{ 
			return (float)System.Convert.ToDouble (_bombTimer.Text); }
		set { _bombTimer.Text = value.ToString ("0.0"); }
	}
	
	public bool IsFreeBallBomb
	{
		get{
			// State 0 is unchecked; any other state number reads as true.
			return (_IsFreeBallBomb.StateNum == 0)?false:true;
		
		}
		// Uses the named states "Check" and "unCheck"; the getter relies on the unchecked one
		// being state 0.
		set{
			if(value)
			{
				_IsFreeBallBomb.SetToggleState ("Check");
			}
			else{
				_IsFreeBallBomb.SetToggleState ("unCheck");
			}
		
		}
	
	
	}
	
	public  IEnumerator bombTimerClick ()
	{
		while (Input.GetMouseButton(0)) {
			
			// Starts from the component's value, not the label, then adds +0.1 or -0.1 depending
			// on which button was touched.
			float timer = selectedObject.GetComponent<BallBomb>().bombTimer + IncDecDelta(0.1f);

			BombTimer = timer;
			// Stores the parsed label value rather than `timer`, so the component holds the same
			// one-decimal number that is shown.
			selectedObject.GetComponent<BallBomb>().bombTimer= BombTimer;

			// One step per `Model.waitSec_02` while the button is held; releasing ends the loop
			// and the coroutine.
			yield return Model.waitSec_02;
		}
	}
	
	public  IEnumerator XplosiveRadiusClick ()
	{
		while (Input.GetMouseButton(0)) {
			
			float rad = selectedObject.GetComponent<BallBomb>().XplosiveRadius + IncDecDelta(0.1f);
			
			XplosiveRadius = rad;
			selectedObject.GetComponent<BallBomb>().XplosiveRadius= XplosiveRadius;
			

			yield return Model.waitSec_02;
		}
	}

	
	
	
	//scroll Show or Hide
	public void ScrollView_ShowOrHide(bool bShowEgypt = false, bool bShowUnderWater = false, bool bShowIce = false)
	{
		// With the defaults all false, calling this with no arguments hides all three scroll
		// views.
		Scroll_Egypt.SetActiveRecursively(bShowEgypt);
		Scroll_UnderWater.SetActiveRecursively(bShowUnderWater);
       Scroll_Ice.SetActiveRecursively(bShowIce);
	}

	public bool IsFreeBallMagnet
	{
		get{
			return (_IsFreeBallMagnet.StateNum == 0) ? false : true;
		}
		set{
			if (value) {
				_IsFreeBallMagnet.SetToggleState ("Check");
			} else {
				_IsFreeBallMagnet.SetToggleState ("unCheck");
			}
		}
	}
	
	public void  IsBallMagnetFree()
	{

		// Inverts the component flag, shows it on the toggle, then stores the toggle's reading
		// back, so component and toggle agree afterwards.
		bool a = selectedObject.GetComponent<BallMagnet>().isFree;
		
		IsFreeBallMagnet = !a;
		
		selectedObject.GetComponent<BallMagnet>().isFree = IsFreeBallMagnet;
	}
	public void LoadFromBallMagnetToEditorPanel()
	{
		BallMagnet magnet = selectedObject.GetComponent<BallMagnet>();
		
		// Copies only the free flag; call this before the user toggles so the panel starts from
		// the object's state.
		IsFreeBallMagnet = magnet.isFree;

	}
	
	public float shootForce
	{
		get{
			return (float)System.Convert.ToDouble (_shootForce.Text);
		}
		set{
			_shootForce.Text = value.ToString ("0.0");
		}
	}
	
	public int shootCount
	{
		get{
			return System.Convert.ToInt32(_shootCount.Text);
		}
		set{
			// Format "0" shows the integer with no decimals, e.g. 7 as "7".
			_shootCount.Text = value.ToString("0");
		}
	}
	public float shootInterval
	{
		get{
			return (float)System.Convert.ToDouble (_shootInterval.Text);
		}
		set{
			_shootInterval.Text = value.ToString ("0.0");
		}
	}
	public float RotationSpeed
	{
		get{
			return (float)System.Convert.ToDouble (_RotationSpeed.Text);
		}
		set{
			_RotationSpeed.Text = value.ToString ("0.0");
		}
	}
	
	
	
	public bool isRandomShoot
	{
		get{
			return (_isRandomShoot.StateNum == 0)?false:true;
		
		}
		set{
			// Unlike the other toggles, this one is set by state index (1 checked, 0 unchecked)
			// rather than by state name.
			int id = value ? 1 : 0;
			_isRandomShoot.SetState (id); 
			
		}
	}
	
	
	/// <summary>
	/// Joins the item object names with no separator inside brackets: items "A" and "B" give
	/// "[AB]", and an empty list gives "[]".
	/// </summary>
	public string toCannonPanel
	{
		get{
			string allNames = string.Empty;
			for(int i = 0; i< _toCannonPanel.Count; i ++)
			{
				UIButton b = (UIButton)_toCannonPanel.GetItem(i); 
				allNames += b.gameObject.name ;
			}
			allNames = "[" + allNames + "]";
			return allNames;
		
		}
	}
	
	
	public float DoorTimer
	{
		get{
			return (float)System.Convert.ToDouble (_doorTimer.Text);
		}
		set{
			_doorTimer.Text = value.ToString ("0.0");
		}
	}
	public bool DoorOpen
	{
		get{
			return (_doorOpen.StateNum == 0)?false:true;
		}
		set{
			if (value) {
				_doorOpen.SetToggleState ("Check");
			} else {
				_doorOpen.SetToggleState ("unCheck");
			}
		}
	}
	
	/// <summary>
	/// Write-only; callers pass `localScale`, whose z is dropped by the `Vector3` to `Vector2`
	/// conversion, so only width and height are shown.
	/// </summary>
	public Vector2 selectedObjectSize
	{
		set{
			_selectedObjectSizeWidth.Text = value.x.ToString("0.0");
			_selectedObjectSizeHeight.Text = value.y.ToString("0.0");
		}
	}
	
	public int   AmountOfBallsCollisions
	{
		get{
			return System.Convert.ToInt32(_amountOfBallsCollisions.Text);
		}
		set{
			// No bounds are applied, so repeated decrements can show negative counts.
			_amountOfBallsCollisions.Text = value.ToString("0");
		}
	}
	//Panel BasketBall
	public int   basketBallCount
	{
		get{
			return System.Convert.ToInt32(_basketBallCount.Text);
		}
		set{
			_basketBallCount.Text = value.ToString("0");
		}
	}
	
	public int   basketBallMiddlePartCount
	{
		get{
			return System.Convert.ToInt32(_basketBallMiddlePartCount.Text);
		}
		set{
			_basketBallMiddlePartCount.Text = value.ToString("0");
		}
	}
	
	
	
	//End Panel BasketBall


	
	void Awake()
	{
		// Whichever instance awakens last becomes `LE`.
		LE = this;

	}


	// Use this for initialization
	void Start ()
	{


	}
	static public  float GetLastZOrder()
	{
		// Decrement happens before the return, so the starting value 10000 itself is never handed
		// out.
		lastZOrder -= 0.001f;
		return lastZOrder;
	}
	
	public void RotateSelectedObject()
	{ 

		// Nothing to rotate without a selection.
		if (!selectedObject)
			return; 

		// A collider named "MinusRotate" turns the object by -15 degrees; any other touched
		// collider turns it by +15, about the axis given by its `transform.forward`.
		if (MyController.touch_Down.collider_world.name == "MinusRotate") {
			selectedObject.transform.Rotate (selectedObject.transform.forward, -15.0f);
		} else {
			selectedObject.transform.Rotate (selectedObject.transform.forward, 15.0f);
		}

	}
	///////////////////CreateObjectFromEditor/////////////////


	
	
	public void CreateObjectFromEditor()
	{
		// The prefab name is the name of the menu collider that was touched.
		string selName = MyController.touch_Down.collider_world.transform.name;
		
		// Tries the level-specific resource folder first and falls back to the resources root; if
		// neither holds the prefab, `prefab` stays null and `Instantiate` throws.
		Object prefab = Resources.Load(Model.PrefixLoadLevel  +"/" + selName);
		if(!prefab)
			prefab = Resources.Load (selName);
		
		GameObject newO = (GameObject) Instantiate(prefab);
		
		newO.transform.parent = Model.scene.transform;
		
		// Appending the instance ID gives each created object a unique name of the form
		// `<prefab>_<id>`.
		newO.name = MyController.touch_Down.collider_world.transform.name+ "_" +newO.GetInstanceID();
		
		// Places the object at the world-ray hit point of the current touch.
		newO.transform.position = MyController.hit_world.point ;
				
		// Assumes every creatable prefab carries `MainPhysObject`; it is used unchecked on the
		// last line.
		MainPhysObject mpo = newO.GetComponent<MainPhysObject>();

		// In editor mode the new object is told to stop, otherwise to start; `DontRequireReceiver`
		// lets objects without either handler pass silently.
		if (Model.isEditor)
			newO.SendMessage ("StopGame", SendMessageOptions.DontRequireReceiver);
		else
			newO.SendMessage ("StartGame", SendMessageOptions.DontRequireReceiver);
		// Starts the drag on the new object itself, so the drag runs with that object and follows
		// the scene hit from the current touch.
		mpo.StartCoroutine (mpo.DragObjFromMenu (MyController.hit_scene));
		
		
	}
	
	public void CloneSelectedObject(){
		
		// Clones use the same `<name>_<id>` naming scheme as objects created from the menu.
		string selName = Tools.GetClassName (selectedObject.name);
		
		// These are the integer overload of `Random.Range`, whose upper bound is exclusive, so x
		// and y are whole numbers from -3 to 2.
		float x = UnityEngine.Random.Range(-3, 3);
		float y = UnityEngine.Random.Range(-3, 3);;
		
		GameObject newO =  (GameObject) Instantiate(selectedObject);
		
		
		
		newO.transform.parent = Model.scene.transform;
		
		newO.name = selName+ "_" + newO.GetInstanceID ();
		
		// Each clone takes a fresh z from `GetLastZOrder`, slightly lower than any previous one.
		newO.transform.position = new Vector3(x, y, GetLastZOrder() );
		
		
		newO.transform.rotation = selectedObject.transform.rotation;
		// Cannons get their ball-type list rebuilt separately after cloning.
		if(selName == "Cannon")
			CloneCannonData(selectedObject, newO);
		
	}
	private void CloneCannonData(GameObject from, GameObject to)
	{
		// `GetRange(0, Count)` builds a new list with the same entries, so later `Add` or `Clear`
		// on one cannon's list leaves the other's alone.
		to.GetComponent<Cannon>().cannonRotateInfo.shootBallsType = from.GetComponent<Cannon>().cannonRotateInfo.shootBallsType.GetRange (0, from.GetComponent<Cannon>().cannonRotateInfo.shootBallsType.Count);
	}
	////////////////DeleteObjectFromEditor///////////////
	
	private void DeleteSelectedObject()
	{
		// Sent without `DontRequireReceiver`, so the selected object is expected to handle
		// "DeleteFromField".
		selectedObject.SendMessage("DeleteFromField");
		
		
		
		// Menus are dismissed and the selection cleared only after the message, while
		// `selectedObject` still refers to the deleted object.
		DismissAllEditorMenu();
		
		ObjectDeSelected();
		
	}
	
	public void AmountOfBallsCollisionsEditor()
	{
		// Only the label changes here; a collider named "Minus" subtracts 1 and any other adds 1,
		// with no limits.
		if (MyController.touch_Down.collider_world.name == "Minus")
		{
			AmountOfBallsCollisions = AmountOfBallsCollisions - 1;
		}else{
			AmountOfBallsCollisions = AmountOfBallsCollisions + 1;
		}
	}

	
	
	
	// Update at Each frame
	void Update ()
	{ 
		

		
		// The overlay tracks the selection's x and y every frame but stays at the fixed
		// `ZOrderSelectedPanel` depth, and copies its rotation.
		if (selectedObject && objectEditor)
		{
			objectEditor.transform.position = new Vector3(selectedObject.transform.position.x
				,selectedObject.transform.position.y ,ZOrderSelectedPanel );
										
									
			objectEditor.transform.rotation = selectedObject.transform.rotation;

		}

		
		
	}
		
	public static void ObjectSelected(GameObject GO)
	{
		// Selecting the already-selected object returns early, so no second overlay is created;
		// any other object first clears the old selection and destroys its overlay.
		if (GO != selectedObject)
		{
      
			ObjectDeSelected();
		}else
			return;
		
		// Shows the new object's scale as its size before the selection switches.
		LE.selectedObjectSize = GO.transform.localScale;
		
		selectedObject = GO;
		objectEditor = (GameObject)Instantiate(Resources.Load("ObjectEditor"));
		objectEditor.transform.parent = Model.scene.transform;
		
	}
	
	public static void ObjectDeSelected()
	{
		if (selectedObject)
		{   
			
      // Puts the old selection back under the scene root before it is forgotten.
      selectedObject.transform.parent = Model.scene.transform;
		}
		selectedObject = null;

		// Runs even with no selection; afterwards the size labels show "0.0".
		Destroy(objectEditor);
		
		LE.selectedObjectSize = Vector2.zero;

	}
		
		
		
	public void CannonPanelBallClick()
	{
		// The name of the item picked in the source list is both the new list item's name and the
		// entry recorded on the cannon.
		string name = _fromCannonPanel.SelectedItem.gameObject.name;
		
		
		UIListItem NewObj = (UIListItem)_toCannonPanel.CreateItem(_fromCannonPanel.SelectedItem.gameObject);
		
		// Renaming the created copy keeps the target list's items named exactly like the source
		// item, which `LoadFromCannonToEditorPanel` relies on when rebuilding.
		NewObj.name = name;
		
		
		print( "CannonPanelBallClick  ball = "+name);
		// Appended in click order, so the cannon's list and the target UI list stay in the same
		// order.
		selectedObject.GetComponent<Cannon>().cannonRotateInfo.shootBallsType.Add(name);
	}
	
	
	
	public void CannonPanelClearClick()
	{
		// Clears the UI list and the cannon's list together so they stay parallel.
		_toCannonPanel.ClearList(true);
		selectedObject.GetComponent<Cannon>().cannonRotateInfo.shootBallsType.Clear();
	}
	
	public  IEnumerator ShootForce ()
	{
		while (Input.GetMouseButton(0)) {
			
			float shot = selectedObject.GetComponent<Cannon>().cannonRotateInfo.shootForce  + IncDecDelta(0.1f);
			
			shootForce = shot;
			
			selectedObject.GetComponent<Cannon>().cannonRotateInfo.shootForce= shootForce;
			
			yield return Model.waitSec_02;
		}
	}
	
	
	
	public  IEnumerator ShootCount ()
	{
		while (Input.GetMouseButton(0)) {
			
			// The cast turns the delta into exactly +1 or -1.
			int shot = selectedObject.GetComponent<Cannon>().cannonRotateInfo.shootCount+ (int)IncDecDelta(1.0f);
			
			shootCount = shot;
			
			selectedObject.GetComponent<Cannon>().cannonRotateInfo.shootCount= shootCount;

			yield return Model.waitSec_02;
		}
	}
	
	
	
	public  IEnumerator ShootInterval ()
	{
		while (Input.GetMouseButton(0)) {
			
			float shot = selectedObject.GetComponent<Cannon>().cannonRotateInfo.shootInterval + IncDecDelta(0.1f);
			
			shootInterval = shot;
			
			selectedObject.GetComponent<Cannon>().cannonRotateInfo.shootInterval= shootInterval;

			yield return Model.waitSec_02;
		}
	}
	
	
	public void IsRandomShoot()
	{
		bool a = selectedObject.GetComponent<Cannon>().cannonRotateInfo.isRandomShoot;
		
		isRandomShoot = !a; 
		selectedObject.GetComponent<Cannon>().cannonRotateInfo.isRandomShoot= isRandomShoot;
	}
	
	public  IEnumerator CannonRotationSpeed ()
	{
		while (Input.GetMouseButton(0)) {
			
			float shot = selectedObject.GetComponent<Cannon>().cannonRotateInfo.cannonRotationSpeed  + IncDecDelta(0.1f);
			
			// `this.` selects the panel property rather than any local of the same name; the
			// component then receives the one-decimal value shown.
			this.RotationSpeed = shot;
			
			selectedObject.GetComponent<Cannon>().cannonRotateInfo.cannonRotationSpeed= this.RotationSpeed;

			yield return Model.waitSec_02;
		}
	}
	
	public void LoadFromCannonToEditorPanel()
	{
		// Fills every cannon field on the panel, then rebuilds the target list from the stored
		// ball names.
		AuxClasses.CannonRotateInfo cri = selectedObject.GetComponent<Cannon>().cannonRotateInfo;
		
		this.RotationSpeed = cri.cannonRotationSpeed;
		isRandomShoot = cri.isRandomShoot;
		shootInterval = cri.shootInterval;
		shootCount = cri.shootCount;
		shootForce = cri.shootForce;
		// Cleared first so reloading the same cannon doesn't duplicate entries.
		_toCannonPanel.ClearList(true);
		
		for(int i =0; i< cri.shootBallsType.Count; i ++)
		{
			string itemName = cri.shootBallsType[i].ToString();
			// Looks up the source list item with the stored name; a name with no match yields null
			// for `CreateItem`.
			GameObject obj = GetObjByName(itemName);
			UIListItem item = (UIListItem)_toCannonPanel.CreateItem(obj);
			
		}
	}

	
	public	float IncDecDelta(float delta){
		// Only a collider named exactly "Minus" flips the sign, so 0.1 becomes -0.1; every other
		// name keeps the delta positive.
		if (MyController.touch_Down.collider_world.name == "Minus")
		{
			delta = delta * -1.0f;
		}
		
		return delta;
	}
	

	public  IEnumerator BlinkSelectedObject ()
	{
		MeshAlpha ma = new MeshAlpha(selectedObject);
		
		while (true) {
			yield return null;
		}
	}
	
		
	
	
	public bool IsDestroyable
	{
		get{
			return (_IsDestroyable.StateNum == 0)?false:true;
		}
		set{
			if (value) {
				_IsDestroyable.SetToggleState ("Check");
			} else {
				_IsDestroyable.SetToggleState ("unCheck");
			}
		}
	}
	
	public bool IsDestroyThrough
	{
		get{
			return (_isDestroyThrough.StateNum == 0)?false:true;
		}
		set{
			if (value) {
				_isDestroyThrough.SetToggleState ("Check");
			} else {
				_isDestroyThrough.SetToggleState ("unCheck");
			}
		}
	}
	
	
	public float simpleObjectRotationSpeed
	{
		get{
			return (float)System.Convert.ToDouble (_simpleObjectRotationSpeed.Text);
		}
		set{
			_simpleObjectRotationSpeed.Text = value.ToString ("0.0");
		}
	}
	/// <summary>
	/// Returns the first source-list item whose name matches, or null when none does.
	/// </summary>
	private GameObject GetObjByName(string name)
	{
		
		foreach (GameObject g in _fromCannonPanel.sceneItems)
		{
			if(g.name == name)
				return g;
			
		}
		return null;
	}
	
	/// <summary>
	/// Same flip-and-read-back pattern as the other toggle handlers, applied to `MainPhysObject`.
	/// </summary>
	public void  isDestroyable()
	{

		bool a = selectedObject.GetComponent<MainPhysObject>().isDestroyable;
		
		IsDestroyable = !a;
		
		selectedObject.GetComponent<MainPhysObject>().isDestroyable = IsDestroyable;
	}
	public void  isDestroyThrough()
	{
		
		bool a = selectedObject.GetComponent<MainPhysObject>().isDestroyThrough;
		
		IsDestroyThrough = !a;
		
		selectedObject.GetComponent<MainPhysObject>().isDestroyThrough = IsDestroyThrough;
	}
	
	public void LoadFromSimpleObjectToEditorPanel()
	{
		// Loads the rotation speed and both destroy flags in one call, for the simple-object
		// panel.
		simpleObjectRotationSpeed = selectedObject.GetComponent<MainPhysObject>().RotationSpeed;

		IsDestroyable = selectedObject.GetComponent<MainPhysObject>().isDestroyable;
		IsDestroyThrough = selectedObject.GetComponent<MainPhysObject>().isDestroyThrough;	
		
		
	}
	
	public  IEnumerator SimpleObjectRotationSpeed ()
	{
		while (Input.GetMouseButton(0)) {
			
			// Steps by whole units although the label shows one decimal; here the component
			// receives the raw sum rather than the parsed label.
			float rot = selectedObject.GetComponent<MainPhysObject>().RotationSpeed + IncDecDelta(1.0f);
			
			selectedObject.GetComponent<MainPhysObject>().RotationSpeed = rot;

			simpleObjectRotationSpeed = rot;
			yield return Model.waitSec_02;
		}
	}
	
	

	public  IEnumerator BasketBallCount ()
	{
		while (Input.GetMouseButton(0)) {
			
			// No lower bound, so holding minus can make the count negative.
			int count = selectedObject.GetComponent<Basket>().basketBallCount + (int)IncDecDelta(1.0f);
			
			selectedObject.GetComponent<Basket>().basketBallCount = count;
			
			basketBallCount = count;
			
			yield return Model.waitSec_02;
		}
	}

	public void BasketBallTypeSelect()
	{
		// The selected list item's name must equal a `BallType` member name, ignoring case; any
		// other name makes `Enum.Parse` throw.
		AuxClasses.BallType ballType = (AuxClasses.BallType)System.Enum.Parse(typeof(AuxClasses.BallType), _basketBallTypeSelect.SelectedItem.name, true);
		selectedObject.GetComponent<Basket>().basketBallType = ballType;
	}

	public  IEnumerator BasketBallMiddlePartCount ()
	{
		while (Input.GetMouseButton(0)) {
			
			int count = selectedObject.GetComponent<Basket>().MiddlePartCount + (int)IncDecDelta(1.0f);
			
			selectedObject.GetComponent<Basket>().MiddlePartCount = count;
			
			basketBallMiddlePartCount = count;
			// Reshapes the basket after each step so its height follows the new middle-part count.
			selectedObject.GetComponent<Basket>().ChangeHeightBasket();
			yield return Model.waitSec_02;
		}
	}

	public void LoadFromBasketToEditorPanel()
	{
		
		basketBallCount = selectedObject.GetComponent<Basket>().basketBallCount;
		
		basketBallMiddlePartCount = selectedObject.GetComponent<Basket>().MiddlePartCount;

		// Turns the stored enum value into its member name to match against list item names.
		string itemName = System.Enum.GetName(typeof(AuxClasses.BallType), selectedObject.GetComponent<Basket>().basketBallType);
		 
		print ("itemName "+ itemName);
		foreach (GameObject g in _basketBallTypeSelect.sceneItems)
		{
			 
			// Selects the item with that name; if none matches, the list's selection is left as it
			// was.
			if(g.name == itemName)
			{
				_basketBallTypeSelect.SelectedItem = g.GetComponent<UIListItem>();
			 
			}
		}
	}
	
	public void  IsBallBombFree()
	{
		bool a = selectedObject.GetComponent<BallBomb>().isFree;
		
		// Inverts the component's free flag, shows it, and stores the toggle's reading back.
		IsFreeBallBomb = !a;
		
		selectedObject.GetComponent<BallBomb>().isFree = IsFreeBallBomb;
	}
	public bool IsFreeBallStop
	{
		get{
			return (_IsFreeBallStop.StateNum == 0)?false:true;
		}
		set{
			if (value) {
				_IsFreeBallStop.SetToggleState ("Check");
			} else {
				_IsFreeBallStop.SetToggleState ("unCheck");
			}
		}
	}
	
	public void  IsBallStopFree()
	{
		bool a = selectedObject.GetComponent<BallStop>().isFree;
		
		IsFreeBallStop = !a;
		
		selectedObject.GetComponent<BallStop>().isFree = IsFreeBallStop;
	}
	
	public void LoadFromBallStopToEditorPanel()
	{
		BallStop ballStop = selectedObject.GetComponent<BallStop>();
		
		IsFreeBallStop = ballStop.isFree;
	}
	public void LoadFromBallBombToEditorPanel()
	{
		BallBomb bb = selectedObject.GetComponent<BallBomb>();
		
		XplosiveRadius = bb.XplosiveRadius;
		BombTimer = bb.bombTimer;
		// Fills radius, timer and free flag for the bomb panel before editing starts.
		IsFreeBallBomb = bb.isFree;
	}
	
	//Door
	
	
	
	public void  isDoorOpen()
	{
		
		bool a = selectedObject.GetComponent<Door>().doorOpen;
		
		DoorOpen = !a;
		
		// Stores the toggle's reading, so the door's flag equals what the panel shows.
		selectedObject.GetComponent<Door>().doorOpen = DoorOpen;
	}
	
	public  IEnumerator DoorTimerClick ()
	{
		while (Input.GetMouseButton(0)) {
			
			float timer = selectedObject.GetComponent<Door>().timeToOpen + IncDecDelta(0.1f);
			
			DoorTimer = timer;
			// The door keeps the one-decimal value shown on the panel.
			selectedObject.GetComponent<Door>().timeToOpen= DoorTimer;

			yield return Model.waitSec_02;
		}
	}
	
	
	
	public void LoadFromDoorToEditorPanel()
	{
		Door door = selectedObject.GetComponent<Door>();
		
		DoorOpen = door.doorOpen;
		DoorTimer = door.timeToOpen;

	}
	//UI RGB color
	public int   redColor
	{
		get{
			return System.Convert.ToInt32(_redColor.Text);
		}
		set{
			// Shown as a plain integer; the color panel keeps channel values in 0..255.
			_redColor.Text = value.ToString("0");
		}
	}
	
	public int   greenColor
	{
		get{
			return System.Convert.ToInt32(_greenColor.Text);
		}
		set{
			_greenColor.Text = value.ToString("0");
		}
	}
	
	public int   blueColor
	{
		get{
			return System.Convert.ToInt32(_blueColor.Text);
		}
		set{
			_blueColor.Text = value.ToString("0");
		}
	}
	//Panel RGBColor
	public void ShowRGBColorButton()
	{

		// Hides every editor panel before showing the color one, then fills it from the current
		// target color.
		DismissAllEditorMenu();

		LevelEditorPanelBringIn("RGBColorPanel");
		LoadRGBColorPanel();
		
	}
		
	public  IEnumerator RGBColorClick ()
	{ 
		// Waits one frame so the slider can settle before the current color is read.
		yield return null;//for slider to change value
		Color32 color = GetColor();
		// While the buttons drive the sliders, the sliders name no callback method; the names are
		// restored after release.
		RedSlider.methodToInvoke = string.Empty;
		GreenSlider.methodToInvoke = string.Empty;
		BlueSlider.methodToInvoke  = string.Empty;
		
		print ("name "+ MyController.touch_Down.collider_world.transform.parent.gameObject.name);
		while (Input.GetMouseButton(0)) {

			// The touched button's parent name picks the channel; any other name changes nothing,
			// though `SetColor` still reapplies the color.
			switch (MyController.touch_Down.collider_world.transform.parent.gameObject.name)
			{
				case "Red":	
					// `ClampColor` keeps the channel in range before the byte cast, e.g. 255 + 1 =
					// 256 becomes 255 and 0 - 1 becomes 0.
					color.r = (byte) ClampColor(color.r + System.Convert.ToInt32(IncDecDelta(1.0f)));
					redColor = color.r;
					// Slider position is the channel over 255, e.g. 51 gives 0.2.
					RedSlider.Value = (float)redColor/255.0f;
					break;

				case "Green":	
					color.g = (byte) ClampColor(color.g + System.Convert.ToInt32(IncDecDelta(1.0f)));
					greenColor = color.g;
					GreenSlider.Value = (float)greenColor/255.0f;
					break;
				case "Blue":	
					color.b = (byte) ClampColor(color.b + System.Convert.ToInt32(IncDecDelta(1.0f)));
					blueColor = color.b;
					BlueSlider.Value = (float)blueColor/255.0f;
					break;
			}
			SetColor(color);		

			// Steps every 0.1 seconds while held, faster than the `Model.waitSec_02` wait in the
			// other handlers.
			yield return new WaitForSeconds(0.1f);
		}
		
		// Hands slider input back to `RGBColorPanelClickSlider` once the button is released.
		RedSlider.methodToInvoke = "RGBColorPanelClickSlider";
		GreenSlider.methodToInvoke = "RGBColorPanelClickSlider";
		BlueSlider.methodToInvoke  = "RGBColorPanelClickSlider";
	}
		
	/// <summary>
	/// Clamps to 0..255 so the byte cast can't wrap.
	/// </summary>
	private int ClampColor(int value){
		if(value < 0)
			return 0;
			
		if ( value > 255)
			return 255;
		
		
		return value;
	}
	
	public void RGBColorPanelClickSlider()
	{

		// Scales the 0..1 slider value to 0..255 and rounds, e.g. 0.5 gives 127.5, which
		// `Mathf.Round` turns into 128.
		redColor = (int)Mathf.Round(RedSlider.Value*255.0f);
		greenColor = (int)Mathf.Round(GreenSlider.Value*255.0f);
		blueColor = (int)Mathf.Round(BlueSlider.Value*255.0f);
		// Alpha is always 255 here.
		SetColor(new Color32((byte)redColor,(byte)greenColor,(byte)blueColor,255));
		
	}
		
	public void LoadRGBColorPanel()
	{
		// Reads the color that `SetColor` would write, so the panel starts from the current value.
		Color32 c = GetColor();
		
		redColor = c.r;
		greenColor = c.g;
		blueColor = c.b;
		

		RedSlider.Value = (float)redColor/255.0f;
		GreenSlider.Value = (float)greenColor/255.0f;
		BlueSlider.Value = (float)blueColor/255.0f;
		
		// Sliders report through `RGBColorPanelClickSlider` once the panel is loaded.
		RedSlider.methodToInvoke = "RGBColorPanelClickSlider";
		GreenSlider.methodToInvoke = "RGBColorPanelClickSlider";
		BlueSlider.methodToInvoke  = "RGBColorPanelClickSlider";
		
	}
		
	/// <summary>
	/// Returns the selected object's color when it allows color changes; otherwise, or with nothing
	/// selected, the background color.
	/// </summary>
	private Color32 GetColor(){
		Color32 retVal = Color.white;
		
		if (selectedObject)
		{
			if (selectedObject.GetComponent<MainPhysObject>().canChangeColor){
				retVal = selectedObject.GetComponent<MainPhysObject>().myColor;
			}else{
				
				retVal =Model.backGroundColor;
			}
		}else{
		
			retVal =Model.backGroundColor;
		}
		
		return retVal;
		
	}
	/// <summary>
	/// Routes a write the same way `GetColor` reads, then applies it through `ChangeColor` or
	/// `ChangeBackGroundColor`, so the panel always edits the color it loaded.
	/// </summary>
	private void SetColor(Color32 color){
		if (selectedObject)
		{
			if(selectedObject.GetComponent<MainPhysObject>().canChangeColor){
				selectedObject.GetComponent<MainPhysObject>().myColor = color;
				selectedObject.GetComponent<MainPhysObject>().ChangeColor();
			}else{
				Model.backGroundColor = color;
				Model.M.ChangeBackGroundColor();
			}
		}else{
			Model.backGroundColor = color;
			Model.M.ChangeBackGroundColor();
		}
		
	}
		
	//UI TimerToGetStar
	public int   timer_5star
	{
		get{
			return System.Convert.ToInt32(_timer_5star.Text);
		}
		set{
			// Pads to three digits, e.g. 45 shows as "045".
			_timer_5star.Text = value.ToString("000");
		}
	}
	
	public int   timer_4star
	{
		get{
			return System.Convert.ToInt32(_timer_4star.Text);
		}
		set{
			_timer_4star.Text = value.ToString("000");
		}
	}
	
	public int   timer_3star
	{
		get{
			return System.Convert.ToInt32(_timer_3star.Text);
		}
		set{
			_timer_3star.Text = value.ToString("000");
		}
	}
	
	public int   timer_2star
	{
		get{
			return System.Convert.ToInt32(_timer_2star.Text);
		}
		set{
			_timer_2star.Text = value.ToString("000");
		}
	}
	
	public int   timer_1star
	{
		get{
			return System.Convert.ToInt32(_timer_1star.Text);
		}
		set{
			_timer_1star.Text = value.ToString("000");
		}
	}

	public void ShowTimerToGetStarPanel()
	{

		DismissAllEditorMenu();

		// Shows only the star-timer panel, then fills it from `Model.timerStars`.
		LevelEditorPanelBringIn("TimerToGetStarPanel");
		LoadTimerToGetStarPanel();

	}

	public  IEnumerator TimerToGetStarClick ()
	{
		// Waits a frame so the slider settles before the loop starts stepping.
		yield return null;//for slider to change value

		Timer_5starSlider.methodToInvoke  = string.Empty;
		Timer_4starSlider.methodToInvoke  = string.Empty;
		Timer_3starSlider.methodToInvoke  = string.Empty;
		Timer_2starSlider.methodToInvoke  = string.Empty;
		Timer_1starSlider.methodToInvoke  = string.Empty;

		while (Input.GetMouseButton(0)) {
			
			// `Model.timerStars` is indexed 1 through 5 by star count; slider positions are
			// seconds over 300, e.g. 150 gives 0.5, and no bounds are applied.
			switch (MyController.touch_Down.collider_world.transform.parent.gameObject.name)
			{
				case "Timer1Star":
					Model.timerStars[1] = Model.timerStars[1] + System.Convert.ToInt32(IncDecDelta(1.0f));

					timer_1star  = Model.timerStars[1];
					Timer_1starSlider.Value = Model.timerStars[1]/300f;
					break;
				case "Timer2Star":
					Model.timerStars[2] = Model.timerStars[2] + System.Convert.ToInt32(IncDecDelta(1.0f));

					timer_2star= Model.timerStars[2] ;
					Timer_2starSlider.Value = Model.timerStars[2]/300f;
					break;
				case "Timer3Star":
					Model.timerStars[3] = Model.timerStars[3] + System.Convert.ToInt32(IncDecDelta(1.0f));

					timer_3star= Model.timerStars[3];
					Timer_3starSlider.Value = Model.timerStars[3]/300f;
					break;
				case "Timer4Star":
					Model.timerStars[4] = Model.timerStars[4] + System.Convert.ToInt32(IncDecDelta(1.0f));

					timer_4star=  Model.timerStars[4];
					Timer_4starSlider.Value = Model.timerStars[4]/300f;
					break;
				case "Timer5Star":
					Model.timerStars[5] = Model.timerStars[5] + System.Convert.ToInt32(IncDecDelta(1.0f));

					timer_5star=  Model.timerStars[5];
					Timer_5starSlider.Value = Model.timerStars[5]/300f;
					// Changing the 5-star time resets the 4- to 1-star times from it; the other
					// buttons change only their own entry.
					AutoIncreaseStars( Model.timerStars[5]);
					break;
			}

			
			yield return new WaitForSeconds(0.1f);
		}
		
		Timer_5starSlider.methodToInvoke  = "TimerToGetStarClickSlider";
		Timer_4starSlider.methodToInvoke  = "TimerToGetStarClickSlider";
		Timer_3starSlider.methodToInvoke  = "TimerToGetStarClickSlider";
		Timer_2starSlider.methodToInvoke  = "TimerToGetStarClickSlider";
		Timer_1starSlider.methodToInvoke  = "TimerToGetStarClickSlider";


	}
	
		
	
	public void TimerToGetStarClickSlider()
	{
		// Slider position times 300, rounded, gives seconds: 0.5 gives 150.
		Model.timerStars[5] = (int)Mathf.Round(Timer_5starSlider.Value*300.0f);
		Model.timerStars[4] = (int)Mathf.Round(Timer_4starSlider.Value*300.0f);
		Model.timerStars[3] = (int)Mathf.Round(Timer_3starSlider.Value*300.0f);
		Model.timerStars[2] = (int)Mathf.Round(Timer_2starSlider.Value*300.0f);
		Model.timerStars[1] = (int)Mathf.Round(Timer_1starSlider.Value*300.0f);
		timer_5star = Model.timerStars[5];
		timer_4star = Model.timerStars[4];
		timer_3star = Model.timerStars[3];
		timer_2star = Model.timerStars[2];
		timer_1star = Model.timerStars[1];
	}
		
	public void LoadTimerToGetStarPanel()
	{
		
		timer_5star = Model.timerStars[5];
		timer_4star = Model.timerStars[4];
		timer_3star = Model.timerStars[3];
		timer_2star = Model.timerStars[2];
		timer_1star = Model.timerStars[1];
		
		// Integer over float division yields a fractional slider position, e.g. 90 gives 0.3.
		Timer_5starSlider.Value = timer_5star/300f;
		Timer_4starSlider.Value = timer_4star/300f;
		Timer_3starSlider.Value = timer_3star/300f;
		Timer_2starSlider.Value = timer_2star/300f;
		Timer_1starSlider.Value = timer_1star/300f;
		
		Timer_5starSlider.methodToInvoke  = "TimerToGetStarClickSlider";
		Timer_4starSlider.methodToInvoke  = "TimerToGetStarClickSlider";
		Timer_3starSlider.methodToInvoke  = "TimerToGetStarClickSlider";
		Timer_2starSlider.methodToInvoke  = "TimerToGetStarClickSlider";
		Timer_1starSlider.methodToInvoke  = "TimerToGetStarClickSlider"; 
		
	}
		
	
	/// <summary>
	/// Spaces the lower tiers 3 seconds apart above the 5-star time, which is not changed here: 60
	/// gives 63, 66, 69 and 72 for the 4- to 1-star entries.
	/// </summary>
	public void AutoIncreaseStars(int Stars5)
	{
		
		Model.timerStars[1] = Stars5+12;
		timer_1star=  Model.timerStars[1];
		Timer_1starSlider.Value = Model.timerStars[1]/300f;
		
		Model.timerStars[2] = Stars5+9;
		timer_2star= Model.timerStars[2] ;
		Timer_2starSlider.Value = Model.timerStars[2]/300f;
		
		Model.timerStars[3] = Stars5+6;
		timer_3star= Model.timerStars[3];
		Timer_3starSlider.Value = Model.timerStars[3]/300f;
		
		Model.timerStars[4] = Stars5+3;
		timer_4star=  Model.timerStars[4];
		Timer_4starSlider.Value = Model.timerStars[4]/300f;
		
	}
	
	//UI RotateSensor
	public int   RotateSensor
	{
		get{
			return System.Convert.ToInt32(_rotateSensor.Text);
		}
		set{
			// Shown with three-digit padding, like the star timers.
			_rotateSensor.Text = value.ToString("000");
		}
	}
	
	public void ShowRotateSensorPanel()
	{

		DismissAllEditorMenu();

		LevelEditorPanelBringIn("RotateSensorPanel");
		LoadRotateSensorPanel();
		
	}
	
	public  IEnumerator RotateSensorClick ()
	{
		yield return null;//for slider to change value
		while (Input.GetMouseButton(0)) {
			
			// Steps from the label value rather than from `Model.rotateSensor`, then copies the
			// result into the model.
			RotateSensor = RotateSensor + System.Convert.ToInt32(IncDecDelta(1.0f));
			
			Model.rotateSensor = RotateSensor;
			
			yield return new WaitForSeconds(0.1f);
		}
		
		
	}
	
	
	
	public void LoadRotateSensorPanel()
	{
		
		RotateSensor = Model.rotateSensor;
	}
	//UI MoveUpDownInZ
	public float MoveUpDownInZ
	{
		get{
			return (float)System.Convert.ToDouble (_moveUpDownInZ.Text);
		}
		set{
			_moveUpDownInZ.Text = value.ToString ("0.000");
		}
	}
	
	public  IEnumerator MoveUpDownInZClick ()
	{
		float Z = 0;
		print ("MoveUpDownInZClick");
		while (Input.GetMouseButton(0)) {
			
  			// Two frame waits before each step, in addition to the `waitSec_02` wait after it.
  			yield return null;
			yield return null;
			// Starts from the object's actual z and moves it by 0.001 per step, which the
			// three-decimal label can show.
			Z = selectedObject.transform.position.z + IncDecDelta(0.001f);
			
			MoveUpDownInZ = Z;
			selectedObject.transform.position = Tools.ShiftToZ(selectedObject.transform.position, Z);
			yield return Model.waitSec_02;
		}
	}
	
	
	
	public void LoadFromMoveUpDownInZ()
	{
		
		MoveUpDownInZ = selectedObject.transform.position.z;
	}
	
	public void LevelEditorPanelBringIn(string panelName)
	{
		// Brings in every panel whose name matches, not just the first.
		foreach (UIPanel panel in LevelEditorPanels)
		{
			if (panelName == panel.name)
			{
				panel.BringIn();
			}
        }
	}
	public void LevelEditorPanelDismiss(string panelName)
	{
		foreach (UIPanel panel in LevelEditorPanels)
		{
			if (panelName == panel.name)
			{
				panel.Dismiss();
			}
        }
	}
	public void DismissAllEditorMenu()
	{
		// Does nothing outside editor mode; it goes through `LE`'s panel list rather than this
		// instance's.
		if (Model.isEditor)
		{
			foreach (UIPanel panel in LE.LevelEditorPanels)
			{
				panel.Dismiss();
			}
			LevelEditorPanelDismiss("ObjectsDeletePanel");
		}
		
	} 

}
