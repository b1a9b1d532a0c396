/*
 * Runs two camera effects that share one flag: a zoom-out that grows the orthographic size up to
 * MaxSize and then calls MET, and a shake that jitters tr around target with a fading amplitude.
 * Both loops run only while flag_Animation is true, so when either one ends it clears the flag and
 * stops the other too.
 */
using UnityEngine;
using System.Collections;

public class CameraZoomOutAnimationTrue : MonoBehaviour {
	public Camera mainCamera;
	public ManEndTrue MET;
	public Transform tr;
	public Transform target;

	private bool flag_Animation;
	public float MaxSize = 100f;
	private float PlusSpeed = 3f;
	private float amountOfShake = 2f;
	
	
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
				MET.didFinishedCameraAnimation();
			}
			else {
				// Adds PlusSpeed × deltaTime per frame, e.g. 3 × 0.02 = 0.06 at 50 fps.
				mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, mainCamera.orthographicSize + PlusSpeed, Time.deltaTime);
			}
			
			yield return null;
		}
		
		StopCoroutine("CameraScaleUpAnimation");
	}
	
	
	
	
	public void StartShakeAnimation () {
		flag_Animation = true;
		StopCoroutine("CameraShakeAnimation");
		StartCoroutine("CameraShakeAnimation");
	}
	
	
	IEnumerator CameraShakeAnimation () {
		while(flag_Animation) {
			
			if(amountOfShake > 0) {
				flag_Animation = true;
				tr.position = new Vector3 (target.position.x + Random.insideUnitSphere.x * amountOfShake, target.position.y + Random.insideUnitSphere.y * amountOfShake, -200f);
				// The amplitude falls by 0.01 each frame and is not reset here, so from 2 the
				// shake lasts about 200 frames.
				amountOfShake -= 0.01f;
			}
			else {
				flag_Animation = false;
				tr.position = new Vector3 (50f, target.position.y, -200f);
			}		
			yield return null;
		}
		
		StopCoroutine("CameraScaleUpAnimation");
    }
}
