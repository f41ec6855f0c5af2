/*
 * Once triggered, the bomb throbs and burns its fuse for bombTimer seconds, then blows up and asks
 * each tagged ball within XplosiveRadius to destroy itself. StartExplosion runs the countdown and
 * ends in BallDestroy, which plays the blast and calls ExplodeBalls before removing the bomb.
 * Awake must find the Bomb and Fuse children before InstantiateBallParticle, which places the fuse
 * effect at the fuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BallBomb : Ball {

	public Transform			bombTransform;
	public GameObject			_xplosiveRadiusSprite;
	public GameObject			fuseParticle;
	public float				bombTimer 				= 1.0f;
	public float 				_xplosiveRadius 		= 6;
	public float 				speedRotate 			= 45f;
	

	Transform					fuseTransform;

	Quaternion from 			= Quaternion.Euler(330,0,0);
	Quaternion to 				= Quaternion.Euler(30,360,0);
	
	Vector3 fromV				= new Vector3(30,0,0);
	Vector3 toV 				= new Vector3(-30,0,0);
	bool	isExplosion			= false;
	bool	isInDestroy			= false;
	
	float 	t					= 0;
	ParticleSystem				fuseParticleSystem;
	ArrayList					ballsToXplosive 		= new ArrayList();
	
	public float XplosiveRadius
	{
		set
		{
			_xplosiveRadius = value;
			// The radius is divided by the bomb's own scale, so if the sprite inherits that scale
			// it spans the radius. For example, radius 6 on a bomb of scale 2 gives a local scale
			// of 3.
			Vector3 scale 	= new Vector3(_xplosiveRadius/MyTransform.localScale.x,_xplosiveRadius/MyTransform.localScale.y,0);
			_xplosiveRadiusSprite.transform.localScale = scale;
			
		}
		get
		{
			return _xplosiveRadius;
		}
	}
	
	void Awake()
	{
		ballInfo.ballType = AuxClasses.BallType.BallBomb;
		MyTransform 			= transform;
		bombTimer 				= 1.0f;
		_xplosiveRadius 		= 6;
		isFree					=  true;
		
		bombTransform			= MyTransform.FindChild("Bomb");
		fuseTransform			= bombTransform.FindChild("Fuse");
		
		InstantiateBallParticle();		
	}
	
	/// <summary>
	/// These empty overrides replace the base collision handling with nothing.
	/// </summary>
	public override void	OnCollisionEnter(Collision other)
	{
	}
	public override void	OnCollisionExit(Collision other)
	{
	}	
	
	public void		Update()
	{
		// PingPong over 0..120 minus 60 rocks the bomb between -60 and 60 degrees on x, while it
		// spins on y at speedRotate degrees per second.
		bombTransform.rotation = Quaternion.Euler(Mathf.PingPong(Time.time * speedRotate,120)-60,Time.time * speedRotate,0);	
		
		t += Time.deltaTime;
		
		if(t>= 1)
		{
			Tools.SwapVector3Vars(ref fromV, ref toV);
			t = 0;
		}
	}
	
	void OnDrawGizmos()
	{
	}	

	public void 	ExplodeBalls()
	{
		Collider[] colliders = Physics.OverlapSphere(MyTransform.position,XplosiveRadius);
		RaycastHit hit;
		
		foreach(Collider collider in colliders)
		{
			if(collider.tag == "Balls" || collider.tag == "Magnet" || collider.tag == "BallMove" || collider.tag == "simple")
			{
				if(collider != gameObject.collider )
				{
					// DontRequireReceiver lets objects without a DestroyIfDestroyable handler be
					// hit without an error. The bomb's position is passed to the handler.
					collider.gameObject.SendMessageUpwards("DestroyIfDestroyable",MyTransform.position,SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	
	public IEnumerator	StartExplosion()
	{
		// Triggering it again while the countdown runs does nothing.
		if(isExplosion) 
			yield break;
		
		isExplosion = true;
		// An endless 0.04 s ping-pong to scale 1.15 makes the bomb throb until it is destroyed.
		Go.to(bombTransform,0.04f,new GoTweenConfig().scale(1.15f).setIterations(-1,GoLoopType.PingPong));
		
		if(fuseParticleSystem)
		{
			fuseParticleSystem.Play();
		}
		
		float timer = bombTimer;
		
		AudioManager.A.OnSound("acivation_bomb",1.0f);
		
		while(true)
		{
			timer -= Time.deltaTime;
			if(timer <= 0)
			{
				BallDestroy(true);
				yield break;
			}
			
			yield return Model.waitFixed;
		}
	}
	
	public override void InstantiateBallParticle()
	{
		if(explosionParticle)
		{
			GameObject particle = (GameObject)Instantiate(explosionParticle,MyTransform.localPosition,Quaternion.identity);
			particle.transform.parent = MyTransform;
			ballExplosion_Particle = particle.GetComponent<ParticleSystem>();
		}
		
		if(fuseParticle)
		{
			GameObject particle = (GameObject)Instantiate(fuseParticle,fuseTransform.localPosition,Quaternion.identity);
			particle.transform.parent = bombTransform;
			particle.transform.localPosition = fuseTransform.localPosition;
			fuseParticleSystem = particle.GetComponent<ParticleSystem>();
		}
	}
	public override bool	BallDestroy(bool showParticle = true)
	{
		// Second and later calls return false with no second blast or sound.
		if(isInDestroy) 
			return false;
		
		isInDestroy = true;
		
		AudioManager.A.OnSound("boom_bomb",1.0f);
		
		if(showParticle)
			ShowDestroyParticle();
		
		
		// Destroy takes effect at the end of the frame, so the overlap search still runs while the
		// bomb exists.
		ExplodeBalls();
		
		Destroy(gameObject);
		
		return true;
	}	
	public override void	StartGame()
	{
		rigidbody.isKinematic = false;
		// Only a free bomb falls under gravity.
		rigidbody.useGravity = isFree;
		
		_xplosiveRadiusSprite.SetActiveRecursively(false);
		
	}
	public override void	StopGame()
	{
		rigidbody.isKinematic = true;
		
		if(Model.isEditor)
		{
			_xplosiveRadiusSprite.SetActiveRecursively(true);
		}
	}
	
	public void ScaleChange()
	{
		XplosiveRadius = XplosiveRadius;
	}
	
	
	public override void Serialize()
	{
		SaveLoadManager.SerializeBallBomb(gameObject);
	}
	public override void DeSerialize()
	{
		SaveLoadManager.DeSerializeBallBomb(gameObject);
	}	
}
