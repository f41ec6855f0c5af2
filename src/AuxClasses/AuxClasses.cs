/*
 * Serializable settings for a cannon's shooting pattern and a ball's size, group count and type,
 * editable in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;
namespace AuxClasses
{
	[System.Serializable]
	public class CannonRotateInfo
	{
		public bool isRandomShoot = false;
		public float shootForce = 5.0f;
		public int shootCount = 5;
		public float shootInterval = 1.0f;
		public float cannonRotationSpeed = 5.0f;
		public List<System.Object> shootBallsType = new List<System.Object>();
		
		/// <summary>
		/// Returns a type name either at random or cycling through the list, e.g. with 3 types shot
		/// i=4 uses index 1. The list must not be empty.
		/// </summary>
		public string GetShootBallType(int i)
		{
			int index;
			if (isRandomShoot)
				index = Random.Range(0, shootBallsType.Count);
			else
				index = i % shootBallsType.Count;
			
			return shootBallsType[index].ToString();
		}
	}
	
	[System.Serializable]
	public class BallInfo
	{
		public float ballDiameter = 2.0f;
		public int amountIdenticalBall = 2;
		public BallType ballType = BallType.BallMetall;
	}
	
	public class AuxClasses : MonoBehaviour
	{	
	}
}
