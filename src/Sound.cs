using UnityEngine;

public class Sound : MonoBehaviour {


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Private, so it is reached only by name; needs an AudioSource on this object.
	/// </summary>
	void SoundPlay(){

		GetComponent<AudioSource> ().Play ();

	}
}
