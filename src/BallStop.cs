using UnityEngine;
using System.Collections;

/// <summary>
/// A ball that a press stops where it is, and the next press lets go again. isFree is its state
/// when the level starts: free it falls, as BallBomb does, otherwise it starts stopped.
/// </summary>
public class BallStop : Ball
{
	bool stopped;

	public override void Awake()
	{
		base.Awake();
		ballInfo.ballType = AuxClasses.BallType.BallStop;
	}

	// Empty override: this ball has no blink sprites.
	public override void FindAnimations() { return; }

	public void Stop()
	{
		if (!Model.gameStarted || ballState != BallState.inWorld)
			return;
		Hold(!stopped);
		AudioManager.A.OnSound("stop_onoff");
	}

	void Hold(bool stop)
	{
		stopped = stop;
		if (stop)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}
		rigidbody.isKinematic = stop;
		rigidbody.useGravity = !stop && myUseGravity;
	}

	public override void StartGame()
	{
		base.StartGame();
		// A ball that a cannon fires (InCannon, then Force) flies free.
		if (ballState != BallState.inWorld)
			return;
		Hold(!isFree);
	}

	public override void Serialize()
	{
		if (MyTransform.parent.name != "Scene")
			return;
		SaveLoadManager.SerializeBallStop(gameObject);
	}

	public override void DeSerialize()
	{
		if (MyTransform.parent.name != "Scene")
			return;
		SaveLoadManager.DeSerializeBallStop(gameObject);
	}
}
