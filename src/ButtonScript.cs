/*
 * Turns touches, or the mouse in the editor, into driving input: each button tests pointer
 * positions against its own screen box and, by its tag, writes 1 or -1 to PlayerCar's vertical or
 * horizontal value. Buttons are paired through Dependant, and an axis goes back to 0 only when
 * neither button of the pair is pressed, so releasing Left does not cancel a held Right. The box
 * is scaled once in Start from the layout's reference resolution to the real screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonScript : MonoBehaviour {

    private RectTransform MyRect;
    private Vector2 Area;
    [HideInInspector]
    public bool InArea;
    /// <summary>
    /// The other button on the same axis; it must be assigned, since Update reads its InArea every
    /// frame.
    /// </summary>
    public ButtonScript Dependant;
    private Vector3 MyPosition;
    public Vector2 ReferenceResolution;

	// Use this for initialization
	void Start () {
        // Scale factors from the reference layout to the real screen: a 960-wide reference on a
        // 1920-pixel screen gives 2, so a button 100 units wide covers 200 pixels.
        float WidthScreenFactor = Screen.width/ReferenceResolution.x;
        float HeightScreenFactor = Screen.height/ReferenceResolution.y;

        MyRect= GetComponent<RectTransform>();
        Area = new Vector2(WidthScreenFactor * MyRect.sizeDelta.x, HeightScreenFactor * MyRect.sizeDelta.y);
        MyPosition = new Vector2(WidthScreenFactor * MyRect.anchoredPosition.x, HeightScreenFactor * MyRect.anchoredPosition.y);
        InArea = false;

    }
	
	// Update is called once per frame
	void Update () {
        if (this.gameObject.activeSelf) {
            
            if (Application.isEditor) {
                if (Contains(Input.mousePosition))
                {
                    InArea = true;
                    CallBack();
                }
                else
                {
                    InArea = false;
                }
            }
            else {
                Debug.Log(Input.touchCount);
                if (Input.touchCount > 0)
                {
                    // InArea ends true if any touch hits the box, because the first hit sets it
                    // and stops the loop.
                    foreach (Touch id in Input.touches)
                    {
                        if (Contains(id.position))
                        {
                            InArea = true;
                            CallBack();
                            break;
                        }
                        else {
                            InArea = false;
                        }
                    }
                }
                else {
                    InArea = false;
                }
            }

            if (InArea == false && Dependant.InArea == false)
            {
                InverseCallBack();
            }
        }
        else {
            InArea = false;
        }
	}
    
    void CallBack() {

        switch (this.gameObject.tag)
        {

            case "Forward":

                PlayerCar.verticalS = 1;

                break;
            case "Back":

                PlayerCar.verticalS = -1;
                break;
            case "Left":

                PlayerCar.horizontalS = -1;
                break;
            case "Right":
                PlayerCar.horizontalS = 1;
                break;
        }
    }

    void InverseCallBack() {

        if (gameObject.CompareTag("Forward") || gameObject.CompareTag("Back"))
        {
            PlayerCar.verticalS = 0;
        }
        else if (gameObject.CompareTag("Left") || gameObject.CompareTag("Right"))
        {
            PlayerCar.horizontalS = 0;
        }

    }

    /// <summary>
    /// Tests a screen position against the scaled box around MyPosition, which reaches half the
    /// width to each side horizontally and half the height vertically.
    /// </summary>
    bool Contains(Vector3 Position) {
        bool UpSurface = Position.y< MyPosition.y + Area.y/2 ? true: false;
        bool DownSurface = Position.y > MyPosition.y - Area.y/2? true : false;
        bool xPositive = Position.x< MyPosition.x + Area.x/2 ? true: false;
        bool xNegative = Position.x > MyPosition.x - Area.x/2 ? true : false;

        if (UpSurface && DownSurface && xPositive && xNegative)
        {
            return true;
        }
        else {
            return false;
        }
        
    }
}
