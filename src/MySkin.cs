/*
 * Applies a player texture and an ATV texture at start. Non-human cars, or any with isRandom set,
 * get random indexes into the Colors_Textures lists on the main camera. The human player's car
 * uses the indexes saved in PlayerPrefs.
 */
using UnityEngine;

public class MySkin : MonoBehaviour 
{
	public bool isRandom;
	public int SelectedColBike=0;
	public int SelectedSkinPlayer=0;
	public Renderer rPlayer, rATV, FLWheel, RLWheel, BLWheel, BRWheel;
	Colors_Textures CT;
	void Start () 
	{ 
		CT = Camera.main.GetComponent<Colors_Textures>();
		if ( !GetComponent<PlayerCar>().Human )
		{
			isRandom = true;
		}

		if ( isRandom )
		{	
			// Integer Random.Range excludes the upper bound, so indexes stay inside the lists.
			SelectedSkinPlayer = Random.Range(0, CT.Tex_Player.Count);
			SelectedColBike = Random.Range(0, CT.Col_ATV.Count);	
		}
		else
		{
			SelectedSkinPlayer = PlayerPrefs.GetInt("Selected_Player_Skin",0);
			SelectedColBike = PlayerPrefs.GetInt("Selected_ATV_Skin",0);
		}
		rPlayer.material.mainTexture = CT.Tex_Player[SelectedSkinPlayer];
		Material mat = rATV.material;
		Texture mainTex = CT.Col_ATV[SelectedColBike];
		
			// The ATV body and all four wheels share one texture.
			BRWheel.material.mainTexture = mainTex;
			BLWheel.material.mainTexture = mainTex;
			RLWheel.material.mainTexture = mainTex;
			FLWheel.material.mainTexture = mainTex;
			mat.mainTexture = mainTex;

	}
}
