/*
 * Shrinks tr's x and y scale each frame toward a floor set by its starting size, then snaps to
 * that floor and calls manControl once.
 */
using UnityEngine;
using System.Collections;

public class Evolve_Animation : MonoBehaviour {
	public Transform tr;
	public ManControl manControl;

	
	private bool flag_Animation;
	private float PlusScale;
	private float EndScale = 0.3f;
	private float Speed = 1.5f;
	
	
	public void StartAnimation () {
		// The floor is 0.3 + (startX − 2.1) / 10; for example, a startX of 3.1 gives 0.4.
		PlusScale = (tr.localScale.x - 2.1f) / 10f;
		
		flag_Animation = true;
		StopCoroutine("ScaleAnimation");
		StartCoroutine("ScaleAnimation");
	}
	
	
	IEnumerator ScaleAnimation () {
		while(flag_Animation) {
			if(tr.localScale.x <= EndScale + PlusScale) {
				flag_Animation = false;
				tr.localScale = new Vector3(EndScale + PlusScale, EndScale + PlusScale, tr.localScale.z);
				manControl.didFinishScaleAnimation();
			}
			else {
				// Takes about 1.5 × deltaTime off x and y each frame; z is kept.
				tr.localScale = Vector3.Lerp(tr.localScale, new Vector3(tr.localScale.x - Speed, tr.localScale.y - Speed, tr.localScale.z), Time.deltaTime);
			}
			
			yield return null;
		}

		StopCoroutine("ScaleAnimation");
    }
}
