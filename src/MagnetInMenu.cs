/*
 * Spins its object about the Y axis at speedRotate degrees per second, with Z held at 270, only
 * while a camera renders it.
 */
using UnityEngine;

public class MagnetInMenu : MonoBehaviour
{
	public Transform magnetTransform;
	
	bool isRotating = false;
	
	public float speedRotate = 55f;
	
	void Start ()
	{
		magnetTransform = transform;
	}
	
	void Update ()
	{
		if(isRotating)
		{
			magnetTransform.localRotation = Quaternion.Euler(0f, Time.time * speedRotate, 270f);
		}
	}
	
	 void OnBecameInvisible() 
	{
		isRotating = false;
	}
	
	void OnBecameVisible() 
	{
		isRotating = true;
	}
}
