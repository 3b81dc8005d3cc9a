/*
 * Relays speed and turning values to Animator parameters and plays hit or landing triggers,
 * allowing only one at a time until FinishedAnim clears the flag.
 */
using UnityEngine;

public class PlayerAnimController : MonoBehaviour {

	private bool AnimPlaying;

	private Animator Anim;
	private AudioSource aaudio;

	private float _Speed;
	private float _Turn;

	void Start ()
	{
		Anim = GetComponent<Animator>();
		aaudio = GetComponent<AudioSource>();
	}
	
	/// <summary>
	/// Write-only; each assignment reaches the Animator immediately, so Start must have run first.
	/// </summary>
	public float Speed
	{
		set
		{
			_Speed = value;
			SetSpeed();
		}
	}

	public float Turning
	{
		set
		{
			_Turn = value;
			SetTurning();
		}
	}

	void SetSpeed()
	{
		Anim.SetFloat("Speed", _Speed);
	}

	void SetTurning()
	{
		Anim.SetFloat("Turning", _Turn);
	}

	public void FinishedAnim()
	{
		AnimPlaying = false;
	}

	/// <summary>
	/// The hit handlers also play the sound and, when a Pooler exists, spawn a Spark one unit above
	/// each contact point; calls made while an animation is playing are ignored.
	/// </summary>
	public void HitLeft(ContactPoint[] points)
	{
		if(!AnimPlaying)
		{
			aaudio.Play();
			if(Pooler.instance!=null) foreach(ContactPoint point in points) Pooler.instance.SpawnObject("Spark", point.point + Vector3.up);
			AnimPlaying = true;
			Anim.SetTrigger("HitLeft");
		}
	}

	public void HitRight(ContactPoint[] points)
	{
		if(!AnimPlaying)
		{
			aaudio.Play();
			if(Pooler.instance!=null) foreach (ContactPoint point in points)  Pooler.instance.SpawnObject("Spark", point.point+Vector3.up);
			AnimPlaying = true;
			Anim.SetTrigger("HitRight");
		}
	}public void Hit(ContactPoint[] points)
	{
		if(!AnimPlaying)
		{
			aaudio.Play();
			if(Pooler.instance!=null) foreach (ContactPoint point in points) Pooler.instance.SpawnObject("Spark", point.point+Vector3.up);
			AnimPlaying = true;
			Anim.SetTrigger("Hit");
		}
	}

	/// <summary>
	/// Landing only sets the trigger, with no sound or sparks.
	/// </summary>
	public void Landed()
	{
		if(!AnimPlaying)
		{
			AnimPlaying = true;
			Anim.SetTrigger("Landed");
		}
	}
}
