using UnityEngine;

/// <summary>
/// A plain coloured ball: only its type differs from the base Ball.
/// </summary>
public class BallGreen : Ball {

	void Awake()
	{
		base.Awake();
		ballInfo.ballType = AuxClasses.BallType.BallGreen;

	}
}
