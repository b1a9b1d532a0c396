/*
 * Each frame, derives a target orthographic size of 3 plus the transform's height, clamps it
 * between MinSize and MaxSize, and eases the camera toward it.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour {

	public Camera mainCamera;
	public Transform tr;

	public float speed = 0.7f;
	public float cameraDefaultSize = 3.0f;
	public float MaxSize = 5.0f;
	public float MinSize = 3.0f;
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		cameraDefaultSize = 3.0f + tr.position.y  ;


		if (cameraDefaultSize >= MaxSize) {
		
			cameraDefaultSize = MaxSize;
		}


		else if (cameraDefaultSize <= MinSize) {
		
			cameraDefaultSize = MinSize;
		}


		// The lerp fraction is deltaTime / speed, so at 60 fps with speed 0.7 the camera closes
		// about 2.4% of the remaining gap per frame.
		mainCamera.orthographicSize = Mathf.Lerp (mainCamera.orthographicSize, cameraDefaultSize, Time.deltaTime / speed);



	}
}
