namespace Static
{
    /// <summary>
    /// Values fixed in the build: preference keys, messages and the app version.
    /// </summary>
    public static class Static_FixedVariable
    {
        public static string key_PrinterAddress = "PrinterAddress";
        public static string key_PrinterName = "PrinterName";
        public static string Message_PrinterNotSelected = "No printer selected. Select a printer first.";
        public static int AppVersionID = 1;
    }
}
