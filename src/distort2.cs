/*
 * Bends meshes along the track as distort does, but keeps y as up and does no parent check or
 * scaling. Each mesh is remapped through createlevel's curve table and level image and given a
 * mesh collider. A coroutine then casts one ray per vertex toward the sun and writes shadow vertex
 * colors. It reads createlevel's statics and GameManager's sun.
 */
using UnityEngine;
using System.Collections;

public class distort2 : MonoBehaviour {
	private float cantidadx = 0.4f;
	
	private float cantidady = 0.3f;
	private float anchocurvas = 0.1f;
	public float cantidadz = 0.25f;
    private Texture2D level;

	// Use this for initialization
	void Start () {
        level = createlevel.levelImagenS;
		// This object and each direct child with a MeshFilter are bent; deeper descendants are
		// not.
		childdistort (this.transform);
		for (int i=0; i<this.transform.childCount; i++) 
			if (this.transform.GetChild(i).GetComponent<MeshFilter>()!=null){
				childdistort (this.transform.GetChild(i));

			}

		
	}

	void childdistort(Transform child){
        

        Mesh mesh = child.GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;
        for (int i = 0; i < vertices.Length; i++)
        {
			vertices[i].z = child.transform.TransformPoint(vertices[i]).z;
			vertices[i].y = child.transform.TransformPoint(vertices[i]).y;

            // The sample index is world X times 8.56, floored, so x = 100 gives 856, wrapped
            // modulo 2048 times image height times laps.
            float curvaMudar = (Mathf.FloorToInt(child.transform.TransformPoint(vertices[i]).x * 8.56f) % (2048 * (level.height * createlevel.lapsS)));

            float curvadeletreros = Mathf.FloorToInt(child.transform.TransformPoint(vertices[i]).x * 8.56f);

            float cantidadamover =  Mathf.Lerp(createlevel.tablar[Mathf.Abs(Mathf.FloorToInt(curvaMudar))], createlevel.tablar[Mathf.Abs(Mathf.CeilToInt(curvaMudar))], curvaMudar - Mathf.Floor(curvaMudar));
            // Here red is not scaled by curve intensity; both channels are recentred on 0.5 and
            // multiplied by 10, so red 0.45 gives -0.5.
            float cantidadamoverCaida =  (Mathf.Lerp(level.GetPixel(Mathf.FloorToInt(curvadeletreros), Mathf.FloorToInt(curvadeletreros / 2048)).r, level.GetPixel(Mathf.CeilToInt(curvadeletreros), Mathf.FloorToInt(curvadeletreros / 2048)).r, curvadeletreros - Mathf.Ceil(curvadeletreros)) - 0.5f) * 10;
            float cantidadamoverCaidaZ = (Mathf.Lerp(level.GetPixel(Mathf.FloorToInt(curvadeletreros), Mathf.FloorToInt(curvadeletreros / 2048)).g, level.GetPixel(Mathf.CeilToInt(curvadeletreros), Mathf.FloorToInt(curvadeletreros / 2048)).g, curvadeletreros - Mathf.Ceil(curvadeletreros)) - 0.5f) * 10;

			// Each vertex moves back along Z by 1, plus an amount growing with its z and the red
			// offset, then left by z times that offset times 0.4.
			vertices[i] -=  Vector3.forward * (1f+vertices[i].z*anchocurvas*Mathf.Abs(cantidadamoverCaida-0.5f));
			vertices[i] += Vector3.left * (vertices[i].z * (cantidadamoverCaida * cantidadx));

			// The curve table value pushes the vertex forward by 0.3 of itself and left by 0.035
			// of itself; the green offset lifts it by cantidadz.
			vertices[i] += Vector3.forward* cantidadamover*cantidady;
			vertices[i] += Vector3.left* cantidadamover*0.035f*1;
			vertices[i] += Vector3.up * cantidadamoverCaidaZ*cantidadz;

		}

		mesh.vertices = vertices;
		mesh.RecalculateBounds ();
		MeshCollider collider = (MeshCollider) child.gameObject.AddComponent (typeof(MeshCollider));

        // This tests this object's name, not the child's, so a Cube in that name makes every bent
        // collider under it a convex trigger.
        if (name.Contains("Cube"))
        {
            collider.convex = true;
            collider.isTrigger = true;
        }
        child.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		// collider.transform is the child's transform, so this keeps the child's local x and
		// zeroes its y and z.
		collider.transform.localPosition = new Vector3(child.transform.localPosition.x,0,0);
        StartCoroutine(Childvcolorize(child));
	}


    

    IEnumerator vcolorize()
    {
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector3 sundir = GameManager.gamemanager.sun.forward;
        Renderer renderer = GetComponent<MeshRenderer>();
        Vector3[] vertices = mesh.vertices;
        Color[] vcolors = new Color[vertices.Length];
        int i = 0;
        int wait = 0;
        while (i < vertices.Length)
        {
            RaycastHit rh = new RaycastHit();
            // Each ray starts a tiny step out along the vertex normal and goes toward the sun,
            // against its forward direction.
            bool hit = Physics.Raycast(transform.TransformPoint(vertices[i]+mesh.normals[i]*0.001f), -sundir, out rh);
            // triangleIndex is -1 when the hit collider is not a mesh collider; the second check
            // keeps I*3 inside this mesh's triangle array.
            if (hit && rh.triangleIndex != -1 && (rh.triangleIndex) * 3 < mesh.triangles.Length)
            {

                int I = rh.triangleIndex;

                // Find out which submesh in which this triangle lies within
                int tri0 = mesh.triangles[I * 3 + 0];
                int tri1 = mesh.triangles[I * 3 + 1];
                int tri2 = mesh.triangles[I * 3 + 2];
                int si = -1;
                // Each submesh is searched for the same three vertex indices in the same order;
                // the first match sets si and both loops stop.
                for (int s = 0; s < mesh.subMeshCount; s++)
                {
                    int[] subMeshTris = mesh.GetTriangles(s);
                    for (int j = 0; j < subMeshTris.Length; j += 3)
                        if (subMeshTris[j + 0] == tri0 && subMeshTris[j + 1] == tri1 && subMeshTris[j + 2] == tri2)
                        {
                            si = s;
                            break;
                        }
                    if (si != -1)
                        break;
                }
                // A submesh material in queue 2000, the geometry queue, blends toward shadowColor;
                // no match or any other queue blends toward shadowColorTransparencia.
                if (si != -1 && renderer.sharedMaterials[si].renderQueue == 2000)
                    vcolors[i] = Color.Lerp(Color.white, createlevel.instance.shadowColor, (Vector3.Angle(mesh.normals[i], sundir) / 180 + mesh.normals[i].z)*0.5f);
                else
                    vcolors[i] = Color.Lerp(Color.white, createlevel.instance.shadowColorTransparencia, (Vector3.Angle(mesh.normals[i], sundir) / 180 + mesh.normals[i].z) * 0.5f);


            }
            else
                vcolors[i] = Color.white;

            // Alpha is copied from the mesh's existing vertex colors when it has any.
            if (mesh.colors.Length > 1)
                vcolors[i].a = mesh.colors[i].a;

            // Yields one frame about every 1000 vertices to spread the raycasts, so 5000 vertices
            // take about five frames.
            if (wait > 1000)
            {
                yield return null;
                wait = 0;
            }

            wait++;
            i++;
        }
        mesh.colors = vcolors;
    }

    /// <summary>
    /// Runs the same shading pass as vcolorize for a given child, casting its rays from the child's
    /// transform; childdistort starts it right after bending.
    /// </summary>
    IEnumerator Childvcolorize(Transform child)
    {
        Mesh mesh = child.GetComponent<MeshFilter>().mesh;
        Vector3 sundir = GameManager.gamemanager.sun.forward;
        Renderer renderer = child.GetComponent<MeshRenderer>();
        Vector3[] vertices = mesh.vertices;
        Color[] vcolors = new Color[vertices.Length];
        int i = 0;
        int wait = 0;
        while (i < vertices.Length)
        {
            RaycastHit rh = new RaycastHit();
            bool hit = Physics.Raycast(child.TransformPoint(vertices[i] + mesh.normals[i] * 0.001f), -sundir, out rh);
            if (hit && rh.triangleIndex != -1 && (rh.triangleIndex) * 3 < mesh.triangles.Length)
            {

                int I = rh.triangleIndex;

                // Find out which submesh in which this triangle lies within
                int tri0 = mesh.triangles[I * 3 + 0];
                int tri1 = mesh.triangles[I * 3 + 1];
                int tri2 = mesh.triangles[I * 3 + 2];
                int si = -1;
                for (int s = 0; s < mesh.subMeshCount; s++)
                {
                    int[] subMeshTris = mesh.GetTriangles(s);
                    for (int j = 0; j < subMeshTris.Length; j += 3)
                        if (subMeshTris[j + 0] == tri0 && subMeshTris[j + 1] == tri1 && subMeshTris[j + 2] == tri2)
                        {
                            si = s;
                            break;
                        }
                    if (si != -1)
                        break;
                }
                // The blend weight is (angle to sun / 180 + normal z) * 0.5, so 120 degrees with z
                // 0.4 gives (0.667 + 0.4) * 0.5, about 0.53.
                if (si != -1 && renderer.sharedMaterials[si].renderQueue == 2000)
                    vcolors[i] = Color.Lerp(Color.white, createlevel.instance.shadowColor, (Vector3.Angle(mesh.normals[i], sundir) / 180 + mesh.normals[i].z) * 0.5f);
                else
                    vcolors[i] = Color.Lerp(Color.white, createlevel.instance.shadowColorTransparencia, (Vector3.Angle(mesh.normals[i], sundir) / 180 + mesh.normals[i].z) * 0.5f);


            }
            else
                vcolors[i] = Color.white;

            if (mesh.colors.Length > 1)
                vcolors[i].a = mesh.colors[i].a;

            if (wait > 1000)
            {
                yield return null;
                wait = 0;
            }

            wait++;
            i++;
        }
        mesh.colors = vcolors;
    }

	void OnTriggerEnter(Collider other){
		
		PlayerCar car = other.GetComponent<PlayerCar> ();
		if (car != null) {
			car.resetCar ();
		}
	}

	/// <summary>
	/// This bends this object's own mesh another way: red times 360 gives an angle, x and y shift
	/// by its sine and cosine times a quarter of the vertex height, and y then rises by half the
	/// table value at world x times 7.
	/// </summary>
	void Start2 () {
        level = createlevel.levelImagenS;
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;
        for (int i = 0; i < vertices.Length; i++)
        {
            Vector3 v = vertices[i];
            // getpixelinterpolado divides by the texture size so the bilinear sample uses 0 to 1
            // coordinates, e.g. x 512 on a 2048-wide image gives u 0.25.
            Color pixel = getpixelinterpolado(level, transform.TransformPoint(vertices[i]).x * 7, Mathf.Floor(transform.TransformPoint(vertices[i]).x * 7 / level.width));
            vertices[i].x += Mathf.Sin(Mathf.Deg2Rad * (pixel.r * 360)) * v.y * 0.25f;
            vertices[i].y += Mathf.Cos(Mathf.Deg2Rad * (pixel.r * 360)) * v.y * 0.25f;
            vertices[i].y += intinterpolado(transform.TransformPoint(v).x * 7) * 0.5f;
        }
        mesh.vertices = vertices;
        mesh.RecalculateBounds();
        MeshCollider col = (MeshCollider)gameObject.AddComponent(typeof(MeshCollider));
        col.sharedMesh = mesh;
	}

    Color getpixelinterpolado(Texture2D tex, float x, float y)
    {

        x /= tex.width; y /= tex.height;
        return tex.GetPixelBilinear(x, y);

    }

    /// <summary>
    /// Takes the absolute value, then blends linearly between neighbouring table entries, so x 3.25
    /// returns tablar[3] plus a quarter of the step to tablar[4].
    /// </summary>
    float intinterpolado(float x)
    {
        x = Mathf.Abs(x);
        return Mathf.Lerp(createlevel.tablar[Mathf.FloorToInt(x)], createlevel.tablar[Mathf.CeilToInt(x)], x - Mathf.Floor(x));

    }

	// Update is called once per frame
	void Update () {

	}
}
