/*
 * Fixed store of 20 ball slots: Add fills the first empty slot and ignores a ball when all are
 * full; Contains scans linearly.
 */
using UnityEngine;

public class BallArray {
	Ball[] balls;
	bool isContain;
	public int Count = 0;
	
	public BallArray()
	{		
		balls = new Ball[20];
	}

	public void Clear()
	{
		for (int i = 0; i < balls.Length; i++)
			balls[i] = null;
		Count = 0;
	}
	
	public void Add(Ball ball)
	{
		for (int i = 0; i < balls.Length; i++)
		if (balls[i] == null)
		{
			balls[i] = ball;
			Count++;
			break;
		}
	}
	public bool Contains(Ball ball)
	{
		isContain = false;
		
		for (int i = 0; i < balls.Length; i++)
		if (balls[i] == ball)
		{
			isContain = true;
			break;
		}
		return isContain;
	}
}
