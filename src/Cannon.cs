using UnityEngine;
using System.Collections;

/// <summary>
/// When the game starts the cannon turns at cannonRotationSpeed degrees a second and fires
/// shootCount balls, one every shootInterval seconds, then stops. Each ball waits in the barrel as
/// the cannon's child, slides out along cannonDirection and is shot.
/// </summary>
public class Cannon : MainPhysObject
{
	public AuxClasses.CannonRotateInfo cannonRotateInfo = new AuxClasses.CannonRotateInfo();
	public CannonState cannonState = CannonState.Stop;

	// How far, in the cannon's own units, and how fast a ball slides out of the barrel.
	float shootDistance = 1.5f;
	float shootTime = 0.2f;
	ParticleSystem smoke;

	// The barrel points along the cannon's up axis.
	public Vector3 cannonDirection
	{
		get
		{
			return transform.up;
		}
	}

	public override void Awake()
	{
		base.Awake();
		smoke = GetComponentInChildren<ParticleSystem>();
	}

	void Update()
	{
		if (cannonState == CannonState.Rotate)
			MyTransform.Rotate(Vector3.forward, cannonRotateInfo.cannonRotationSpeed * Time.deltaTime);
	}

	// Size 1 is the smoke's own size; AddForceOnTime passes shootForce / 600.
	public void DoSmoke(float size)
	{
		if (!smoke)
			return;
		smoke.startSize = size;
		smoke.Play();
	}

	public override void StartGame()
	{
		base.StartGame();
		StartCoroutine(Shoot());
	}

	public override void StopGame()
	{
		base.StopGame();
		cannonState = CannonState.Stop;
	}

	IEnumerator Shoot()
	{
		cannonState = CannonState.Rotate;
		for (int i = 0; i < cannonRotateInfo.shootCount && cannonRotateInfo.shootBallsType.Count > 0; i++)
		{
			Ball ball = LoadBall(i);
			yield return new WaitForSeconds(Mathf.Max(0, cannonRotateInfo.shootInterval - shootTime));
			if (!ball)
				continue;
			// The ball's own coroutines, so that a stopped cannon does not stop a ball in flight. The
			// shot may come while the slide is still running, which ends it.
			ball.StartCoroutine(ball.TranslateOnDistance(shootDistance, shootTime));
			yield return new WaitForSeconds(shootTime);
			if (ball && ball.ballState == BallState.InCannon)
				ball.StartCoroutine(ball.AddForceOnTime(0));
		}
		cannonState = CannonState.Stop;
	}

	// Loads the ball prefab as SaveLoadManager.LoadLevel does: the world's folder first.
	Ball LoadBall(int i)
	{
		string ballName = cannonRotateInfo.GetShootBallType(i);
		Object prefab = Resources.Load(Model.PrefixLoadLevel + "/" + ballName);
		if (!prefab)
			prefab = Resources.Load(ballName);
		if (!prefab)
		{
			Debug.LogWarning("Cannon: no ball prefab " + ballName);
			return null;
		}

		GameObject go = (GameObject)Instantiate(prefab, MyTransform.position, MyTransform.rotation);
		go.name = ballName + "_" + go.GetInstanceID();
		go.transform.parent = MyTransform;

		Ball ball = go.GetComponent<Ball>();
		// Under the cannon the local scale that keeps the ball's size; AddForceOnTime scales to it.
		ball.ToScaleBall = go.transform.localScale;
		ball.cannon = this;
		ball.shootForce = cannonRotateInfo.shootForce * ball.shootForceCoeff;
		ball.ballState = BallState.InCannon;
		ball.BallInCannon();

		Graph graph;
		if (Ball.collisionBalls.TryGetValue(ball.ballInfo.ballType, out graph))
			graph.AddNode(ball);
		return ball;
	}

	public override void Serialize()
	{
		if (MyTransform.parent.name != "Scene")
			return;
		SaveLoadManager.SerializeCannon(gameObject);
	}

	public override void DeSerialize()
	{
		if (MyTransform.parent.name != "Scene")
			return;
		SaveLoadManager.DeSerializeCannon(gameObject);
	}
}
