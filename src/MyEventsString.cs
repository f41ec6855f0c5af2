/*
 * Declares an empty class whose only member is a do-nothing constructor.
 */
using UnityEngine;

public class MyEventsString 
{
	public MyEventsString() {}
}
