/*
 * Plays the attached AudioSource, then loads the scene named by the caller.
 */
using UnityEngine;

public class SceneMoveWithName : MonoBehaviour {
	public void MoveToScene(string sceneName){
		GetComponent<AudioSource>().Play ();
		Application.LoadLevel (sceneName);
	}
}
