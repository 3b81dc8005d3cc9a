/*
 * Shows race progress. Race mode gives the player's percentage between the start and finish
 * waypoints; circuit mode gives the current lap over the total, capped at the total. The title
 * changes after a 0.5 s delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class porciento : MonoBehaviour {
	Text texto;
	public Text textoTitulo;
	void Start () {
		texto = GetComponent<Text>();
		StartCoroutine(changeTitle());
		
	}
	IEnumerator changeTitle()
	{
		yield return new WaitForSeconds(0.5f);
		if (GameManager.gamemanager.ModoDeJuego == GameManager.levelMode.race)
		{
			textoTitulo.text = "Progress";
		}
		else if (GameManager.gamemanager.ModoDeJuego == GameManager.levelMode.circuit)
		{
			textoTitulo.text = "Lap";
		}
	}
	void Update () {
		
		if (GameManager.gamemanager.ModoDeJuego == GameManager.levelMode.race)
		{
			// With startPoint 10, finishPoint 110 and playerpunto 60, this shows 50%.
			texto.text = string.Empty + (GameManager.playerpunto - GameManager.gamemanager.startPoint) * 100 / (GameManager.gamemanager.finishPoint - GameManager.gamemanager.startPoint ) + "%";
		}
		else if (GameManager.gamemanager.ModoDeJuego == GameManager.levelMode.circuit)
		{
			texto.text = string.Empty + Mathf.Min(GameManager.playerLap, GameManager.gamemanager.laps) + "/" + GameManager.gamemanager.laps;
		}

	}
}
