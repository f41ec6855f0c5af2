/*
 * Picks the truecolor or RGBA5555 ice background texture from Model.texture_trucolor and assigns
 * it to the ice background material.
 */
using UnityEngine;

public class Texture_Ice_Quality : MonoBehaviour
{
	void Awake()
	{
		Material material = Resources.Load("_Textures/ICE_background_2048 x 2048") as Material;
		Texture texture;

		if (Model.texture_trucolor) 
		{
			texture = Resources.Load("_Textures/ICE_background_2048 x 2048_truecolor") as Texture;
		} 
		else 
		{
			texture = Resources.Load("_Textures/ICE_background_2048 x 2048_RGBA5555") as Texture; 
		}
		// The material comes from Resources, so the change reaches every object that uses it.
		material.mainTexture = texture;
	}

}
