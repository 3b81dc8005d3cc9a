/*
 * Checks the particle system every half second after each enable, and once neither it nor its
 * children have live particles, it either deactivates or destroys the whole game object and stops
 * checking.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Automatically destroys the object when all particles are dead.
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;

	// Lifecycle Event functions

	void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}

	IEnumerator CheckIfAlive()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.5f);
			if (!this.GetComponent<ParticleSystem>().IsAlive(true))
			{
				if (OnlyDeactivate)
				{
                    gameObject.SetActive(false);
				}
				else
				{
					GameObject.Destroy(gameObject);
				}
				break;
			}
		}
	}
}
