/*
 * Bends track meshes to follow the level. At start, only when parented to World, it remaps each
 * mesh's vertices through createlevel's curve table and level image and adds a mesh collider. When
 * sombras is set, it bakes shadows into vertex colors a second later by raycasting. It reads
 * createlevel's statics and GameManager's sun.
 */
using UnityEngine;
using System.Collections;

public class distort : MonoBehaviour {

	private float cantidadx = 0.4f;

	private float cantidady = 0.3f;
	private float anchocurvas = 0.1f;

    public float worldSize = 1;
    public Transform testpoint;
    public float cantidadz = 0.25f;
    private Texture2D level;
    private float intensidadecurvas = 1;

    public int findvert = 1;

	// Use this for initialization
	void Start () {

        transform.localScale = new Vector3(worldSize, worldSize, worldSize);
        // Only objects directly under an object named World are bent; any other object just gets
        // the scale.
        if (transform.parent.name != "World")
            return;
        intensidadecurvas = createlevel.instance.IntensidadDeCurvas;
        level = createlevel.levelImagenS;

        childdistort(transform);
        for (int i = 0; i < transform.childCount; i++)
            if (transform.GetChild(i).GetComponent<MeshFilter>() != null)
            {
                childdistort(transform.GetChild(i));

            }
	
		
	}

	void childdistort(Transform child){

		Mesh mesh = child.GetComponent<MeshFilter>().mesh;
		Vector3[] vertices = mesh.vertices;
		for (int i=0; i<vertices.Length; i++) {

			// y becomes minus world z, then z takes the world y of the already changed vertex, so
			// these two lines depend on their order.
			vertices[i].y = -child.transform.TransformPoint(vertices[i]).z;
			vertices[i].z = child.transform.TransformPoint(vertices[i]).y;

            // World X times 8.56 gives the sample index, e.g. x = 10 gives 85, wrapped modulo 2048
            // times image height times laps.
            float curvaMudar = (Mathf.FloorToInt(child.transform.TransformPoint(vertices[i]).x*8.56f) % (2048 * (level.height* createlevel.lapsS)));

            float curvadeletreros = Mathf.FloorToInt(child.transform.TransformPoint(vertices[i]).x * 8.56f);

            float cantidadamover = Mathf.Lerp(createlevel.tablar[Mathf.Abs(Mathf.FloorToInt(curvaMudar))], createlevel.tablar[Mathf.Abs(Mathf.CeilToInt(curvaMudar))], curvaMudar - Mathf.Floor(curvaMudar));
            // Red (scaled by curve intensity) and green of the pixel at column index, row
            // index/2048 are recentred on 0.5 and multiplied by 10, so green 0.6 gives 1.
            float cantidadamoverCaida = (Mathf.Lerp(level.GetPixel(Mathf.FloorToInt(curvadeletreros), Mathf.FloorToInt(curvadeletreros / 2048)).r * intensidadecurvas, level.GetPixel(Mathf.CeilToInt(curvadeletreros), Mathf.FloorToInt(curvadeletreros / 2048)).r * intensidadecurvas, curvadeletreros - Mathf.Ceil(curvadeletreros)) - 0.5f) * 10;
            float cantidadamoverCaidaZ = (Mathf.Lerp(level.GetPixel(Mathf.FloorToInt(curvadeletreros), Mathf.FloorToInt(curvadeletreros / 2048)).g, level.GetPixel(Mathf.CeilToInt(curvadeletreros), Mathf.FloorToInt(curvadeletreros / 2048)).g, curvadeletreros - Mathf.Ceil(curvadeletreros)) - 0.5f) * 10;

			// Each vertex drops by at least 1, plus more with its height and the red offset, then
			// shifts left by its height times that offset.
			vertices[i] -=  Vector3.up * (1f+vertices[i].y*anchocurvas*Mathf.Abs(cantidadamoverCaida-0.5f));
            vertices[i] += Vector3.left * (vertices[i].y * (cantidadamoverCaida * cantidadx * intensidadecurvas));		

			// The curve table value raises the vertex by 0.3 of itself and moves it left by 0.035
			// of itself; the green offset moves it forward.
			vertices[i] += Vector3.up* cantidadamover*cantidady;
			vertices[i] += Vector3.left* cantidadamover*0.035f*1;
			vertices[i] += Vector3.forward * cantidadamoverCaidaZ*cantidadz;

		}

		mesh.vertices = vertices;
		mesh.RecalculateBounds ();
		MeshCollider collider = (MeshCollider) child.gameObject.AddComponent (typeof(MeshCollider));
        child.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

		child.transform.localPosition = new Vector3(child.transform.localPosition.x,0,0);
        if (createlevel.instance.sombras)
            StartCoroutine(Childvcolorize(child));
	}

    IEnumerator Childvcolorize(Transform child)
    {
        yield return new WaitForSeconds(1);
        Mesh mesh = child.GetComponent<MeshFilter>().mesh;
        Vector3 sundir = GameManager.gamemanager.sun.forward;
        Vector3[] vertices = mesh.vertices;
        Color[] vcolors = new Color[vertices.Length];
        int i = -1;
        while (i < vertices.Length-1)
        {
            i+=1;

            Vector3 v = child.TransformPoint(vertices[i]);
            // Two rays per vertex, one straight down from 100 above and one along the sun from 100
            // back, each 99 long so it stops 1 unit short of the vertex.
            RaycastHit[] rh = Physics.RaycastAll(v + Vector3.up * 100, Vector3.down, 99);
            RaycastHit[] rha = Physics.RaycastAll(v + -sundir * 100, sundir, 99);
            vcolors[i] = Color.white;
            for (int j = 0; j < rh.Length; j++)
            {
                if (!rh[j].collider.isTrigger)
                {
                    j = rh.Length;
                    // The first non-trigger hit blends toward the shadow color by (angle between
                    // normal and sun / 180 + normal z) * 0.5; e.g. 90 degrees with z 0 gives 0.25.
                    vcolors[i] *= Color.Lerp(Color.white, createlevel.instance.shadowColorTransparencia, (Vector3.Angle(mesh.normals[i], sundir) / 180 + mesh.normals[i].z) * 0.5f);
                    break;
                }
            }
            for (int j = 0; j < rha.Length; j++)
            {
                if (!rha[j].collider.isTrigger)
                {
                    j = rha.Length;
                    vcolors[i] *= Color.Lerp(Color.white, createlevel.instance.shadowColor, (Vector3.Angle(mesh.normals[i], sundir) / 180 + mesh.normals[i].z) * 0.5f);
                    break;
                }
            }

            if (mesh.colors.Length > 1)
                vcolors[i].a = mesh.colors[i].a;
        }
        mesh.colors = vcolors;
    }

	void OnTriggerEnter(Collider other){
		
		PlayerCar car = other.GetComponent<PlayerCar> ();
		if (car != null) {
			car.resetCar ();
		}
	}

	Color getpixelinterpolado(Texture2D tex, float x, float y){
		
		x /= tex.width;y /= tex.height;
		return tex.GetPixelBilinear(x,y);

	}
	
	float intinterpolado(float x){
        x = Mathf.Abs(x);
        return Mathf.Lerp(createlevel.tablar[Mathf.FloorToInt(x)], createlevel.tablar[Mathf.CeilToInt(x)], x-Mathf.Floor(x));

	}
	// Update is called once per frame
	void Update () {

	}
}
