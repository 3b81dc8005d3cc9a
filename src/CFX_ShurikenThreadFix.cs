/*
 * On every enable, stops and clears all particle systems on this object and its children, then
 * starts them all again one frame later from a coroutine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// This script fix a bug where Shuriken particle systems sometimes generate bursts of undesired particles.
/// It resets all particle systems into a clear state when enabled, then play them one frame later.
/// </summary>
public class CFX_ShurikenThreadFix : MonoBehaviour
{
    private ParticleSystem[] systems;

    // Lifecycle Event functions

	void OnEnable()
	{
		systems = GetComponentsInChildren<ParticleSystem>();

		foreach (ParticleSystem ps in systems)
		{
			ps.Stop(true);
			ps.Clear(true);
		}

		StartCoroutine("WaitFrame");
	}

	IEnumerator WaitFrame()
	{
		// Yielding null resumes the coroutine on the next frame.
		yield return null;

		foreach (ParticleSystem ps in systems)
		{
			ps.Play(true);
		}
	}
}
