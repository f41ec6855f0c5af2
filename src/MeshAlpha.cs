using UnityEngine;

/// <summary>
/// Colours through the vertex colours of an object's mesh (the MeshFilter on the object, or else
/// the first one below it).
/// </summary>
public class MeshAlpha
{
	public Mesh mesh;

	public MeshAlpha(GameObject go)
	{
		mesh = GetMesh(go);
	}

	public static void SetColorForMesh(GameObject go, Color32 color)
	{
		Mesh m = GetMesh(go);
		if (m == null)
			return;
		Color32[] colors = new Color32[m.vertexCount];
		for (int i = 0; i < colors.Length; i++)
			colors[i] = color;
		m.colors32 = colors;
	}

	static Mesh GetMesh(GameObject go)
	{
		MeshFilter filter = go.GetComponentInChildren<MeshFilter>();
		return filter ? filter.mesh : null;
	}
}
