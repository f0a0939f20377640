/*
 * Checks TransPrint.TransmittalPrint on transmittal 50 in both modes. Without a viewer it opens a
 * report window whose viewer text lists the parameters and document rows. Given a viewer and a
 * date, it exports a PDF into the WRENCH TEMP folder. The failure messages and the format list are
 * covered too, and the constructor rebuilds the fixture before each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using Xunit;

namespace CustomReportsInt.Tests
{
    public class TransmittalReportTests
    {
        public TransmittalReportTests()
        {
            Ui.Reset();
            Transmittals.Make();
        }

        /// <summary>
        /// Expected customer address: the null ADDR2 is left out, fax comes before phone, and each
        /// part is joined by a comma and a newline.
        /// </summary>
        static readonly string Address = string.Join("," + Environment.NewLine, "Acme Ltd", "1 Road", "Suite 5", "Springfield", "FAX: 555-2", "PH: 555-1");

        [Fact]
        public void PrintShowsTheDocumentsWithTheTransmittalsParameters()
        {
            string shown = null;
            // Armed before printing, because TransmittalPrint does not return while its window is
            // open. The handler copies the single viewer text box and then closes the window.
            Ui.Then<Form>(window =>
            {
                shown = Ui.All(window).OfType<ReportViewer>().Single().Controls.OfType<TextBox>().Single().Text;
                window.Close();
            });
            var tools = Db.Tools();
            string path = "", err = "";
            Assert.Equal(1, new TransPrint(ref tools, 50).TransmittalPrint(ref path, ref err));
            Assert.Contains("RELEASED_ON: " + new DateTime(2024, 1, 6).ToShortDateString(), shown);
            Assert.Contains("TRANS_REF_NO: TR-50" + Environment.NewLine + "ORDER_NO: ORD-70" + Environment.NewLine + "ORDER_NAME: Bridge", shown);
            Assert.Contains("PM_NAME: Paula Manager" + Environment.NewLine + "PM_DESIG: Lead" + Environment.NewLine + "ORDER_TYPE_DESC: ", shown);
            // The two ORDER_LINE_DET rows of order 70 can come back in either order.
            Assert.Matches("ORDER_TYPE_DESC: (Civil,Mech|Mech,Civil)\r?\n", shown);
            Assert.Contains("CUST_ADDRESS: " + Address, shown);
            Assert.Contains("Transmittal_TS_Table0", shown);
            foreach (string doc in new[] { "D-201 | Plan", "D-202 | Section", "D-203 | Detail" })
                Assert.Contains(doc, shown);
            // Printing also leaves a TP_PROJECT_DET row for admin and transmittal 50 that carries
            // the PM name.
            Assert.Equal("Paula Manager", Db.Query("SELECT PM_NAME FROM TP_PROJECT_DET WHERE LOGIN_NAME = 'admin' AND TRANS_ID = 50").Rows[0][0]);
        }

        [Fact]
        public void PrintPdfWritesTheSameContentToTheTempFolder()
        {
            var tools = Db.Tools();
            var viewer = new ReportViewer();
            string path = "", err = "";
            // The date argument replaces the stored RELEASED_ON of 2024-01-06 in the output.
            Assert.Equal(1, new TransPrint(ref tools, 50, "2024-02-01", ref viewer).TransmittalPrint(ref path, ref err));
            Assert.StartsWith(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WRENCH TEMP", "Transmittal "), path.Replace('\\', '/'));
            // Code page 1252 maps each byte to one char, so text operators such as '(...) Tj' can
            // be searched as a string.
            string pdf = Encoding.GetEncoding(1252).GetString(File.ReadAllBytes(path.Replace('\\', '/')));
            Assert.StartsWith("%PDF-", pdf);
            Assert.EndsWith("%%EOF\n", pdf);
            Assert.Contains("(RELEASED_ON: " + new DateTime(2024, 2, 1).ToShortDateString() + ") Tj", pdf);
            Assert.Matches(@"\(ORDER_TYPE_DESC: (Civil,Mech|Mech,Civil)\) Tj", pdf);
            Assert.Contains("D-203 | Detail", pdf);
        }

        [Fact]
        public void NoDocumentsOrNoReportFileStopWithTheirMessages()
        {
            // Closes any window that does open, so a failing case cannot block the test.
            Ui.Then<Form>(window => window.Close());
            var tools = Db.Tools();
            string path = "", err = "";
            // Transmittal 51 has no TRANS_DOC_DET rows.
            Assert.Equal(-1, new TransPrint(ref tools, 51).TransmittalPrint(ref path, ref err));
            Assert.Equal("No Data!", err);
            // Tools pointed at the temp folder, which holds no report file; the window path and
            // the PDF path both check for it.
            var elsewhere = Db.Tools(folder: Path.GetTempPath());
            err = "";
            Assert.Equal(-1, new TransPrint(ref elsewhere, 50).TransmittalPrint(ref path, ref err));
            Assert.StartsWith("The specified Report File Does not exist!", err);
            var viewer = new ReportViewer();
            err = "";
            Assert.Equal(-1, new TransPrint(ref elsewhere, 50, "2024-02-01", ref viewer).TransmittalPrint(ref path, ref err));
            Assert.StartsWith("The specified Report File Does not exist!", err);
        }

        [Fact]
        public void TheFormatsAreListedAndAnExportWithoutAFileNameIsRefused()
        {
            var tools = Db.Tools();
            string[] formats = new string[3];
            string err = "";
            var print = new TransPrint(ref tools, 50);
            Assert.Equal(1, print.GetFormat(ref formats, ref err));
            // The first slot stays empty, and VENDOR and CLIENT follow from the fourth column of
            // the two transmittal types.
            Assert.Equal(new[] { "", "VENDOR", "CLIENT" }, formats);
            object[] args = { Shared.Enumerators.ReportExportFormat.ExportFormat.PDF, " ", "" };
            // ExportReport is private, so it is called by reflection, and Invoke writes the ref
            // error back into args[2]. A file name of a single space is refused.
            Assert.Equal(-1, typeof(TransPrint).GetMethod("ExportReport", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(print, args));
            Assert.Equal("Export file name must be specified", args[2]);
        }
    }
}
