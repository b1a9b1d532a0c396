using UnityEngine;
using UnityEngine.UI;

public class B_Action : MonoBehaviour {
    
    // 게임 참여자 함수

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    // 버튼 액션
    // 	게임시 오른쪽 상단의 버튼의 액션을 정의.
    public void ButtonAction(Button b_Action)
    {
        //set button focus
        b_Action.Select();

        // 현재 누른 버튼에 따른 동작 설정
        if(b_Action.name.Equals("B_Magnet"))
        {
        }
        else if(b_Action.name.Equals("B_Resulsion"))
        {
        }
        else if(b_Action.name.Equals("B_Burst"))
        {
        }
    }
}
