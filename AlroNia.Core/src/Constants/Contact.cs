namespace AlroNia.Core.Constants
{
    /// <summary>
    /// Contact addresses shown from the CALLELOR screens.
    /// </summary>
    public static class Contact
    {
        #region Contact Information

        public const string CALLELORFeedbackEmail = "support@app-vendor.example";


        #endregion
    }
}
