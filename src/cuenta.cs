/*
 * Picks the countdown sprite from GameManager.count: 2, then 1, then go, and between 0 and -1
 * makes the image transparent and resets it to the 3 sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class cuenta : MonoBehaviour {

	Image img;
	public Sprite n_3;
	public Sprite n_2;
	public Sprite n_1;
	public Sprite go;

	void Start () {
		img = transform.GetComponent<Image>();

	}
	
	// Update is called once per frame
	void Update () {
		if (img == null) {

			img = transform.GetComponent<Image>();
		}
		// The bounds are exclusive, so a count of exactly 2, 1 or 0 changes nothing that frame.
		if (GameManager.count < 3f && GameManager.count > 2f) {
			img.sprite = n_2;
			
		} else if (GameManager.count < 2f && GameManager.count > 1f) {
			img.sprite = n_1;

		} else if (GameManager.count < 1f && GameManager.count > 0f) {
			img.sprite = go;

		} else if (GameManager.count < 0f && GameManager.count > -1f) {
			img.color = new Color32(255,255,255,0);
			img.sprite = n_3;

		}
	}
}
