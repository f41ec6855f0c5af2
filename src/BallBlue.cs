/*
 * A plain blue ball that only sets its type after base setup.
 */
using UnityEngine;

public class BallBlue : Ball {

	void Awake()
	{
		base.Awake();
		ballInfo.ballType = AuxClasses.BallType.BallBlue;

	}
}
