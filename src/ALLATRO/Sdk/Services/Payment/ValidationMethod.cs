namespace ALLATRO.Sdk.Services.Payment
{
    /// <summary>
    /// Short names for PurchaseValidationMethod values.
    /// </summary>
    public static class ValidationMethod
    {
        /// <summary>
        /// Validate the receipt on the device.
        /// </summary>
        public const PurchaseValidationMethod Local = PurchaseValidationMethod.Local;
    }
}
