/*
 * Connects game screens to the Android printer wrapper: print requests are filled with brand name,
 * retailer code and logo location from static runtime data, gated by the retailer's print
 * settings, and passed on. It also handles printer selection and connection, and receives the
 * printer's state, error and event callbacks, which update the shared Static_PrinterVariable flags
 * and show popups. Start must run before any other method, as it creates the wrapper and registers
 * the callbacks.
 */
using Models.TicketPost_Request;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using UnityEngine;

namespace Assets.scripts.Print
{
    public class PrintHandler : MonoBehaviour
    {
        [SerializeField]
        public popupScript popupMsg;
        
        AndroidPrintWrapper androidPrintWrapper;
        private void Start()
        {
            androidPrintWrapper = new AndroidPrintWrapper();
            androidPrintWrapper.Init(onState, onError, onEvent);
          
        }

       
        /// <summary>
        /// Returns without printing when the retailer has ticket printing turned off. Each
        /// TicketDetails becomes a PrintItems with its point turned to text, and the retailer code
        /// is passed as the terminal name.
        /// </summary>
        public void PrintTicket(string drawName, int gameID, DateTime drawTime, DateTime TicketTime, Decimal totalPoint,   List<TicketDetails> Details, string barcode,bool Duplicate,bool DoubleRow)
        {
            if (!Static.Static_RuntimeVariable.Retailer_Data.IsPrintTicket)
                return;
 
            var detailList = Details.Select(x => new PrintItems() { Item = x.Item, Point = x.Point.ToString() }).ToList();
            androidPrintWrapper.PrintTicket(Static.Static_BrandVariable.BrandName,  Static.Static_RuntimeVariable.Retailer_Data.Code , drawName, gameID, drawTime, TicketTime, totalPoint, detailList, barcode, Static.Static_BrandVariable.PrintLogoLocation,Duplicate,DoubleRow);
        }

        /// <summary>
        /// Skipped when the retailer's IsPrintCancel flag is off; the retailer code fills the
        /// terminal name.
        /// </summary>
        public void PrintCancel(string drawName, int ticketID, int gameID, DateTime drawtime, decimal playPoint, DateTime cancelTime)
        {
            if (!Static.Static_RuntimeVariable.Retailer_Data.IsPrintCancel)
                return;

            androidPrintWrapper.PrintCancel(Static.Static_BrandVariable.BrandName, Static.Static_RuntimeVariable.Retailer_Data.Code, drawName, ticketID, gameID, drawtime, playPoint, cancelTime, Static.Static_BrandVariable.PrintLogoLocation);

        }

        /// <summary>
        /// Skipped when the retailer's IsPrintClaim flag is off; the retailer code fills the
        /// terminal name.
        /// </summary>
        public void PrintClaim(string drawName, int ticketID, int gameID, DateTime drawtime, decimal playPoint, decimal claimPoint, DateTime ClaimTime)
        {
            if (!Static.Static_RuntimeVariable.Retailer_Data.IsPrintClaim)
                return;

            androidPrintWrapper.PrintClaim(Static.Static_BrandVariable.BrandName, Static.Static_RuntimeVariable.Retailer_Data.Code, drawName, ticketID, gameID, drawtime, playPoint, claimPoint, ClaimTime, Static.Static_BrandVariable.PrintLogoLocation);
        }


        /// <summary>
        /// Unlike the other print methods, the sale report has no retailer flag to check and is
        /// always passed on to the wrapper.
        /// </summary>
        public void PrintReport(string retailerName, DateTime reportDateFrom, DateTime reportDateTo, decimal totalSalePoint, decimal totalClaimPoint, decimal totalCommiPoint, decimal totalBonusPoint, decimal totalNTP, DateTime reportTime)
        {
            androidPrintWrapper.PrintSaleReport(Static.Static_BrandVariable.BrandName, Static.Static_RuntimeVariable.Retailer_Data.Code, retailerName, reportDateFrom, reportDateTo, totalSalePoint, totalClaimPoint, totalCommiPoint, totalBonusPoint, totalNTP, reportTime, Static.Static_BrandVariable.PrintLogoLocation);
        }

        public Dictionary<string, string> PrinterList()
        {
            return androidPrintWrapper.PrinterList();
        }

        /// <summary>
        /// Order matters: the address is stored first, then the Java object is torn down, Destroy
        /// clears the connection and error flags, Init builds a new object with these callbacks,
        /// and ConnectPrinter reads the just-saved address to connect.
        /// </summary>
        public void SavePrinterAddress(string printerAddress,string printerName )
        {
            androidPrintWrapper.SavePrinterAddress(printerAddress, printerName);
            androidPrintWrapper.Destroy();
            androidPrintWrapper.Init(onState, onError, onEvent);
            androidPrintWrapper.ConnectPrinter();
        }

        public void TestPrint()
        {
            androidPrintWrapper.TestPrint(Static.Static_BrandVariable.BrandName);
        }

        /// <summary>
        /// Does nothing while connected. A missing or empty saved address shows the
        /// printer-not-selected warning; otherwise the wrapper connects and the outcome arrives
        /// through onState or onError.
        /// </summary>
        public void ConnectPrinter()
        {
            if (Static_PrinterVariable.IsConnected)
                return; 

            string printerAddress=string.Empty;
            if (ZPlayerPrefs.HasKey(Static.Static_FixedVariable.key_PrinterAddress))
                printerAddress = ZPlayerPrefs.GetString(Static.Static_FixedVariable.key_PrinterAddress);

            if (string.IsNullOrEmpty(printerAddress))
                popupMsg.ShowPopup(Static.Static_FixedVariable.Message_PrinterNotSelected, Utility.ErrorSeverity.Warning);
            else
                androidPrintWrapper.ConnectPrinter(); 
        }

        #region Public Functions
        /// <summary>
        /// The BT, USB and WIFI connected codes set IsConnected and clear HasError; the matching
        /// disconnected codes clear both. Any other state code changes nothing and shows no popup.
        /// </summary>
        public void onState(int state)
        {
            if (state == Static_PrinterVariable.BT_STATE_CONNECTED || state == Static_PrinterVariable.USB_STATE_CONNECTED || state == Static_PrinterVariable.WIFI_STATE_CONNECTED)
            {
                Static_PrinterVariable.IsConnected = true;
                Static_PrinterVariable.HasError = false;
                popupMsg.ShowPopup(Static_PrinterVariable.StatusByCode(state), Utility.ErrorSeverity.Success) ;
             }
            if (state == Static_PrinterVariable.BT_STATE_DISCONNECTED || state == Static_PrinterVariable.USB_STATE_DISCONNECTED || state == Static_PrinterVariable.WIFI_STATE_DISCONNECTED)
            {
                Static_PrinterVariable.IsConnected = false;
                Static_PrinterVariable.HasError = false;
                popupMsg.ShowPopup(Static_PrinterVariable.StatusByCode(state), Utility.ErrorSeverity.Danger);
            }
        }

        /// <summary>
        /// Any error code sets HasError, which makes the wrapper's ConnectPrinter skip connecting
        /// until onState or Destroy clears it.
        /// </summary>
        public void onError(int errorCode)
        {
            Static_PrinterVariable.HasError = true;
            popupMsg.ShowPopup(Static_PrinterVariable.ErrorByCode(errorCode), Utility.ErrorSeverity.Danger);
        }

        /// <summary>
        /// The event is read as an int by parsing its ToString text; when that text is not a
        /// number, TryParse leaves eventCode at 0. Only a code equal to CONTEXT_ERROR raises the
        /// error flag and popup.
        /// </summary>
        public void onEvent(PrinterEvent printerEvent)
        {
            int eventCode = 0;
            int.TryParse(printerEvent.ToString(), out eventCode);

            if (eventCode == Static_PrinterVariable.CONTEXT_ERROR)
             
            {
                Static_PrinterVariable.HasError = true;
                popupMsg.ShowPopup(Static_PrinterVariable.ErrorByCode(eventCode), Utility.ErrorSeverity.Danger);
            }
        }

       
     
        #endregion

    }
}
