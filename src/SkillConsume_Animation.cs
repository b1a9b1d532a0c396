/*
 * Drains a skill gauge by shrinking its transform while active; once the x scale reaches zero, it
 * pins the scale at zero and calls ManControl's currentSkillBreak. StartAnimation restarts the
 * coroutine by name, so only one copy runs, and StopAnimation lets it exit at its next check.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SkillConsume_Animation : MonoBehaviour {

	public Transform tr;
	public ManControl manControl;

	bool flag_Animation;

	float MinScale = 0f;
	float Speed = 0.4f;

	// Use this for initialization
	public void Start () 
	{


		//레벨 높을수록 스킬 소모감소


		if(PlayerPrefs.GetInt("INDEX_LASTSELECTED") == 0 )
		{
			if(PlayerPrefs.GetInt("INDEX_MAGNET") >= 10)
			{
				// A level of 10 or more in the last selected skill cuts the drain to 0.4 * 0.6 =
				// 0.24.
				Speed = Speed * 0.6f;
			}
		}
		else if(PlayerPrefs.GetInt("INDEX_LASTSELECTED") == 1 )
		{
			if(PlayerPrefs.GetInt("INDEX_REPULSION") >= 10)
			{
				Speed = Speed * 0.6f;
			}
		}
		else if(PlayerPrefs.GetInt("INDEX_LASTSELECTED") == 2 )
		{
			if(PlayerPrefs.GetInt("INDEX_BURST") >= 10)
			{
				Speed = Speed * 0.6f;
			}
		}


	}



	public void StartAnimation()
	{
		flag_Animation = true;

		StopCoroutine ("ConsumeAnimation");
		StartCoroutine("ConsumeAnimation");
	}


	public void StopAnimation()
	{
		flag_Animation = false;
	}




		
	IEnumerator ConsumeAnimation()
	{
		while (flag_Animation) 
		{
			if (tr.localScale.x <= MinScale) 
			{
				flag_Animation = false;

				tr.localScale = new Vector3 (MinScale, MinScale, tr.localScale.z);

				manControl.currentSkillBreak ();

			} 
			else 
			{
				
				// Lerping by deltaTime toward Speed below the current scale removes about Speed *
				// deltaTime, e.g. 0.4 / 60 ≈ 0.0067 per frame at 60 fps.
				tr.localScale = Vector3.Lerp (tr.localScale, new Vector3 (tr.localScale.x - Speed, tr.localScale.y - Speed, tr.localScale.z), Time.deltaTime);
			}



			yield return null;
		}

		StopCoroutine ("ConsumeAnimation");
	}


}
