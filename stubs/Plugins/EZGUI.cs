// Stand-in for the EZGUI plugin: panels, buttons, toggles, lists, sliders and texts, worked from the pointer by UIManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP }
}

public class UIPanel : MonoBehaviour
{
	public void BringIn()
	{
		// This stub shows the panel at once, while EZGUI's BringIn plays the panel's bring-in
		// transition.
		gameObject.SetActiveRecursively(true);
		EngineHost.Print("panel shown: " + name);
	}

	public void Dismiss()
	{
		// This stub hides the panel at once, while EZGUI's Dismiss plays the panel's dismiss
		// transition.
		gameObject.SetActiveRecursively(false);
		EngineHost.Print("panel hidden: " + name);
	}
}

// Base of the controls that UIManager works; found through the BoxCollider on their object.
public abstract class UIControl : MonoBehaviour
{
	public string methodToInvoke = "";
	public MonoBehaviour scriptWithMethodToInvoke;
	public bool controlIsEnabled = true;

	protected void InvokeMethod() { Call(scriptWithMethodToInvoke, methodToInvoke); }

	// Invoke(method, 0); a method that returns IEnumerator (the editor's hold-to-step buttons) starts as a coroutine.
	internal static void Call(MonoBehaviour script, string method)
	{
		if (!script || string.IsNullOrEmpty(method)) return;
		for (Type t = script.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m == null) continue;
			if (typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				script.StartCoroutine(method);
				return;
			}
			break;
		}
		script.Invoke(method, 0f);
	}

	internal virtual void OnPress() { }
	internal virtual void OnHold() { }
	internal virtual void OnRelease(bool over) { }
}

public class UIButton : UIControl
{
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;

	internal override void OnPress()
	{
		if (whenToInvoke == POINTER_INFO.INPUT_EVENT.PRESS) InvokeMethod();
	}

	internal override void OnRelease(bool over)
	{
		if (whenToInvoke == POINTER_INFO.INPUT_EVENT.RELEASE || over && whenToInvoke == POINTER_INFO.INPUT_EVENT.TAP) InvokeMethod();
	}
}

public class UIStateToggleBtn : UIControl
{
	public string[] states = { "unCheck", "Check" };
	public int StateNum;

	public void SetToggleState(string stateName)
	{
		int i = Array.IndexOf(states, stateName);
		if (i >= 0) StateNum = i;
	}

	public void SetState(int i) { StateNum = i; }

	internal override void OnRelease(bool over)
	{
		if (!over) return;
		StateNum = (StateNum + 1) % Math.Max(states.Length, 1);
		InvokeMethod();
	}
}

public class UIListItem : UIButton
{
	public UIScrollList list;

	internal override void OnRelease(bool over)
	{
		UIScrollList l = list;
		for (Transform t = transform.parent; !l && t; t = t.parent) l = t.GetComponent<UIScrollList>();
		if (!l)
		{
			base.OnRelease(over);
			return;
		}
		if (!over) return;
		l.SelectedItem = this;
		Call(l.scriptWithMethodToInvoke, l.methodToInvoke);
	}
}

public class UIScrollList : MonoBehaviour
{
	public string methodToInvoke = "";
	public MonoBehaviour scriptWithMethodToInvoke;
	public GameObject[] sceneItems = new GameObject[0];
	public UIListItem SelectedItem;
	List<UIListItem> items;

	List<UIListItem> Items { get { if (items == null) Init(); return items; } }

	void Awake() { if (items == null) Init(); }

	void Init()
	{
		items = new List<UIListItem>();
		foreach (GameObject g in sceneItems) if (g) Add(g);
	}

	UIListItem Add(GameObject g)
	{
		UIListItem item = g.GetComponent<UIListItem>();
		if (!item) item = g.AddComponent<UIListItem>();
		item.list = this;
		Items.Add(item);
		return item;
	}

	public int Count { get { return Items.Count; } }

	public UIListItem GetItem(int index) { return Items[index]; }

	public UIListItem CreateItem(GameObject prefab)
	{
		if (!prefab) return null;
		GameObject g = (GameObject)Instantiate(prefab);
		g.transform.parent = transform;
		// Every created item lands at the list's origin in this stub, while EZGUI lays created
		// items out one after another along the list.
		g.transform.localPosition = Vector3.zero;
		return Add(g);
	}

	public void ClearList(bool destroy)
	{
		foreach (UIListItem item in Items)
		{
			if (!item) continue;
			if (item.list == this) item.list = null;
			if (destroy) Destroy(item.gameObject);
		}
		items.Clear();
		SelectedItem = null;
	}
}

public class UISlider : UIControl
{
	[SerializeField] float value;

	// Setting a new value calls methodToInvoke, as dragging does.
	public float Value
	{
		get { return value; }
		set
		{
			if (this.value == value) return;
			this.value = value;
			InvokeMethod();
		}
	}

	internal override void OnPress()
	{
		value = FromPointer();
		InvokeMethod();
	}

	internal override void OnHold() { Value = FromPointer(); }

	// Where the pointer is along the x extent of the slider's box in world space, 0..1.
	float FromPointer()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		Camera cam = Camera.main;
		if (!box || !cam) return value;
		Vector3 half = new Vector3(box.size.x / 2f, 0f, 0f);
		float left = transform.TransformPoint(box.center - half).x;
		float right = transform.TransformPoint(box.center + half).x;
		return Mathf.InverseLerp(left, right, cam.ScreenToWorldPoint(Input.mousePosition).x);
	}
}

public class SpriteText : MonoBehaviour
{
	public string Text = "";
}

public class UITextField : MonoBehaviour
{
	public string Text = "";
}

public class SimpleSprite : MonoBehaviour
{
	public Texture2D texture;
	public Vector2 lowerLeftPixel;
	public Vector2 pixelDimensions;
	public float width;
	public float height;

	/// <summary>
	/// This stub only stores the texture, while EZGUI's SetTexture also puts it on the sprite's
	/// material.
	/// </summary>
	public void SetTexture(Texture2D tex) { texture = tex; }

	/// <summary>
	/// Empty in this stub, so nothing is resized, unlike EZGUI, where CalcSize works out the
	/// sprite's size from its pixel dimensions.
	/// </summary>
	public void CalcSize() { }
}

// Each frame: the control under the pointer (a raycast through the main camera) is pressed on button down,
// held while the button is, and released on button up (a tap when still over it).
public class UIManager : MonoBehaviour
{
	UIControl pressed;

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			pressed = Under();
			if (pressed && pressed.controlIsEnabled) pressed.OnPress(); else pressed = null;
		}
		if (pressed && Input.GetMouseButton(0)) pressed.OnHold();
		if (Input.GetMouseButtonUp(0))
		{
			UIControl c = pressed;
			pressed = null;
			if (c && c.controlIsEnabled) c.OnRelease(Under() == c);
		}
	}

	static UIControl Under()
	{
		Camera cam = Camera.main;
		RaycastHit hit;
		if (!cam || !Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit)) return null;
		return hit.collider.GetComponent<UIControl>();
	}
}
