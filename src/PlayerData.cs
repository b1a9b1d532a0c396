/*
 * Holds the coin balance, mirrored in the PlayerPrefs key Money, and per-item flags: 1 after
 * purchase, -1 after refund.
 */
using UnityEngine;

public class PlayerData : MonoBehaviour {
	public float Money;
	
	
	public void purchaseItem(string itemID){
		PlayerPrefs.SetInt(itemID,1);
		PlayerPrefs.Save();
	}
	
	public void refundItem(string itemID){
		PlayerPrefs.SetInt(itemID,-1);
		PlayerPrefs.Save();
	}
	
	public void earnMoney(float getMoney){
		// Reloads the stored balance first, so unsaved changes to Money are discarded.
		Money = PlayerPrefs.GetFloat("Money");
		Money+=getMoney;
		PlayerPrefs.SetFloat("Money",Money);
		PlayerPrefs.Save();
	}
	
	public void costMoney(float putMoney){
		Money = PlayerPrefs.GetFloat("Money");
		Money-=putMoney;
		PlayerPrefs.SetFloat("Money",Money);
		PlayerPrefs.Save();
	}
}
