/*
 * A spinning black hole swallows balls that enter its trigger. Each captured ball is stopped,
 * reparented under the hole and tweened along a shrinking zig-zag path to the centre.
 * OnTriggerEnter marks the ball inBlackHole, ShiftBallToCenterOfHole builds the tween from
 * MakePath, and the tween's completion hands the ball to DestroyShiftedBall. StartGame and
 * StopGame only toggle the hole's own rigidbody between kinematic and dynamic.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BallBlackHole : Ball
{
	public Transform					black_hole_1;
	public Transform					black_hole_2;
	public HashSet<Ball>				ballsToSwamp						= new HashSet<Ball>();
	
	private float						speedRotation_1						= 1.0f;
	private float						speedRotation_2						= 2.0f;
	
	
	
	void Awake()
	{
		base.Awake();	
		ballInfo.ballType = AuxClasses.BallType.BallBlackHole;
		
		black_hole_1 = transform.FindChild("black_hole_1");
		black_hole_2 = transform.FindChild("black_hole_2");
	}
	/// <summary>
	/// The hole has no blink layers to collect.
	/// </summary>
	public override void	FindAnimations(){return;}
	public override void InstantiateBallParticle()
	{
		if(explosionParticle)
		{
			GameObject particle = (GameObject)Instantiate(explosionParticle,MyTransform.localPosition,Quaternion.identity);
			// Parenting the burst to the hole makes it move with the hole.
			particle.transform.parent = MyTransform;
			ballExplosion_Particle = particle.GetComponent<ParticleSystem>();
		}
	}
	public override bool	BallDestroy(bool showParticle = true)
	{
		StopAllCoroutines();
		Destroy(gameObject);	
		return true;
	}	
	
	public void Update()
	{
		// Rotation is given in degrees per frame, so the spin speed follows the frame rate.
		black_hole_1.Rotate(Vector3.forward,speedRotation_1);
		black_hole_2.Rotate(Vector3.forward,speedRotation_2);
	}
	public void	OnTriggerEnter(Collider other)
	{
		// No capturing happens while Model.isEditor is set.
		if(Model.isEditor)return;
		
		if(other.gameObject.tag == "Balls" || other.gameObject.tag == "Magnet" || other.gameObject.tag == "BallMove")
		{
			Ball ball = other.gameObject.GetComponent<Ball>();
			
			// A ball already being swallowed is skipped, so it is never captured twice.
			if(ball.ballState == BallState.inBlackHole) 
				return;
			
			if(ball.ballInfo.ballType != AuxClasses.BallType.BallBlackHole)
			{
				ball.gameObject.SendMessage("StopGame");
					
				ball.ballState 						= BallState.inBlackHole;
				// After reparenting, the ball's localPosition is measured from the hole, and the
				// path built next relies on that.
				ball.MyTransform.parent 			= transform;
				
				StartCoroutine(ShiftBallToCenterOfHole(ball));
				AudioManager.A.OnSound("spacehole_suck",false,1.0f,0.7f);

			}
		}
	}	
	IEnumerator	SwampBalls()
	{
		Vector3 distance 	= new Vector3(0,0,0);
		Vector3 scale		= new Vector3(0,0,0);
		
		while(true){
			foreach(Ball ball in ballsToSwamp)
			{
				if(ball != null)
					distance 	= MyTransform.position - ball.MyTransform.position;
				else
					continue;
				
				if(Mathf.Abs(distance.sqrMagnitude)>= 0.25f)
				{
					ball.RotateAround(MyTransform.position, MyTransform.forward, 300 * Time.deltaTime);
					ball.MyTransform.Translate(2 *distance.normalized * Time.deltaTime, Space.World);
					
					scale 					= Tools.ReScale(ball.MyTransform.localScale, 1*Time.deltaTime * -1);
					ball.MyTransform.localScale 	= scale;
				}
				else
				{
					ball.BallDestroy(false);
					
					ballExplosion_Particle.Play();
				}
	
			}
			yield return null;
		}
	}
	IEnumerator	ShiftBallToCenterOfHole(Ball ball)
	{
		// It waits one frame so the new parent is in place before the local position is read.
		yield return null;
		Transform trans 		= ball.MyTransform;
		Vector3 endPos 			= trans.localPosition;
		
		endPos.Set(trans.localPosition.x,trans.localPosition.y,-0.1f);
		
		GoTween tween = Go.to(trans,1.0f,new GoTweenConfig()
		                   .setEaseType(GoEaseType.Linear)
                          .onComplete(delegate (AbstractGoTween theTween) 
		              {
						DestroyShiftedBall(ball);
						return; 
					}
		
		                           )
		                   .scale(Vector3.zero)
		                   .localPositionPath(MakePath(trans.localPosition)));
 
		tween.autoRemoveOnComplete = true;
		
		if(ballExplosion_Particle)
		{
			ballExplosion_Particle.Play();
		}
	}		

	private void DestroyShiftedBall(Ball ball)
	{
		// Balls are destroyed only during the DissolveAllMetallBalls stage of level completion;
		// otherwise they are parked at (100,100,100).
		if(Model.M.levelCompleteState == LevelCompleteState.DissolveAllMetallBalls)
			ball.BallDestroy(true);
		else
			ball.position = new Vector3(100,100,100);
	}
	private GoSpline MakePath(Vector3 begPos){
		
		// For example, a ball at local (2,1) gives the points (-2,-1), (2,1), (-1,-0.5), (1,0.5),
		// (-0.5,-0.25), (0.5,0.25), (0,0). Halving the vectors also halves z from -0.1, so the
		// path ends at the centre.
		begPos.Set(begPos.x,begPos.y,-0.1f);
		
		Vector3 endPos			= begPos;
		endPos.Set(endPos.x *(-1),endPos.y*(-1),-0.1f);

		return new GoSpline(new Vector3[7] {endPos,begPos,endPos/2,begPos/2,endPos/4,begPos/4,Vector3.zero}, false);
	}
	public override	void	StartGame()
	{
		rigidbody.isKinematic = false;
	}
	public override void			StopGame()
	{
		rigidbody.isKinematic = true;		
	}
}
