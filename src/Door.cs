using UnityEngine;
using System.Collections;

/// <summary>
/// Two wings, Left and Right, that slide between their closed places (where they stand in the
/// editor) and their open places (where LeftArrow and RightArrow stand) in timeToOpen seconds.
/// doorOpen is the state at the start of the level; a tap on a wing turns it the other way.
/// </summary>
public class Door : MainPhysObject
{
	public bool doorOpen = false;
	public float timeToOpen = 1.0f;
	public DoorState doorState = DoorState.Closed;

	Transform left, leftArrow, right, rightArrow;
	Vector3 leftClosed, rightClosed, leftOpened, rightOpened;
	int slide;

	public override void Awake()
	{
		base.Awake();
		left = MyTransform.FindChild("Left");
		leftArrow = MyTransform.FindChild("LeftArrow");
		right = MyTransform.FindChild("Right");
		rightArrow = MyTransform.FindChild("RightArrow");
		UpdateDoorPositions();
	}

	// Takes the places from where the four parts stand now; the wings must be closed.
	public void UpdateDoorPositions()
	{
		leftClosed = left.localPosition;
		rightClosed = right.localPosition;
		leftOpened = leftArrow.localPosition;
		rightOpened = rightArrow.localPosition;
	}

	public void UseDoor()
	{
		if (!Model.gameStarted)
			return;
		bool open = doorState == DoorState.Closed || doorState == DoorState.Closing;
		StartCoroutine(Slide(open, ++slide));
		AudioManager.A.OnSound("door_onoff");
	}

	IEnumerator Slide(bool open, int mySlide)
	{
		doorState = open ? DoorState.Opening : DoorState.Closing;
		Vector3 leftFrom = left.localPosition;
		Vector3 rightFrom = right.localPosition;
		float t = 0;
		while (t < 1 && mySlide == slide)
		{
			t = timeToOpen > 0 ? t + Time.deltaTime / timeToOpen : 1;
			left.localPosition = Vector3.Lerp(leftFrom, open ? leftOpened : leftClosed, t);
			right.localPosition = Vector3.Lerp(rightFrom, open ? rightOpened : rightClosed, t);
			yield return null;
		}
		if (mySlide == slide)
			doorState = open ? DoorState.Opened : DoorState.Closed;
	}

	public override void StartGame()
	{
		base.StartGame();
		slide++;
		doorState = doorOpen ? DoorState.Opened : DoorState.Closed;
		left.localPosition = doorOpen ? leftOpened : leftClosed;
		right.localPosition = doorOpen ? rightOpened : rightClosed;
	}

	public override void StopGame()
	{
		base.StopGame();
		slide++;
	}

	// In the editor a wing drags the whole door, an arrow only itself.
	public override IEnumerator DragObj(RaycastHit hit)
	{
		if (hit.transform == leftArrow || hit.transform == rightArrow)
			return DragArrow(hit.transform, hit);
		return base.DragObj(hit);
	}

	IEnumerator DragArrow(Transform arrow, RaycastHit hit)
	{
		float z = arrow.position.z;
		Vector2 delta = arrow.position - hit.point;
		LevelEditor.ObjectSelected(gameObject);
		while (Input.GetMouseButton(0))
		{
			arrow.position = Tools.ShiftToZ(MyController.MouseScenePos + delta, z);
			yield return null;
		}
		UpdateDoorPositions();
	}

	public override void Serialize()
	{
		if (MyTransform.parent.name != "Scene")
			return;
		SaveLoadManager.SerializeDoor(gameObject);
	}

	public override void DeSerialize()
	{
		if (MyTransform.parent.name != "Scene")
			return;
		SaveLoadManager.DeSerializeDoor(gameObject);
	}
}
