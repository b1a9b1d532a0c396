using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets up in-app billing and passes purchase requests through by product number.
/// </summary>
public class OpenIABManager : MonoBehaviour {
	//--------------------------------------------------
	// 변수 선언 및 선언
	//--------------------------------------------------	

	// 오브젝트
	public OpenIABUtil openIAB;

	//--------------------------------------------------
	// 게임 참여자 함수
	//--------------------------------------------------	
	private void Awake()
	{
		// Runs in Awake so the billing setup is begun before any Start method can ask for a
		// purchase.
		openIAB.initializeIAB (true);
	}

	// Use this for initialization
	void Start () {
		
	}

	//--------------------------------------------------
	// 사용자 정의 함수
	// 	선언
	//--------------------------------------------------

	public void purchase(int index)
	{
		openIAB.purchaseProduct (index);
	}
}
