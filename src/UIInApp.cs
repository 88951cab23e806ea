/*
 * Drives a store screen. It shows each pack's amount as a grouped number and sends purchase
 * requests to GP8UtilityInAppStoreKit while a "connecting" overlay is shown. It also listens for
 * the kit's status event only while enabled. When a cash purchase completes, the coins go to
 * CashFlow. Any status hides the overlay and refreshes the total-coins label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIInApp : MonoBehaviour
{
	private int TotalCoins;	
	private string message = string.Empty;
   	private string selectedPurchase;
	private Dictionary<string, string> commonDictionary = new Dictionary<string, string>();
	public UIButton buttonRestorePurchases;

	public UITexture textureConnectingAppStore;

	public int _bronzeCash;
	public int _silverCash;
	public int _goldCash;
	public int _platinumCash;

	public UILabel _bronzeLabel;
	public UILabel _silverLabel;
	public UILabel _goldLabel;
	public UILabel _platinumLabel;
	public UILabel _labelTotalCoins;

	private int OverallTotalCoins;
	
	void Start ()
	{
		textureConnectingAppStore.gameObject.SetActive(false);
		_bronzeLabel.text = GetFormattedTotalCash(_bronzeCash);
		_silverLabel.text = GetFormattedTotalCash(_silverCash);
		_goldLabel.text = GetFormattedTotalCash(_goldCash);
		_platinumLabel.text = GetFormattedTotalCash(_platinumCash);
		buttonRestorePurchases.gameObject.SetActive(false);
	}

	void Update ()
	{
	}

	void OnEnable()
	{                
            // The subscription is paired with removal in OnDisable, so a disabled screen is not
            // called and re-enabling does not add the handler twice.
            GP8UtilityInAppStoreKit.InAppsUtilityEventListener += InAppsUtilityEventListener;
	}
	
	void OnDisable ()
	{
		GP8UtilityInAppStoreKit.InAppsUtilityEventListener -= InAppsUtilityEventListener;
	}

	public string GetFormattedTotalCash(int value)
	{
		// The "n0" format adds group separators and no decimals in the current culture, e.g. 12500
		// becomes "12,500" in en-US.
		return string.Format("{0:n0}", value);
	}	
		
	public void onPlatinumPack()
	{
		// The overlay stays up until InAppsUtilityEventListener reports a status.
		textureConnectingAppStore.gameObject.SetActive(true);
		print("Platinum");
		GP8UtilityInAppStoreKit.ClickedPurchaseButtonForPackageType(GP8InAppPurchasePackageType.PackageTypePlatinum);
	}

	public void onGoldPack()
	{
		textureConnectingAppStore.gameObject.SetActive(true);
		print("Gold");
		GP8UtilityInAppStoreKit.ClickedPurchaseButtonForPackageType(GP8InAppPurchasePackageType.PackageTypeGold);
	}

	public void onSilverPack()
	{
		textureConnectingAppStore.gameObject.SetActive(true);
		print("Silver");
		GP8UtilityInAppStoreKit.ClickedPurchaseButtonForPackageType(GP8InAppPurchasePackageType.PackageTypeSilver);
	}

	public void onBronzePack()
	{
		textureConnectingAppStore.gameObject.SetActive(true);
		print("Bronze");
		GP8UtilityInAppStoreKit.ClickedPurchaseButtonForPackageType(GP8InAppPurchasePackageType.PackageTypeBronze);
	}

	public void onRemoveAdsPack()
	{
		textureConnectingAppStore.gameObject.SetActive(true);
		print("Remove");
		GP8UtilityInAppStoreKit.ClickedPurchaseButtonForPackageType(GP8InAppPurchasePackageType.PackageTypeRemoveAds);
	}

	public void onRestorePurchasePack()
	{
		textureConnectingAppStore.gameObject.SetActive(true);
		print("Restore");
		GP8UtilityInAppStoreKit.ClickedPurchaseButtonForPackageType(GP8InAppPurchasePackageType.PackageTypeRestorePurchases);
	}

	void InAppsUtilityEventListener(GP8InAppPurchaseStatus status,int coinsToAdd)
	{
		if(status == GP8InAppPurchaseStatus.InAppPurchaseCompletedForCash)
		{
           CashFlow.AddCashToTotal(coinsToAdd);
        }
			// This runs for every status, not only a successful purchase, so a failed or cancelled
			// request also clears the overlay.
			StartCoroutine(InAppComplete());
	}

	void onBack()
	{
       // Loads the MainMenu scene by name, so that scene must be in the build.
       Application.LoadLevel("MainMenu");
    } 	    	 	
	
	IEnumerator InAppComplete()
	{
        textureConnectingAppStore.gameObject.SetActive(false);
       	_labelTotalCoins.text = CashFlow.GetFormattedTotalCash();
		yield return new WaitForSeconds(2.5f);
	}

	 IEnumerator StartCashInfoUpdateAnimation(int _oldCashAmount,int _newCashAmount)
    {
        int delay = 15;
        // Integer division drops the remainder: from 0 to 100 the step is 6, and the last value
        // shown (i = 14) is 84.
        int differencePerDelay = (_newCashAmount-_oldCashAmount) / delay;
        
        for(int i = 0; i < delay ; i++)
        {
            yield return new WaitForSeconds(.05f);
            ShowFormattedCashInfoOnTopBar(_oldCashAmount + (i*differencePerDelay));
        }
        
        string currency = "c";
    }

    void ShowFormattedCashInfoOnTopBar(int _cashAmount)
    {
        string currency = "c";
        string cashString = string.Format("{0:n0}", _cashAmount);
    }
}
