using SelectionSceneResponse;

namespace Static
{
    /// <summary>
    /// The session's state, filled from the server's answers.
    /// </summary>
    public static class Static_RuntimeVariable
    {
        public static RetailerData Retailer_Data;
        public static DrawData Draw_Data;
        public static bool LockUserInput;
    }
}
