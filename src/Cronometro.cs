/*
 * Shows elapsed race time as minutes:seconds:hundredths, counting only once the countdown is at 1
 * or below and freezing once the race finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cronometro : MonoBehaviour 
{

	private Text texto;
	public static float tiempo;

	
	void Start () 
	{

		texto = GetComponent<Text>();
		tiempo = 0;
	}
	
	void LateUpdate () {
		if (GameManager.count > 1f || GameManager.finish == true)
			return;
		

		tiempo += Time.deltaTime;

		float minutos = Mathf.Floor(tiempo/60);
		float segundos = Mathf.Floor(tiempo-minutos*60);
		// E.g. tiempo 75.437 gives 1 minute and 15 seconds, and 7543.7 - 7500 = 43.7 floors to 43,
		// showing 01:15:43.
		float milisegundos = tiempo*100-(minutos*60*100+segundos*100);
		milisegundos = Mathf.Floor(milisegundos);
	
		texto.text = minutos.ToString("00") + ":" + segundos.ToString("00")+":"+milisegundos.ToString("00");

	}
}
