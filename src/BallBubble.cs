/*
 * A floating bubble ball pops on contact with any non-bubble ball. Each physics step pushes it
 * along the camera's up axis, and an endless squash tween makes it wobble.
 */
using UnityEngine;

public class BallBubble : Ball {

	Transform animTransform;
	
	void Awake()
	{
		base.Awake();
		ballInfo.ballType = AuxClasses.BallType.BallBubble;
		animTransform = transform.FindChild("0");		// bubble
		myUseGravity = false;
		shootForceCoeff = 2.0f;

	}
	
	public override void	FindAnimations(){return;}
	private void	Start()
	{
		Vector3 startScale = new Vector3(1,0.9f,1);
		
		animTransform.localScale = new Vector3(0.9f,1,1);
		
		// The tween ping-pongs every 0.4 s between (0.9,1,1) and (1,0.9,1) to make the wobble.
		Go.to(animTransform,0.4f,new GoTweenConfig().setEaseType(GoEaseType.QuadInOut).setIterations(-1,GoLoopType.PingPong).scale(startScale));
	}


	public override void OnCollisionEnter(Collision other)
	{
		if(ballState != BallState.inWorld) return;
		
		if(other.gameObject.tag == "Balls")
		{	
			Ball ball = other.gameObject.GetComponent<Ball>();
			
			// The isDestroyed flag keeps a second contact from destroying the bubble twice.
			if(isDestroyed != true && ball.ballInfo.ballType != AuxClasses.BallType.BallBubble)
			{
				isDestroyed = true;
				BallDestroy(true);
			}
		}
	}
	
	void FixedUpdate()
	{
		if(Model.gameStarted && ballState == BallState.inWorld)
		{
			rigidbody.AddForce((View.SceneCamera.transform.up * RotateScene.RS.gravityBubble),ForceMode.Force);
			// This pins the bubble sprite to a fixed world rotation so it does not turn with the
			// rigidbody.
			animTransform.rotation = Quaternion.Euler(Vector3.up);
		}
	}
	
	public override bool	BallDestroy(bool showParticle = true)
	{
		AudioManager.A.OnSound("Bubblebump",false,1.0f,0.7f);
		if(showParticle)
			ShowDestroyParticle();
		
		Destroy(gameObject);
		// The bubble is also removed from the graph kept for its type.
		Graph graph		= collisionBalls[ballInfo.ballType];
		graph.RemoveNode(this);		
		
		return true;
	}

}
