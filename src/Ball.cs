/*
 * Physics ball that, while in the world, links itself to touching balls of the same type in a
 * per-type Graph shared by all balls through collisionBalls, and unlinks when contact ends. A
 * Cannon positions it with TranslateOnDistance and fires it with AddForceOnTime, which switches
 * its rigidbody from frozen to simulated. DestroyBallsInCollision starts a blink that destroys the
 * ball once its graph's Count matches BallsCount(), and aborts if that stops holding. StopGame and
 * BallInCannon freeze the body as a kinematic trigger, StartGame undoes that, and explosions
 * destroy it unless something in between blocks the blast.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ball : BallPhysObject
{
    //setting
    public CollisionState CState = CollisionState.close;

	[HideInInspector]
	public System.Collections.ArrayList  ballsCollisionsList = new System.Collections.ArrayList();
	
	public bool   isFree = false;
	public bool   isDestroyed = false;
	public Cannon cannon;
	[HideInInspector]
	public float  shootForce = 0;
	public List<Ball>   ballsToDestroy = new List<Ball>();
	public float scaleTime = 0.0f;
	
	
	private tk2dSprite tk2d;
	public tk2dTextMesh tk2dText;
	
	//distance force
	protected bool isAddForceOnDistance = false;
	[HideInInspector]
	public Vector3 angleVelocity;
	
	public BallState ballState = BallState.inWorld;
	public bool myUseGravity = true;
	/// <summary>
	/// Ball states: InCannon while sliding along the barrel, Force during launch, inWorld
	/// otherwise; only inWorld balls change graph links.
	/// </summary>
	public  IDictionary<Ball,int> _ballsToDelete;
	[HideInInspector]protected float BlinkAndDestroyTime = 1.0f;
	public System.Collections.ArrayList _withoutBalls = new System.Collections.ArrayList();
	public float collisionStayTimer = 0.2f;
	public Vector3 ToScaleBall;
	public float shootForceCoeff = 1000f;
    protected ParticleSystem ballExplosion_Particle;
    public GameObject explosionParticle;
	private float relativeVelocity = 5.0f;
	public tk2dSprite[] Animations = new tk2dSprite[3];
	
	public AuxClasses.BallInfo _ballInfo = new AuxClasses.BallInfo();
	
	public Ball()
	{
		ballState = BallState.inWorld;
		CState = CollisionState.close;
	}
	
	#region Property
	/// <summary>
	/// Shared by every ball; an entry for a ball's type must exist before it collides, is destroyed
	/// or blinks, or the lookup throws.
	/// </summary>
	public static IDictionary<AuxClasses.BallType, Graph> collisionBalls = new Dictionary<AuxClasses.BallType, Graph>();
	public AuxClasses.BallInfo ballInfo
	{
		get
		{
			return _ballInfo;
		}
		
		set
		{
			_ballInfo = value;
			float scale = _ballInfo.ballDiameter/transform.GetComponent<SphereCollider>().radius * 2;
		}
	}
	
	public override void DeleteFromField()
	{
		Destroy(gameObject);
	}
	
	public bool useGravity
	{
		get
		{
			return rigidbody.useGravity;
		}
		
		set
		{
			rigidbody.useGravity = value;
		}
	}
	#endregion
	
	public void Active(bool active)
	{
		gameObject.SetActiveRecursively(active);
	}
	
	public Vector3 position
	{
		get
		{
			return transform.localPosition;
		}
		
		set
		{
			transform.localPosition = value;
		}
	}
	
	static bool inBlinkAndDestroy = false;
	
	            #region Override

    public override void Awake()
    {
        base.Awake();
		
		tk2d = gameObject.GetComponent<tk2dSprite>();
		
		InstantiateBallParticle();
        FindAnimations();
    }

    /// <summary>
    /// The particle object is parented to the ball so it follows it until ShowDestroyParticle
    /// detaches it.
    /// </summary>
    public virtual void InstantiateBallParticle()
    {
        if(explosionParticle)
        {
            GameObject explosion = (GameObject)Instantiate(explosionParticle, MyTransform.localPosition, Quaternion.identity);
            explosion.transform.parent = MyTransform;
            ballExplosion_Particle = explosion.GetComponent<ParticleSystem>();
        }
    }

	/// <summary>
	/// Each ball needs child objects named "0", "1" and "2" carrying tk2dSprite components.
	/// </summary>
	public virtual void FindAnimations()
	{
		Animations[0] = transform.FindChild("0").GetComponent<tk2dSprite>();
		Animations[1] = transform.FindChild("1").GetComponent<tk2dSprite>();
		Animations[2] = transform.FindChild("2").GetComponent<tk2dSprite>();
	}

	/// <summary>
	/// World-scaled radius assuming uniform scale, e.g. radius 0.5 at scale 2 gives 1.
	/// </summary>
	public float GetBallRadius()
	{
		return gameObject.GetComponent<SphereCollider>().radius * transform.localScale.x;
	}
	
	/// <summary>
	/// StartGame inside BallOutOffCannon runs because the state is Force, not InCannon, so it turns
	/// the body dynamic and sets gravity to myUseGravity. The impulse is cannonDirection times
	/// shootForce times 0.02, e.g. shootForce 600 gives a factor of 12, with smoke at 600/600 = 1.
	/// The state returns to inWorld within the same call, before the first yield.
	/// </summary>
	public IEnumerator AddForceOnTime(float time)
	{
		rigidbody.useGravity = false;
		Vector3 from = transform.localPosition;
		Vector3 to = transform.localPosition;
		float totalTime = 0.0f;
		ballState = BallState.Force;
		BallOutOffCannon();
		rigidbody.AddForce(cannon.cannonDirection * shootForce * 0.02f, ForceMode.Impulse);
		AudioManager.A.OnSound("gun_shoot", 1f);
		cannon.DoSmoke(shootForce / 600.0f);
		StartCoroutine(ScaleTo(ToScaleBall, scaleTime));
		ballState = BallState.inWorld;
		
		yield return null;
	}
	
	public virtual void BallOutOffCannon()
	{
		// Reparenting to the scene waits 0.06 s, while physics starts at once.
		Invoke("MoveBallToScene", 0.06f);
		StartGame();
	}
	
	public virtual void MoveBallToScene()
	{
		transform.parent = Model.scene.transform;
	}
	
	/// <summary>
	/// With the default time of 0, deltaTime/0 is infinity, so t passes 1 on the first frame and
	/// the scale snaps to the target.
	/// </summary>
	public IEnumerator ScaleTo(Vector3 toVec, float time = 0)
	{
		Vector3 fromVec = transform.localScale;
		float velocity = 0.0f;
		var t = 0.0f;

		while(t < 1.0f)
		{
			t += Time.deltaTime/time;
			
			transform.localScale = Vector3.Lerp (fromVec, toVec, t);
			yield return null;
		}
		
		yield break;
	}
	public IEnumerator TranslateOnDistance(float distance, float time = 1.0f)
	{
		Vector3 from = transform.localPosition;
		
		// Moves distance units along the cannon's direction in the cannon's local space; the loop
		// stops early once something changes ballState, e.g. AddForceOnTime setting Force.
		Vector3 to = from + cannon.transform.InverseTransformDirection(cannon.cannonDirection)*distance;
		ballState = BallState.InCannon;
		
		var t = 0.0f;
		
		while(t < 1.0f && ballState == BallState.InCannon)
		{
			t += Time.deltaTime/time;
			
			transform.localPosition = Vector3.Lerp (from, to, t);
			yield return null;
		}
		yield break;
	}

	public void RotateAround(Vector3 point, Vector3 axis, float angle)
	{
		MyTransform.RotateAround(point, axis, angle);
	}
	
	/// <summary>
	/// Only same-type balls are linked; other tags and types are ignored.
	/// </summary>
	public virtual void OnCollisionEnter(Collision other)
	{
	   if (ballState != BallState.inWorld) return;
	   if(other.gameObject.tag == "Balls")
	   {
	        Ball otherBall = other.gameObject.GetComponent<Ball>();
	   		if (isIdenticalBalls(otherBall))
	        {
				Graph ballWorldGraph = collisionBalls[ballInfo.ballType];
		        ballWorldGraph.LinkBalls(this, otherBall);
        	}
        }
	}
	
	public virtual void OnCollisionExit(Collision other)
	{
	    if (ballState != BallState.inWorld) return;
	    	
		if( other.gameObject.tag == "Balls")
		{
			// Any exception here, such as the other object lacking a Ball component or a type
			// missing from collisionBalls, is swallowed and the contact is left as is.
			try{
				Ball otherBall = other.gameObject.GetComponent<Ball>();
					
                if (isIdenticalBalls(otherBall))
                {
					Graph ballWorldGraph = collisionBalls[ballInfo.ballType];
                    ballWorldGraph.UnLinkBalls(this, otherBall);
				}
			}catch{
				
			}
		}
	}

	public virtual bool isIdenticalBalls(Ball ball)
	{
		if (ball.ballInfo.ballType == ballInfo.ballType)
			return true;
		
		return false;
	}
			
	public virtual void DestroyBallsInCollision()
	{
	    // No blink when Model.BallTypeHash maps this type to 0.
	    if ((int)Model.BallTypeHash[ballInfo.ballType] == 0) return;
	   
	    StartCoroutine(BlinkAndDestroyBalls());
	}

    public virtual void ShowDestroyParticle()
    {
        if (ballExplosion_Particle)
        {
            // Detached to the scene first so Destroy on the ball does not take the particle with
            // it.
            ballExplosion_Particle.transform.parent = Model.scene.transform;
            ballExplosion_Particle.Play();
            ballExplosion_Particle.gameObject.SendMessage("DestroyMe", SendMessageOptions.DontRequireReceiver);
        }
    }

	public virtual bool BallDestroy(bool showParticle = true)
	{
        if (showParticle)
        {
            ShowDestroyParticle();
        }

		// Removed from the graph before Destroy so the group no longer counts this ball.
		Graph ballWorldGraph = collisionBalls[ballInfo.ballType];
		ballWorldGraph.RemoveNode(this);
		Destroy(gameObject);
		return true;
	}
	
	public virtual bool isDestroyAllBalls()
	{
		Graph ballWorldGraph = collisionBalls[ballInfo.ballType];
		
		// True when the graph's Count equals its BallsCount().
		if (ballWorldGraph.Count == ballWorldGraph.BallsCount())
			return true;
		
		return false;
	}

	public virtual IEnumerator BlinkAndDestroyBalls()
	{
		AudioManager.A.OnSound("balls_glowing", false, 1f, 0.7f);
		
		Graph ballWorldGraph = collisionBalls[ballInfo.ballType];
		
		// Marks the group as being destroyed; the abort path below clears the mark.
		ballWorldGraph.isDestroyed = true;
		
		Color[] colors = {Color.grey, Color.white};
		float t = 0.0f;
		Color fromColor, toColor;
		
		fromColor = Animations[1].color;
		toColor = Animations[2].color;
		Color mainC = Animations[1].color;
		Color otherC = Animations[2].color;
		fromColor.a = 1.0f;
		toColor.a = 1.0f;
		
		float totalTime = 0.0f;
		int rand = Random.Range(1,2);
		var blinkTime = 0.2f;
		// Hides sprite 0 and makes sprite 1 opaque for the blink; a coin flip picks which end
		// sprite 2 starts lerping from.
		Animations[0].gameObject.active = false;
		Animations[1].color = fromColor;
		float rang = Random.Range(0f,1f);
		if(rang <=.5f)
			SwapColors(ref otherC, ref toColor);
		
		// totalTime reaches 1 after BlinkAndDestroyTime seconds, about 60 frames at 60 fps, while
		// t runs a 0.2 s pulse.
		while (totalTime < 1.0f)
		{
			totalTime += Time.deltaTime/BlinkAndDestroyTime;
			t += Time.deltaTime/blinkTime;
			Animations[2].color = Color.Lerp(otherC, toColor, t);
			
			// The group changed mid-blink: clear the mark, fade sprites 1 and 2 to transparent,
			// show sprite 0 again and stop without destroying.
			if (!isDestroyAllBalls())
			{
				ballWorldGraph.isDestroyed = false;
				fromColor.a = 0;
				toColor.a = 0;
				Animations[1].color = fromColor;
				Animations[2].color = toColor;
				Animations[0].gameObject.active = true;
				yield break;
			}
			
			
			// Reversing at an alpha bound makes sprite 2 pulse back and forth instead of holding
			// one color.
			if (Animations[2].color.a >= 1 || Animations[2].color.a <= 0)
			{
				SwapColors(ref otherC, ref toColor);
				t = 0;
			}
			yield return null;
		}
		
		AudioManager.A.OnSound("balls_actived", false, 1f, 0.7f);
		BallDestroy();
	}
	
	private IEnumerator ChangeColorOverTime(tk2dSprite sprite, Color fromColor, Color toColor, float time)
	{
		float t = 0.0f;
		
		while (t < 1.0f)
		{
			t += Time.deltaTime * (1 / time);
			sprite.color = Color.Lerp(fromColor, toColor, t);
			yield return null;
		}
	}
	
	public void SwapColors(ref Color c1, ref Color c2)
	{
		Color temp = c1;
		c1 = c2;
		c2 = temp;
	}
	public override void StartGame()
	{
        // A ball still sliding in the barrel stays frozen until it is fired.
        if (ballState == BallState.InCannon) return;

		collider.isTrigger = false;
		rigidbody.isKinematic = false;
		rigidbody.useGravity = myUseGravity;
        gameObject.layer = 8;

		rigidbody.WakeUp();
	}
	
	public override void StopGame()
	{
	   // Started by name, so the freeze happens inside StopGameInvoke.
	   StartCoroutine("StopGameInvoke");
	}

	public virtual IEnumerator StopGameInvoke()
	{
		// Before the game starts, the freeze waits 1.5 s.
		if (!Model.gameStarted)
			yield return new WaitForSeconds(1.5f);

		rigidbody.Sleep();
		
		collider.isTrigger = true;
		rigidbody.isKinematic = true;
	}
	
	public virtual void BallInCannon()
	{
		rigidbody.Sleep();
		collider.isTrigger = true;
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
	}
    /// <summary>
    /// Linecasts from the explosion to the ball to find what lies between, then waits two frames
    /// before deciding.
    /// </summary>
    public override IEnumerator DestroyIfDestroyable(Vector3 ExplPos)
    {
        RaycastHit hit;
        Physics.Linecast(ExplPos, MyTransform.position, out hit);
        MainPhysObject mpo = GetMainPhysObject(hit);

        yield return null;
        yield return null;

        DestroyByExplosionIfCan(mpo);

    }
    /// <summary>
    /// Destroyed when nothing was found, when the blocker is a "simple" object with
    /// isDestroyThrough set, or when it is another ball; any other blocker shields it.
    /// </summary>
    public override void DestroyByExplosionIfCan(MainPhysObject mpo)
    {
        if (mpo == null)
        {
            BallDestroy();
        }
        else
        {
            if (((mpo.tag == "simple") && (mpo.isDestroyThrough)) || (mpo.tag == "Balls"))
                BallDestroy(showParticle:true);
        }
    }
		#endregion

    private void WakeUp()
    {
        rigidbody.WakeUp();
    }

    /// <summary>
    /// Listener added on enable and removed on disable, so only active balls wake on
    /// GameEvents.WakeUp.
    /// </summary>
    void OnEnable()
    {
        Messenger.AddListener(GameEvents.WakeUp, WakeUp);
    }

    void OnDisable()
    {
        Messenger.RemoveListener(GameEvents.WakeUp, WakeUp);
    }
}
