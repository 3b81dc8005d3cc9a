/*
 * Holds inspector-assigned texture lists for the player and the ATV; contains no logic.
 */
using UnityEngine;
using System.Collections.Generic;

public class Colors_Textures : MonoBehaviour {
    [Header ("Player Textures")]
    public List <Texture> Tex_Player;

    [Header ("ATV Textures")]
    public List <Texture> Col_ATV;
}
