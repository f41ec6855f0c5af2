// Stand-in for 2D Toolkit's tk2dSprite and tk2dTextMesh: colour, sprite by name and text, drawn by nobody.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
	public int spriteId;
	// The sprite collection: a name asked for that it lacks is added to it.
	public List<string> spriteNames = new List<string>();

	public int GetSpriteIdByName(string name)
	{
		int id = spriteNames.IndexOf(name);
		if (id >= 0) return id;
		spriteNames.Add(name);
		return spriteNames.Count - 1;
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	public void Commit() { }
}
