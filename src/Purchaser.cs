/*
 * Sets up Unity IAP with a fixed list of product IDs, starts purchases by index and reports each
 * outcome to a caller-supplied callback, 1 for success and 0 for failure. Awake fills the
 * ID-to-price map and starts initialization; OnInitialized stores the controller and extensions,
 * collects localized price strings in ID order and scans stored receipts for a subscription.
 * DoIapPurchase must be called before a purchase, since it stores the callback that
 * ProcessPurchase and OnPurchaseFailed invoke. Completed purchases are also reported with their
 * listed price to two reporting calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;
using CommonWorkFlow;
using AIPathfinding.RVO;
using AIPathfinding;
using SimpleJson;

public class Purchaser : MonoBehaviour, IStoreListener
{

    private IStoreController m_Controller;

    private IExtensionProvider m_StoreExtensionProvider;
    private IAppleExtensions m_AppleExtensions;
    private IGooglePlayStoreExtensions m_GooglePlayStoreExtensions;
    Action<int> payAtion;
    CrossPlatformValidator validator;
	/// <summary>
	/// Product IDs; an ID's index is the id passed to DoIapPurchase and the position of its price
	/// in payCashs and DayPrices.
	/// </summary>
	string[] payIDs = { "cr.gold.4500", "cr.gold.1750", "cr.gold.600", "cr.gold.275", "cr.gold.125", "cr.gold.300","cr.spin" };
    Dictionary<string, float> payCashsDir = new Dictionary<string, float>();
    /// <summary>
    /// Prices parallel to payIDs by index, e.g. index 2 "cr.gold.600" pairs with 19.99.
    /// </summary>
    float[] payCashs = { 99.99f, 49.99f, 19.99f, 9.99f, 5.99f, 7.99f,0.99f };
    public float[] PayCashs { get { return payCashs; } }
    /// <summary>
    /// Builds payCashsDir from the two parallel arrays; if their lengths differ the map stays
    /// empty, and a duplicate ID keeps its first price.
    /// </summary>
    private void DipachPayCashs()
    {
        if (payIDs.Length !=payCashs.Length)
        {
            return;
        }
        for (int i=0;i< payIDs.Length;i++)
        {
            if (!payCashsDir.ContainsKey(payIDs[i]))
            {
                payCashsDir.Add(payIDs[i],payCashs[i]);
            }
        }
    }
    [HideInInspector]
    public ReceiptInfor receiptInfor;
    public CommonWorkFlow.Callback autoRenewingFinish;//自动续费 回调  
    /// <summary>
    /// Localized price strings added in payIDs order by OnInitialized, so DayPrices[i] matches
    /// payIDs[i].
    /// </summary>
    public List<string> DayPrices;
    void Awake()
    {
        DipachPayCashs();
        DayPrices = new List<string>();
        var module = StandardPurchasingModule.Instance();
        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
        var builder = ConfigurationBuilder.Instance(module);
        for (int i = 0; i < payIDs.Length; i++)
        {
            if (i != 10)
            {
                builder.AddProduct(payIDs[i], ProductType.Consumable);
            }
            else
            {
                builder.AddProduct(payIDs[i], ProductType.Subscription);
            }
        }
        // Initialization is asynchronous; the result arrives through OnInitialized or
        // OnInitializeFailed on this object.
        UnityPurchasing.Initialize(this, builder); //初始化支付
    }

    void Update()
    {
        
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)//初始化
    {
        m_Controller = controller;
        m_StoreExtensionProvider = extensions;
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        m_GooglePlayStoreExtensions = extensions.GetExtension<IGooglePlayStoreExtensions>();
        // Registers OnDeferred to be told of Apple purchases that are awaiting approval.
        m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
        for (int i = 0; i < payIDs.Length; i++)
        {
            var product = m_Controller.products.WithID(payIDs[i]);//获取产品
            string localizedPriceString = product.metadata.localizedPriceString;//当前地区价格
            decimal localizedPrice = product.metadata.localizedPrice;
            DayPrices.Add(localizedPriceString);
        }
        Dictionary<string, string> dic = m_AppleExtensions.GetIntroductoryPriceDictionary();
        dic = m_GooglePlayStoreExtensions.GetProductJSONDictionary();

        receiptInfor = null;
        // Only available products with a stored receipt whose localized description contains
        // "subscription" are parsed; if several match, the last one wins.
        foreach (var p in controller.products.all)//p = > prodect
        {
            if (p.availableToPurchase && p.receipt != null)
            {
                if (p.metadata.localizedDescription.Contains("subscription"))
                {
                    Debug.LogError("------------Check receipt ------- " + p.receipt + "---- Check receipt---------");//检测订阅信息  
                    // The receipt is nested JSON: its Payload string holds an object whose "json"
                    // string holds the order fields, and that object's developerPayload is itself
                    // a JSON string.
                    var receipt_json = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(p.receipt);
                    var Payload_Info = receipt_json.GetString("Payload");
                    var Payload_json = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(Payload_Info);
                    var jobj = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(Payload_json.GetString("json"));
                     receiptInfor = new ReceiptInfor();
                    receiptInfor.orderId = jobj.GetString("orderId");
                    receiptInfor.packageName = jobj.GetString("packageName");
                    receiptInfor.productId = jobj.GetString("productId");
                    receiptInfor.purchaseTime = jobj.GetLong("purchaseTime");
                    receiptInfor.autoRenewing = jobj.GetBoolean("autoRenewing");
                    DeveloperPayload developerPayload = new DeveloperPayload();
                    string specialPayload = jobj.GetString("developerPayload");
                    var developerPayload_json = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(specialPayload);
                    Debug.LogError(developerPayload_json +" jobj receiptInfor.autoRenewing "+ receiptInfor.autoRenewing+"  receiptInfor.purchaseTime "+ receiptInfor.purchaseTime);
                    developerPayload.developerPayloadKey = developerPayload_json.GetString("developerPayload");
                    developerPayload.is_free_trial = developerPayload_json.GetBoolean("is_free_trial");
                    developerPayload.has_introductory_price_trial = developerPayload_json.GetBoolean("has_introductory_price_trial");
                    developerPayload.is_updated = developerPayload_json.GetBoolean("is_updated");
                    receiptInfor.developerPayload = developerPayload;
                }
            }
        }
        if (receiptInfor != null)
        {
            Debug.Log("-----------------------------------------存在订阅数据-------------------------------------");
        }
        else
        {
            Debug.Log("----------------------------------------- 没有订阅 或者取消订阅-------------------------------------");
        }
        // Runs after every successful initialization, whether or not a subscription receipt was
        // found.
        if (autoRenewingFinish != null)
        {
            autoRenewingFinish();
        }
    }
    public void OnInitializeFailed(InitializationFailureReason error)//初始化失败
    {
        Debug.Log("Billing failed to initialize!");
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                Debug.Log("No products available for purchase!");
                break;
        }
    }
    /// <summary>
    /// id indexes payIDs (0 to 6 here). The callback is stored before any check, so failures,
    /// including an uninitialized store, report 0 at once; otherwise the result comes later from
    /// ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    public void DoIapPurchase(int id, Action<int> ation)
    {
        payAtion = ation;
        if (m_Controller != null)
        {
            Product product = m_Controller.products.WithID(payIDs[id]);//获取产品
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(">>>>>>>>>>start pay");
                m_Controller.InitiatePurchase(product);//开始购买
            }
            else
            {
                Debug.Log(">>>>>>>>>>fail 1");
                payAtion(0);
            }
        }
        else
        {
            Debug.Log(">>>>>>>>>>fail 2  m_Controller = null");
            payAtion(0);
        }
    }
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);
        // Reports success to the stored callback, then looks up the listed price by product ID for
        // the two reporting calls.
        payAtion(1);
        Umeng.GA.Pay(payCashsDir[e.purchasedProduct.definition.id], 22, 1);
        SDKSupervisorDemo._ins.FBDataPurchase(payCashsDir[e.purchasedProduct.definition.id], 1);
		// Complete tells Unity IAP the purchase is finished, so it is not delivered again.
		return PurchaseProcessingResult.Complete; 
    }
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.Log(string.Format("purchase failed of reason : "+p.ToString()));
        payAtion(0);
    }
    private void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }
    /// <summary>
    /// Works only on iOS and macOS players after initialization; cb runs only when the Apple
    /// restore reports success, and nothing calls back otherwise.
    /// </summary>
    public void RestorePurchases(Action cb)
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                if (result && cb != null) cb();
                });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    private bool IsInitialized()
    {
        return m_Controller != null && m_StoreExtensionProvider != null;
    }
}
