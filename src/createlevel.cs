/*
 * Builds the track at start: it publishes its settings in static fields, loads point triples into
 * PlayerCar.puntos, turns the level image's red channel into a running-sum table in tablar, and
 * lays track pieces in a row along X. Other scripts read these statics, so they depend on this
 * Start having run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;


public class createlevel : MonoBehaviour {
	public static int lapsS = 1;
	public Texture2D levelImagen;
	public GameObject[] piezas;
	public Transform punto;
	public static Transform Spunto;
	public static Texture2D levelImagenS;
    public static float[] tablar;

    [Range(0, 2)]
    public float IntensidadDeCurvas = 1;
    public int laps =1;
    public float Tamano = 1;
    [HideInInspector]
    public int TamanoReal = 120;

    public bool sombras = true;
    public Color shadowColor;
    public Color shadowColorTransparencia;

	[TextArea(20, 20)] 
	public string piezasDelNivel;

	public static createlevel instance;

	public static string realWorldName = string.Empty;
	public string worldname = string.Empty;

	// Use this for initialization
	void Start () {
		// An empty worldname falls back to the scene name, which then prefixes the resource names
		// for both the points and the pieces.
		if (worldname == string.Empty) {
			realWorldName = Application.loadedLevelName;	
		} else {
			realWorldName = worldname;	
		}

		instance = this;
		Spunto = this.punto;
		getlevelpoints ();
		lapsS = laps;
		levelImagenS = levelImagen;
		readImage ();
		createpiezas ();
	}

	public void createpiezas() {
        GameObject pieza;
        string[] list;
		if(piezasDelNivel == string.Empty)
		{
			TextAsset listadepiezas = Resources.Load(realWorldName + "_Piezas") as TextAsset;
			list = listadepiezas.text.Trim().Split('\n');

		}
		else
		{
			list = piezasDelNivel.Trim().Split('\n');    
		}

		// Each line holds a 1-based index into piezas and 0 leaves a gap; piece i sits at
		// i*Tamano*TamanoReal, e.g. 240 for i = 2 with the defaults.
		for (int i = 0; i < list.Length; i++) {

			if(int.Parse(list[i]) > 0)
			{
				pieza = Instantiate(piezas[int.Parse(list[i])-1]);
				pieza.transform.parent = this.transform;
				pieza.transform.localPosition = new Vector3(i*(Tamano*TamanoReal),0,0);

			}
		}
	}

	public static void getlevelpoints(){
		
		// Points load once per run; a list left by an earlier call is kept as it is.
		if(PlayerCar.puntos != null)
			return;
		PlayerCar.puntos = new List<Vector3>();
			
        string[] lineas;
		if(Resources.Load(realWorldName + "_Puntos") != null)
		{
			TextAsset puntos = Resources.Load(realWorldName + "_Puntos") as TextAsset;
			lineas = puntos.text.Split('\n');
		}
        else
        {
            // With no points resource, a straight line is generated, with one point every 50 units
            // from 0 to 14950 along X.
            string contenidodelareaportal=string.Empty;
            for (int i = 0; i < 15000; i+=50)
            {
                contenidodelareaportal += "" + i + ",0,0" + "\n";
            }
            lineas = contenidodelareaportal.Split('\n');
        }

        Debug.Log(lineas.Length);
		// Starting at 1 skips the first line as a header, and lines with fewer than three fields,
		// such as a trailing empty one, are ignored.
		for(int i = 1; i< lineas.Length; i++)
		{
			string[] valores = lineas[i].Split(',');
            if(valores.Length>2)
			    PlayerCar.puntos.Add(new Vector3(float.Parse(valores[0].Replace(",",string.Empty), CultureInfo.InvariantCulture),float.Parse(valores[1].Replace(",",string.Empty), CultureInfo.InvariantCulture),float.Parse(valores[2].Replace(",",string.Empty), CultureInfo.InvariantCulture)));
		}
		
	}

    private void readImage()
    {
        float lastvalue = 0;
        tablar = new float[2048 * 128];
        tablar[0] = ( levelImagen.GetPixel(0, 0).r-0.5f)*IntensidadDeCurvas;

        for (int i = 0; i < 2048/16; i++)
        {
            for (int j = 0; j < 2047; j++)
            {
                // Each entry is the red channel minus 0.5, scaled by IntensidadDeCurvas and added
                // to the previous entry, so a mid-grey 0.5 keeps the curve flat.
                tablar[j + 2047*i] = (levelImagen.GetPixel(j, i).r - 0.5f) * IntensidadDeCurvas + lastvalue;
                lastvalue = tablar[j + 2047 * i];
            }
        }
    }

    private void readImage2()
    {
        tablar = new float[levelImagen.width * (levelImagen.height * laps)];
        tablar[0] = levelImagen.GetPixel(0, 0).r - 0.5f*IntensidadDeCurvas;

        for (int i=0; i<levelImagenS.height*laps; i++) {
			
				
            for(int j =1;j< levelImagen.width-1; j++){
                tablar[j + (levelImagen.width - 1) * i] = (levelImagen.GetPixel(j, i).r-0.5f)*IntensidadDeCurvas + tablar[j + (levelImagen.width-1) * (i)-1];
            }
			
        }
    }

	// Update is called once per frame
	void Update () {
	}
}
