/*
 * The ice counterpart of the big fire ball dissolves the regular fire balls it hits and stays
 * intact. StartGame starts the endless glow pulse, and CheckLevelComplete reports the level done
 * once the fire-ball graph is empty.
 */
using UnityEngine;
using System.Collections;

public class BallBigIce : Ball {

	private int	fireBallsCount;

	void Awake()
	{
		base.Awake();
		ballInfo.ballType = AuxClasses.BallType.BallBigIce;
		BlinkAndDestroyTime = 0.5f;

	}

	public virtual void 	OnCollisionEnter(Collision other)
	{
		if(ballState !=BallState.inWorld)return;

		if(other.gameObject.tag == "Balls")
		{
			Ball ball = other.gameObject.GetComponent<Ball>();

			if(isIdenticalBalls( ball))
			{
				// The fire ball gets drag 15 and a trigger collider, so it slows to a stop and
				// passes through things while the 0.5 s scale-to-zero tween runs.
				ball.rigidbody.drag = 15;
				ball.MyTransform.collider.isTrigger = true;

				ScaleDownBall(ball.MyTransform);

				ball.ShowDestroyParticle();

				StartCoroutine(ball.BlinkAndDestroyBalls());
				AudioManager.A.OnSound("icefiredestroy",1.0f);
			}
		}
	}
	public void 	ScaleDownBall(Transform tr)
	{
		Go.to(tr, BlinkAndDestroyTime,new GoTweenConfig().scale(new Vector3(0,0,0)).setIterations(1));
	}
	public override bool	BallDestroy(bool showParticle = true)
	{
		if(showParticle)
			ShowDestroyParticle();
		
		Destroy(gameObject);
		return true;
	}	
	
	public override bool	isIdenticalBalls(Ball ball)
	{
		if(ball.ballInfo.ballType == AuxClasses.BallType.BallFire)
			return true;

		return false;
	}

	public void CheckLevelComplete()
	{
		if(collisionBalls[AuxClasses.BallType.BallFire].BallsCount() == 0)
		{
			Model.M.LevelComplete();
		}
	}
	public override void	StartGame()
	{
		base.StartGame();
		
		StartCoroutine(BlinkBigIceBall());
	}
	public virtual IEnumerator BlinkBigIceBall(){
		float t = 0;
		
		Color startColor1 	= Animations[1].color;
		Color endColor1 	= Animations[2].color;
		
		Color startColor		= Animations[1].color;
		Color endColor 		= Animations[2].color;
		
		startColor1.a 	= 1;
		endColor1.a 		= 1;
		
		float totalTime = 0;
		
		int rand 		= Random.Range(1,2);
		float blinkTime = 0.2f;
		
		//disable blasks
		Animations[0].gameObject.active 		= false;
		
		Animations[1].color = startColor1;
		
		float	rang = Random.Range(0.0f,1.0f);
		
		// A coin flip on the starting direction keeps several big balls from pulsing in step.
		if(rang <=0.5f) 
			SwapColors(ref endColor,ref endColor1);
		
		while(true){
			t += Time.deltaTime / blinkTime;
			Animations[2].color =Color.Lerp(endColor,endColor1,t);
			
			// Color.Lerp clamps t at 1, so once a sweep reaches full opacity the swap and the t
			// reset reverse the fade.
			if(Animations[2].color.a >= 1.0f || Animations[2].color.a <= 0.0f)
			{
				SwapColors(ref endColor,ref endColor1);
				t = 0;
			}		
			yield return null;
		}
	}

}
