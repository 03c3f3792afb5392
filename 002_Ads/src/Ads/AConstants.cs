namespace Ads
{
    public static class AConstants
    {
        /// <summary>The name of the CopyText settings folder and file.</summary>
        public const string TRANSACTION_NAME = "CopyText";
    }
}
