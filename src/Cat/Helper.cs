namespace Cat
{
    /// <summary>
    /// Helpers of the cloud-save code.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// True until the first login has been recorded (the game's global Helper.IsFirstLogin).
        /// </summary>
        public static bool IsFirstLogin()
        {
            return global::Helper.IsFirstLogin();
        }
    }
}
