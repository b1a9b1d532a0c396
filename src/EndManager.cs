/*
 * Button handlers for an end screen that show the platform leaderboard, reload the play scene or
 * return to the intro scene.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
public class EndManager : MonoBehaviour 
{
    public void ShowRank() {
        Social.ShowLeaderboardUI();
    }
    public void Replay() {
        Debug.Log("XX");
        Application.LoadLevel("scMoneyKit");
    }
    public void MainMenu()
    {
        Application.LoadLevel("scIntro");
    }
}
