/*
 * Tests cGetPrintData's transmittal print against a database that the constructor rebuilds before
 * each test: two layouts written as .xsd files, template 10 listing CustomSub before CustomMain,
 * and field maps that tie each layout column to a report field or a custom-property value. Each
 * test calls GetTransData for transmittal 50 and reads the result from the ReportViewer stub,
 * whose single TextBox holds the lines built by the stub's LocalReport. That viewer comes either
 * from the window caught through Ui.Then or from a viewer passed by ref. The later tests change
 * one mapping row and check the empty cells or the refusal message that follows.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using Xunit;

namespace CustomReportsInt.Tests
{
    /// <summary>
    /// A transmittal layout (CustomMain, one row per document) with a sub-layout (CustomSub, one row)
    /// in the application folder, their fields mapped to report fields and custom properties.
    /// </summary>
    public class CustomPrintTests
    {
        /// <summary>
        /// The .xsd layouts and the placeholder CustomMain.rdlc go in the application base
        /// directory, and the template rows name them without a folder.
        /// </summary>
        readonly string folder = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Passed by ref to every cGetPrintData built in these tests.
        /// </summary>
        Shared.Tools tools = Db.Tools();

        public CustomPrintTests()
        {
            Ui.Reset();
            Transmittals.Make();
            Layout("CustomMain", "Documents", "DOC_NO", "REV", "COLOUR");
            Layout("CustomSub", "Header", "ORDER_NO", "PRJ_TYPES", "SIZE", "TO_LIST", "REL_NAME", "REL_DISC", "REL_DMY", "STATUS");
            // The stub viewer only checks that the report file exists, so a bare root element is
            // enough; CustomMain.rdlc is the only report file written.
            if (!File.Exists(Path.Combine(folder, "CustomMain.rdlc"))) File.WriteAllText(Path.Combine(folder, "CustomMain.rdlc"), "<Report />");
            // The mapping tables are cleared first because rows from earlier tests stay in the
            // database. In RPT_FIELD_MAP a nonzero third value is the FIELD_ID in
            // RPT_ALL_FIELDS_LIST (302 -> 2, USER_REV_NO, printed as A, B, C). The rows for 303
            // and 313 have 0 there and point at custom properties 7 and 8, which CHR_VALUES_DOC
            // fills per document (Red, Blue, Green) and CHR_VALUES_PROJECT fills once (Large). to2
            // gets an empty user name, and the tests then expect its login in TO_LIST.
            Db.Exec("DELETE FROM RPT_TEMPLATE_MAP", "DELETE FROM RPT_TEMPLATE_DET", "DELETE FROM RPT_XSD_MST", "DELETE FROM RPT_FIELD_MAP",
                "DELETE FROM RPT_ALL_FIELDS_LIST", "DELETE FROM CHR_VALUES_DOC", "DELETE FROM CHR_VALUES_PROJECT", "DELETE FROM DOC_ORG_MSTR",
                "DELETE FROM DISCIPLINE_MSTR",
                "INSERT INTO DOC_ORG_MSTR VALUES ('I', 'Internal')",
                "INSERT INTO DISCIPLINE_MSTR VALUES ('D1', 'Design'), ('D2', 'Quality'), ('V1', 'Vendors')",
                "UPDATE USER_MSTR SET ORIGIN_CODE = 'I'", "UPDATE USER_MSTR SET USER_NAME = '' WHERE LOGIN_NAME = 'to2'",
                "UPDATE TRANSMITTAL_MST SET INT_ACK_BY = 'pm' WHERE TRANS_ID = 50",
                "INSERT INTO USER_MSTR (LOGIN_NAME, USER_NAME, DISPLN_CODE, ORIGIN_CODE) VALUES ('rel', 'Rita Release', 'D2', 'I')",
                "INSERT INTO RPT_TEMPLATE_MAP (RPT_TEMPLATE_ID, REPORT_ID, TEMPLATE_ID, RPT_TEMP_DESCR) VALUES (1, 1, 10, 'Transmittal layout')",
                "INSERT INTO RPT_TEMPLATE_DET VALUES (10, 21, 0, 'CustomSub.rdlc'), (10, 20, 1, 'CustomMain.rdlc')",
                "INSERT INTO RPT_XSD_MST VALUES (301, 20, 'CustomMain.xsd', 'DOC_NO', ''), (302, 20, 'CustomMain.xsd', 'REV', ''), (303, 20, 'CustomMain.xsd', 'COLOUR', ''), " +
                "(311, 21, 'CustomSub.xsd', 'ORDER_NO', ''), (312, 21, 'CustomSub.xsd', 'PRJ_TYPES', ''), (313, 21, 'CustomSub.xsd', 'SIZE', ''), " +
                "(314, 21, 'CustomSub.xsd', 'TO_LIST', ''), (315, 21, 'CustomSub.xsd', 'REL_NAME', ''), (316, 21, 'CustomSub.xsd', 'REL_DISC', ''), " +
                "(317, 21, 'CustomSub.xsd', 'REL_DMY', ''), (318, 21, 'CustomSub.xsd', 'STATUS', '')",
                "INSERT INTO RPT_ALL_FIELDS_LIST VALUES (1, 1, 'DOC_NO', ''), (1, 2, 'USER_REV_NO', ''), (1, 3, 'ORD_ORDER_NO', ''), (1, 4, 'PRJ_TYP_TOGETHER', ''), " +
                "(1, 5, 'TO_LIST_TOGETHER', ''), (1, 6, 'REL_USER_NAME', ''), (1, 7, 'REL_DISPLN_NAME', ''), (1, 8, 'RELEASED_ON_DMY', ''), (1, 9, 'TRANS_STATUS', ''), " +
                "(1, 10, 'TRANS_TO_USER_NAME', '')",
                "INSERT INTO RPT_FIELD_MAP VALUES (1, 301, 1, NULL, NULL, 0), (1, 302, 2, NULL, NULL, 0), (1, 303, 0, 1, 7, 0), (1, 311, 3, NULL, NULL, 0), " +
                "(1, 312, 4, NULL, NULL, 0), (1, 313, 0, 1, 8, 1), (1, 314, 5, NULL, NULL, 0), (1, 315, 6, NULL, NULL, 0), (1, 316, 7, NULL, NULL, 0), " +
                "(1, 317, 8, NULL, NULL, 0), (1, 318, 9, NULL, NULL, 0)",
                "INSERT INTO CHR_VALUES_DOC VALUES (201, 1, 7, 'Red'), (202, 1, 7, 'Blue'), (203, 1, 7, 'Green')",
                "INSERT INTO CHR_VALUES_PROJECT VALUES (70, 1, 8, 'Large')");
        }

        /// <summary>Writes the layout once: the print keeps the layout files open for reading.</summary>
        void Layout(string name, string table, params string[] columns)
        {
            // Each layout declares a dataset named after it with one table of optional string
            // columns; the shown data source is named layout_table, as in CustomMain_Documents.
            if (!File.Exists(Path.Combine(folder, name + ".xsd")))
                File.WriteAllText(Path.Combine(folder, name + ".xsd"),
                "<xs:schema id=\"" + name + "\" xmlns=\"\" xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" xmlns:msdata=\"urn:schemas-microsoft-com:xml-msdata\">" +
                "<xs:element name=\"" + name + "\" msdata:IsDataSet=\"true\"><xs:complexType><xs:choice minOccurs=\"0\" maxOccurs=\"unbounded\">" +
                "<xs:element name=\"" + table + "\"><xs:complexType><xs:sequence>" +
                string.Concat(columns.Select(c => "<xs:element name=\"" + c + "\" type=\"xs:string\" minOccurs=\"0\" />")) +
                "</xs:sequence></xs:complexType></xs:element></xs:choice></xs:complexType></xs:element></xs:schema>");
        }

        /// <summary>
        /// Single throws unless the viewer holds exactly one TextBox, which is what the stub
        /// ReportViewer adds.
        /// </summary>
        static string Shown(ReportViewer viewer)
        {
            return viewer.Controls.OfType<TextBox>().Single().Text;
        }

        [Fact]
        public void TheLayoutsAreFilledFromTheMappedFieldsAndShown()
        {
            string shown = null;
            // This constructor is given no viewer, so the test waits for the frmRptViewer window,
            // takes the text of its viewer and closes the window.
            Ui.Then<frmRptViewer>(window =>
            {
                shown = Shown(Ui.All(window).OfType<ReportViewer>().Single());
                window.Close();
            });
            string err = "";
            // An empty releaser and date keep the stored release data: Ann Admin of Vendors on
            // 06/Jan/2024 in the sub-layout row.
            Assert.Equal(1, new cGetPrintData(Shared.Enumerators.ReportType.Transmittals, ref tools).GetTransData(50, 1, "", "", ref err));
            string[] lines = shown.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            // The stub writes the report name first, then for each data source its name, a column
            // header and one line per row.
            Assert.Equal(new[] { "CustomMain", "CustomMain_Documents", "DOC_NO | REV | COLOUR" }, lines.Take(3));
            // The three document rows are sorted before comparing, so their order is not tested.
            Assert.Equal(new[] { "D-201 | A | Red", "D-202 | B | Blue", "D-203 | C | Green" }, lines.Skip(3).Take(3).OrderBy(l => l));
            // The two project types may come in either order, so Mech,Civil is rewritten to
            // Civil,Mech before comparing.
            Assert.Equal(new[] { "CustomSub_Header", "ORDER_NO | PRJ_TYPES | SIZE | TO_LIST | REL_NAME | REL_DISC | REL_DMY | STATUS",
                "ORD-70 | Civil,Mech | Large | Tom First,to2 | Ann Admin | Vendors | 06/Jan/2024 | 1" }, lines.Skip(6).Select(l => l.Replace("Mech,Civil", "Civil,Mech")));
        }

        [Fact]
        public void AReleasePrintPutsTheReleasingUserAndDateInPlaceOfTheStoredOnes()
        {
            // With status 0 and no stored release, the call passes rel and 2024-03-04, and the row
            // must show Rita Release, her discipline Quality and 04/Mar/2024, with STATUS still 1.
            Db.Exec("UPDATE TRANSMITTAL_MST SET TRANS_STATUS = 0, RELEASED_BY = NULL, RELEASED_ON = NULL WHERE TRANS_ID = 50");
            var viewer = new ReportViewer();
            string err = "";
            Assert.Equal(1, new cGetPrintData(Shared.Enumerators.ReportType.Transmittals, ref tools, ref viewer).GetTransData(50, 1, "rel", "2024-03-04", ref err));
            Assert.EndsWith("ORD-70 | Civil,Mech | Large | Tom First,to2 | Rita Release | Quality | 04/Mar/2024 | 1", Shown(viewer).Replace("Mech,Civil", "Civil,Mech"));
            string mime, encoding, extension; string[] streams; Warning[] warnings;
            // The same report rendered as PDF must carry each line as a text string drawn by Tj.
            byte[] pdf = viewer.LocalReport.Render("PDF", "", out mime, out encoding, out extension, out streams, out warnings);
            Assert.Contains("(D-203 | C | Green) Tj", System.Text.Encoding.ASCII.GetString(pdf));
        }

        [Fact]
        public void AMappedFieldThatTheTransmittalDataLacksPrintsEmptyAndTheOthersKeepTheirPlaces()
        {
            var viewer = new ReportViewer();
            string err = "";
            var print = new cGetPrintData(Shared.Enumerators.ReportType.Transmittals, ref tools, ref viewer);
            // The map is changed after the print object is built, and the next call picks up the
            // change: REV now points at a field that the transmittal data does not supply.
            Db.Exec("INSERT INTO RPT_ALL_FIELDS_LIST VALUES (1, 11, 'NO_SUCH_FIELD', '')", "UPDATE RPT_FIELD_MAP SET FIELD_ID = 11 WHERE XSD_FIELD_ID = 302");
            Assert.Equal(1, print.GetTransData(50, 1, "rel", "2024-03-04", ref err));
            // The missing field prints empty and COLOUR keeps the third place.
            Assert.Contains("D-202 |  | Blue", Shown(viewer));
            // Clearing DOCUMENT on the COLOUR mapping makes its custom value print empty too, so
            // the line ends right after the second separator.
            Db.Exec("UPDATE RPT_FIELD_MAP SET DOCUMENT = NULL WHERE XSD_FIELD_ID = 303");
            // If the call does not return 1, err is given as the failure message.
            Assert.True(print.GetTransData(50, 1, "rel", "2024-03-04", ref err) == 1, err);
            Assert.Contains("D-202 |  | " + Environment.NewLine, Shown(viewer));
        }

        [Fact]
        public void TheMultiRowRulesStopWithTheirMessages()
        {
            string err = "";
            var print = new cGetPrintData(Shared.Enumerators.ReportType.Transmittals, ref tools);
            // Mapping REV to TRANS_TO_USER_NAME must make the call return -1 with this message,
            // which is compared word for word.
            Db.Exec("UPDATE RPT_FIELD_MAP SET FIELD_ID = 10 WHERE XSD_FIELD_ID = 302");
            Assert.Equal(-1, print.GetTransData(50, 1, "", "", ref err));
            Assert.Equal("You cannot have a two multi row tables", err);
            // Mapping REV to ORD_ORDER_NO in the per-document layout gives the second refusal.
            Db.Exec("UPDATE RPT_FIELD_MAP SET FIELD_ID = 3 WHERE XSD_FIELD_ID = 302");
            Assert.Equal(-1, print.GetTransData(50, 1, "", "", ref err));
            Assert.Equal("You cannot a have a single row table and multi row table together", err);
        }

        [Fact]
        public void ATemplateWithoutMappingsOrLayoutsIsRefused()
        {
            string err = "";
            var print = new cGetPrintData(Shared.Enumerators.ReportType.Transmittals, ref tools);
            // A template with no layouts is refused first.
            Db.Exec("DELETE FROM RPT_TEMPLATE_DET");
            Assert.Equal(-1, print.GetTransData(50, 1, "", "", ref err));
            Assert.Equal("No RDLC's found", err);
            // With a layout back but no field maps, the refusal message changes.
            Db.Exec("INSERT INTO RPT_TEMPLATE_DET VALUES (10, 20, 1, 'CustomMain.rdlc')", "DELETE FROM RPT_FIELD_MAP");
            Assert.Equal(-1, print.GetTransData(50, 1, "", "", ref err));
            Assert.Equal("Fields not mapped.", err);
        }
    }
}
