/*
 * Plays or stops the one assigned AudioSource, AS, on request.
 */
using UnityEngine;

public class ChapterFXControl : MonoBehaviour {
	
	public AudioSource AS;


	public void PlayWhenPlay () {
		AS.Play();
	}
	
	
	public void StopWhenStop () {
		AS.Stop();
	}
	
}
