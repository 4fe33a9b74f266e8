using ALLATRO.Sdk.Services.Payment;
using ALLATRO.Sdk.Services.Manager;
using UnityEngine.UI;

/// <summary>
/// Store popup. Each PurchasePackageN button goes through PurchaseProduct, which passes payload and
/// userId unchanged to the SDK payment manager.
/// </summary>
public class PopupGetGold : UICanvas
{
    public string payload;
    public long userId = 0;

    public ScrollRect rect;

    public override void OnEnableCanvas()
    {
        base.OnEnableCanvas();
        // Scrolls the pack list back to the top every time the canvas opens.
        rect.verticalNormalizedPosition = 1;
    }

    public void addGold(int gold)
    {
        Singleton<PlayerDataManager>.Instance.addGold(gold);
    }

    public void PurchaseProduct(ProductIdType type)
    {
        switch (type)
        {
            case ProductIdType.package_1:
                LogEvent(StringParameters.Gold_1_Click);
                break;
            case ProductIdType.package_2:
                LogEvent(StringParameters.Gold_2_Click);
                break;
            case ProductIdType.package_3:
                LogEvent(StringParameters.Gold_3_Click);
                break;
            case ProductIdType.package_4:
                LogEvent(StringParameters.Gold_4_Click);
                break;
            case ProductIdType.package_5:
                LogEvent(StringParameters.Gold_5_Click);
                break;
            // package_6 logs no click event before buying.
            case ProductIdType.package_6:
                break;
        }

        // The enum value indexes productList, so ProductIdType order must match productList order.
        // For example, package_3 buys productList[(int)package_3].
        string productID = PaymentManager.instance.productList[(int)type].productId;
        SdkManager.Instance.PaymentManager.PurchaseProduct(productID, payload, userId);
    }

    private void LogEvent(string event3rd)
    {
    }

    public void PurchasePackage1()
    {
        PurchaseProduct(ProductIdType.package_1);
    }

    public void PurchasePackage2()
    {
        PurchaseProduct(ProductIdType.package_2);
    }

    public void PurchasePackage3()
    {
        PurchaseProduct(ProductIdType.package_3);
    }

    public void PurchasePackage4()
    {
        PurchaseProduct(ProductIdType.package_4);
    }

    public void PurchasePackage5()
    {
        PurchaseProduct(ProductIdType.package_5);
    }

    public void PurchasePackage6()
    {
        PurchaseProduct(ProductIdType.package_6);
    }

    /// <summary>
    /// Hiding the popup also hides the banner ad. Showing it changes nothing extra.
    /// </summary>
    public override void Show(bool isShown = true)
    {
        base.Show(isShown);

        if (!isShown)
        {
            // hide banner here
            SdkManager.Instance.AdsManager.HideBanner();
        }
        else
        {
            
        }
    }
}
