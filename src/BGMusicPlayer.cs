/*
 * Plays the Intro clip half a second after start, then, once Intro's length has passed, switches
 * the same AudioSource over to the Loop clip.
 */
using UnityEngine;

public class BGMusicPlayer : MonoBehaviour {

	public AudioClip Intro;
	public AudioClip Loop;
	private AudioSource Audio;

	// Use this for initialization
	void Start () {
		Audio = GetComponent<AudioSource>();
		Invoke("Music1",0.5f);
	}

	void Music1(){
		if(Audio.isPlaying){
			Audio.Stop();
		}
		Audio.clip = Intro;
		Audio.Play();
		Invoke("Music2",Intro.length);
	}

	void Music2(){
		if(Audio.isPlaying){
			Audio.Stop();
		}
		Audio.clip = Loop;
		Audio.Play();
	}

}
