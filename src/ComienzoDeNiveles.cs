using UnityEngine;

public class ComienzoDeNiveles : MonoBehaviour {

    public int numeroLevel1 = 4;
    public static int numeroLevel1S = 4;

	// Use this for initialization
	void Start () {
        numeroLevel1S = numeroLevel1;
	}


	// Update is called once per frame
	void Update () {
	
	}
}
