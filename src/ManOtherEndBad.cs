/*
 * StartAnimation fires the Move trigger, and any 2D collision plays a sound, destroys the other
 * object, triggers the eat effect and shows Final_GUI.
 */
using UnityEngine;

public class ManOtherEndBad : MonoBehaviour {

	public Animator animator;
	public Animator effectAnimator;
	public GameObject Final_GUI;
	public AudioSource AS;

	public void StartAnimation () {
		animator.SetTrigger ("Move");
	}

	void OnCollisionEnter2D(Collision2D collision) {
		AS.Play ();
		Destroy (collision.gameObject);
		effectAnimator.SetTrigger ("Man9_Eat");

		Final_GUI.SetActive (true);
	}
}
