using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Fade_Message : MonoBehaviour {
	// 화면 위치 타입
	// :화면 어느 위치에 나타낼지 설정
	public enum positionType
	{
		TopLeft,
		TopMiddle,
		TopRight,
		MiddleLeft,
		Middle,
		MiddleRight,
		BottomLeft,
		BottomMiddle,
		BottomRight
	}

	// 변수 선언 및
	public Image Image_Target;

	// 페이드 인 아웃 진행 여부
	bool flag_Animation;

	// 페이드 인 아웃 최소값
	float f_Min;
	// 페이드 인 아웃 최대값
	float f_Max = 1f;
	// 페이드 인 아웃 시간 조절값
	float f_Speed = 3f;

	public void Start()
	{
		// Random.Range with ints leaves out the upper bound, so this loads Sprite/Loading0, 1 or
		// 2.
		string s_Path = "Sprite/Loading" + Random.Range (0, 3);
		Image_Target.sprite = Resources.Load<Sprite> (s_Path);
	}

	// 페이드 인 함수 시작
	public void StartFadeInAnimation()
	{
		// 페이드 인 실행
		flag_Animation = true;
		// Restarting stops an earlier fade of either kind by name, since they share flag_Animation.
		StopCoroutine ("FadeOutAnimation");
		StopCoroutine ("FadeInAnimation");
		StartCoroutine ("FadeInAnimation");
	}

	// 페이드 아웃 함수 시작
	public void StartFadeOutAnimation()
	{
		// 페이드 아웃 실행
		flag_Animation = true;
		StopCoroutine ("FadeInAnimation");
		StopCoroutine ("FadeOutAnimation");
		StartCoroutine ("FadeOutAnimation");
	}

	// 페이드 애니메이션 중지
	public void StopAnimation()
	{
		// 페이드 실행 유무
		flag_Animation = false;
	}

	// 페이드 인 애니메이션 함수
	IEnumerator FadeInAnimation()
	{
		// StopAnimation clears the flag, so the loop ends on the next frame, leaving alpha
		// wherever it is.
		while (flag_Animation) 
		{
			// 페이드 인 작업이 플래그가 참일 경우 
			// 1) 알파 값이 1 이상일 경우 더이상 진행하지 않음.
			if (Image_Target.color.a >= f_Max) 
			{
				// 페이드 인 작업이 중지됨.
				flag_Animation = false;

				// 값이 1이상으로 넘어가면 색이 강해 보이므로 상한선 체크.
				Image_Target.color = new Color (Image_Target.color.r, Image_Target.color.g, Image_Target.color.b, f_Max);
			} 
			else 
			{
				// Lerps toward alpha plus f_Speed by deltaTime * 3 each frame; at 60 fps that adds
				// about 0.15 per frame until alpha reaches f_Max and is clamped.
				Image_Target.color = Color.Lerp (Image_Target.color , new Color(Image_Target.color.r, Image_Target.color.g, Image_Target.color.b, (Image_Target.color.a+f_Speed)) , Time.deltaTime * f_Speed);
			}

			yield return null;
		}
		StopCoroutine ("FadeInAnimation");
	}

	// 페이드 아웃 애니메이션 함수
	IEnumerator FadeOutAnimation()
	{
		// 페이드 아웃 작업이 플래그가 참일 경우
		while (flag_Animation) 
		{
			// 1) 알파 값이 0 이하일 경우 더이상 진행하지 않음.
			if (Image_Target.color.a <= f_Min) 
			{
				// Fade-out ends once alpha is at or below f_Min (0), and it is then set to exactly
				// 0.
				flag_Animation = false;
				// 알파값의 0 이하 체크
				Image_Target.color = new Color (Image_Target.color.r, Image_Target.color.g, Image_Target.color.b, f_Min);
			} 
			else 
			{
				Image_Target.color = Color.Lerp (Image_Target.color , new Color(Image_Target.color.r, Image_Target.color.g, Image_Target.color.b, (Image_Target.color.a-f_Speed))	, Time.deltaTime * f_Speed);
			}

			yield return null;
		}
		StopCoroutine ("FadeOutAnimation");
	}
}
