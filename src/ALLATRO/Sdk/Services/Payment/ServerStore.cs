namespace ALLATRO.Sdk.Services.Payment
{
    /// <summary>
    /// Store codes sent to the validation server (PaymentUtils.GetStore sends 2 for any other).
    /// </summary>
    public enum ServerStore
    {
        GOOGLE = 0,
        IOS = 1
    }
}
