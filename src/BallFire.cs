/*
 * When a fire ball hits an ice ball, both are destroyed. Each gets a particle, a 0.5 s shrink
 * tween and its blink-and-destroy coroutine, all started from this fire ball. Ice balls have an
 * empty collision handler, so the pairing is driven from here, and StartGame starts the endless
 * glow pulse.
 */
using UnityEngine;
using System.Collections;

public class BallFire : Ball {

	protected GoTween 	_tween_fire;
	protected GoTween 	_tween_ice;

	void Awake()
	{
		base.Awake();
		ballInfo.ballType = AuxClasses.BallType.BallFire;
		BlinkAndDestroyTime = 0.5f;
	}
	
	public override void	OnCollisionEnter(Collision other)
	{

		if(ballState != BallState.inWorld) return;

		if(other.gameObject.tag == "Balls")
		{
			Ball ball = other.gameObject.GetComponent<Ball>();
			
			// Both isDestroyed flags are checked and set, so a pair is handled once even if more
			// contacts arrive before removal.
			if(isDestroyed != true && ball.isDestroyed != true &&  isIdenticalBalls(ball))
			{
				isDestroyed 		= true;
				ball.isDestroyed 	= true;
				ShowDestroyParticle();
				ball.ShowDestroyParticle();
				
				ScaleDownBall(ball.MyTransform);
				ScaleDownBall(MyTransform);
				
				StartCoroutine(BlinkAndDestroyBalls());
				StartCoroutine(ball.BlinkAndDestroyBalls());
				
				AudioManager.A.OnSound("icefiredestroy",1.0f);
			}
		}
	}
	void Update()
	{
		// This keeps the burst pointing up. Once the ball is marked destroyed, the burst also
		// follows the shrinking ball.
		if(ballExplosion_Particle)
			ballExplosion_Particle.transform.forward = Vector3.up;
		
		if(ballExplosion_Particle && isDestroyed)
			ballExplosion_Particle.transform.localPosition =  MyTransform.localPosition;
	}
	public void 	ScaleDownBall(Transform tr)
	{
		Go.to(tr, BlinkAndDestroyTime,new GoTweenConfig().scale(new Vector3(0,0,0)).setIterations(1));
	}

	public override bool	isDestroyAllBalls()
	{
		return true;
	}
	public override bool	isIdenticalBalls(Ball ball)
	{
		if(ball.ballInfo.ballType == AuxClasses.BallType.BallIce)
			return true;
		
		return false;
	}
	public virtual IEnumerator BlinkBall(){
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
		
		// Half the time the pulse starts in the opposite direction.
		if(rang <=0.5f) 
			SwapColors(ref endColor,ref endColor1);
		
		while(true){
			t += Time.deltaTime / blinkTime;
			Animations[2].color =Color.Lerp(endColor,endColor1,t);
			
			if(Animations[2].color.a >= 1.0f || Animations[2].color.a <= 0.0f)
			{
				SwapColors(ref endColor,ref endColor1);
				t = 0;
			}		
			yield return null;
		}
	}	
	public override void	StartGame()
	{
		base.StartGame();
		
		StartCoroutine(BlinkBall());
	}
}
