/*
 * Shows a finishing position in the text of child 0 and lights the stars under child 1: first
 * place gets three, second two, third one, and any other position none. Stars past that count get
 * the inactive sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateStars : MonoBehaviour {

	public Sprite ActiveSprite;
	public Sprite InactiveSprite;

	public void SetStars (int Position)
	{
		transform.GetChild(0).GetComponent<Text>().text = Position.ToString();

        int StarCount = 0;

        if(Position == 3)
        {
            StarCount = 1;
        }
        else if(Position == 2)
        {
            StarCount = 2;
        }

        else if (Position == 1)
        {
            StarCount = 3;
        }

        for (int i = 0; i < transform.GetChild(1).childCount; i ++)
        {
            if(i < StarCount)
            {
                transform.GetChild(1).GetChild(i).GetComponent<Image>().sprite = ActiveSprite;
            }
            else
            {
                transform.GetChild(1).GetChild(i).GetComponent<Image>().sprite = InactiveSprite;
            }
        }
	}

}
