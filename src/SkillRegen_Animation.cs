/*
 * Refills a skill gauge by growing its transform while active, then stops and pins the scale at 1
 * once it is reached. EatAnimation sets a one-shot flag that, on the coroutine's next frame,
 * replaces the gradual growth with a fixed jump of 0.08.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SkillRegen_Animation : MonoBehaviour {

	public Transform tr;
	public ManControl manControl;

	bool flag_Animation;

	bool flag_EatAnimation;

	float MaxScale = 1.0f;
	float Speed = 0.04f;



	public void StartAnimation()
	{
		flag_Animation = true;

		StopCoroutine ("RegenAnimation");
		StartCoroutine("RegenAnimation");

	}

	public void StopAnimation()
	{
		flag_Animation = false;
	}


	public void EatAnimation()
	{
		flag_EatAnimation = true;
	}


	IEnumerator RegenAnimation()
	{
		while (flag_Animation) 
		{
			if (tr.localScale.x >= MaxScale) 
			{
				flag_Animation = false;

				tr.localScale = new Vector3 (MaxScale, MaxScale, tr.localScale.z);

			} 
			else 
			{
			
				if (flag_EatAnimation == false) {
					
					// This adds about Speed * deltaTime, e.g. 0.04 / 60 ≈ 0.00067 per frame at 60
					// fps.
					tr.localScale = Vector3.Lerp (tr.localScale, new Vector3 (tr.localScale.x + Speed, tr.localScale.y + Speed, tr.localScale.z), Time.deltaTime);

				} else {
					
					flag_EatAnimation = false;

					tr.localScale = new Vector3 (tr.localScale.x + Speed*2.0f, tr.localScale.y + Speed*2.0f, tr.localScale.z);

				}

			}



			yield return null;
		}

		StopCoroutine ("RegenAnimation");
	}
}
