using UnityEngine;

public class SocialControl : MonoBehaviour 
{
	public static SocialControl socialControl;

	void Awake()
	{
		// The first instance survives scene loads and later copies destroy themselves. Every copy
		// still requests sign-in.
		if (socialControl != null)
		{
			Destroy(this.gameObject);
		}
		else
		{
			DontDestroyOnLoad(this.gameObject);
			socialControl = this;
		}
		Social.localUser.Authenticate((bool success) =>
		{
			return;
		});
	}
	
	public static void AchievementComplete(string key)
	{
#if UNITY_IOS
		IOSAchievement._ReportAchievement(key, 100f);
#else
		// key is the achievement ID, reported complete, and the report result is ignored.
		Social.ReportProgress(key, 100.0, (bool success) =>
		{
		});
#endif
	}

	public static void LeaderboardRegister(int score, string key)
	{
		// key is the leaderboard ID, and the report result is ignored.
		Social.ReportScore(score, key, (bool success) => 
		{
		});
	}
	
	public static void ShowAchievement()
	{
		Social.ShowAchievementsUI();
    }
	
	public static void ShowLeaderboard()
	{
		Social.ShowLeaderboardUI();
	}
	
}
