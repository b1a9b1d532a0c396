/*
 * Clicking this object plays its sound and loads the scene named SceneName.
 */
using UnityEngine;

public class SceneMove : MonoBehaviour 
{
	
	public string SceneName;

	public void OnMouseDown()
	{
		GetComponent<AudioSource>().Play();
		Application.LoadLevel (SceneName);
	}

}
