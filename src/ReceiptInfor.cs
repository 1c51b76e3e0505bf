/// <summary>
/// A subscription receipt as Purchaser reads it from the store's receipt JSON.
/// </summary>
public class ReceiptInfor
{
    public string orderId;
    public string packageName;
    public string productId;
    public long purchaseTime;
    public bool autoRenewing;
    public DeveloperPayload developerPayload;
}

public class DeveloperPayload
{
    public string developerPayloadKey;
    public bool is_free_trial;
    public bool has_introductory_price_trial;
    public bool is_updated;
}
