using UnityEngine;
using System.Collections;

/// <summary>
/// A tap switches the magnet on or off; while it is on it pulls every metal ball towards itself.
/// isFree is as for BallStop: free it falls, otherwise it hangs where it was placed.
/// </summary>
public class BallMagnet : Ball
{
	bool magnetOn;
	float magnetForce = 30f;

	public override void Awake()
	{
		base.Awake();
		ballInfo.ballType = AuxClasses.BallType.BallMagnet;
	}

	// Empty override: this ball has no blink sprites.
	public override void FindAnimations() { return; }

	public void MagnetOn()
	{
		magnetOn = !magnetOn;
		AudioManager.A.OnSound("magnet_on");
	}

	void FixedUpdate()
	{
		Graph metall;
		if (!magnetOn || !Model.gameStarted || !Ball.collisionBalls.TryGetValue(AuxClasses.BallType.BallMetall, out metall))
			return;
		foreach (Ball ball in metall.Nodes.Keys)
		{
			if (!ball || ball.ballState != BallState.inWorld || ball.rigidbody.isKinematic)
				continue;
			Vector3 toMagnet = MyTransform.position - ball.MyTransform.position;
			toMagnet.z = 0;
			ball.rigidbody.AddForce(toMagnet.normalized * magnetForce, ForceMode.Force);
		}
	}

	public override void StartGame()
	{
		base.StartGame();
		// A ball that a cannon fires (InCannon, then Force) flies free.
		if (ballState != BallState.inWorld)
			return;
		rigidbody.isKinematic = !isFree;
		rigidbody.useGravity = isFree;
	}

	public override void StopGame()
	{
		magnetOn = false;
		base.StopGame();
	}

	public override void Serialize()
	{
		if (MyTransform.parent.name != "Scene")
			return;
		SaveLoadManager.SerializeBallMagnet(gameObject);
	}

	public override void DeSerialize()
	{
		if (MyTransform.parent.name != "Scene")
			return;
		SaveLoadManager.DeSerializeBallMagnet(gameObject);
	}
}
