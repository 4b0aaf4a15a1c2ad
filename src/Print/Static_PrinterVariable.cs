/*
 * Holds the printer flags that the printing code and the UI share, and turns the printer library's
 * numeric states and errors into the messages the popup shows. The state and error numbers have to
 * match the ones the library reports. The stub printer reports 3 on connecting and 1 on a failed
 * connect, which read as the Bluetooth connected message and the connection error.
 */
namespace Assets.scripts.Print
{
    /// <summary>
    /// The printer's connection state and the printer library's mode, state and error codes.
    /// </summary>
    public static class Static_PrinterVariable
    {
        public enum CommunicationModes
        {
            WIFI = 0,
            BLUETOOTH = 1
        }

        public const int BT_STATE_DISCONNECTED = 0;
        public const int BT_STATE_CONNECTED = 3;
        public const int USB_STATE_DISCONNECTED = 4;
        public const int USB_STATE_CONNECTED = 5;
        public const int WIFI_STATE_DISCONNECTED = 6;
        public const int WIFI_STATE_CONNECTED = 7;

        public const int CONTEXT_ERROR = 0;
        public const int CONNECT_ERROR = 1;

        public static CommunicationModes CommunicationMode = CommunicationModes.BLUETOOTH;
        public static bool IsConnected;
        public static bool HasError;

        /// <summary>
        /// Numbers without a constant, such as 1 or 2, fall to the default and read, for example,
        /// "Unknown printer state 2".
        /// </summary>
        public static string StatusByCode(int state)
        {
            switch (state)
            {
                case BT_STATE_DISCONNECTED: return "Bluetooth printer disconnected";
                case BT_STATE_CONNECTED: return "Bluetooth printer connected";
                case USB_STATE_DISCONNECTED: return "USB printer disconnected";
                case USB_STATE_CONNECTED: return "USB printer connected";
                case WIFI_STATE_DISCONNECTED: return "WiFi printer disconnected";
                case WIFI_STATE_CONNECTED: return "WiFi printer connected";
                default: return "Unknown printer state " + state;
            }
        }

        public static string ErrorByCode(int errorCode)
        {
            switch (errorCode)
            {
                case CONTEXT_ERROR: return "Printer error: no application context";
                case CONNECT_ERROR: return "Printer error: could not connect to the printer";
                // Any other code is shown with its number, as in "Unknown printer error 99".
                default: return "Unknown printer error " + errorCode;
            }
        }
    }
}
