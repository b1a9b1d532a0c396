using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns the chosen item's button name into a product number and starts the purchase.
/// </summary>
public class PanelDetailControl : MonoBehaviour {
    //--------------------------------------------------
    // 변수 선언 및 선언
    //--------------------------------------------------	

    // 오브젝트
    public Button B_Purchase;
	public OpenIABUtil openIABUtil;

    // 컨텐츠 범위
    private int productRange = 20;

    //--------------------------------------------------
    // 버튼 액션 함수
    // 
    //--------------------------------------------------

    //--------------------------------------------------
    // 결제 요청 버튼
    // 
    //--------------------------------------------------

    public void PurchaseButtonAction()
    {
        // 결제에 사용할 인덱스를 결정합니다.
        // Ex) TB_0_0 이 선택 되었다면 0 * productRange + 0 이 라는 결과값은 0
        //    TB_1_19이 선택 되었다면 1 * productRange + 19 이 라는 결과값이 나오게 되며 이는 각각 0 번과 39 번을 의미합니다.  

        string indexes = B_Purchase.name;//ex) TB_1_5
        string[] separatedIndexes = indexes.Split("_"[0]);//'_' 문자를 기준으로 인덱스 분리
        // Product number is tab times productRange plus item, e.g. TB_1_5 gives 1 * 20 + 5 = 25;
        // the name needs at least three parts with numeric second and third parts, else Parse or
        // the index throws.
        int purchaseIndex = int.Parse(separatedIndexes[1]) * productRange + int.Parse(separatedIndexes[2]);

		openIABUtil.purchaseProduct (purchaseIndex);
		// Consume is called straight after purchase, in this order, with the same number.
		openIABUtil.consumeProduct (purchaseIndex);

        // 결제 시작
        didStartPurchase();
    }

    //--------------------------------------------------
    // 결제 처리 함수
    // 	didStartPurchase, didEndPurchase
    //--------------------------------------------------

    public void didStartPurchase()
	{ 
		gameObject.GetComponent<AudioSource>().Play();

        // The button stays disabled until didEndPurchase runs; nothing shown here starts that
        // coroutine.
        B_Purchase.interactable = false;
        B_Purchase.GetComponentInChildren<Text>().text = "Processing..";
    }

	/// <summary>
	/// Puts the button back to Purchase after a short delay so the processing text is seen.
	/// </summary>
	IEnumerator didEndPurchase()
	{
        // 결제 완료

        // 결제 처리 중..을 보여주기 위한 지연
        yield return new WaitForSeconds(0.1f);


        B_Purchase.interactable = true;
        B_Purchase.GetComponentInChildren<Text>().text = "Purchase";

        yield return null;
    }
}
