/*
 * Tints every vertex of all child meshes and skinned meshes with one red value picked at start,
 * with green, blue and alpha at full.
 */
using UnityEngine;

public class colorRandom : MonoBehaviour {
	float ran;
	// Use this for initialization
	void Start () {
		// The integer overload of Random.Range excludes its top bound, so the value lies in 25 to
		// 254 and red runs from about 0.10 to 0.996.
		ran = Random.Range (25, 255);
		randomColor ();
        randomColorSkined();
	}

	void randomColor(){
		MeshFilter[] meshfilters = GetComponentsInChildren<MeshFilter> ();
		for (int x=0; x<meshfilters.Length; x++) {
			Color[] colors = new Color[meshfilters[x].mesh.vertices.Length];
			for (int i=0; i<meshfilters[x].mesh.vertexCount; i++) {
				colors [i] = new Color (ran/255f, 1f, 1f, 1f);
			}		
			meshfilters [x].mesh.colors = colors;
		}

	
	}

    void randomColorSkined()
    {
        SkinnedMeshRenderer[] meshfilters = GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int x = 0; x < meshfilters.Length; x++)
        {
            // Writing colors to a fresh copy keeps the change away from other renderers that share
            // the same mesh asset.
            meshfilters[x].sharedMesh = Instantiate(meshfilters[x].sharedMesh);

            Color[] colors = new Color[meshfilters[x].sharedMesh.vertices.Length];
            for (int i = 0; i < meshfilters[x].sharedMesh.vertexCount; i++)
            {
                colors[i] = new Color(ran / 255f, 1f, 1f, 1f);
            }
            meshfilters[x].sharedMesh.colors = colors;
        }


    }

	
	// Update is called once per frame
	void Update () {
	
	}
}
