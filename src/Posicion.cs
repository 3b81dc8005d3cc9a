using UnityEngine;
using UnityEngine.UI;

public class Posicion : MonoBehaviour {
	// Use this for initialization
	Text texto;
    float tiempo;
    float LastUpdateTime;
	void Start () {
		texto =	GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		texto.text = "Pos: " + GameManager.playerposicion + "/" + GameManager.playernum; 
	
	}
}
