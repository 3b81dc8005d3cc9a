/*
 * Spins this object around eje each frame by the parent PlayerCar's relativeVelocity.z times
 * gomaSpeed, reversed when alrevez is set. For frente objects, Start inserts a new parent so
 * steering can rotate that parent while the spin stays inside it; motor tilts it on z instead of
 * turning it on y.
 */
using UnityEngine;

public class Gomas : MonoBehaviour {

	// Use this for initialization

	public bool frente;
	public bool alrevez;
	PlayerCar pcar;
	public Vector3 eje = new Vector3(1,0,0);
	public float gomaSpeed = 1;
	public float cantidadDeInclinacion =30;

	GameObject parentGO;

	public bool motor;
	void Start () {
		pcar = GetComponentInParent<PlayerCar>();
		if(frente)
		{
			parentGO = new GameObject("Transform"+name);
			parentGO.transform.SetParent(transform.parent);
			parentGO.transform.localEulerAngles = new Vector3(0,0,0);
			parentGO.transform.position = transform.position;
			transform.SetParent(parentGO.transform,true);

		}
	}
	
	// Update is called once per frame
	void Update () {
		if(alrevez)
		transform.Rotate(eje,pcar.relativeVelocity.z *gomaSpeed * -1);
		else
		transform.Rotate(eje,pcar.relativeVelocity.z *gomaSpeed);
		
		if(parentGO != null)
		{
			if(motor)
			{
				Vector3 r = parentGO.transform.localEulerAngles;
				// The angle is horizontal times cantidadDeInclinacion: 0.5 with the default 30
				// gives 15 degrees.
				r.z = pcar.horizontal*cantidadDeInclinacion;
				parentGO.transform.localEulerAngles = r;
			}
			else
			{
				Vector3 r = parentGO.transform.localEulerAngles;
				r.y = pcar.horizontal*cantidadDeInclinacion;
				parentGO.transform.localEulerAngles = r;
			}
		}
	}
}
