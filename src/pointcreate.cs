/*
 * Records a waypoint file while createpoints is set. The first point is written once the PlayerCar
 * on this object is grounded, and a new one each time the player has moved more than 50 units.
 * Points go to Assets/Resources/<scene>_Puntos.txt as invariant-culture x,y,z lines, and the
 * writer is closed on quit or destroy.
 */
using UnityEngine;
using System.IO;
using System.Globalization;
public class pointcreate : MonoBehaviour {
	public static Vector3[] puntos;
	public Transform player;
	public Transform puntoT;
	public bool createpoints;
	private Vector3 oldpos = new Vector3();
	StreamWriter sw;
	private bool inizializado;
	int pn = 0;
	// Use this for initialization
	void Start () {
		if (createpoints) {
			sw = new StreamWriter("Assets/Resources/" + Application.loadedLevelName + "_Puntos.txt",false);
		}



	}
	
	// Update is called once per frame
	void Update () {

        if (createpoints)
		{
			if (!inizializado && GetComponent<PlayerCar>().IsGrounded)
			{
				inizializado = true;
				Debug.Log("INIZIALIZADO" +  player.position);
				oldpos = player.position;
				addpoint(player.position);
			}
			if (inizializado && Vector3.Distance(player.position, oldpos) > 50)
			{
				addpoint(player.position);
				oldpos = player.position;
			}
		}

	}
	void savepoints()
	{
	}
	void addpoint(Vector3 pos)
	{
		if (createpoints)
		{
			// Only the first point skips the leading newline, so the file starts and ends without
			// a blank line.
			if (pn == 0)
			{
				pn++;
				sw.Write(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", pos.x, pos.y, pos.z));
			}
			else {
				sw.Write("\n" + string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", pos.x, pos.y, pos.z));
			}
		}

	}

	void OnApplicationQuit()
	{
		if (createpoints)
		{
			sw.Close();
		}
	}

	void OnDestroy()
	{
		OnApplicationQuit();
	}
}
