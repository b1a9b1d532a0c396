/*
 * Calls BM.Rearrange_Background when a trigger collider tagged Man, with x scale at least 0.1,
 * exits.
 */
using UnityEngine;

public class Background : MonoBehaviour {
	public BackgroundManager BM;
	
	void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject.tag == "Man" && other.isTrigger == true)
		{
			if(other.transform.localScale.x >= 0.1f){
				BM.Rearrange_Background();
			}
		}
	}
}
