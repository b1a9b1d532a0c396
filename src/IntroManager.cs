/*
 * Sets up the intro menu: on start it reads the saved "ENDING" and "Audio" values from PlayerPrefs
 * to enable the two coin buttons and set the sound state and icon. Each button handler first plays
 * the click clip on B_Start's AudioSource, then loads a scene, flips the audio setting, or opens
 * social screens through SocialControl. Audio 1 means paused and 2 means playing, and the sound
 * button's sprite follows the same value.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroManager : MonoBehaviour {

	public Button B_CoinX3;
	public Button B_CoinX6;
	public Button B_Sound;
	public Button B_Start;

	void Awake (){
		Application.targetFrameRate = 60;
	}

	void Start () {
		// ENDING acts like two flags: 1 enables only the x3 button, 2 only x6, 3 both, 0 neither;
		// any other value leaves the buttons as set in the scene.
		if(PlayerPrefs.GetInt("ENDING") == 0){ B_CoinX3.interactable = false; B_CoinX6.interactable = false; }
		else if(PlayerPrefs.GetInt("ENDING") == 1){ B_CoinX3.interactable = true; B_CoinX6.interactable = false; }
		else if(PlayerPrefs.GetInt("ENDING") == 2){ B_CoinX3.interactable = false; B_CoinX6.interactable = true; }
		else if(PlayerPrefs.GetInt("ENDING") == 3){ B_CoinX3.interactable = true; B_CoinX6.interactable = true; }

		// GetInt returns 0 for a key never saved, so a first launch stores 2 and starts with sound
		// on.
		if(PlayerPrefs.GetInt("Audio") == 0){
			PlayerPrefs.SetInt("Audio",2);
			PlayerPrefs.Save();
			AudioListener.pause = false;
			B_Sound.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/GUI/Intro/Intro_B_Sound1");
		}
		else if(PlayerPrefs.GetInt("Audio") == 1){
			AudioListener.pause = true;
			B_Sound.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/GUI/Intro/Intro_B_Sound0");
		}
		else if(PlayerPrefs.GetInt("Audio") == 2){
			AudioListener.pause = false;
			B_Sound.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/GUI/Intro/Intro_B_Sound1");
		}
	}

	public void sceneMove(string sceneName){
		B_Start.GetComponent<AudioSource> ().Play ();
		Application.LoadLevel(sceneName);
	}

	public void Toggle_Sound(){
		B_Start.GetComponent<AudioSource> ().Play ();
		// Values other than 1 or 2 change nothing here.
		if(PlayerPrefs.GetInt("Audio") == 1){
			PlayerPrefs.SetInt("Audio",2);
			PlayerPrefs.Save();
			AudioListener.pause = false;
			B_Sound.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/GUI/Intro/Intro_B_Sound1");
		}
		else if(PlayerPrefs.GetInt("Audio") == 2){
			PlayerPrefs.SetInt("Audio",1);
			PlayerPrefs.Save();
			AudioListener.pause = true;
			B_Sound.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/GUI/Intro/Intro_B_Sound0");
		}
	}

	public void moreGames(){
		B_Start.GetComponent<AudioSource> ().Play ();
	}

	public void ShowLeaderboard(){
		B_Start.GetComponent<AudioSource> ().Play ();
		SocialControl.ShowLeaderboard ();
	}

	public void ShowAchievement(){
		B_Start.GetComponent<AudioSource> ().Play ();
		SocialControl.ShowAchievement ();
	}
}
