/*
 * Wraps a Java printer object through Unity's Android bridge, turning ticket, cancel, claim and
 * sale-report data into ordered centring, text, image, QR-code and cut calls. The object is made
 * lazily by the MAndroidJavaObject property and replaced in Init by the instance getInstance
 * returns, together with a PrinterCallback proxy that sends state, error and event codes back to
 * C#. Print methods do nothing until the shared IsConnected flag is set. SavePrinterAddress and
 * Destroy release the Java object, so Init must run again before connecting.
 */
using System.Collections.Generic;
using System;
using Static;
using UnityEngine;

namespace Assets.scripts.Print
{
    public class AndroidPrintWrapper : MonoBehaviour
    {


        /// <summary>
        /// Null until Init or the property fills it, and set back to null whenever the Java object
        /// is destroyed.
        /// </summary>
        AndroidJavaObject _mAndroidJavaObject;
        /// <summary>
        /// Gets the current activity from UnityPlayer and, only when no object is held, asks for
        /// the library instance with that activity, the communication mode as an int and a callback
        /// proxy. Reading MAndroidJavaObject here first creates a HoinPrinter object through the
        /// getter; the getInstance result then takes its place. While an object is held, a second
        /// call changes nothing, so new callbacks need Destroy or SavePrinterAddress first.
        /// </summary>
        public void Init(Action<int> actionOnState, Action<int> actionOnError, Action<PrinterEvent> actionOnEvent)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (_mAndroidJavaObject == null)
                _mAndroidJavaObject = MAndroidJavaObject.CallStatic<AndroidJavaObject>("getInstance", jo, (int)Static_PrinterVariable.CommunicationMode, new PrinterCallback(actionOnState, actionOnError, actionOnEvent));
        }

        #region Public Functions
        /// <summary>
        /// Returns paired devices keyed by address, with names as values, by turning the Java set
        /// from getPairedDevice into an array. A null set or array gives an empty dictionary, and
        /// any exception, including Add meeting a repeated address, is caught and also gives an
        /// empty one rather than a partial list.
        /// </summary>
        public Dictionary<string, string> PrinterList()
        {
            try
            {
                AndroidJavaObject set = MAndroidJavaObject.Call<AndroidJavaObject>("getPairedDevice");
                if (set == null)
                    return new Dictionary<string, string>();
                AndroidJavaObject[] array = set.Call<AndroidJavaObject[]>("toArray");
                if (array == null)
                    return new Dictionary<string, string>();
                Dictionary<string, string> result = new Dictionary<string, string>();
                foreach (AndroidJavaObject device in array)
                {
                    string name = device.Call<string>("getName");
                    string address = device.Call<string>("getAddress");
                    result.Add(address, name);
                }
                return result;
            }
            catch (Exception ex)
            {
                return new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// Saves the choice under the fixed preference keys, then destroys the Java object and
        /// clears the field; unlike Destroy it leaves the connection flags as they are.
        /// </summary>
        public void SavePrinterAddress(string printerAddress, string printerName)
        {
            ZPlayerPrefs.SetString(Static_FixedVariable.key_PrinterAddress, printerAddress);
            ZPlayerPrefs.SetString(Static_FixedVariable.key_PrinterName, printerName);
            MAndroidJavaObject.Call("destroy");
            _mAndroidJavaObject = null;
        }

        /// <summary>
        /// Prints the brand name as one centred line, then cuts.
        /// </summary>
        public void TestPrint(string printBrandName)
        {
            if (!Static_PrinterVariable.IsConnected || MAndroidJavaObject == null)
                return;
            MAndroidJavaObject.Call("setCenter", true);
            MAndroidJavaObject.Call("printText", printBrandName, false, false, true, true);
            MAndroidJavaObject.Call("testCutting");
        }

        /// <summary>
        /// Releases the Java object and resets both shared flags, so HasError no longer blocks
        /// ConnectPrinter. With the field already null, the getter first builds a new object that
        /// is then destroyed.
        /// </summary>
        public void Destroy()
        {
            MAndroidJavaObject.Call("destroy");
            _mAndroidJavaObject = null;
            Static_PrinterVariable.HasError = false;
            Static_PrinterVariable.IsConnected = false;
        }
        /// <summary>
        /// Emits a ticket in a fixed order: optional logo, header lines, one block of draw fields,
        /// the bet lines, an optional QR code, the ticket ID line, an optional duplicate mark and a
        /// cut. Dates use a 12-hour clock with an AM/PM designator.
        /// </summary>
        public void PrintTicket(string printBrandName, string terminalName, string drawName, int gameID, DateTime drawTime, DateTime TicketTime, Decimal totalPoint, List<PrintItems> Details, string barcode, string logo, bool Duplicate, bool DoubleRow = true)
        {
            if (!Static_PrinterVariable.IsConnected || MAndroidJavaObject == null)
                return;
            MAndroidJavaObject.Call("setCenter", true);
            if (!string.IsNullOrEmpty(logo))
                MAndroidJavaObject.Call("printImage", logo, true);


            MAndroidJavaObject.Call("printText", "FOR AMUSEMENT ONLY", false, false, false, true);
            MAndroidJavaObject.Call("printText", printBrandName, false, false, true, true);
            MAndroidJavaObject.Call("printText", drawName, false, false, true, true);

            MAndroidJavaObject.Call("printText", "Draw Name:   " + drawName + System.Environment.NewLine +
                "Terminal Name:   " + terminalName + System.Environment.NewLine +
                "Game ID:   " + gameID.ToString() + System.Environment.NewLine +
                "Draw Time:   " + drawTime.ToString("dd-MM-yy hh:mm tt") + System.Environment.NewLine +
                "Ticket Time:   " + TicketTime.ToString("dd-MM-yy hh:mm tt") + System.Environment.NewLine +
                "Total Point:   " + totalPoint.ToString()
                , false, false, false, false);
            // All bet lines are built into one string under a dashed rule and sent in a single
            // printText call.
            string printDetailsFormat = "---------------------" + System.Environment.NewLine;
            int detailCount = Details.Count;

            // Pairs items on a line with four spaces between: items A-1, B-2, C-3 give 'A-1
            // B-2' then 'C-3'. An odd last item gets no trailing newline; without DoubleRow each
            // item has its own line.
            if (DoubleRow)
            {
                for (int i = 0; i < detailCount; i += 2)
                {
                    printDetailsFormat += Details[i].Item + "-" + Details[i].Point;
                    if (i < detailCount - 1)
                    {
                        printDetailsFormat += "    " + Details[i + 1].Item + "-" + Details[i + 1].Point + System.Environment.NewLine;
                    }
                }
            }
            else
            {
                for (int i = 0; i < detailCount; i++)
                {
                    printDetailsFormat += Details[i].Item + "-" + Details[i].Point + System.Environment.NewLine;
                }
            }

            MAndroidJavaObject.Call("printText", printDetailsFormat, false, false, false, false);

            MAndroidJavaObject.Call("setCenter", true);

            // An empty barcode skips the QR code, yet the Ticket ID line is still printed with
            // nothing after the '#'.
            if (!string.IsNullOrEmpty(barcode))
                MAndroidJavaObject.Call("printQRCode", barcode);


            MAndroidJavaObject.Call("printText", "Ticket ID#" + barcode + System.Environment.NewLine + "**Ticket not for sale**", false, false, false, true);
            if (Duplicate)
                MAndroidJavaObject.Call("printText", "**Duplicate**", false, false, false, true);

            MAndroidJavaObject.Call("testCutting");
        }

        /// <summary>
        /// Prints a cancel receipt with the ticket's header, CANCEL RECEIPT in place of the draw
        /// name, seven labelled fields in one call, then a cut.
        /// </summary>
        public void PrintCancel(string printBrandName, string terminalName, string drawName, int ticketID, int gameID, DateTime drawtime, decimal playPoint, DateTime cancelTime, string logo)
        {
            if (!Static_PrinterVariable.IsConnected || MAndroidJavaObject == null)
                return;
            MAndroidJavaObject.Call("setCenter", true);
            if (!string.IsNullOrEmpty(logo))
                MAndroidJavaObject.Call("printImage", logo, true);

            MAndroidJavaObject.Call("printText", "FOR AMUSEMENT ONLY", false, false, false, true);
            MAndroidJavaObject.Call("printText", printBrandName, false, false, true, true);
            MAndroidJavaObject.Call("printText", "CANCEL RECEIPT", false, false, true, true);
            MAndroidJavaObject.Call("printText", "Terminal Name:   " + terminalName + System.Environment.NewLine +
                 "Draw Name:   " + drawName + System.Environment.NewLine +
                 "Ticket ID:   " + ticketID.ToString() + System.Environment.NewLine +
                 "Game ID:   " + gameID.ToString() + System.Environment.NewLine +
                  "Draw Time:   " + drawtime.ToString("dd-MM-yy hh:mm tt") + System.Environment.NewLine +
                "Play Point:   " + playPoint.ToString() + System.Environment.NewLine +
                "Cancel Time:   " + cancelTime.ToString("dd-MM-yy hh:mm tt"), false, false, false, false);
            MAndroidJavaObject.Call("testCutting");
        }
        /// <summary>
        /// Same layout as PrintCancel, titled CLAIM RECEIPT, adding the claim point and ending with
        /// the claim time.
        /// </summary>
        public void PrintClaim(string printBrandName, string terminalName, string drawName, int ticketID, int gameID, DateTime drawtime, decimal playPoint, decimal claimPoint, DateTime ClaimTime, string logo)
        {
            if (!Static_PrinterVariable.IsConnected || MAndroidJavaObject == null)
                return;
            MAndroidJavaObject.Call("setCenter", true);
            if (!string.IsNullOrEmpty(logo))
                MAndroidJavaObject.Call("printImage", logo, true);

            MAndroidJavaObject.Call("printText", "FOR AMUSEMENT ONLY", false, false, false, true);
            MAndroidJavaObject.Call("printText", printBrandName, false, false, true, true);
            MAndroidJavaObject.Call("printText", "CLAIM RECEIPT", false, false, true, true);
            MAndroidJavaObject.Call("printText", "Terminal Name:   " + terminalName + System.Environment.NewLine +
                 "Draw Name:   " + drawName + System.Environment.NewLine +
                 "Ticket ID:   " + ticketID.ToString() + System.Environment.NewLine +
                 "Game ID:   " + gameID.ToString() + System.Environment.NewLine +
                  "Draw Time:   " + drawtime.ToString("dd-MM-yy hh:mm tt") + System.Environment.NewLine +
                "Play Point:   " + playPoint.ToString() + System.Environment.NewLine +
                "Claim Point:   " + claimPoint.ToString() + System.Environment.NewLine +
                "Claim Time:   " + ClaimTime.ToString("dd-MM-yy hh:mm tt"), false, false, false, false);
            MAndroidJavaObject.Call("testCutting");
        }

        /// <summary>
        /// The date range prints with a four-digit year and no time, while the report time keeps
        /// the 12-hour format of tickets.
        /// </summary>
        public void PrintSaleReport(string printBrandName, string retailerCode, string retailerName, DateTime reportDateFrom, DateTime reportDateTo, Decimal totalSalePoint, Decimal totalClaimPoint, Decimal totalCommiPoint, Decimal totalBonusPoint, Decimal totalNTP, DateTime reportTime, string logo)
        {
            if (!Static_PrinterVariable.IsConnected || MAndroidJavaObject == null)
                return;
            MAndroidJavaObject.Call("setCenter", true);
            if (!string.IsNullOrEmpty(logo))
                MAndroidJavaObject.Call("printImage", logo, true);

            MAndroidJavaObject.Call("printText", "FOR AMUSEMENT ONLY", false, false, false, true);
            MAndroidJavaObject.Call("printText", printBrandName, false, false, true, true);
            MAndroidJavaObject.Call("printText", "RETAILER SALE REPORT", false, false, true, true);
            MAndroidJavaObject.Call("printText", "Retailer Code:   " + retailerCode + System.Environment.NewLine +
                  "Retailer Name:   " + retailerName + System.Environment.NewLine +
                  "Date from :   " + reportDateFrom.ToString("dd-MM-yyyy") + System.Environment.NewLine +
                  "Date To:   " + reportDateTo.ToString("dd-MM-yyyy") + System.Environment.NewLine +
                   "Total Sale Point:   " + totalSalePoint.ToString() + System.Environment.NewLine +
                 "Total Claim Point:   " + totalClaimPoint.ToString() + System.Environment.NewLine +
                  "Total Commi Point:   " + totalCommiPoint.ToString() + System.Environment.NewLine +
                  "Total Bonus Point:   " + totalBonusPoint.ToString() + System.Environment.NewLine +
                 "Total NTP:   " + totalNTP.ToString() + System.Environment.NewLine +
                  "Report Time:   " + reportTime.ToString("dd-MM-yy hh:mm tt"), false, false, false, false);
            MAndroidJavaObject.Call("testCutting");
        }
        /// <summary>
        /// Connects to the saved address: returns when none is stored and skips the call while
        /// HasError is set, which onState or Destroy clears. The outcome comes later through the
        /// callbacks, not as a return value.
        /// </summary>
        public void ConnectPrinter()
        {
            var printerAddress = ZPlayerPrefs.GetString(Static_FixedVariable.key_PrinterAddress);
            if (string.IsNullOrEmpty(printerAddress))
                return;
            if (!Static_PrinterVariable.HasError)
                MAndroidJavaObject?.Call("connect", printerAddress);

        }
        #endregion 

        #region Properties
        /// <summary>
        /// Builds a HoinPrinter object on the first read after the field is cleared; every print
        /// call, Destroy and SavePrinterAddress go through here.
        /// </summary>
        public AndroidJavaObject MAndroidJavaObject
        {
            get
            {

                if (_mAndroidJavaObject == null)
                    _mAndroidJavaObject = new AndroidJavaObject("com.example.hoinprinterlib.HoinPrinter");

                return _mAndroidJavaObject;
            }
        }
        #endregion
    }
}
