/*
 * Relays two callbacks: cameraAnimation starts CZOA, and didFinishedCameraScale fires MOEB's Move
 * trigger.
 */
using UnityEngine;

public class ManEndBad : MonoBehaviour {

	public CameraZoomOutAnimation CZOA;
	public ManOtherEndBad MOEB;

	public void didFinishedCameraScale() {
		MOEB.StartAnimation ();
	}

	public void  cameraAnimation() {
		CZOA.StartAnimation();
	}

}
