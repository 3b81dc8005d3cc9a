/*
 * Waypoint trigger with index mypunto. A car going 20 or faster advances its checkpoints, lap,
 * rank key and next target here, and repeated hits on waypoints behind its target respawn it
 * further ahead.
 */
using UnityEngine;


public class punto : MonoBehaviour {
	public int mypunto;
	float conteo = 0;
	bool playerpass;
	// Use this for initialization
	void Start () {
	
	}
	void OnTriggerEnter(Collider other)
	{

		PlayerCar thatCar = other.GetComponent<PlayerCar>();
		if (thatCar != null && GameManager.count < 1)
		{
			if ( thatCar.mySpeed < 20)
			{
				return;
			}
			// With 100 waypoints, checkpoint 1 is set between 21 and 39, and 2 between 61 and 79,
			// but only after 1. Waypoint 0 adds a lap only after checkpoint 2.
			if (mypunto > PlayerCar.puntos.Count / 5 && mypunto < PlayerCar.puntos.Count / 5 * 2) {
				thatCar.checkpoint =  1;
			}
			if (mypunto > PlayerCar.puntos.Count / 5 *3 && mypunto < PlayerCar.puntos.Count / 5 * 4 && thatCar.checkpoint == 1) {
				thatCar.checkpoint = 2;
				GameManager.gamemanager.setfinish (0);
			}

			if (mypunto == 0)
			{
				if (thatCar.checkpoint == 2)
				{
					thatCar.checkpoint =0;
					thatCar.lap += 1;
				}
				if (thatCar.Human && thatCar.lap < GameManager.gamemanager.laps)
				{
					GameManager.playerLap = thatCar.lap;
				}
			}
			// Progress only moves forward. conteo ranks cars through the same waypoint: on lap 1
			// at waypoint 30, the first car gets 1030.9 and the second 1030.8.
			if (thatCar.point < mypunto + 1)
			{
				conteo += 1;
				thatCar.wrongway = 0;
				thatCar.positionPoint = (thatCar.lap * 1000) + mypunto + (10 - conteo) / 10;
				thatCar.point = mypunto + 1;
				if (thatCar.point + 1 >= PlayerCar.puntos.Count)
				{
					thatCar.point = 0;
				}
				thatCar.pointv3 = PlayerCar.puntos[thatCar.point] + new Vector3(Random.Range(-10,10),0,0);
				if (conteo == GameManager.cars.Length)
				{
					conteo = 0;
				}
				if (thatCar.Human)
				{
					playerpass = true;
					GameManager.playerpunto = mypunto;
					GameManager.playerLap = thatCar.lap;
				}
			}
			else if (thatCar.point < mypunto)
			{
				// Three hits on waypoints short of the target move point ten ahead and respawn the
				// car.
				thatCar.wrongway += 1;
				if (thatCar.wrongway >= 3)
				{
					thatCar.wrongway = 0;
					thatCar.point+= 10;
					thatCar.resetCar();
				}
				
			}
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
