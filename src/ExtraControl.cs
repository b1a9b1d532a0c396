/*
 * Sets the two coin-multiplier buttons from the saved ENDING value, and offers buttons that load
 * the bad or the true ending scene.
 */
using UnityEngine;
using UnityEngine.UI;
public class ExtraControl : MonoBehaviour 
{
    public Button B_CoinX3;
    public Button B_CoinX6;
	void Start () 
    {
        // ENDING 0 disables both buttons, 1 enables only X3, 2 enables only X6 and 3 enables both;
        // any other value leaves the states set in the scene.
        if (PlayerPrefs.GetInt("ENDING") == 0) {
            B_CoinX3.interactable = false;
            B_CoinX6.interactable = false;
        } else if (PlayerPrefs.GetInt("ENDING") == 1) {
            B_CoinX3.interactable = true;
            B_CoinX6.interactable = false;
        } else if (PlayerPrefs.GetInt("ENDING") == 2) {
            B_CoinX3.interactable = false;
            B_CoinX6.interactable = true;
        } else if (PlayerPrefs.GetInt("ENDING") == 3) {
            B_CoinX3.interactable = true;
            B_CoinX6.interactable = true;
        }
	}
	public void ShowBad () {
        Application.LoadLevel("scEndingBad");
	}
    public void ShowTrue()
    {
        Application.LoadLevel("scEndingTrue");
	}
}
