using UnityEngine;

public class CameraMove : MonoBehaviour {

	public Transform target;

	public float Speed_Follow = 3f;

	void Update () {
		// Closes the gap to the target in x and y by Speed_Follow * deltaTime each frame; z stays.
		Vector3 gap = target.position - transform.position;
		transform.position += new Vector3(gap.x, gap.y, 0) * Speed_Follow * Time.deltaTime;
	}

	public void changeFollowSpeed (float speed) {
		Speed_Follow = speed;
	}
}
