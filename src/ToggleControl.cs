using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one of three tab panels and refreshes the detail panel from whichever item is on in that
/// tab.
/// </summary>
public class ToggleControl : MonoBehaviour
{
    //--------------------------------------------------
    // 변수 선언
    //--------------------------------------------------

    // 첫 번째 패널
    public GameObject Panel0;

    // 두 번째 패널
    public GameObject Panel1;

    // 세 번째 패널
    public GameObject Panel2;

    // 상세 패널
    public GameObject PanelDetail;

    // 토글들 선언
    public Toggle[] TB0;
    /// <summary>
    /// Each array holds the item toggles of the panel with the same number; togglePanel searches
    /// them when its tab opens.
    /// </summary>
    public Toggle[] TB1;
    public Toggle[] TB2;

    public CellControl cellControl;

    //--------------------------------------------------
    // 기능 선언
    //--------------------------------------------------

    // 시작시 설정하기
    public void Start()
    {
        // 인스펙터창에서 Panel1 은 비활성화
        Panel1.SetActive(false);

        // 인스펙터창에서 PanelDetail 은 비활성화
        PanelDetail.SetActive(false);

    }

    // 토글 구동
    public void togglePanel(Toggle TB)
    {
        // The sound plays on every call, even when the tab is already open and nothing else
        // changes.
        gameObject.GetComponent<AudioSource>().Play();
        // 선택된 토글이 TB_0 일 경우
        if (TB.name.Equals("TB_0"))
        {
            // 보여줄 패널이 visible 되어 있지 않으면
            if (!Panel0.activeSelf)
            {
                // Nothing is done when the chosen tab's panel is already open, so pressing the
                // open tab twice keeps the detail panel as it is.
                Panel0.SetActive(true);
                Panel1.SetActive(false);
                Panel2.SetActive(false);

                // Panel0 구성 토글들 확인
                for (int i = 0; i < TB0.Length; i++)
                {
                    // 선택된게 있다면
                    if (TB0[i].isOn)
                    {
                        // 상세 패널 보여주기
                        PanelDetail.SetActive(true);

                        // 선택된 토글의 데이터 값 보내기
                        cellControl.OnSelectedToggleButton(TB0[i]);

                        // 검색을 중단합니다.
                        break;
                    }
                    else if (i == TB0.Length - 1)
                    {
                        // 상세 패널을 비활성화 합니다.
                        PanelDetail.SetActive(false);
                    }
                }
            }
        }
        // 선택된 토글이 TB_1 일 경우
        else if (TB.name.Equals("TB_1"))
        {
            // 보여줄 패널이 visible 되어 있지 않으면
            if (!Panel1.activeSelf)
            {
                // Same steps as the TB_0 case, for Panel1 and TB1.
                Panel0.SetActive(false);
                Panel1.SetActive(true);
                Panel2.SetActive(false);

                // Panel1 구성 토글들 확인
                for (int i = 0; i < TB1.Length; i++)
                {
                    // 선택된게 있다면
                    if (TB1[i].isOn)
                    {
                        // 상세 패널 보여주기
                        PanelDetail.SetActive(true);

                        // 선택된 토글의 데이터 값 보내기
                        cellControl.OnSelectedToggleButton(TB1[i]);

                        // 검색을 중단합니다.
                        break;
                    }
                    else if (i == TB1.Length - 1)
                    {
                        // 상세 패널을 비활성화 합니다.
                        PanelDetail.SetActive(false);
                    }
                }
            }
        }
        // 선택된 토글이 TB_2 일 경우
        else if (TB.name.Equals("TB_2"))
        {
            // 보여줄 패널이 visible 되어 있지 않으면
            if (!Panel2.activeSelf)
            {
                // Same steps as the TB_0 case, for Panel2 and TB2.
                Panel0.SetActive(false);
                Panel1.SetActive(false);
                Panel2.SetActive(true);

                // Panel2 구성 토글들 확인
                for (int i = 0; i < TB2.Length; i++)
                {
                    // 선택된게 있다면
                    if (TB2[i].isOn)
                    {
                        // 상세 패널 보여주기
                        PanelDetail.SetActive(true);

                        // 선택된 토글의 데이터 값 보내기
                        cellControl.OnSelectedToggleButton(TB2[i]);

                        // 검색을 중단합니다.
                        break;
                    }
                    else if (i == TB2.Length - 1)
                    {
                        // 상세 패널을 비활성화 합니다.
                        PanelDetail.SetActive(false);
                    }
                }
            }
        }

    }

}
