/*
 * Forces the camera orthographic and sets orthographicSize to half its pixel height, so one world
 * unit spans one pixel vertically; LateUpdate repeats this when autoSetUniform is on.
 */
using UnityEngine;

/// <summary>
/// Aligns the camera to closest uniform position.
/// </summary>
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
class Ortho2dCamera : MonoBehaviour
{
	[SerializeField]
	bool autoSetUniform;

	[SerializeField]
	bool uniform = true;

	void Awake()
	{
		camera.orthographic = true;
		
		if (uniform)
		{
			SetUniform();
		}
	}

	void LateUpdate()
	{
		if (autoSetUniform && uniform)
		{
			SetUniform();
		}
	}

	void SetUniform()
	{
		// Integer division: a 601-pixel height gives 300.
		var desiredSize = camera.pixelHeight / 2;
		if (desiredSize != camera.orthographicSize)
		{
			camera.orthographicSize = desiredSize;
		}
		
	}
}
