/*
 * Rotates the scene about the world Z axis, driven by the arrow keys or by dragging the pointer
 * around a joystick body. Each frame a coroutine sets the joystick rigidbody's angular velocity
 * from an angle difference. It then reads back how far the body actually turned since the last
 * step (Velocity.z against tmpVelocityZ) and applies that turn to this transform or to the scene
 * camera. RotateSound plays a sound after every angleToSound degrees of turn, and ChangeGravity
 * points gravity along the camera's down direction. Start must run first so JoystickRB and RS are
 * set, and RotateByTouchInit records the start angle before the touch coroutine begins.
 */
using UnityEngine;
using System.Collections;

public class RotateScene : MonoBehaviour {

    public float gravity = 20;
    public float gravityBubble = 0.2f;

	//Fps
	private float accum   = 0; // FPS accumulated over the interval
	private int   frames  = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private float updateInterval = 0.5f;

    private Vector2 FingerStartPoint;
    private Vector2 FingerCurrentPoint;
    private Vector2 FingerLastPoint;

    private Vector3 StartPoint_World;
    private Vector3 CurrentPoint_World;
    private Vector3 LastPoint_World;

    private Vector3 targetPoint;


    //rotate Phone

    public Vector3 Velocity;
    private Vector3 AngleRotateTo;
    private float timeToChangeAngle;
    private bool circleCollider;
    public float AngleRotateByKey = 20;
    public float TimeRotateByKey = 2;
    private Vector3 InitialRotate;
    private float numberToSound;
    public float angleToSound = 10;
    /// <summary>
    /// Static handle to this component, assigned in Start.
    /// </summary>
    public static RotateScene RS;
    private Vector3 fromRotation;


    private float StartToUPAngle;
    private float currToUPAngle;
    private float DeltaCurrentToStartAngle;
    private Vector3 RbAngleVelocity;
    private Transform JoystickRB;
    /// <summary>
    /// Joystick Z euler angle at the end of the previous step, used to measure each step's turn.
    /// </summary>
    float tmpVelocityZ;
    float _rotateByAccelOrArrow;
    float RotateByAccelOrArrow
    {
        get{return _rotateByAccelOrArrow;}
        set{_rotateByAccelOrArrow = value;}
    }
    void Start() {	
        // Needs an object tagged Global_Joystick, or reading transform fails.
        JoystickRB = GameObject.FindGameObjectWithTag("Global_Joystick").transform;
        timeleft = updateInterval;
        RS = this;
    }
    //обработка
    bool isCircleCollider()
    {
        circleCollider = false;
        // Also stores the result in the circleCollider field.
        if (MyController.touch_Down.collider_world.transform && MyController.touch_Down.collider_world.transform.name == "Wheel") {
            circleCollider = true;
        }
        return circleCollider;
    }
	// Update is called once per frame
    void Update() {

        if (Input.GetKey(KeyCode.RightArrow)) {        
            // Restarting every frame a key is held resets the easing, so the spin stays near full
            // strength until release.
            StopCoroutine("RotateByKey");
  			RotateByAccelOrArrow = -AngleRotateByKey;
            InitialRotate = transform.eulerAngles;
            StartToUPAngle = InitialRotate.z;
            Velocity.z = transform.eulerAngles.z;
            StartCoroutine("RotateByKey");

        }

        if (Input.GetKey(KeyCode.LeftArrow)) {
            StopCoroutine("RotateByKey");
  			RotateByAccelOrArrow = AngleRotateByKey;

            InitialRotate = transform.eulerAngles;
            StartToUPAngle = InitialRotate.z;
            Velocity.z = transform.eulerAngles.z;
            StartCoroutine("RotateByKey");
        }
    }

    IEnumerator RotateByKey()
    {
        float t = 0;
        float dd = 0;
        float time = 1;
        while (t < 1f) {

            t += Time.deltaTime/time;

			// dd falls linearly to zero over time seconds; with AngleRotateByKey 20 and t 0.5 the
			// right arrow gives dd = -10.
			dd = RotateByAccelOrArrow - (t * RotateByAccelOrArrow);
			
			// At 60 fps with dd 10, this is about 1.33 around Z.
			RbAngleVelocity = Vector3.forward *Time.deltaTime*8*dd;
			JoystickRB.rigidbody.angularVelocity =  RbAngleVelocity;
			// DeltaAngle returns the signed shortest difference, so going from 359 to 1 gives 2,
			// not -358.
			Velocity.z = Mathf.DeltaAngle(tmpVelocityZ, JoystickRB.eulerAngles.z);
            
			RotateSound ();

			transform.RotateAround(Vector3.zero, Vector3.forward, Velocity.z);

			tmpVelocityZ = JoystickRB.eulerAngles.z;
            yield return null;
        }
    }

    //поворот телефона
    IEnumerator RotateByTouch() {
 
        if (Model.isEditor) yield break;
        Vector3 mousePos = Input.mousePosition;
        float deltaAngle = 0;
        numberToSound = 0;

        while (Input.GetMouseButton(0)) {
            mousePos = Input.mousePosition;

			currToUPAngle = Tools.ContAngle(JoystickRB.up, View.MainCamera.ScreenToWorldPoint(mousePos).normalized, Vector3.forward);

 			// Pointer angle now relative to the angle at press, so a wider drag spins faster.
 			deltaAngle = Tools.GetDeltaAngle(StartToUPAngle,currToUPAngle);

			RbAngleVelocity = Vector3.forward *Time.deltaTime*8*deltaAngle;
			JoystickRB.rigidbody.angularVelocity =  RbAngleVelocity;
			Velocity.z = Mathf.DeltaAngle(tmpVelocityZ, JoystickRB.eulerAngles.z);
            
			RotateSound ();

			// The camera turns opposite to the joystick, unlike the key path, which turns this
			// transform.
			View.sceneCameraTransform.RotateAround(Vector3.zero, Vector3.forward, -Velocity.z);

			ChangeGravity ();

			tmpVelocityZ = JoystickRB.eulerAngles.z;
            yield return null;
        }

		float t = 0;
		float dd = 0;
		float time = 0.5f;
		
		
		// The ease-out runs only if the release is seen in the frame after the drag loop ends.
		if (Input.GetMouseButtonUp(0))
		{
			while (t < 1f) {
				t += Time.deltaTime/time;
				
				// Eases the last drag difference to zero over 0.5 seconds.
				dd = deltaAngle - (t * deltaAngle);
				
				RbAngleVelocity = Vector3.forward *Time.deltaTime*8*dd;
				JoystickRB.rigidbody.angularVelocity =  RbAngleVelocity;
				Velocity.z = Mathf.DeltaAngle(tmpVelocityZ, JoystickRB.eulerAngles.z);
				
				RotateSound ();

				ChangeGravity ();

				View.sceneCameraTransform.RotateAround(Vector3.zero, Vector3.forward, -Velocity.z);
				tmpVelocityZ = JoystickRB.eulerAngles.z;

				yield return null;
			}
		}
		// Stops the joystick and clears the angles so the next press starts fresh.
		JoystickRB.rigidbody.angularVelocity =  Vector3.zero;
		StartToUPAngle = 0;
		currToUPAngle = 0;
		Velocity.z = 0;
    }

	void ChangeGravity()
	{
		if (Model.gameStarted) {
			// Gravity follows the camera's down; turning the camera 90 degrees makes gravity
			// horizontal.
			Physics.gravity = -View.sceneCameraTransform.up * gravity;
			Messenger.Broadcast(GameEvents.WakeUp, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}

    public void RotateByTouchInit() {
        // Stops any running drag before the start angle is read again.
        StopCoroutine("RotateByTouch");
        //перед запуском инициализируем переменные обработки
        RotateByAccelOrArrow = 0;

        StartToUPAngle = 0;
        currToUPAngle = 0;
        Velocity.z = 0;
        JoystickRB.rigidbody.angularVelocity = Vector3.zero;
		Velocity.z = JoystickRB.eulerAngles.z;
		// RotateByTouch measures the drag against this angle.
		StartToUPAngle = Tools.ContAngle(JoystickRB.up, View.MainCamera.ScreenToWorldPoint(Input.mousePosition).normalized, Vector3.forward);
        StartCoroutine("RotateByTouch");
	}

	public void RotateSound()
	{
		// With angleToSound 10 and 3 degrees per frame, the sound plays on the fourth frame, and
		// the extra 2 degrees are dropped.
		numberToSound = numberToSound + Mathf.Abs (Velocity.z);
		if (numberToSound >= angleToSound)
		{
			AudioManager.A.OnSound("rotation",false,1f,0.7f);
			numberToSound = 0;
		}
	}


    //вычисления
    public static float Rotate(float from, float to, float time)
    {
        // v starts at zero on every call, so no smoothing velocity carries over; this takes one
        // damped step toward to.
        float v = 0f;
        return Mathf.SmoothDampAngle(from, to, ref v, time);
    }

    /// <summary>
    /// Inclusive at both ends, with no wrap-around.
    /// </summary>
    bool IsAngleBetween(float from, float to, float angle) {
        if (angle >= from && angle <= to)
            return true;
        return false;

    }

    /// <summary>
    /// Returns the magnitude; for example, -3 gives 3.
    /// </summary>
    public float Positiv(float num) {
        if (num > 0)
            return num;
        else
            return num * -1;
    }



    public void StartGame() {
    }
    public void StopGame() {
    }
}
