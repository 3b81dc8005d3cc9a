/*
 * Each frame shows the Drive, Neutral or Reverse sprite on the GearBox image to match
 * PlayerCar.verticalS, which ButtonScript sets to 1, 0 or -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class BrokenControllsSpriteUpdate : MonoBehaviour {

    [SerializeField]
    private Sprite Drive;
    [SerializeField]
    private Sprite Neutral;
    [SerializeField]
    private Sprite Reverse;
    [SerializeField]
    private Image GearBox;

    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {



        // The cast truncates, so any value other than -1, 0 or 1 leaves the last sprite in place.
        switch ((int)PlayerCar.verticalS)
        {
            case -1:
                GearBox.sprite = Reverse;
                break;
            case 0:
                GearBox.sprite = Neutral;
                break;
            case 1:
                GearBox.sprite = Drive;
                break;
        }




    }
}
