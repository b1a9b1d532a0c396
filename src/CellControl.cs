/*
 * Fills a detail panel from a selected toggle: it plays a sound, activates the panel, and copies
 * in the toggle's thumbnail sprite and two texts. The purchase button is renamed after the toggle,
 * so the selection travels with that button.
 */
using UnityEngine;
using UnityEngine.UI;

public class CellControl : MonoBehaviour
{
    //--------------------------------------------------
    // 변수 선언 및 선언
    //--------------------------------------------------	

    // 오브젝트
    public PanelDetailControl panelDetail;

    public Image Panel_image_Detail;
    public Text Panel_T_Title;
    public Text Panel_T_Detail;
    public Button Panel_B_Purchase;

    //--------------------------------------------------
    // 기본 메소드 선언
    //--------------------------------------------------	


    private void Start()
    {

    }

    private void Update()
    {

    }


    //--------------------------------------------------
    // 사용자 설정 함수
    // 	선언
    //--------------------------------------------------

    public void OnSelectedToggleButton(Toggle selectedTB)
    {
        gameObject.GetComponent<AudioSource>().Play();

        // 패널 활성화
		panelDetail.gameObject.SetActive(true);
        // 이미지 정보 Panel에 넘기기
        Image[] images = selectedTB.gameObject.GetComponentsInChildren<Image>();
		for (int i = 0; i < images.Length; i++)
		{
			// Only the first child Image named "Image_Thumb" is used; if none matches, the panel
			// keeps its previous sprite.
			if(images[i].name.Equals("Image_Thumb"))
			{
				Panel_image_Detail.sprite = images [i].sprite;
				break;
			}
		}
		// 텍스트 정보  Panel에 넘기기
		Text[] texts = selectedTB.gameObject.GetComponentsInChildren<Text>();
      	// The first two Text children, in hierarchy order, become the title and the detail, so the
      	// toggle needs at least two.
      	Panel_T_Title.text = texts[0].text ;
      	Panel_T_Detail.text = texts[1].text ;
        // 버튼 정보 Panel에 넘기기
		Panel_B_Purchase.name = selectedTB.name;
    }
}
