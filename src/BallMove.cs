using UnityEngine;
using System.Collections;

/// <summary>
/// A ball that the player carries: pressed, it follows the pointer in the scene while the button
/// is held, then it goes free.
/// </summary>
public class BallMove : Ball
{
	bool following;

	public void OnBeginFollowObject()
	{
		if (!Model.gameStarted || following || ballState != BallState.inWorld)
			return;
		StartCoroutine(FollowPointer());
	}

	IEnumerator FollowPointer()
	{
		following = true;
		AudioManager.A.OnSound("moveball_actived");
		float z = MyTransform.position.z;
		rigidbody.velocity = Vector3.zero;
		rigidbody.isKinematic = true;
		while (Input.GetMouseButton(0) && Model.gameStarted && ballState == BallState.inWorld)
		{
			MyTransform.position = Tools.ShiftToZ(MyController.MouseScenePos, z);
			yield return null;
		}
		following = false;
		// Let go only in a running game; a stopped game or a black hole keeps the ball as it is.
		if (Model.gameStarted && ballState == BallState.inWorld)
			rigidbody.isKinematic = false;
		AudioManager.A.OnSound("moveball_on_off");
	}
}
