using UnityEngine;

public class Goal : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		PlayerCar pc=other.GetComponent<PlayerCar>();

		if(pc!=null)
		{
			GameManager.gamemanager.Goal(pc);
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
