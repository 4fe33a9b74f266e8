/// <summary>
/// Store products. The value indexes PaymentManager.productList, so the order must match it.
/// </summary>
public enum ProductIdType
{
    package_1 = 0,
    package_2 = 1,
    package_3 = 2,
    package_4 = 3,
    package_5 = 4,
    package_6 = 5,
    First_Purchase = 6,
    Starter_Pack = 7
}
