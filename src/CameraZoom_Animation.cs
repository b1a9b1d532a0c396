using UnityEngine;
using System.Collections;

public class CameraZoom_Animation : MonoBehaviour {
	public Camera mainCamera;
	public ManControl manControl;

	private int Index_Animation;	// 0 default / 1 plus / 2 minus
	private bool flag_Sound = false;
	
	private float MinusScale = 2.5f;		// 카메라 사이즈 설정 
	private float DefaultScale = 5f;		// 카메라 기본 사이즈
	
	private float MinusSpeed = 1.8f;		// 카메라 축소 속도
	private float PlusSpeed = 0.9f;		// 카메라 복원 속도
	
	
	
	public void StartAnimation () {
		Index_Animation = 2;	// 축소 완료시 복원으로 재시작
		flag_Sound = false;
		
		StopCoroutine("ScaleAnimation");
		StartCoroutine("ScaleAnimation");
	}
	
	
	IEnumerator ScaleAnimation () {
		while(Index_Animation != 0) {
			// This is checked first, so a size already above DefaultScale at start snaps to it and
			// ends with no sound or callback.
			if(mainCamera.orthographicSize > DefaultScale) {
				Index_Animation = 0;
				mainCamera.orthographicSize = DefaultScale;	// 최종값 치환	// 카메라 복원 완료 (기본 상태)
				flag_Sound = false;
			}
			else if(Index_Animation == 1) {	// 카메라 복원
				if(!flag_Sound) {
					flag_Sound = true;
					// Needs at least two AudioSources on this object, in this component order.
					gameObject.GetComponents<AudioSource>()[0].Stop();		// FX_Boom
					gameObject.GetComponents<AudioSource>()[1].Play();		// FX_Boom_Second 
				}
				
				mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, mainCamera.orthographicSize + PlusSpeed, Time.deltaTime);		// 카메라 복원 (플러스)
			}
			else if(Index_Animation == 2) {	// 카메라 축소
				if(!flag_Sound) {
					flag_Sound = true;
					gameObject.GetComponents<AudioSource>()[0].Play();		// FX_Boom
				}

				// Shrinks by MinusSpeed per second: 5 to 2.5 takes about 1.4 s, and the way back
				// at PlusSpeed takes about 2.8 s.
				mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, mainCamera.orthographicSize - MinusSpeed, Time.deltaTime);		// 카메라 축소 (마이너스)
				
				if(mainCamera.orthographicSize <= MinusScale) {
					flag_Sound = false;
					Index_Animation = 1;
					manControl.didFinishCameraZoomAnimation();		// 카메라 완료 메시지 전송
				}
			}
			
			yield return null;
		}
		
		StopCoroutine("ScaleAnimation");
    }
}
