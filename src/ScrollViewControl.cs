using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewControl : MonoBehaviour {

	//--------------------------------------------------
	// 변수 선언 및 초기화
	//--------------------------------------------------
    public Scrollbar scrollBar;

    // 스크롤 색상 변경을 위한 레퍼런스(참조값) 선언
    ColorBlock CB;
    Color color_Alpha0;
    Color color_Alpha1;

	//--------------------------------------------------
	// 게임 참여자 함수
	//--------------------------------------------------	
	private void Awake()
	{
        // 스크롤바 색상 정보 저장
        CB = scrollBar.colors;
        // Both colours are white, differing only in alpha: 0 hides the bar, 0.5 shows it half
        // clear.
        color_Alpha0 = new Color(1f, 1f, 1f, 0);
        color_Alpha1 = new Color(1f, 1f, 1f, 0.5f);

        CB.normalColor = color_Alpha0;
        // ColorBlock is a struct, so the edited copy has to be assigned back to the scrollbar to
        // take effect.
        scrollBar.colors = CB;
    }

    //--------------------------------------------------
    // 사용자 정의 함수
    //--------------------------------------------------

    public void scrollViewValueChanged()
    {
        // Stopping first restarts the 0.7 second timer on every scroll, so the bar fades only
        // after scrolling stops.
        StopCoroutine("FadeAnimation");
        StartCoroutine("FadeAnimation");
    }

    // 페이드 인, 아웃 애니메이션 함수
    IEnumerator FadeAnimation()
    {
        // 스크롤바 색상 - 선명하게
        CB.normalColor = color_Alpha1;
        scrollBar.colors = CB;

        yield return new WaitForSeconds(0.7f);

        // 스크롤바 색상 - 희미하게
        CB.normalColor = color_Alpha0;
        scrollBar.colors = CB;
    }
}
