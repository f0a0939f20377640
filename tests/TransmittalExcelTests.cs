/*
 * Drives TransPrint's Excel output end to end and reads the saved workbook back with NPOI. The
 * constructor stores a blank two-sheet workbook as the template and points every transmittal type
 * at it. Each test then prints transmittal 50 or runs the menu variant. Filled reopens Sheet1 of
 * the saved file, and Cell and Cells read it by A1 address. Documents collects the document rows
 * in an order-independent form. Tests assert fixed cell addresses, so any change to the cell
 * mapping shows up here.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace CustomReportsInt.Tests
{
    public class TransmittalExcelTests
    {
        /// <summary>
        /// Passed by ref into DocumentTools and TransPrint; the first test checks that printing
        /// records the saved path and template file id on it.
        /// </summary>
        Shared.Tools tools = Db.Tools();
        readonly string saved = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TransmittalTemplate.xls");
        /// <summary>
        /// File id that Add_File gives back for the stored blank workbook.
        /// </summary>
        int template;

        /// <summary>
        /// xUnit creates a new instance for each test, so this whole setup reruns before every one.
        /// </summary>
        public TransmittalExcelTests()
        {
            Ui.Reset();
            Transmittals.Make();
            string blank = Path.Combine(Path.GetTempPath(), "template.xls");
            var book = new HSSFWorkbook();
            book.CreateSheet("Cover");
            book.CreateSheet("Sheet1");
            // Filled later finds the output sheet by the name Sheet1, not by position.
            using (var file = File.Create(blank)) book.Write(file);
            string err = "";
            new Utilities.DocumentTools(ref tools).Add_File(ref template, blank, ref err);
            // Removed so each test reads only the file its own print wrote.
            File.Delete(saved);
            // Custom characteristic set 9 maps columns CPN and AGR to client project and agreement
            // numbers. The tests expect only the values of the OBJECT 1 row for order 70, never
            // 'other'. Deleting to2 leaves to1 as the only TO recipient of transmittal 50.
            Db.Exec("DROP TABLE IF EXISTS CUSTOM_OBJECT_CHAR_DETAILS_9",
                "CREATE TABLE CUSTOM_OBJECT_CHAR_DETAILS_9 (OBJECT_ID integer, OBJECT integer, CPN varchar, AGR varchar)",
                "INSERT INTO CUSTOM_OBJECT_CHAR_DETAILS_9 VALUES (70, 1, 'CP-1', 'AG-7'), (70, 2, 'other', 'other')",
                "INSERT INTO CUSTOM_CHAR_MSTR VALUES (9, 'CPN', 'CLIENT_PROJ_NO'), (9, 'AGR', 'AGREEMENT_NO')",
                "UPDATE TRANSMITTAL_TYPE_MSTR SET FILE_ID = " + template,
                "DELETE FROM TRANS_TO_CC_DL_DET WHERE USER_ID = 'to2'");
        }

        ISheet Filled()
        {
            using (var file = File.OpenRead(saved)) return new HSSFWorkbook(file).GetSheet("Sheet1");
        }

        static string Cell(ISheet sheet, string address)
        {
            var at = new NPOI.SS.Util.CellReference(address);
            // Returns null when the row or cell was never created, which is how an empty cell
            // shows up.
            return sheet.GetRow(at.Row)?.GetCell(at.Col)?.ToString();
        }

        static string[] Cells(ISheet sheet, params string[] addresses) { return Array.ConvertAll(addresses, a => Cell(sheet, a)); }

        /// <summary>The document rows from row 27 on (in the order the query gave them), sorted, with the given columns.</summary>
        static string[] Documents(ISheet sheet, params string[] columns)
        {
            var rows = new System.Collections.Generic.List<string>();
            // Stops at the first row with no cell in column A. Ordinal sorting makes the
            // comparison independent of query order.
            for (int row = 27; Cell(sheet, "A" + row) != null; row++)
                rows.Add(string.Join("|", Array.ConvertAll(columns, c => Cell(sheet, c + row))));
            rows.Sort(StringComparer.Ordinal);
            return rows.ToArray();
        }

        TransPrint Print(string type, out string path)
        {
            var print = new TransPrint(ref tools, 50, type) { iShowExcel = 0 };
            string file = "", err = "";
            Assert.Equal(1, print.PrintTrans(false, ref file, ref err));
            path = print.sSavedPath;
            return print;
        }

        [Fact]
        public void AClientTransmittalFillsItsTemplateWithTheCustomerAndTheDocuments()
        {
            var print = new TransPrint(ref tools, 50, "CLT") { iShowExcel = 0 };
            // Overrides the revision of document 202: DOC_INFO holds B, but the sheet must show
            // B2.
            print.oDTNewDocRevNo = new DataTable();
            print.oDTNewDocRevNo.Columns.Add("IDOC_ID", typeof(int));
            print.oDTNewDocRevNo.Columns.Add("USER_REV_NO");
            print.oDTNewDocRevNo.Rows.Add(202, "B2");
            string file = "", err = "";
            Assert.Equal(1, print.PrintTrans(false, ref file, ref err));
            Assert.True(Ui.Messages.Count == 0, err);
            // sSavedPath may use backslashes, so it is normalized before comparing.
            Assert.Equal(saved, print.sSavedPath.Replace('\\', '/'));
            Assert.Equal(print.sSavedPath, tools.sTemplateSavedPath);
            Assert.Equal(template, tools.iTmplFileId);
            ISheet sheet = Filled();
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$", Cell(sheet, "D6"));
            // D13 joins both custom values as label and value with a line break. D16 and D18 come
            // from TO user to1, and D17 and D19 come from DL user dl1.
            Assert.Equal(new[] { "ORD-70", "Bridge", "Acme Ltd", "1 Road", "Springfield", "Client Project No.:CP-1\nAgreement No.:AG-7",
                "555-1", "555-2", "tom@acme.org", "dan@x.org", "Tom First", "Dan List" },
                Cells(sheet, "D7", "D8", "D10", "D11", "D12", "D13", "D14", "D15", "D16", "D17", "D18", "D19"));
            Assert.Equal(new[] { "TR-50", "paula@x.org", "Paula Manager", "Issued for approval", "First issue" }, Cells(sheet, "I6", "I16", "I18", "D21", "D23"));
            Assert.Equal(new[] { "D-201|C-201|A|Plan|A1 sheet|2|R1|first", "D-202|C-202|B2|Section|A1 sheet|1|R1|second", "D-203|C-203|C|Detail|A1 sheet|3|R1|third" },
                Documents(sheet, "A", "D", "E", "F", "J", "K", "L", "N"));
        }

        [Fact]
        public void AVendorTransmittalTakesTheVendorOfTheFirstToUser()
        {
            // With type VND, the address block comes from vendor V1, the discipline code of the
            // first TO user, to1.
            Db.Exec("UPDATE TRANSMITTAL_MST SET TRANS_TYPE_CODE = 'VND' WHERE TRANS_ID = 50");
            string path;
            Print("VND", out path);
            ISheet sheet = Filled();
            // D13 is empty, D18 holds the login to1 rather than the name, and D21 has no cell at
            // all.
            Assert.Equal(new[] { "Vendor Co", "Plant 1", "Zone B,Metro", "", "555-30", "555-31", "tom@acme.org", "to1", null },
                Cells(sheet, "D10", "D11", "D12", "D13", "D14", "D15", "D16", "D18", "D21"));
            Assert.Equal(new[] { "D-201|V-201|A1 sheet|R1||", "D-202|V-202|A1 sheet|R1||", "D-203|V-203|A1 sheet|R1||" },
                Documents(sheet, "A", "D", "L", "M", "J", "K"));
        }

        [Fact]
        public void AnUndefinedAgreementNumberLeavesTheClientProjectNumber()
        {
            // Without an AGREEMENT_NO definition only the client project line remains, with no
            // trailing line break.
            Db.Exec("DELETE FROM CUSTOM_CHAR_MSTR WHERE CHAR_NAME = 'AGREEMENT_NO'");
            string path;
            Print("CLT", out path);
            Assert.Equal("Client Project No.:CP-1", Cell(Filled(), "D13"));
        }

        [Fact]
        public void TheMenuVariantFillsItsOwnCellsAndATypeWithoutTemplateOpensNothing()
        {
            // The menu path takes organisation details from these P_NAME/P_VALUE rows, and
            // transmittal and document fields from the first table of the second data set.
            var general = new DataSet();
            DataTable parameters = general.Tables.Add();
            parameters.Columns.Add("P_NAME");
            parameters.Columns.Add("P_VALUE");
            foreach (string[] p in new[] { new[] { "ORG_NAME", "Our Org" }, new[] { "ORG_ADDRESS", "Main Street" }, new[] { "ORG_PHONE", "555-90" },
                                           new[] { "ORG_FAX", "555-91" }, new[] { "ORG_EMAIL", "office@org.org" } })
                parameters.Rows.Add(p);
            var trans = new DataSet();
            DataTable docs = trans.Tables.Add();
            foreach (string c in "ORDER_NO ORDER_NAME TRANS_REF_NO PM_NAME STATUS_DESC TRANS_REMARKS AStrans_Doc_Doc_no CLIENT_DOC_NO VENDOR_DOC_NO trans_Doc_Rev_no trans_Doc_Doc_Desc SHEET_SIZE ASTRANS_DOC_COPIES ARCD TRANS_DOC_REMARKS".Split(' '))
                docs.Columns.Add(c);
            docs.Rows.Add("ORD-70", "Bridge", "TR-50", "Paula Manager", "Issued", "Handle with care", "D-201", "C-201", "V-201", "A", "Plan", "A1", "2", "R1", "first");
            string err = "";
            new TransPrint(ref tools, 50, "CLT").GenerateExcelTemplateFromMenu(general, 0, trans, ref err);
            ISheet sheet = Filled();
            // ORG_ADDRESS fills both D14 and D15, and the single document row lands on row 27.
            Assert.Equal(new[] { "ORD-70", "Bridge", "Our Org", "Main Street", "Main Street", "555-90", "555-91", "office@org.org", "TR-50", "Paula Manager", "Issued", "Handle with care" },
                Cells(sheet, "D7", "D8", "D10", "D14", "D15", "D16", "D17", "D18", "I6", "I18", "D21", "D23"));
            Assert.Equal(new[] { "D-201", "A", "Plan", "2", "first" }, Cells(sheet, "A27", "E27", "F27", "K27", "N27"));

            File.Delete(saved);
            // With FILE_ID cleared on every type, the second call finds no template. It shows a
            // message, which Ui records and closes, and writes no file.
            Db.Exec("UPDATE TRANSMITTAL_TYPE_MSTR SET FILE_ID = NULL");
            new TransPrint(ref tools, 50, "CLT").GenerateExcelTemplateFromMenu(general, 0, trans, ref err);
            Assert.Equal(new[] { "No template attached with this Transmitta" }, Ui.Messages);
            Assert.False(File.Exists(saved));
        }
    }
}
