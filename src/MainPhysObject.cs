/*
 * Base behaviour for objects placed in the level editor and used in play. In the editor, each
 * input handler starts a coroutine that works while the left mouse button is held, dragging,
 * resizing or rotating the object. Serialization applies only to objects whose parent is named
 * Scene. StartGame moves the object to layer 8 and, when RotationSpeed is non-zero, spins it on a
 * kinematic rigidbody; StopGame stops its coroutines. A blast destroys a destroyable object unless
 * a shielding object lies between them.
 */
using UnityEngine;
using System.Collections;

public class MainPhysObject : MonoBehaviour 
{
	public float RotationSpeed;
	public Transform MyTransform;
    public bool rotateOrNotThisObject = true;

    public bool canChangeColor = false;
    public Color32 myColor;
    public bool isDestroyable = false;
    public bool isDestroyThrough = false;
	
	public virtual void Awake () 
	{
		MyTransform = transform;	
		ColorReset();
	}
	
	public void ColorReset()
	{
		myColor = Color.white;	
	}
	
	public void OnSelectObject(RaycastHit hit)
	{
		LevelEditor.ObjectSelected(gameObject);
	}
	
	public void OnBeginDragObject(RaycastHit hit)
	{
		StartCoroutine(DragObj(hit));
		
	}
	
	public void OnBeginResizeObject(Vector3 v)
	{
		StartCoroutine(ResizeObject((Vector2)v));
	}
	
	public void OnBeginRotateWheel(RaycastHit hit)
	{
		StartCoroutine(RotateWheel(hit));
	}
	
	public virtual Vector3 ObjectEditorPosition()
	{
		return transform.position;
	}
	
	public virtual IEnumerator DragObj(RaycastHit hit)
	{
		
		float z = transform.position.z;
    	// The offset from the grab point stops the object jumping to the cursor; its z is dropped
    	// and the original depth is restored on each move.
    	Vector3 delta = transform.position - hit.point;
		
		LevelEditor.ObjectSelected(gameObject);
		while(Input.GetMouseButton(0))
		{
			Vector3 newPos = MyController.MouseWorldPos + (Vector2)delta;
    		transform.position = Tools.ShiftToZ(newPos, z);
			yield return null;
		}
	}
	
	public virtual IEnumerator DragObjFromMenu(RaycastHit hit)
	{
		float z = transform.position.z;
    	Vector3 delta = transform.position - hit.point;
		
		while(Input.GetMouseButton(0))
		{
			Vector3 newPos = MyController.MouseWorldPos + (Vector2)delta;
    		transform.position = Tools.ShiftToZ(newPos, z);
			yield return null;
		}
		// On release the object takes the editor's last depth and is destroyed unless the cursor's
		// world hits include an object named Wheel.
		transform.position = Tools.ShiftToZ(transform.position, LevelEditor.GetLastZOrder());
		if(!CheckInHit())
		{
			Destroy(gameObject);
		}
	}
	
	bool CheckInHit()
	{
		foreach(RaycastHit inHit in MyController.hit_world_all)
		{
			if(inHit.transform.name == "Wheel")
			{
				return true;	
			}
		}
		return false;
	}
	
	public IEnumerator RotateWheel(RaycastHit hit)
	{
		Vector3 a = transform.position;
    	Vector3 c = MyController.MouseWorldPos;
    	Vector3 b = c - a;
    	Vector3 first = b.normalized;
		
		while(Input.GetMouseButton(0))
		{
			c = MyController.MouseWorldPos;
    		b = c - a;
    		Vector3 second = b.normalized;
    		// Turns by the angle between the previous and current cursor directions, then keeps
    		// the current one, so each frame adds only the new part of the turn.
    		float angle  = Tools.AngleAroundAxis(first, second, transform.forward );			
		    transform.Rotate(transform.forward, angle);
    		first = second;
			
			yield return null;
		}
		
	}
	
	public virtual IEnumerator ResizeObject(Vector2 vectorSize)
	{
		Vector3 initScale = transform.localScale;
		while(Input.GetMouseButton(0))
    	{
			// Applies the scale change about every 0.2 s while held and passes the new size to the
			// editor.
			transform.localScale = Tools.ReScaleVector(transform.localScale, (Vector3)vectorSize);
			LevelEditor.LE.selectedObjectSize = (Vector2)transform.localScale;
			yield return Model.waitSec_02; 
    	}
    	yield return null;
	}
	
	public HingeJoint HingeJointIt(Ball ball)
	{
		HingeJoint joint = (HingeJoint)gameObject.AddComponent("HingeJoint");
        joint.connectedBody = ball.rigidbody;
        joint.anchor = Vector3.zero;
        joint.axis = new Vector3(0f, 0f, 1f);
        joint.anchor = new Vector3(0f, 0f, 1f);
		return joint;
	}
	
	public virtual void Serialize()
	{
		if(MyTransform.parent.name != "Scene")
			return;
		SaveLoadManager.SerializeSimpleObject(gameObject);
		
	}

    public virtual void DeSerialize()
    {
		if(MyTransform.parent.name != "Scene")
			return;
        SaveLoadManager.DeSerializeSimpleObject(gameObject);
        if (canChangeColor)
        {
            ChangeColor();
        }
    }
     
    public virtual void ChangeColor()
    {
        GameObject g = gameObject.GetComponentInChildren<MeshRenderer>().gameObject;
        if(g)
        {
            MeshAlpha.SetColorForMesh(g, myColor);
        }
    }

	public virtual void DeleteFromField()
	{
		Destroy(gameObject);
	}
	
	public virtual IEnumerator RotateObject()
	{
		float deg = 360/RotationSpeed;
		while(true)
		{
			// Turns RotationSpeed degrees per second about the object's own forward axis until
			// StopGame stops all coroutines.
			transform.Rotate(transform.forward, RotationSpeed * Time.deltaTime);		
			yield return null;
		}
	}
	
    public virtual void StartGame()
    {
        gameObject.layer = 8;
		if(RotationSpeed != 0)
		{
        	StartCoroutine("RotateObject");
			AddRigidBody();
		}
    }
	
	public virtual void StopGame()
	{
        print(name + "  MainPhysObject StopGame");
		StopAllCoroutines();
	}
	
	void AddRigidBody()
	{
		// Reuses an existing rigidbody; being kinematic with no gravity, it is moved by the
		// rotation coroutine rather than by physics.
		Rigidbody rb = rigidbody ? rigidbody : (Rigidbody)gameObject.AddComponent("Rigidbody");

		rb.useGravity = false;
		rb.mass = 100f;
		rb.isKinematic = true;
	}
	
	public virtual IEnumerator DestroyIfDestroyable(Vector3 ExplPos)
	{
		if(!isDestroyable)
			yield break;
		
		RaycastHit hit;
        // The first collider on the line to the blast decides, and the result is applied two
        // frames later.
        Physics.Linecast(MyTransform.position,ExplPos,out hit);
        MainPhysObject mpo = GetMainPhysObject(hit);
		print("mpo name " + (mpo != null ? mpo.name : "null"));
		yield return null;
		yield return null;
		DestroyByExplosionIfCan(mpo);
	}

	/// <summary>
	/// Destroyed when nothing blocks the line, when the blocker is tagged simple and lets blasts
	/// through, or when it is tagged Balls; any other blocker protects it.
	/// </summary>
	public virtual void DestroyByExplosionIfCan(MainPhysObject mpo)
	{
		if(mpo == null)
		{
			Destroy(gameObject);
		}
		else if(mpo.tag == "simple" && mpo.isDestroyThrough)
		{
			Destroy(gameObject);
		}
		else if(mpo.tag == "Balls")
		{
			Destroy(gameObject);
		}
		
	}
	
	public MainPhysObject GetMainPhysObject(RaycastHit hit)
    {
        // A line that hit nothing yields null, which counts as an open line to the blast.
        if (!hit.transform)
            return null;

        MainPhysObject socket = null;
        GameObject go = hit.transform.gameObject;
        // The parent's component is checked first; the hit object's own component is used only
        // when there is no parent or the parent has none.
        if (go.transform.parent)
            socket = go.transform.parent.GetComponent<MainPhysObject>();
        if (socket == null)
        {
            socket = go.GetComponent<MainPhysObject>();
        }
        return socket;
    }
}
