namespace Static
{
    /// <summary>
    /// The brand printed on receipts and the path of its logo.
    /// </summary>
    public static class Static_BrandVariable
    {
        public static string BrandName;
        public static string PrintLogoLocation;
    }
}
