/*
 * Wraps OpenIAB in-app billing for the product IDs in skuArray, and everything else addresses a
 * product by its index in that array. initializeIAB starts billing; once the billing-supported
 * event arrives, _isInitialized becomes true and, if requested, the inventory is queried. A
 * successful query caches the inventory that the purchase lookups read, so getPurchase,
 * hasPurchase and hasPurchases require that query to have completed first. A completed purchase
 * tells PD to run didEndPurchase and grants money or an achievement chosen by the bought product's
 * index.
 */
using UnityEngine;
using OnePF;

public class OpenIABUtil : MonoBehaviour {
    public string googlePublicKey;
    public string[] skuArray;
    /// <summary>
    /// Set by initializeIAB and read by billingSupportedEvent to decide whether to query the
    /// inventory as soon as billing is ready.
    /// </summary>
    private bool checkingInventoryFirst;
    /**
     * 初期化したかどうか
     */
    private bool _isInitialized = false;

    /*
     * 在庫
     */
    private Inventory _inventory;

    public PlayerData playerData;
    public PanelDetailControl PD;

    /// <summary>
    /// Handlers are attached only while this component is enabled, so billing results arriving
    /// while it is disabled reach none of the handlers below.
    /// </summary>
    private void OnEnable() {
        // Listen to all events
        OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    /// <summary>
    /// Detaches exactly the handlers added in OnEnable, so a re-enabled component never holds two
    /// copies of one subscription.
    /// </summary>
    private void OnDisable() {
        OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    void Start() {
        // マスターIDとストアIDをマッピングする.
		foreach( string sku in skuArray ){
			// Each ID maps to the same ID for the iOS store, so skuArray entries must already be
			// the store's product IDs.
			OpenIAB.mapSku(sku, OpenIAB_iOS.STORE, sku);
        }
    }

    /**
     * 初期化しているか
     */
    public bool isInitializeIAB() {
        return _isInitialized;
    }

    /// <summary>
    /// Results come back asynchronously through billingSupportedEvent or billingNotSupportedEvent,
    /// not from this call.
    /// </summary>
    public void initializeIAB(bool checkingInventory) {
        checkingInventoryFirst = checkingInventory;
        // ビリングを初期化する
        Options options = new Options();
        // The Google key is passed only when one is set; an empty field sends no key for that
        // store.
        if (!string.IsNullOrEmpty(googlePublicKey)) {
            options.storeKeys[OpenIAB_Android.STORE_GOOGLE] = googlePublicKey;
        }
        OpenIAB.init(options);
    }

    /**
     * SKU情報を取得する
     */
    public string[] getSkuArray() {
        return skuArray;
    }

    /** 
      * 課金アイテム情報の更新
      */
    public void queryInventory() {
        OpenIAB.queryInventory(skuArray);
    }

    /**
     * 課金処理
     */
    public void purchaseProduct(int index) {
        // index must lie inside skuArray; the second argument passes an empty payload.
        OpenIAB.purchaseProduct(skuArray[index], string.Empty);
    }

    /**
     * 消費可能なアイテムの消費
     */
    public void consumeProduct(int index) {
        // Does nothing until an inventory has been cached or when that product has no recorded
        // purchase.
        if(_inventory != null && _inventory.HasPurchase(skuArray[index])) {
            OpenIAB.consumeProduct(_inventory.GetPurchase(skuArray[index]));
        }
    }

    /**
     * 課金リストを取得する
     */
    public Inventory getInventory() {
        return _inventory;
    }

    /**
     * 課金情報を取得する
     */
    public Purchase getPurchase(int index) {
        return _inventory.GetPurchase(skuArray[index]);
    }

    /**
     * 課金情報をもっているか調べる
     */
    public bool hasPurchase(int index) {
        return _inventory.HasPurchase(skuArray[index]);
    }

    /**
     * 何か課金情報があるか
     */
    public bool hasPurchases() {
        // Returns true when at least one product in skuArray has a purchase in the cached
        // inventory, and false for an empty skuArray; retb is always true, so one match sets
        // retbb.
        bool retb = true;
        bool retbb = false;
        for(int i=0;i<skuArray.Length;i++) {
            if(_inventory.HasPurchase(skuArray[i])){
                retbb |= retb;
			}
        }
        return retbb;
    }

    /**
     * ReStore
     */
 	public void Restore() {
        OpenIAB.restoreTransactions();
	}

    // 以下イベントハンドラーたち
    private void billingSupportedEvent() {
        Debug.Log("billingSupportedEvent");
        _isInitialized = true;
        if(checkingInventoryFirst) {
            queryInventory();
        }
    }

    private void billingNotSupportedEvent(string error) {
        Debug.Log("billingNotSupportedEvent: " + error);
    }

    private void consumePurchaseFailedEvent(string error) {
        Debug.Log("consumePurchaseFailedEvent: " + error);
    }

    private void consumePurchaseSucceededEvent(Purchase purchase) {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);
    }

    private void purchaseFailedEvent(int errorCode, string errorMessage) {
        Debug.Log("purchaseFailedEvent: " + errorMessage);
        // Failure and success both resume PD's didEndPurchase coroutine, started by name.
        PD.StartCoroutine("didEndPurchase");
    }

    private void purchaseSucceededEvent(Purchase purchase) {
        Debug.Log("purchaseSucceededEvent: " + purchase);
        PD.StartCoroutine("didEndPurchase");
        for(int i=0 ; i<skuArray.Length ; i++)
        {
            if(purchase.Sku.Equals(skuArray[i]))
            {
                // The reward depends on the product's index, not its ID: the product at index 2
                // earns 45000, indexes 8 to 19 grant nothing, and indexes 20 to 24 exist only when
                // skuArray has at least 21 entries. The loop does not stop at a match, so an ID
                // listed twice is rewarded twice.
                switch(i)
                {
                case 0:
                    playerData.earnMoney(10000f);
                    break;
                case 1:
                    playerData.earnMoney(28000f);
                    break;
                case 2:
                    playerData.earnMoney(45000f);
                    break;
                case 3:
                    playerData.earnMoney(80000f);
                    break;
                case 4:
                    playerData.earnMoney(170000f);
                    break;
                case 5:
                    playerData.earnMoney(270000f);
                    break;
                case 6:
                    playerData.earnMoney(399000f);
                    break;
                case 7:
                    playerData.earnMoney(1980000f);
                    break;
                case 20:
                    //購入完了時の処理
                    SocialControl.AchievementComplete("YOUR_ACHIEVEMENT_ID_1");
                    break;
                case 21:
                    //購入完了時の処理
                    SocialControl.AchievementComplete("YOUR_ACHIEVEMENT_ID_2");
                    break;
                case 22:
                    //購入完了時の処理
                    SocialControl.AchievementComplete("YOUR_ACHIEVEMENT_ID_3");
                    break;
                case 23:
                    //購入完了時の処理
                    SocialControl.AchievementComplete("YOUR_ACHIEVEMENT_ID_4");
                    break;
                case 24:
                    //購入完了時の処理
                    SocialControl.AchievementComplete("YOUR_ACHIEVEMENT_ID_5");
                    break;
                default:
                    break;
                }
            }
        }
    }

    private void queryInventoryFailedEvent(string error) {
        Debug.Log("queryInventoryFailedEvent: " + error);
    }

    private void queryInventorySucceededEvent(Inventory inventory) {
        Debug.Log("queryInventorySucceededEvent: " + inventory);
        // A null result keeps any previously cached inventory.
        if(inventory != null) {
            _inventory = inventory;
        }
    }
}
