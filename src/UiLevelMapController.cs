/// <summary>
/// The level map's UI hub: the top panel and the first-purchase and starter-pack offer popups
/// (store popups whose buy buttons call BuyFirstPurchase / BuyStarterPack). Lives in the map
/// scene only, so Instance is null elsewhere.
/// </summary>
[Singleton("UiLevelMapController", false)]
public class UiLevelMapController : Singleton<UiLevelMapController>
{
    /// <summary>
    /// The map's top bar with the offer buttons.
    /// </summary>
    public UiTopPanel uiTopPanel;

    /// <summary>
    /// The first-purchase offer popup.
    /// </summary>
    public PopupGetGold firstPurchasePopup;

    /// <summary>
    /// The starter-pack offer popup.
    /// </summary>
    public PopupGetGold starterPackPopup;

    /// <summary>
    /// Opens or closes the first-purchase offer.
    /// </summary>
    public void ShowFirstPurchase(bool isShown)
    {
        firstPurchasePopup.Show(isShown);
    }

    /// <summary>
    /// Opens or closes the starter-pack offer.
    /// </summary>
    public void ShowStarterPack(bool isShown)
    {
        starterPackPopup.Show(isShown);
    }

    /// <summary>
    /// Buys the first-purchase product (its items are granted when the store confirms).
    /// </summary>
    public void BuyFirstPurchase()
    {
        firstPurchasePopup.PurchaseProduct(ProductIdType.First_Purchase);
    }

    /// <summary>
    /// Buys the starter-pack product (its items are granted when the store confirms).
    /// </summary>
    public void BuyStarterPack()
    {
        starterPackPopup.PurchaseProduct(ProductIdType.Starter_Pack);
    }
}
