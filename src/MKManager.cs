/*
 * Runs a shop for three upgrades, Magnet, Repulsion and Burst, plus a rewarded video ad, all
 * persisted in PlayerPrefs. init_PlayerData reads coins, each upgrade's level and the last
 * selected toggle, then rebuilds the button labels and toggle states. ButtonUpgrade and Reset call
 * it again after writing new values, so labels are rebuilt from stored data. Coins go through
 * PlayerData, which writes them back to PlayerPrefs at once. Start loads the data and polls
 * checkAdsTime every five seconds, which together with HandleShowResult keeps a fifteen-minute
 * cooldown between rewarded ads through the stored LASTDATE timestamp.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;

public class MKManager : MonoBehaviour {
	public PlayerData PD;
	
	public Button B_Magnet;
	public Button B_Repulsion;
	public Button B_Burst;
	
	public Button B_MovieAD;
	
	public Toggle TB_Magnet;
	public Toggle TB_Repulsion;
	public Toggle TB_Burst;
	
	public Text T_Coin;
	
	public ParticleSystem PS_Magnet;
	public ParticleSystem PS_Repulsion;
	public ParticleSystem PS_Burst;
	
	Image Image_Magnet0, Image_Magnet1, Image_Magnet2, Image_Magnet3;
	Image Image_Repulsion0, Image_Repulsion1, Image_Repulsion2, Image_Repulsion3;
	Image Image_Burst0, Image_Burst1, Image_Burst2, Image_Burst3;
	
	/// <summary>
	/// Upgrade levels, where 0 means not owned. The next price is Default + Upgrade × level, e.g.
	/// Magnet at level 2 costs 5000 + 3000×2 = 11000.
	/// </summary>
	int Index_Magnet;
	int Index_Repulsion;
	int Index_Burst;
	
	/// <summary>
	/// 0, 1 or 2 for Magnet, Repulsion or Burst; a missing key reads as 0, so Magnet is selected by
	/// default.
	/// </summary>
	int Index_LastSelected;
	
	float Money_Magnet_Default = 5000;
	float Money_Magnet_Upgrade = 3000;
	
	float Money_Repulsion_Default = 30000;
	float Money_Repulsion_Upgrade = 7000;
	
	float Money_Burst_Default = 90000;
	float Money_Burst_Upgrade = 10000;
	
	void Start(){
		init_PlayerData();
		// The first check runs at once and then every five seconds, so the ad button's countdown
		// label updates at that step.
		InvokeRepeating("checkAdsTime",0f,5f);
	}
	
	void Update () {
		
	}
	
	
	public void init_PlayerData(){
		if(!Advertisement.isInitialized)
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID",true);
		
		// A missing key yields 0, so a fresh save starts with no coins; the label truncates the
		// float to an int.
		PD.Money = PlayerPrefs.GetFloat("Money");
		T_Coin.text = ((int)PD.Money).ToString();
		
		Index_Magnet = PlayerPrefs.GetInt("INDEX_MAGNET");
		// Magnet is never left at level 0: a fresh or reset save is promoted to level 1 and saved,
		// so its toggle is always usable.
		if(Index_Magnet == 0){
			PlayerPrefs.SetInt("INDEX_MAGNET",1);
			PlayerPrefs.Save();
			Index_Magnet = 1;
			TB_Magnet.interactable = true;
			B_Magnet.GetComponentInChildren<Text>().text = "Lv"+Index_Magnet+" "+(Money_Magnet_Default+Money_Magnet_Upgrade*Index_Magnet);
		}else{
			TB_Magnet.interactable = true;
			B_Magnet.GetComponentInChildren<Text>().text = "Lv"+Index_Magnet+" "+(Money_Magnet_Default+Money_Magnet_Upgrade*Index_Magnet);
		}
		
		Index_Repulsion = PlayerPrefs.GetInt("INDEX_REPULSION");
		// Unowned items keep their toggle disabled and show the purchase price instead of a level.
		if(Index_Repulsion == 0){
			TB_Repulsion.interactable = false;
			B_Repulsion.GetComponentInChildren<Text>().text = "BUY "+Money_Repulsion_Default;
		}else{
			TB_Repulsion.interactable = true;
			B_Repulsion.GetComponentInChildren<Text>().text = "Lv"+Index_Repulsion+" "+(Money_Repulsion_Default+Money_Repulsion_Upgrade*Index_Repulsion); 
		}
		
		Index_Burst = PlayerPrefs.GetInt("INDEX_BURST");
		if(Index_Burst == 0){
			TB_Burst.interactable = false;
			B_Burst.GetComponentInChildren<Text>().text= "BUY "+Money_Burst_Default; 
		}else{
			TB_Burst.interactable = true;
			B_Burst.GetComponentInChildren<Text>().text = "Lv"+Index_Burst+" "+(Money_Burst_Default+Money_Burst_Upgrade*Index_Burst);
		}
		
		Index_LastSelected = PlayerPrefs.GetInt("INDEX_LASTSELECTED");
		
		// Values outside 0–2 leave the toggles as they were.
		switch(Index_LastSelected){
		case 0:
			TB_Magnet.isOn = true;
			TB_Repulsion.isOn = false;
			TB_Burst.isOn = false;
			break;
		case 1:
			TB_Magnet.isOn = false;
			TB_Repulsion.isOn = true;
			TB_Burst.isOn = false;
			break;
		case 2:
			TB_Magnet.isOn = false;
			TB_Repulsion.isOn = false;
			TB_Burst.isOn = true;
			break;
		}
	}
	
	/// <summary>
	/// Toggles are matched by GameObject name, so the scene objects must keep these exact names. A
	/// selection is saved only when the toggle is switched on and its item is owned; switching one
	/// off saves nothing.
	/// </summary>
	public void ToggleButtonValueChanged(Toggle tb_selected){
		if(tb_selected.name.Equals("TB_Magnet")){
			if(tb_selected.isOn && Index_Magnet > 0){
				Index_LastSelected = 0;
				PlayerPrefs.SetInt("INDEX_LASTSELECTED",Index_LastSelected);
				PlayerPrefs.Save();
			}
		}else if(tb_selected.name.Equals("TB_Repulsion")){
			if(tb_selected.isOn && Index_Repulsion > 0){
				Index_LastSelected = 1;
				PlayerPrefs.SetInt("INDEX_LASTSELECTED",Index_LastSelected);
				PlayerPrefs.Save();
			}
		}else if(tb_selected.name.Equals("TB_Burst")){
			if(tb_selected.isOn && Index_Burst > 0){
				Index_LastSelected = 2;
				PlayerPrefs.SetInt("INDEX_LASTSELECTED",Index_LastSelected);
				PlayerPrefs.Save();
			}
		}
	}
	
	/// <summary>
	/// Each branch keeps the same order: charge through PD.costMoney, which persists the new
	/// balance; raise and save the level; rerun init_PlayerData so coins and prices reload; then
	/// select the item's toggle and save it as last selected. Level 0 charges the Default price,
	/// higher levels charge Default + Upgrade × level, and nothing happens when coins fall short.
	/// </summary>
	public void ButtonUpgrade(Button b_Selected){
		if(b_Selected.name.Equals("B_Magnet")){
			if(Index_Magnet == 0){
				if(Money_Magnet_Default <= PD.Money){
					PD.costMoney(Money_Magnet_Default);
					
					Index_Magnet++;
					PlayerPrefs.SetInt("INDEX_MAGNET",Index_Magnet);
					PlayerPrefs.Save();
					init_PlayerData();
					
					TB_Magnet.isOn = true;
					TB_Repulsion.isOn = false;
					TB_Burst.isOn = false;
					
					Index_LastSelected = 0;
					PlayerPrefs.SetInt("INDEX_LASTSELECTED",Index_LastSelected);
					PlayerPrefs.Save();
					
					// Stop before Play restarts the effect from the beginning even if it is still
					// playing; the button's AudioSource is handled the same way.
					PS_Magnet.Stop();
					PS_Magnet.Play();
					
					b_Selected.GetComponent<AudioSource>().Stop();
					b_Selected.GetComponent<AudioSource>().Play();
				}
			}else if((Money_Magnet_Default+Money_Magnet_Upgrade*Index_Magnet) <= PD.Money){
				
				PD.costMoney(Money_Magnet_Default+Money_Magnet_Upgrade*Index_Magnet);
				
				Index_Magnet++;
				PlayerPrefs.SetInt("INDEX_MAGNET",Index_Magnet);
				PlayerPrefs.Save();
				init_PlayerData();
				
				TB_Magnet.isOn = true;
				TB_Repulsion.isOn = false;
				TB_Burst.isOn = false;
				
				Index_LastSelected = 0;
				PlayerPrefs.SetInt("INDEX_LASTSELECTED",Index_LastSelected);
				PlayerPrefs.Save();
				
				PS_Magnet.Stop();
				PS_Magnet.Play();
				
				// The achievement is reported on every upgrade from level 1000 on; the leaderboard
				// receives the current level as the score each time.
				if(Index_Magnet >= 1000){
					SocialControl.AchievementComplete("YOUR_ACHIEVEMENT_MAGNET_1000_ID");	
				}
				
				SocialControl.LeaderboardRegister(Index_Magnet, "YOUR_LEADERBOARD_MAGNET_ID");
				
				b_Selected.GetComponent<AudioSource>().Stop();
				b_Selected.GetComponent<AudioSource>().Play();
				
			}
		}else if(b_Selected.name.Equals("B_Repulsion")){
			// Buying Repulsion costs 30000; after that, the level 1 upgrade costs 30000 + 7000×1 =
			// 37000.
			if(Index_Repulsion == 0){
				if(Money_Repulsion_Default <= PD.Money){
					
					PD.costMoney(Money_Repulsion_Default);
					
					Index_Repulsion++;
					PlayerPrefs.SetInt("INDEX_REPULSION",Index_Repulsion);
					PlayerPrefs.Save();
					init_PlayerData();
					
					TB_Magnet.isOn = false;
					TB_Repulsion.isOn = true;
					TB_Burst.isOn = false;
					
					Index_LastSelected = 1;
					PlayerPrefs.SetInt("INDEX_LASTSELECTED",Index_LastSelected);
					PlayerPrefs.Save();
					
					PS_Repulsion.Stop();
					PS_Repulsion.Play();
					
					b_Selected.GetComponent<AudioSource>().Stop();
					b_Selected.GetComponent<AudioSource>().Play();
				}
			}else if((Money_Repulsion_Default+Money_Repulsion_Upgrade*Index_Repulsion) <= PD.Money){
				
				PD.costMoney(Money_Repulsion_Default+Money_Repulsion_Upgrade*Index_Repulsion);
				
				Index_Repulsion++;
				PlayerPrefs.SetInt("INDEX_REPULSION",Index_Repulsion);
				PlayerPrefs.Save();
				init_PlayerData();
				
				TB_Magnet.isOn = false;
				TB_Repulsion.isOn = true;
				TB_Burst.isOn = false;
				
				Index_LastSelected = 1;
				PlayerPrefs.SetInt("INDEX_LASTSELECTED",Index_LastSelected);
				PlayerPrefs.Save();
				
				PS_Repulsion.Stop();
				PS_Repulsion.Play();
				
				if(Index_Repulsion >= 1000){
					SocialControl.AchievementComplete("YOUR_ACHIEVEMENT_REPULSION_1000_ID");	
				}
				
				SocialControl.LeaderboardRegister(Index_Repulsion, "YOUR_LEADERBOARD_REPULSION_ID");
				
				b_Selected.GetComponent<AudioSource>().Stop();
				b_Selected.GetComponent<AudioSource>().Play();
			}
		}else if(b_Selected.name.Equals("B_Burst")){
			// Buying Burst costs 90000, and the first upgrade costs 90000 + 10000×1 = 100000.
			if(Index_Burst == 0){
				if(Money_Burst_Default <= PD.Money){
					
					PD.costMoney(Money_Burst_Default);
					
					Index_Burst++;
					PlayerPrefs.SetInt("INDEX_BURST",Index_Burst);
					PlayerPrefs.Save();
					init_PlayerData();
					
					TB_Magnet.isOn = false;
					TB_Repulsion.isOn = false;
					TB_Burst.isOn = true;
					
					Index_LastSelected = 2;
					PlayerPrefs.SetInt("INDEX_LASTSELECTED",Index_LastSelected);
					PlayerPrefs.Save();
					
					PS_Burst.Stop();
					PS_Burst.Play();
					
					b_Selected.GetComponent<AudioSource>().Stop();
					b_Selected.GetComponent<AudioSource>().Play();
				}
			}else if((Money_Burst_Default+Money_Burst_Upgrade*Index_Burst) <= PD.Money){
				
				PD.costMoney(Money_Burst_Default+Money_Burst_Upgrade*Index_Burst);
				
				Index_Burst++;
				PlayerPrefs.SetInt("INDEX_BURST",Index_Burst);
				PlayerPrefs.Save();
				init_PlayerData();
				
				TB_Magnet.isOn = false;
				TB_Repulsion.isOn = false;
				TB_Burst.isOn = true;
				
				Index_LastSelected = 2;
				PlayerPrefs.SetInt("INDEX_LASTSELECTED",Index_LastSelected);
				PlayerPrefs.Save();
				
				PS_Burst.Stop();
				PS_Burst.Play();
				
				if(Index_Burst >= 1000){
					SocialControl.AchievementComplete("YOUR_ACHIEVEMENT_BURST_1000_ID");	
				}
				
				SocialControl.LeaderboardRegister(Index_Burst, "YOUR_LEADERBOARD_BURST_ID");
				
				b_Selected.GetComponent<AudioSource>().Stop();
				b_Selected.GetComponent<AudioSource>().Play();
			}
		}
	}
	
	public void ShowAd() {
		// The ad is shown only when a network is reachable and the ad service reports ready;
		// otherwise the press does nothing, not even the sound.
		if (Application.internetReachability != NetworkReachability.NotReachable && Advertisement.IsReady ())
		{
			B_MovieAD.GetComponent<AudioSource>().Play();
			
			ShowOptions options = new ShowOptions ();
			options.resultCallback = HandleShowResult;
			// The outcome arrives in HandleShowResult through the result callback.
			Advertisement.Show (null, options);
		}
	}
	
	void HandleShowResult (ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			
			// The view count is raised before paying, so the first finished ad pays 20000 + 1×3000
			// = 23000 and each later one pays 3000 more.
			int AD = PlayerPrefs.GetInt("AD")+1;
			PlayerPrefs.SetInt("AD",AD);
			PlayerPrefs.Save();
			
			PD.earnMoney(20000+AD*3000);
			
			// Re-reads the stored balance that earnMoney just saved and refreshes the coin label.
			PD.Money = PlayerPrefs.GetFloat("Money");
			T_Coin.text = ((int)PD.Money).ToString();
			
			B_MovieAD.interactable = false;
			B_MovieAD.GetComponentInChildren<Text>().text = "15 mins left";
			
			// Stored as text in UTC; checkAdsTime parses it back with DateTime.Parse to measure
			// the cooldown.
			PlayerPrefs.SetString("LASTDATE",DateTime.UtcNow.ToString());
			PlayerPrefs.Save();
			
			
			
			break;
		// Skipped or failed ads give no reward and start no cooldown.
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}
	
	public void Reset()
	{
		// Wipes every PlayerPrefs key, including coins, levels, the ad count and the cooldown
		// timestamp, then rebuilds the UI, which puts Magnet back at level 1.
		PlayerPrefs.DeleteAll();
		init_PlayerData();
	}
	
	public void checkAdsTime(){
		// An empty timestamp means no ad has finished since the last reset, so the button is
		// enabled. Labels show the reward of the next view, using the stored count plus one.
		if(PlayerPrefs.GetString("LASTDATE").Length<1){
			B_MovieAD.interactable = true;
			int AD = PlayerPrefs.GetInt("AD")+1;
			int money = (int)(20000+AD*3000);
			B_MovieAD.GetComponentInChildren<Text>().text = "Free "+money.ToString() +" Coins";
		}else{
			DateTime NowDate = DateTime.Parse(PlayerPrefs.GetString("LASTDATE"));
			DateTime CurrentDate = DateTime.UtcNow;
			// Time elapsed since the last finished ad, from the difference in ticks.
			TimeSpan timeInterval = new TimeSpan(CurrentDate.Ticks - NowDate.Ticks);
			if(timeInterval.TotalMinutes < 15){		
				B_MovieAD.interactable = false;
				
				// Remaining minutes are rounded up: with 3.2 minutes elapsed, the label shows 12
				// mins left (ceil of 11.8).
				int time = Mathf.CeilToInt(15 - (float)timeInterval.TotalMinutes);
				B_MovieAD.GetComponentInChildren<Text>().text = time.ToString()+" mins left";
			}else{
				B_MovieAD.interactable = true;
				int AD = PlayerPrefs.GetInt("AD")+1;
				int money = (int)(20000+AD*3000);
				B_MovieAD.GetComponentInChildren<Text>().text = "Free "+money.ToString() +" Coins";
			}
		}
	}
}
