/*
 * A MonoBehaviour with only an empty constructor, adding no behavior.
 */
using UnityEngine;

public class ObjectController : MonoBehaviour
{
	
	public ObjectController() {}
}
