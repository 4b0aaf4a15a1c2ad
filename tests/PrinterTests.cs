/*
 * Checks the print handler against the stub thermal printer. Each test builds a new GameScene,
 * starts it and drives its PrintHandler, then compares the popup and the lines the stub wrote to
 * the console. The console is redirected into a StringWriter, so the paper holds every console
 * line written after that point. The handler's inputs live in static fields and stored preferences
 * that survive from test to test, so the constructor resets them each time. The tests must run one
 * at a time because they share that state and the console.
 */
using Assets.scripts.Print;
using Example;
using Models.TicketPost_Request;
using SelectionSceneResponse;
using Static;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class PrinterTests
    {
        const string Paired = "00:11:22:33:44:55";
        const string OtherPaired = "66:77:88:99:AA:BB";
        readonly StringWriter paper = new StringWriter();
        readonly popupScript popup;
        readonly PrintHandler printer;

        public PrinterTests()
        {
            // Pairs both printers, in the "address=name;..." form the stub reads. Any other
            // address, such as the one the connection-error test uses, is unpaired.
            Environment.SetEnvironmentVariable("PAIRED_PRINTERS", Paired + "=HOP-E200;" + OtherPaired + "=HOP-E801");
            // All three receipt flags are on, so tickets, cancels and claims print unless a test
            // replaces the retailer.
            Static_RuntimeVariable.Retailer_Data = new RetailerData { Code = "R1001", IsPrintTicket = true, IsPrintCancel = true, IsPrintClaim = true };
            Static_BrandVariable.BrandName = "Lucky Draw";
            // With no logo, the expected paper starts with the brand and has no image line.
            Static_BrandVariable.PrintLogoLocation = null;
            Static_PrinterVariable.IsConnected = false;
            Static_PrinterVariable.HasError = false;
            // Preferences persist in memory across tests, so the address is emptied here. An empty
            // address counts as no printer selected.
            ZPlayerPrefs.SetString(Static_FixedVariable.key_PrinterAddress, "");
            Console.SetOut(paper);
            GameScene scene = new GameScene();
            popup = scene.Popup;
            printer = scene.PrintHandler;
            // Start runs only for components not started yet, so scenes built by earlier tests are
            // not started again.
            FrameLoop.Start();
        }

        string[] Paper()
        {
            // Trimming drops the centring padding and any carriage return, and blank lines are
            // removed, so expected lines are written bare.
            return paper.ToString().Split('\n').Select(line => line.Trim()).Where(line => line != "").ToArray();
        }

        string[] PaperFrom(string firstLine)
        {
            // Gives the lines from the first one equal to firstLine onward, or none if no line
            // matches.
            return Paper().SkipWhile(line => line != firstLine).ToArray();
        }

        void AssertPopup(string message, Color color)
        {
            Assert.True(popup.txtMessage.enabled);
            Assert.Equal(message, popup.txtMessage.text);
            Assert.Equal(color, popup.txtMessage.color);
        }

        static List<TicketDetails> Details(params string[] items)
        {
            // Every detail is worth 10 points, so Details("05", "17") prints as "05-10" and
            // "17-10".
            return items.Select(item => new TicketDetails { Item = item, Point = 10 }).ToList();
        }

        [Fact]
        public void StartGivesTheLibraryTheCallbackThatReportsTheConnection()
        {
            // The stub printer announces a connection only through the callback given to its
            // getInstance. IsConnected turning true therefore shows that the handler's callback
            // reached the library.
            ZPlayerPrefs.SetString(Static_FixedVariable.key_PrinterAddress, Paired);

            printer.ConnectPrinter();

            Assert.True(Static_PrinterVariable.IsConnected);
            AssertPopup("Bluetooth printer connected", popup.Success);
        }

        [Fact]
        public void PrinterListGivesThePairedPrintersAndNoneWhenAnAddressRepeats()
        {
            Assert.Equal(new Dictionary<string, string> { [Paired] = "HOP-E200", [OtherPaired] = "HOP-E801" }, printer.PrinterList());

            // A repeated address is expected to empty the whole list, not just drop the duplicate.
            Environment.SetEnvironmentVariable("PAIRED_PRINTERS", Paired + "=HOP-E200;" + Paired + "=HOP-E200 (2)");
            Assert.Empty(printer.PrinterList());
        }

        [Fact]
        public void SavePrinterAddressSavesThePrinterAndConnectsToIt()
        {
            printer.SavePrinterAddress(OtherPaired, "HOP-E801");

            Assert.Equal(OtherPaired, ZPlayerPrefs.GetString(Static_FixedVariable.key_PrinterAddress));
            Assert.Equal("HOP-E801", ZPlayerPrefs.GetString(Static_FixedVariable.key_PrinterName));
            Assert.True(Static_PrinterVariable.IsConnected);
            AssertPopup("Bluetooth printer connected", popup.Success);
        }

        [Fact]
        public void ConnectPrinterWithoutASavedPrinterWarns()
        {
            printer.ConnectPrinter();

            Assert.False(Static_PrinterVariable.IsConnected);
            AssertPopup(Static_FixedVariable.Message_PrinterNotSelected, popup.Warning);
        }

        [Fact]
        public void ConnectionErrorBlocksALaterConnect()
        {
            // This address is not paired, so the stub reports its connect error code.
            printer.SavePrinterAddress("01:02:03:04:05:06", "Not paired");
            Assert.True(Static_PrinterVariable.HasError);
            AssertPopup("Printer error: could not connect to the printer", popup.Danger);

            ZPlayerPrefs.SetString(Static_FixedVariable.key_PrinterAddress, Paired);
            // HasError is still set from the failed attempt, and the test expects that to keep
            // this connect from succeeding.
            printer.ConnectPrinter();

            Assert.False(Static_PrinterVariable.IsConnected);
        }

        [Fact]
        public void TestPrintPrintsTheBrandOnlyWhenConnected()
        {
            printer.TestPrint();
            // Nothing may reach the console while no printer is connected.
            Assert.Empty(Paper());

            printer.SavePrinterAddress(Paired, "HOP-E200");
            printer.TestPrint();

            Assert.Equal(new[] { "Lucky Draw", "- - - - - - - cut - - - - - - -" }, Paper());
        }

        [Fact]
        public void TicketPrintsDetailsTwoToALineWithQrCodeAndDuplicate()
        {
            Static_BrandVariable.PrintLogoLocation = "logo.png";
            printer.SavePrinterAddress(Paired, "HOP-E200");

            // Three details at 10 points make the total of 30, which is passed in as it is. The
            // draw at 20:00 is expected as "08:00 PM" and the ticket's 19:59:30 as "07:59 PM",
            // with the seconds dropped. With both flags true, the paper ends with the duplicate
            // line.
            printer.PrintTicket("Draw 7", 42, new DateTime(2026, 12, 13, 20, 0, 0), new DateTime(2026, 12, 13, 19, 59, 30), 30, Details("05", "17", "23"), "T42-0001", true, true);

            Assert.Equal(new[] { "[image logo.png]", "FOR AMUSEMENT ONLY", "Lucky Draw", "Draw 7", "Draw Name:   Draw 7",
                "Terminal Name:   R1001", "Game ID:   42", "Draw Time:   13-12-26 08:00 PM", "Ticket Time:   13-12-26 07:59 PM",
                "Total Point:   30", "---------------------", "05-10    17-10", "23-10", "[QR T42-0001]", "Ticket ID#T42-0001",
                "**Ticket not for sale**", "**Duplicate**", "- - - - - - - cut - - - - - - -" }, Paper());
        }

        [Fact]
        public void TicketPrintsDetailsOneToALine()
        {
            printer.SavePrinterAddress(Paired, "HOP-E200");

            printer.PrintTicket("Draw 7", 42, DateTime.Now, DateTime.Now, 20, Details("05", "17"), "T42-0002", false, false);

            // With both flags false, each detail takes a line of its own and no duplicate line
            // follows. Only the lines from the rule down are compared, since the date lines depend
            // on the clock.
            Assert.Equal(new[] { "---------------------", "05-10", "17-10", "[QR T42-0002]", "Ticket ID#T42-0002",
                "**Ticket not for sale**", "- - - - - - - cut - - - - - - -" }, PaperFrom("---------------------"));
        }

        [Fact]
        public void CancelAndClaimReceiptsPrintWhenTheirSettingIsOn()
        {
            printer.SavePrinterAddress(Paired, "HOP-E200");

            printer.PrintCancel("Draw 7", 501, 42, DateTime.Now, 20, DateTime.Now);
            printer.PrintClaim("Draw 7", 502, 42, DateTime.Now, 20, 180, DateTime.Now);

            Assert.Contains("CANCEL RECEIPT", Paper());
            Assert.Contains("Ticket ID:   501", Paper());
            Assert.Contains("CLAIM RECEIPT", Paper());
            Assert.Contains("Claim Point:   180", Paper());
        }

        [Fact]
        public void ReceiptsWhoseSettingIsOffAreNotPrinted()
        {
            printer.SavePrinterAddress(Paired, "HOP-E200");
            // A retailer built with only its code has all three print flags false.
            Static_RuntimeVariable.Retailer_Data = new RetailerData { Code = "R1001" };

            printer.PrintTicket("Draw 7", 42, DateTime.Now, DateTime.Now, 10, Details("05"), "T42-0003", false, true);
            printer.PrintCancel("Draw 7", 501, 42, DateTime.Now, 20, DateTime.Now);
            printer.PrintClaim("Draw 7", 502, 42, DateTime.Now, 20, 180, DateTime.Now);

            Assert.Empty(Paper());
        }

        [Fact]
        public void SaleReportPrintsWhateverTheRetailerSettings()
        {
            printer.SavePrinterAddress(Paired, "HOP-E200");
            Static_RuntimeVariable.Retailer_Data = new RetailerData { Code = "R1001" };

            // The sale report is expected to print even with every receipt flag off, with dates as
            // day-month-year. Take(10) checks only its first ten lines.
            printer.PrintReport("Corner Shop", new DateTime(2026, 12, 1), new DateTime(2026, 12, 13), 1000, 400, 50, 10, 560, DateTime.Now);

            Assert.Equal(new[] { "RETAILER SALE REPORT", "Retailer Code:   R1001", "Retailer Name:   Corner Shop", "Date from :   01-12-2026",
                "Date To:   13-12-2026", "Total Sale Point:   1000", "Total Claim Point:   400", "Total Commi Point:   50",
                "Total Bonus Point:   10", "Total NTP:   560" }, PaperFrom("RETAILER SALE REPORT").Take(10));
        }

        [Fact]
        public void PrinterCallbacksSetTheStateAndShowIt()
        {
            printer.SavePrinterAddress(Paired, "HOP-E200");

            printer.onState(Static_PrinterVariable.BT_STATE_DISCONNECTED);
            Assert.False(Static_PrinterVariable.IsConnected);
            AssertPopup("Bluetooth printer disconnected", popup.Danger);

            // Event code 7 is expected to show as the context error and to set HasError.
            printer.onEvent(new PrinterEvent(7, null));
            Assert.True(Static_PrinterVariable.HasError);
            AssertPopup(Static_PrinterVariable.ErrorByCode(Static_PrinterVariable.CONTEXT_ERROR), popup.Danger);

            // A connected state is expected to clear HasError as well as set IsConnected.
            printer.onState(Static_PrinterVariable.WIFI_STATE_CONNECTED);
            Assert.True(Static_PrinterVariable.IsConnected);
            Assert.False(Static_PrinterVariable.HasError);
            AssertPopup("WiFi printer connected", popup.Success);

            printer.onError(99);
            Assert.True(Static_PrinterVariable.HasError);
            AssertPopup("Unknown printer error 99", popup.Danger);
        }
    }
}
