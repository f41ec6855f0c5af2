/*
 * Turns store purchase results into saved rewards and drives the purchase screen. Start subscribes
 * to the store plugin's success and failure events. Each Purchase button handler requests item
 * data for all four SKUs and then starts a purchase for one of them. On success, the receipt's SKU
 * picks a save key and amount for SaveLoadManager.BuyAndSaveStars. The black-hole pack also adds
 * delete clicks and broadcasts UpdateClicksToDeleteBlackHoles so InGameMenu refreshes its counter.
 * BringIn and Dismiss show and hide the panels in response to GuiEvents messages.
 */
using UnityEngine;

public class InApp : MonoBehaviour
{
    private const string smallsp = "ru.samplestudio.circulus.smallsp";
	private const string mediumsp = "ru.samplestudio.circulus.mediumsp";
	private const string largesp = "ru.samplestudio.circulus.largesp";
	private const string blackholessp = "ru.samplestudio.circulus.blackholes";
	
	public UIPanel[] panels;
	
    private AmazonReceipt amazonReceipt;

	void Start()
    {
		AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessfulEvent;
		AmazonIAPManager.purchaseFailedEvent += purchaseFailedEvent;
	}
	
	
	void purchaseSuccessfulEvent( AmazonReceipt receipt )
    {
        int starsInSP = 0;
        // A SKU that matches none of the four constants gives no reward.
        switch (receipt.sku)
        {
            case smallsp:
                SaveLoadManager.BuyAndSaveStars("smallsp", 30); //30
                break;
            case mediumsp:
                SaveLoadManager.BuyAndSaveStars("mediumsp", 60); //60
                break;
            case largesp:
                SaveLoadManager.BuyAndSaveStars("largesp", 100); //100
                break;
            case blackholessp:
                SaveLoadManager.BuyAndSaveStars("blackholessp", 15); //15
                // Adds 10 to the "blackholessp_click" key;
                // InGameMenu.OnDeleteBlackHolesButtonClick takes one away for each use.
                SaveLoadManager.BuyAndSaveStars("blackholessp" + "_click", 10);
                Messenger.Broadcast(GuiEvents.UpdateClicksToDeleteBlackHoles);
                break;
        }
	}
	
	
	void purchaseFailedEvent( string reason ){
	}
	

	public void PurchaseSmallSP() {
		AllEtceteraManager.ShowLoadingMessage("Loading ...");
		
		// Item data for all four products is requested again before every single purchase.
		AmazonIAP.initiateItemDataRequest( 
			new string[] {
				smallsp,
				mediumsp,
				largesp,
				blackholessp
			}
		);
		AmazonIAP.initiatePurchaseRequest( smallsp );
		// The loading message is hidden as soon as both requests have been sent, before any
		// purchase event arrives.
		AllEtceteraManager.HideLoadingMessage();
	}
	
	public void PurchaseMediumSP() {
		AllEtceteraManager.ShowLoadingMessage("Loading ...");
		
		AmazonIAP.initiateItemDataRequest( 
			new string[] {
				smallsp,
				mediumsp,
				largesp,
				blackholessp
			}
		);
		AmazonIAP.initiatePurchaseRequest( mediumsp );
		AllEtceteraManager.HideLoadingMessage();
	}
	
	public void PurchaseLargeSP() {
		AllEtceteraManager.ShowLoadingMessage("Loading ...");
		
		AmazonIAP.initiateItemDataRequest( 
			new string[] {
				smallsp,
				mediumsp,
				largesp,
				blackholessp
			}
		);
		AmazonIAP.initiatePurchaseRequest( largesp );
		AllEtceteraManager.HideLoadingMessage();
	}
	
	public void PurchaseBlackHolesSP() {
		AllEtceteraManager.ShowLoadingMessage("Loading ...");
		
		AmazonIAP.initiateItemDataRequest( 
			new string[] {
				smallsp,
				mediumsp,
				largesp,
				blackholessp
            }
		);
		AmazonIAP.initiatePurchaseRequest( blackholessp );
		AllEtceteraManager.HideLoadingMessage();
	}
	
	
	public void BringIn()
	{
	    foreach ( UIPanel panel in panels )
            panel.BringIn();
	}
	
	public void Dismiss()
	{
        foreach (UIPanel panel in panels)
            panel.Dismiss();
	}
	
	public void OnBackButtonClick()
	{
		AudioManager.A.OnSound("button_click", 1f);
		
        // The world-select screen is asked to appear first, then these panels are hidden.
        Messenger.Broadcast(GuiEvents.WorldSelectBringIn);
		Dismiss();
	}
	
	void OnEnable()
    {
        // Listening only while enabled means a disabled object ignores InAppBringIn.
        Messenger.AddListener(GuiEvents.InAppBringIn, BringIn);
    }
	
	void OnDisable()
    {
        Messenger.RemoveListener(GuiEvents.InAppBringIn, BringIn);
    }

}
