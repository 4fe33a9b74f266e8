namespace MasterChief
{
    /// <summary>
    /// Booster-price sale offered after a lost level.
    /// </summary>
    public enum TypeSale
    {
        NO_SALE = 0,
        SALE_PAC_10 = 1,
        SALE_PAC_15 = 2
    }
}
