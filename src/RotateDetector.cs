/*
 * Shows a rotation gauge: while enabled, its circle follows the scene camera's rotation, two
 * pointers mark plus and minus Model.rotateSensor, and a coroutine polls the camera tilt, blinking
 * red with an alarm near that limit and green otherwise. Setting DetectorEnabled activates the
 * object and starts polling, or deactivates it and stops polling.
 */
using UnityEngine;
using System.Collections;

public class RotateDetector : MonoBehaviour 
{
	public GameObject			rotation_circle;
	Transform					rotation_circle_tr;
	public GameObject			light_red;
	public GameObject			light_green;
	
	public GameObject			pointer_l;
	public GameObject			pointer_r;
	Vector3						pointer_l_begPos;
	Vector3						pointer_r_begPos;

	public bool					detectorEnabled 		= false;

	float angle;
	bool	redLight;
	
	//***************************
	public bool DetectorEnabled
	{
		get {return detectorEnabled; }
		set {	detectorEnabled = value;
				this.gameObject.SetActiveRecursively(value);
				if (value)
					this.StartCoroutine("CheckRotation");
				else
					this.StopCoroutine("CheckRotation");}
	}
	//***************************
	//***************
	private void Awake()
	{
		// Starts hidden and idle; the rest of Awake still runs on the now inactive object.
		DetectorEnabled = false;
		rotation_circle_tr = rotation_circle.transform;
		pointer_l_begPos = pointer_l.transform.localPosition;
		pointer_r_begPos = pointer_r.transform.localPosition;
	}
	//***************
	//**************
	void Update()
	{
		if (DetectorEnabled) rotation_circle_tr.rotation = View.sceneCameraTransform.rotation;
	}
	//************
	//*****************************
	IEnumerator CheckRotation()
	{
		RotatePointers();
		
		while(true)
		{
			yield return Model.waitSec_02;
			// DeltaAngle maps the z angle into -180..180, so 350 degrees reads as -10.
			angle = Mathf.DeltaAngle(0, View.sceneCameraTransform.eulerAngles.z);
			// Alarms within 5 degrees of the limit or beyond it: with rotateSensor 40, an angle of
			// -37 gives 3 and 50 gives -10, both alarming; toggling each tick makes the red light
			// blink.
			if (Model.rotateSensor - Mathf.Abs(angle) < 5)
			{
				redLight = !redLight;
				AudioManager.A.OnSound("detectoralarm", false, 1f, 0.7f);
			}
			else
				redLight = false;
			
			RedLightOnOff();
		}
	}
	//*****************************
	//***********************
	void RedLightOnOff()
	{
		light_red.SetActiveRecursively(redLight);
		light_green.SetActiveRecursively(!redLight);
	}
	//***********************
	void RotatePointers()
	{
		pointer_l.transform.localPosition = pointer_l_begPos;
		pointer_r.transform.localPosition = pointer_r_begPos;
		pointer_l.transform.right = Vector3.down;
		pointer_r.transform.right = Vector3.up;
		pointer_l.transform.RotateAround(rotation_circle.transform.position, rotation_circle.transform.forward, Model.rotateSensor);
		pointer_r.transform.RotateAround(rotation_circle.transform.position, rotation_circle.transform.forward, Model.rotateSensor*-1);
	}
	//***********************
}
