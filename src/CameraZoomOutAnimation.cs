/*
 * Grows the orthographic camera size each frame until it passes MaxSize, then clamps it there and
 * calls MEB once. StartAnimation stops any running copy of the coroutine by name before starting
 * it, so repeated calls don't stack.
 */
using UnityEngine;
using System.Collections;

public class CameraZoomOutAnimation : MonoBehaviour {
	public Camera mainCamera;
	public ManEndBad MEB;

	private bool flag_Animation;
	public float MaxSize = 10f;
	private float PlusSpeed = 1f;
	
	
	public void StartAnimation () {
		flag_Animation = true;
		StopCoroutine("CameraScaleUpAnimation");
		StartCoroutine("CameraScaleUpAnimation");
	}
	
	
	IEnumerator CameraScaleUpAnimation () {
		while(flag_Animation) {
			if(mainCamera.orthographicSize > MaxSize) {
				flag_Animation = false;
				mainCamera.orthographicSize = MaxSize;
				MEB.didFinishedCameraScale();
			}
			else {
				// Lerp with t = deltaTime adds PlusSpeed × deltaTime, e.g. 1 × 0.02 = 0.02 per
				// frame at 50 fps.
				mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, mainCamera.orthographicSize + PlusSpeed, Time.deltaTime);
			}
			
			yield return null;
		}

		StopCoroutine("CameraScaleUpAnimation");
    }
}
