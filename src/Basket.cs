using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Container for RollUPBalls levels: its own trigger collider is the inside, and it holds the
/// balls of basketBallType that are in it. It is full when it holds basketBallCount. Its height
/// is MiddlePartCount copies of the child MiddlePart stacked upwards, with the child Top above
/// them.
/// </summary>
public class Basket : MainPhysObject
{
	public int basketBallCount = 3;
	public AuxClasses.BallType basketBallType = AuxClasses.BallType.BallBlue;
	public int MiddlePartCount = 0;
	public List<Ball> ballsInBacket = new List<Ball>();

	List<GameObject> middleParts = new List<GameObject>();
	Transform top;
	Vector3 firstPartPos;
	Vector3 topPos;
	float partHeight;
	BoxCollider inside;
	Vector3 insideSize;
	Vector3 insideCenter;

	// The type by name, as the level file keeps it.
	public string basketBallTypeString
	{
		get
		{
			return basketBallType.ToString();
		}
		set
		{
			basketBallType = (AuxClasses.BallType)System.Enum.Parse(typeof(AuxClasses.BallType), value, true);
		}
	}

	public override void Awake()
	{
		base.Awake();
		// The children stand as for the MiddlePartCount the basket has now (copies made by
		// ChangeHeightBasket come along when a basket is cloned), so every child named MiddlePart is
		// taken, in order, the first one being where the lowest part goes.
		foreach (Transform child in MyTransform)
		{
			if (child.name == "MiddlePart")
				middleParts.Add(child.gameObject);
		}
		Transform first = middleParts[0].transform;
		firstPartPos = first.localPosition;
		partHeight = first.GetComponent<BoxCollider>().size.y * first.localScale.y;
		Vector3 stack = Vector3.up * partHeight * Mathf.Max(0, MiddlePartCount);
		top = MyTransform.FindChild("Top");
		topPos = top.localPosition - stack;
		inside = GetComponent<BoxCollider>();
		if (inside)
		{
			insideSize = inside.size - stack;
			insideCenter = inside.center - stack / 2;
		}
		ChangeHeightBasket();
	}

	public void ChangeHeightBasket()
	{
		int count = Mathf.Max(0, MiddlePartCount);
		while (middleParts.Count < count)
		{
			GameObject part = (GameObject)Instantiate(middleParts[0]);
			part.name = "MiddlePart";
			part.transform.parent = MyTransform;
			part.transform.localRotation = middleParts[0].transform.localRotation;
			part.transform.localScale = middleParts[0].transform.localScale;
			middleParts.Add(part);
		}
		for (int i = 0; i < middleParts.Count; i++)
		{
			middleParts[i].transform.localPosition = firstPartPos + Vector3.up * partHeight * i;
			middleParts[i].SetActiveRecursively(i < count);
		}
		top.localPosition = topPos + Vector3.up * partHeight * count;
		if (inside)
		{
			inside.size = insideSize + Vector3.up * partHeight * count;
			inside.center = insideCenter + Vector3.up * partHeight * count / 2;
		}
	}

	public bool IsBasketFull()
	{
		ballsInBacket.RemoveAll(b => !b);
		return ballsInBacket.Count >= basketBallCount;
	}

	void OnTriggerEnter(Collider other)
	{
		if (Model.isEditor)
			return;
		Ball ball = other.gameObject.GetComponent<Ball>();
		if (!ball || ball.ballInfo.ballType != basketBallType || ballsInBacket.Contains(ball))
			return;
		ballsInBacket.Add(ball);
		AudioManager.A.OnSound("ball_in_cont");
	}

	void OnTriggerExit(Collider other)
	{
		Ball ball = other.gameObject.GetComponent<Ball>();
		if (!ball || !ballsInBacket.Remove(ball))
			return;
		AudioManager.A.OnSound("ball_out_cont");
	}

	public override void Serialize()
	{
		if (MyTransform.parent.name != "Scene")
			return;
		SaveLoadManager.SerializeBasket(gameObject);
	}

	public override void DeSerialize()
	{
		if (MyTransform.parent.name != "Scene")
			return;
		SaveLoadManager.DeSerializeBasket(gameObject);
		ChangeHeightBasket();
	}
}
