/*
 * On a click on this object's collider, plays the attached sound and loads the scene named in
 * SceneName.
 */
using UnityEngine;
using System.Collections;

public class btn_StartControl : MonoBehaviour {
	public string SceneName;
	public void OnMouseDown(){
		StartCoroutine ("btn_StartAction");
	}
	IEnumerator btn_StartAction(){
		GetComponent<AudioSource> ().Play ();
		Application.LoadLevel (SceneName);
		StopCoroutine ("btn_StartAction");
		yield return null;
	}
}
