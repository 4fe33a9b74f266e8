namespace ALLATRO.Sdk.Services.Payment
{
    /// <summary>
    /// Where a purchase receipt is checked: on the device, or by the game server.
    /// </summary>
    public enum PurchaseValidationMethod
    {
        Local,
        REMOTE_SERVER
    }
}
