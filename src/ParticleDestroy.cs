/*
 * Destroys its own GameObject whenever some caller invokes DestroyMe.
 */
using UnityEngine;

public class ParticleDestroy : MonoBehaviour 
{
	void Start () 
	{
	
	}
	
	public void DestroyMe()
	{
		Destroy(this.gameObject);
	}
}
