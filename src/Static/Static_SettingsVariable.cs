namespace Static
{
    /// <summary>
    /// Game settings: betting closes this many seconds before the draw.
    /// </summary>
    public static class Static_SettingsVariable
    {
        public static int LastBetBeforeDrawTime;
    }
}
