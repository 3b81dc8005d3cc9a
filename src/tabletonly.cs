using UnityEngine;
using UnityEngine.UI;

public class tabletonly : MonoBehaviour {

	public bool forTablet = true;
	// Use this for initialization
	void Start () {

		float screenDiagonal = Screen.height / Screen.dpi;
		if (screenDiagonal < 3.1) {
			if (forTablet) {
				gameObject.SetActive(false);
			}
		}
		else {
			if (!forTablet) {
				gameObject.SetActive(false);
			}
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
