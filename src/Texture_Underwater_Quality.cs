/*
 * Picks the truecolor or RGBA5555 underwater background texture from Model.texture_trucolor and
 * assigns it to the underwater background material.
 */
using UnityEngine;

public class Texture_Underwater_Quality : MonoBehaviour
{
	void Awake()
	{
		Material material = Resources.Load("_Textures/UnderWater_Background1") as Material;
		Texture texture;

		if (Model.texture_trucolor) 
		{
			texture = Resources.Load("_Textures/Underwater_background_2048 x 2048_truecolor") as Texture;
		} 
		else 
		{
			texture = Resources.Load("_Textures/Underwater_background_2048 x 2048_RGBA5555") as Texture; 
		}
		// The material comes from Resources, so every object that uses it shows the chosen
		// texture.
		material.mainTexture = texture;
	}
}
