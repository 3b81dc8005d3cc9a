/*
 * Runs a race scene. Start builds the track point list in PlayerCar.puntos, spawns a puntoT marker
 * for each non-origin point, places the _Cars group and the meta object, and loads the world's
 * music. Update ranks the human car, counts count down once isStarted is set, and forces full
 * throttle when DefaultControls is off and no brake is held. Input handlers write PlayerCar's
 * static steering and throttle fields. Goal, reached through the static gamemanager from the Goal
 * trigger, fills the finish menu, pays coins and saves best position, best time and world progress
 * in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
public class GameManager : MonoBehaviour {

	public int LevelNumber;
	public int RewardLose;
	public int RewardWin;
	public int laps = 1;
	public enum gameMode{career,timetrial,singlerace}
	public enum EnvironmentType{World_1,World_2,World_3,World_4,World_5,World_6}

	public EnvironmentType envType;

	public Transform puntoT;
	public int startPoint;
	public int finishPoint;

	public static Transform puntoTS;
	public static gameMode Mode;

	public enum levelMode{race,timeAttack,elimination,timeTrial,circuit};
	public levelMode ModoDeJuego;
	public static float count = 5f;
	public static bool playing;
	public static bool finish;
	public static int playernum;
	public static int playerposicion;
	public static int playerpunto;
	public static bool mute;
	public GameObject meta;
	public GameObject FinishMenu;
	public Text textoFinal;
	public Text progressText;
	public static GameManager gamemanager;
	public static int levelnum;
	public int posicionMinima = 3;
	public float worldSize = 1f;
	public Transform sun;
	public bool editmode;
	public Transform SplineMEsh;
	
	public Image Negro;
	bool faded;
	public GameObject WrongWayText;
	public static bool isStarted;
	public GameObject InGameInterFace;
	public GameObject DefaultControlsPanel;
	public static string level = string.Empty;
	public static bool DefaultControls;
	bool Brake;
	public static PlayerCar[] cars;
	private int finishpos = 1;

	void Start()
	{
		// Keeps the screen awake and allows several simultaneous touches for the on-screen
		// controls.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Input.multiTouchEnabled = true;

		// World_1 and World_2 read points from a text resource in getlevelpoints; other worlds
		// need a splineMesh object, found by name when not assigned.
		if(envType != EnvironmentType.World_1 && envType != EnvironmentType.World_2 && SplineMEsh == null)
			SplineMEsh = GameObject.Find("splineMesh").transform;
		UpdateControls();
		// Clears static input left from a previous scene so cars start with no steering or
		// throttle.
		PlayerCar.horizontalS = 0;
		PlayerCar.verticalS = 0;
		// Finds the finish menu while it is still active, since FindObjectOfType skips inactive
		// objects, and only then hides it.
		FinishMenu = FindObjectOfType<FinalMenuScript>().gameObject;
		FinishMenu.SetActive(false);
		// The win reward grows by 50 per level: level 1 gives 150, level 4 gives 300.
		RewardWin = 150 + (LevelNumber-1)*50;
		RewardLose = 50;
		InGameInterFace.SetActive(true);
		gamemanager = this;
		GoingWrongWay(false);

		puntoTS =puntoT;
	
	
		// The static cars array is what Update scans and what GetCarPosition ranks each human car
		// against.
		cars = FindObjectsOfType<PlayerCar>();
		playernum = cars.Length;


		// Must run before the marker loop and the start and finish placement, which all index
		// PlayerCar.puntos.
		getlevelpoints();


		for (int i = 0; i < PlayerCar.puntos.Count; i++) {
			// Origin points are skipped, but the marker keeps the list index i, so mypunto still
			// matches its position in puntos.
			if(PlayerCar.puntos[i] != new Vector3(0,0,0))
			{
				Transform p = Instantiate(puntoT,PlayerCar.puntos[i],new Quaternion());
				p.GetComponent<punto>().mypunto = i;
			}
		
		}


		//set car at start point.
		if (startPoint > 0) {
			// The group is faced two points ahead, so startPoint+2 must lie inside puntos.
			GameObject g = GameObject.Find ("_Cars");
			g.transform.position = PlayerCar.puntos[startPoint];
			g.transform.LookAt (PlayerCar.puntos[startPoint+2]);
		}
		//set finish point
		if (ModoDeJuego == levelMode.race) {
		
			// Zero means the last point, e.g. 300 points give finishPoint 299; the meta then faces
			// the point before it.
			if(finishPoint == 0)
				finishPoint = PlayerCar.puntos.Count-1;

			meta.transform.position = PlayerCar.puntos[finishPoint];
			meta.transform.LookAt(PlayerCar.puntos[finishPoint-1]);
				}
		else if(ModoDeJuego == levelMode.circuit)
		{

		}


        // Static lap counter set back to 1 for the new race; OnLevelWasLoaded does not reset it.
        playerLap = 1;

        if (envType == EnvironmentType.World_1)
            Instantiate(Resources.Load("Music_World_1"));
        else if (envType == EnvironmentType.World_2)
            Instantiate(Resources.Load("Music_World_2"));
        else if (envType == EnvironmentType.World_3)
            Instantiate(Resources.Load("Music_World_3"));
        else if (envType == EnvironmentType.World_4)
            Instantiate(Resources.Load("Music_World_4"));
        else if (envType == EnvironmentType.World_5)
            Instantiate(Resources.Load("Music_World_5"));
        else if (envType == EnvironmentType.World_6)
            Instantiate(Resources.Load("Music_World_6"));
    }


	public static int playerLap =1;

	/// <summary>
	/// Moves the meta to point pt facing the next point, so pt+1 must be inside puntos.
	/// </summary>
	public void setfinish(int pt)
	{
		meta.transform.position = PlayerCar.puntos[pt];
		meta.transform.LookAt(PlayerCar.puntos[pt+1]);
	}
	public void UpdateControls()
	{
		if(DefaultControls)
		{
			DefaultControlsPanel.SetActive(true);
		}
		else
		{
			DefaultControlsPanel.SetActive(false);
		}
	}

	public void setautoquality(bool b)
	{
	}

	public void pause(GameObject ps)
	{
		// Toggles by timeScale: any positive scale pauses and shows ps, zero resumes at scale 1
		// and hides ps.
		if(Time.timeScale >0)
		{
			Time.timeScale = 0;
			ps.SetActive(true);
			if(!mute){
			}
		}
		else
		{
			Time.timeScale = 1;
			ps.SetActive(false);
			if(!mute){
			}
		}
	}

	
	public void sethorizontal(float h)
	{
		PlayerCar.horizontalS = h;
	}

	public void setVerticalSlider(float val)
	{


		// Three-step slider: 0 reverses, 1 idles, 2 drives forward; a value rounding outside 0 to
		// 2 leaves verticalS unchanged.
		switch(Mathf.RoundToInt(val))
		{

		case 0:
			PlayerCar.verticalS = -1f;
		break;
		case 1:
			PlayerCar.verticalS = 0f;
			break;
		case 2 :
			PlayerCar.verticalS = 1f;
			break;
		}
		
	}

	public void setvertical(float v)
	{
		PlayerCar.verticalS = v;

		// A negative value sets Brake, which stops Update from forcing full throttle while
		// DefaultControls is off.
		if(v < 0)
		{
			Brake = true;
		}
		else
		{
			Brake = false;
		}
	}
	public void muteF()
	{
		mute = !mute;
	}
	public void setquality(float q)
	{
		// Floors the slider value, so 2.7 selects quality level 2.
		QualitySettings.SetQualityLevel(Mathf.FloorToInt(q));
	}

	public void restart()
	{
		// Stores the current scene name and index in statics before reloading the active scene by
		// build index.
		level = Application.loadedLevelName;
		levelnum = Application.loadedLevel;

		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	public void moregames()
	{
		Application.OpenURL(funcionesUI.moregamesUrl);
	}
	
		void OnLevelWasLoaded(int level)
	{
		// With puntos null, the next getlevelpoints call builds a fresh list instead of returning
		// early; playerLap, isStarted and level are not reset here.
		PlayerCar.puntos = null;
		puntoTS = null;
		count = 5f;
		playing = false;
		finish = false;
		playernum = 0;
		playerposicion = 0;
		cars = null;
	}

	// Update is called once per frame
	void Update () {
		// Hides the Negro image once its alpha has faded to 0.01 or below.
		if(Negro != null && Negro.gameObject.activeSelf && Negro.canvasRenderer.GetAlpha() <= 0.01f)
			Negro.gameObject.SetActive(false);


		// Stores the rank of any car with Human set; Goal clears Human when a human car finishes,
		// which freezes this value.
		for(int i = 0; i < cars.Length; i++)
		{
			if(cars[i].Human)
			{
				playerposicion = cars[i].GetCarPosition(cars);

			}
		}   

		// count falls by one per second of scaled time once isStarted is set, starting from 5
		// after each scene load.
		if(isStarted)
		count -= 1f * Time.deltaTime;

		// Releasing Space starts the countdown from the keyboard.
		if(Input.GetKeyUp(KeyCode.Space))
		{
			isStarted = true;
		}

		// Without default controls the car is pushed to full throttle each frame unless
		// setvertical last received a negative value.
		if(!DefaultControls)
		{
			if(!Brake)
			{
			PlayerCar.verticalS = 1f;
			}
		}
	}

    public void GoingWrongWay(bool a)
    {
        // Only changes the object when the state differs, so it can be called every frame.
        if (WrongWayText.activeSelf != a)
        {
            WrongWayText.SetActive(a);
        }
    }

	public void Goal(PlayerCar pc)
	{

		if(ModoDeJuego == levelMode.race)
		{
			// Race mode: a car finishes once its point index reaches finishPoint, and the finished
			// flag stops repeat handling.
			if(pc.point >=finishPoint)
			{
				if(!pc.finished)
				{
					pc.finished = true;

					if(pc.Human)
					{

						InGameInterFace.SetActive(false);
						FinishMenu.SetActive(true);

						
						FindObjectOfType<RateUsManager>().CheckForRateUs();
						finish = true;

						FinishMenu.GetComponent<FinalMenuScript>().T_Final.fontSize = 120;
						// Positions up to posicionMinima, 3 by default, count as a win: 1 shows
						// Awesome, 2 Excellent, any other Good.
						if(pc.PositionInRace <= posicionMinima)
						{

							if(pc.PositionInRace == 1)
							{


								
								FinishMenu.GetComponent<FinalMenuScript>().T_Final.text = "Awesome";
							}
							else if(pc.PositionInRace == 2)
							{


							
								FinishMenu.GetComponent<FinalMenuScript>().T_Final.text = "Excellent";
							}
							else
							{


								
								FinishMenu.GetComponent<FinalMenuScript>().T_Final.text = "Good";
							}

							// Best position per scene name, lower being better, with 100 as the
							// default when nothing is saved.
							if(pc.PositionInRace < PlayerPrefs.GetInt(Application.loadedLevelName,100))
							{
								PlayerPrefs.SetInt(Application.loadedLevelName ,pc.PositionInRace);
							}

							// Best time is saved under the scene name plus Time; the
							// float.MaxValue default lets a first finish be recorded.
							if(Cronometro.tiempo < PlayerPrefs.GetFloat(Application.loadedLevelName+"Time",float.MaxValue))
							{
								PlayerPrefs.SetFloat(Application.loadedLevelName + "Time", Cronometro.tiempo);
							}
							PlayerPrefs.Save();
						}
						else
						{

							FinishMenu.GetComponent<FinalMenuScript>().T_Final.text = "You lose";
						}

						// Clearing Human marks the car as no longer player-driven, so Update stops
						// ranking it.
						pc.Human = false;


					}
				}
			}
		}

		else if(ModoDeJuego == levelMode.circuit)
		{
			// Circuit mode: a car finishes when its lap counter exceeds laps, e.g. laps 1 finishes
			// on lap 2, and finishpos assigns positions in arrival order starting at 1.
			if(pc.lap > laps)
			{
				if(!pc.finished)
				{
					pc.finished = true;
					pc.PositionInRace = finishpos;
					finishpos ++;
					if(pc.Human)
					{

						InGameInterFace.SetActive(false);
						FinishMenu.SetActive(true);
					
						finish = true;
						
						if(pc.PositionInRace <= posicionMinima)
						{
							FinishMenu.GetComponent<FinalMenuScript>().OnWin();

							FinishMenu.GetComponent<FinalMenuScript>().T_Final.fontSize = 120;
							if(pc.PositionInRace == 1)
							{
								FinishMenu.GetComponent<FinalMenuScript>().T_Final.text = "Awesome";
							}
							else if(pc.PositionInRace == 2)
							{
								FinishMenu.GetComponent<FinalMenuScript>().T_Final.text = "Excellent";
							}
							else
							{
								FinishMenu.GetComponent<FinalMenuScript>().T_Final.text = "Good";
							}

							// A win adds RewardWin to Current_Money; PlayerPrefs.Save runs at the
							// end of this branch.
							PlayerPrefs.SetInt("Current_Money",PlayerPrefs.GetInt("Current_Money",0) + RewardWin);
							FinishMenu.GetComponent<FinalMenuScript>().T_Reward.text = "Level Reward : " + RewardWin + " coins";
							
							switch(envType)
							{
							case EnvironmentType.World_1:

								// Per world, the best position per level defaults to 6 under the
								// world name plus level number, e.g. World_13 for level 3;
								// World_N_Levels keeps the highest level won, and winning level 5
								// sets the next world's counter to 0.
								int l_levels = PlayerPrefs.GetInt("World_1_Levels",0);
								int current_pos = PlayerPrefs.GetInt("World_1"+LevelNumber.ToString(),6);
								if(pc.PositionInRace < current_pos)
								{
									PlayerPrefs.SetInt("World_1"+LevelNumber,pc.PositionInRace);
								}
								if(LevelNumber > l_levels)
								{
									
									PlayerPrefs.SetInt("World_1_Levels",LevelNumber);
									
									
									if(LevelNumber == 5)
									{
										print("Set");
										PlayerPrefs.SetInt("World_2_Levels",0);
									}
								}
								break;
								
							case EnvironmentType.World_2:
								
								
								l_levels = PlayerPrefs.GetInt("World_2_Levels",0);
								
								current_pos = PlayerPrefs.GetInt("World_2"+LevelNumber.ToString(),6);
								if(pc.PositionInRace < current_pos)
								{
									PlayerPrefs.SetInt("World_2"+LevelNumber,pc.PositionInRace);
								}
								
								
								if(LevelNumber > l_levels)
								{
									
									PlayerPrefs.SetInt("World_2_Levels",LevelNumber);
									
									
									if(LevelNumber == 5)
									{
										PlayerPrefs.SetInt("World_3_Levels",0);
									}
								}
								
								break;
							case EnvironmentType.World_3:
								
								
								l_levels = PlayerPrefs.GetInt("World_3_Levels",0);
								
								current_pos = PlayerPrefs.GetInt("World_3"+LevelNumber.ToString(),6);
								if(pc.PositionInRace < current_pos)
								{
									PlayerPrefs.SetInt("World_3"+LevelNumber,pc.PositionInRace);
								}
								
								
								if(LevelNumber > l_levels)
								{
									
									PlayerPrefs.SetInt("World_3_Levels",LevelNumber);
									
									
									if(LevelNumber == 5)
									{
										PlayerPrefs.SetInt("World_4_Levels",0);
									}
								}
								
								
								break;
							case EnvironmentType.World_4:
								
								
								l_levels = PlayerPrefs.GetInt("World_4_Levels",0);
								
								current_pos = PlayerPrefs.GetInt("World_4"+LevelNumber.ToString(),6);
								if(pc.PositionInRace < current_pos)
								{
									PlayerPrefs.SetInt("World_4"+LevelNumber,pc.PositionInRace);
								}
								
								
								if(LevelNumber > l_levels)
								{
									
									PlayerPrefs.SetInt("World_4_Levels",LevelNumber);
									
									
									if(LevelNumber == 5)
									{
										PlayerPrefs.SetInt("World_5_Levels",0);
									}
								}
								
								break;
							case EnvironmentType.World_5:
								
								
								l_levels = PlayerPrefs.GetInt("World_5_Levels",0);
								
								current_pos = PlayerPrefs.GetInt("World_5"+LevelNumber.ToString(),6);
								if(pc.PositionInRace < current_pos)
								{
									PlayerPrefs.SetInt("World_5"+LevelNumber,pc.PositionInRace);
								}
								
								
								if(LevelNumber > l_levels)
								{
									
									PlayerPrefs.SetInt("World_5_Levels",LevelNumber);
									if(LevelNumber == 5)
									{
										PlayerPrefs.SetInt("World_6_Levels",0);
									}
								}
								
								break;
							case EnvironmentType.World_6:
								
								
								l_levels = PlayerPrefs.GetInt("World_6_Levels",0);
								
								current_pos = PlayerPrefs.GetInt("World_6"+LevelNumber.ToString(),6);
								if(pc.PositionInRace < current_pos)
								{
									PlayerPrefs.SetInt("World_6"+LevelNumber,pc.PositionInRace);
								}
								
								
								if(LevelNumber > l_levels)
								{
									
									PlayerPrefs.SetInt("World_6_Levels",LevelNumber);
								}

							// Only World_6 level 5 replaces the win text.
							if(LevelNumber == 5)
							{
								FinishMenu.GetComponent<FinalMenuScript>().T_Final.text = "Game Complete!";
							}
								break;
								
							}
							if(pc.PositionInRace < PlayerPrefs.GetInt(Application.loadedLevelName,100))
							{
								PlayerPrefs.SetInt(Application.loadedLevelName ,pc.PositionInRace);
							}
							
							if(Cronometro.tiempo < PlayerPrefs.GetFloat(Application.loadedLevelName+"Time",float.MaxValue))
							{
								PlayerPrefs.SetFloat(Application.loadedLevelName + "Time", Cronometro.tiempo);
							}
							PlayerPrefs.Save();
						}
						else
						{

							// A loss calls OnLose, adds RewardLose (50) to Current_Money and saves
							// no position, time or world progress.
							FinishMenu.GetComponent<FinalMenuScript>().T_Final.text = "You lose";
							FinishMenu.GetComponent<FinalMenuScript>().OnLose();
							
							PlayerPrefs.SetInt("Current_Money",(PlayerPrefs.GetInt("Current_Money",0)+RewardLose));
							PlayerPrefs.Save();
							switch(envType)
							{
							case EnvironmentType.World_1:
								
								break;
								
							case EnvironmentType.World_2:
								
								break;
							case EnvironmentType.World_3:
								
								break;
							case EnvironmentType.World_4:
								
								break;
							case EnvironmentType.World_5:
								
								break;
							case EnvironmentType.World_6:
								
								break;
								
							}
							FinishMenu.GetComponent<FinalMenuScript>().T_Reward.text = "Level Reward : " + RewardLose + " coins";

							
						}

						
						// Stars are set from the finishing position for both wins and losses in
						// circuit mode.
						FindObjectOfType<UpdateStars>().SetStars(pc.PositionInRace);
						
						pc.Human = false;
						
						
					}
				}
			}
		}
	}

	public void getlevelpoints()
	{
		// Builds puntos once per scene load; an existing list is kept as is.
		if (PlayerCar.puntos != null)
						return;
		PlayerCar.puntos = new List<Vector3> ();


		if (envType == EnvironmentType.World_2 || envType == EnvironmentType.World_1) {
			string[] medidas;
			if (Resources.Load (Application.loadedLevelName + "_Puntos") != null) {
				TextAsset pointsF = (TextAsset)Resources.Load (Application.loadedLevelName + "_Puntos");
				// Each line holds x,y,z parsed with invariant culture; lines with fewer than three
				// fields, such as a trailing empty line, are skipped.
				medidas = pointsF.text.Split ('\n');
			} else {
				// Without the resource, editmode is set and 300 points spaced 50 apart along x,
				// from 0 to 14950, are used.
				editmode = true;
				string textos = "";
				for (int i = 0; i < 15000; i+=50) {
					textos += "" + i + ",0,0\n";
				}
				medidas = textos.Split ('\n');
			}

			for (int i = 0; i < medidas.Length; i++) {
				string[] celdas = medidas [i].Split (',');
				if (celdas.Length > 2) {
					PlayerCar.puntos.Add (new Vector3 (
						float.Parse (celdas [0].Replace (",", ""), System.Globalization.CultureInfo.InvariantCulture),
						float.Parse (celdas [1].Replace (",", ""), System.Globalization.CultureInfo.InvariantCulture),
						float.Parse (celdas [2].Replace (",", ""), System.Globalization.CultureInfo.InvariantCulture))
					);
				}

			}
		} else {
			// Other worlds walk the splineMesh children in order, inserting extra points across
			// gaps over 25 units.
			for (int i = 0; i<SplineMEsh.childCount;i++)
			{
				// Only the first child is added directly; later children are compared with the
				// previous child, not with the last added point.
				if(PlayerCar.puntos.Count == 0)
				{
					PlayerCar.puntos.Add(SplineMEsh.GetChild(i).position);
				}
				else if( Vector3.Distance(SplineMEsh.GetChild(i-1).position,SplineMEsh.GetChild(i).position) > 25)
				{
					Vector3 dir = SplineMEsh.GetChild(i).position - SplineMEsh.GetChild(i-1).position;
					dir.Normalize();
					float distancia = Vector3.Distance(SplineMEsh.GetChild(i-1).position,SplineMEsh.GetChild(i).position);
					// For a 100-unit gap, cantidad is 4 and sep 25; the loop adds points at 50 and
					// 75 from the previous child, then the child itself at 100. A 60-unit gap
					// gives cantidad 2 and adds only the child.
					int cantidad = Mathf.FloorToInt(distancia/25);
					float sep = distancia / cantidad;
					for(int floor  = 2; floor < cantidad ; floor ++)
					{
						PlayerCar.puntos.Add(SplineMEsh.GetChild(i-1).position + (dir*sep)*floor);
					}
					PlayerCar.puntos.Add(SplineMEsh.GetChild(i).position);
				}
				else 
				{
					PlayerCar.puntos.Add(SplineMEsh.GetChild(i).position);
				}
			}
		}
	}
}
