/*
 * Keeps one persistent component that sets up the AppsFlyer SDK and forwards purchase, level and
 * custom events to it as string-keyed parameter dictionaries. SetupAppsFlyer stores the dev key
 * and app id in static fields. It must run before this component's Start, because Start calls
 * InitAppsFlyer, which hands those values to the SDK once. Awake keeps the first instance across
 * scene loads and destroys any later copy. Each static Track method logs an error and sends
 * nothing while no instance exists; otherwise it builds its parameters and calls trackRichEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Shared.Plugins.AppsFlyer;
using Soomla.Store;

/// <summary>
/// Class for integration AppsFlyer sdk
/// </summary>
public class AppsFlyerHelper : MonoBehaviour 
{
	#region Private members
	
    /// <summary>
    /// Set by the first Awake. The Track methods use it only as a guard before calling the SDK.
    /// </summary>
    private static AppsFlyerHelper Instance = null;

    static string AppsFlyerDevKey = string.Empty;
    static string AppId = string.Empty;

    bool isDeviceTokenAdded = false;

    string DeviceToken = string.Empty;

    #endregion

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            // Destroying the copy's whole GameObject keeps Instance on the original, so the copy
            // never reaches Start and never sets up the SDK a second time.
            DestroyImmediate(gameObject, true);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
    }

    void Start() 
	{
		// Init AppsFlyer helper
        InitAppsFlyer();
	}

    void FixedUpdate()
    {
    }

	#region Esentials functions

    /// <summary>
    /// Setups the AppsFlyer.
    /// </summary>
    public static void SetupAppsFlyer(string AppsFlyerDevKey, string AppId)
    {
        AppsFlyerHelper.AppsFlyerDevKey = AppsFlyerDevKey;
        AppsFlyerHelper.AppId = AppId;
    }

	/// <summary>
	/// Inits the AppsFlyer functionality
	/// </summary>
	void InitAppsFlyer()
	{
		// Reads the statics at Start time. If SetupAppsFlyer has not run by then, they still hold
		// their initial empty values.
		AppsFlyer.setAppsFlyerKey(AppsFlyerDevKey);
        AppsFlyer.setIsDebug(false);
        AppsFlyer.setAppID(AppId);
        AppsFlyer.setGCMProjectNumber("YOUR_GCM_PROJECT_NUMBER");
        // Validation and conversion results are routed by name to the object and methods given
        // here, so those must exist for the callbacks to arrive.
        AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess", "onInAppBillingFailure");
        AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks", "didReceiveConversionData", "didReceiveConversionDataWithError");
	}

    #endregion
    #region External InApp methods
	
	/// <param name="eventType">Event type.</param>
	/// <param name="eventParameters">Event parameters.</param>
	public static void TrackCustomEvent(AFInAppEventParameterName eventType, Dictionary<string,string> eventParameters)
	{
		if(Instance == null)
		{
			Debug.LogError("AppsFlyer instance null!!!");
			return;
		}

		AppsFlyer.trackRichEvent(eventType, eventParameters);
	}

	public static void TrackPurchaseEvent(PurchaseType purchasableItem)
	{
		if(Instance == null)
		{
			Debug.LogError("AppsFlyer instance null!!!");
			return;
		}

        Dictionary<string, string> parameters = new Dictionary<string, string>();

		// Market purchases report the store's currency code and price. Any other purchase is read
		// as a virtual-item purchase, with "COIN" as currency and GetPrice as revenue. Quantity is
		// always "1".
		if (purchasableItem is PurchaseWithMarket)
		{
			var marketPurschase = purchasableItem as PurchaseWithMarket;
            parameters.Add(AFInAppEventParameterName.CURRENCY, marketPurschase.MarketItem.MarketCurrencyCode);
            parameters.Add(AFInAppEventParameterName.REVENUE, marketPurschase.MarketItem.Price.ToString());
        }
		else
		{
			var virtualItemPurchase = purchasableItem as PurchaseWithVirtualItem;
            parameters.Add(AFInAppEventParameterName.CURRENCY, "COIN");
            parameters.Add(AFInAppEventParameterName.REVENUE, virtualItemPurchase.GetPrice());
		}

        parameters.Add(AFInAppEventParameterName.QUANTITY, "1");
        AppsFlyer.trackRichEvent(AFInAppEventParameterName.PURCHASE, parameters);
	}

	public static void TrackLevelAchived(int difficult, int spentTime)
	{
		if(Instance == null)
		{
			Debug.LogError("AppsFlyer instance null!!!");
			return;
		}

        Dictionary<string, string> parameters = new Dictionary<string, string>();

        // The difficulty is sent as the level and the spent time as the score, both as decimal
        // strings; for example, 3 and 45 become "3" and "45".
        parameters.Add(AFInAppEventParameterName.LEVEL, difficult.ToString());
        parameters.Add(AFInAppEventParameterName.SCORE, spentTime.ToString());

        AppsFlyer.trackRichEvent(AFInAppEventParameterName.LEVEL_ACHIEVED, parameters);
	} 

    #endregion
}
