/*
 * Drives the field-mapping screen end to end against the database. Every test starts from the same
 * seeded link 3, whose layout file carries four fields, three of them with stored mappings. Each
 * test opens the screen through the template search, edits the two grids, then checks what is
 * shown, which messages appear, what lands in RPT_FIELD_MAP and who holds the LOCKED_BY lock. Open
 * must run before the grid helpers, and form tracks the last opened screen so Dispose can close
 * it. Stored renders rows as compact strings so a whole table compares in one assertion.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using Xunit;

namespace CustomReportsInt.Tests
{
    public class FieldMappingTests : IDisposable
    {
        /// <summary>
        /// The last screen opened by Open; Dispose closes only this one, so a test that opens a
        /// second screen disposes the first itself.
        /// </summary>
        frmFieldMapping form;

        /// <summary>
        /// Runs before every test: it clears every table the screen reads and reseeds them, so ids
        /// and expected strings are fixed. Link 3 joins report 1 to template 10, whose layout
        /// main.rdlc (detail 20) lists fields 101 to 104. 101 maps to field 1, 103 is custom-mapped
        /// to class 1 and characteristic 8 with DOCUMENT 1, and 104 has no stored row.
        /// </summary>
        public FieldMappingTests()
        {
            Ui.Reset();
            Db.Exec("DELETE FROM RPT_TEMPLATE_MAP", "DELETE FROM RPT_TEMPLATE_MST", "DELETE FROM RPT_TEMPLATE_DET", "DELETE FROM RPT_XSD_MST",
                "DELETE FROM RPT_FIELD_MAP", "DELETE FROM RPT_ALL_FIELDS_LIST", "DELETE FROM CLASS_MSTR", "DELETE FROM CHAR_MSTR", "DELETE FROM CLASS_CHAR_MSTR",
                "INSERT INTO RPT_TEMPLATE_MST VALUES (10, 'Layout')",
                "INSERT INTO RPT_TEMPLATE_DET VALUES (10, 20, 1, 'main.rdlc')",
                "INSERT INTO RPT_XSD_MST VALUES (101, 20, 'main.xsd', 'DOC_NO', 'Document number'), (102, 20, 'main.xsd', 'ORDER_NO', 'Order number'), " +
                "(103, 20, 'main.xsd', 'CLIENT', 'Client property'), (104, 20, 'main.xsd', 'REMARKS', 'Remarks')",
                "INSERT INTO RPT_TEMPLATE_MAP (RPT_TEMPLATE_ID, REPORT_ID, TEMPLATE_ID, RPT_TEMP_DESCR) VALUES (3, 1, 10, 'Transmittal layout')",
                "INSERT INTO RPT_ALL_FIELDS_LIST VALUES (1, 1, 'DOC_NO', 'Doc No'), (1, 2, 'ORDER_NO', 'Order No')",
                "INSERT INTO CLASS_MSTR VALUES (1, 'Cls')", "INSERT INTO CHAR_MSTR VALUES (7, 'Colour'), (8, 'Size')",
                "INSERT INTO CLASS_CHAR_MSTR VALUES (1, 7), (1, 8)",
                "INSERT INTO RPT_FIELD_MAP VALUES (3, 101, 1, NULL, NULL, 0), (3, 102, 0, NULL, NULL, 0), (3, 103, 0, 1, 8, 1)");
        }

        public void Dispose()
        {
            // Answers No to any prompt raised while the screen goes away, so a screen left in edit
            // mode is not told to save.
            Ui.Answer(DialogResult.No);
            form?.Dispose();
        }

        frmFieldMapping Open(string login = "admin")
        {
            var tools = Db.Tools(login);
            form = new frmFieldMapping(ref tools);
            form.Show();
            // The handler for the search dialog is set up before btnSelect is clicked, because the
            // dialog opens inside that click. It focuses the first node, which is link 3 because
            // that is the only seeded link, and confirms with OK.
            Ui.Then<frmReportTemplateSearch>(d =>
            {
                TreeList tree = Ui.Get<TreeList>(d, "xtlReportTemplate");
                tree.FocusedNode = tree.Nodes.First();
                Ui.Click(d, "btnOk");
            });
            Ui.Click(form, "btnSelect");
            return form;
        }

        /// <summary>
        /// The grids are read through the DataGridView each TreeList holds as a child control;
        /// Single fails the test unless there is exactly one.
        /// </summary>
        static DataGridView Grid(Form f, string tree) { return Ui.Get<TreeList>(f, tree).Controls.OfType<DataGridView>().Single(); }

        static string[] Shown(Form f, string tree)
        {
            // Each row becomes its cell values joined by '|', where a null cell gives an empty
            // part as in 'Order number|'. The rows are then sorted, so assertions do not depend on
            // display order.
            return Grid(f, tree).Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).OrderBy(t => t).ToArray();
        }

        static void Choose(Form f, string tree, string field, int column, string text)
        {
            // Finds the row by its first cell, the field caption, and writes the text straight
            // into the given column as a user pick would; Single throws if the caption is missing
            // or repeated.
            Grid(f, tree).Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == field).Cells[column].Value = text;
        }

        static string[] Stored()
        {
            // Builds one string per stored row as XSD field:field:class:characteristic:DOCUMENT,
            // with a null class or characteristic shown as 0; the seeded custom row for 103 reads
            // '103:0:1:8:1'.
            return Db.Query("SELECT XSD_FIELD_ID || ':' || FIELD_ID || ':' || coalesce(CL_ID, 0) || ':' || coalesce(CH_ID, 0) || ':' || DOCUMENT " +
                "FROM RPT_FIELD_MAP WHERE RPT_TEMPLATE_ID = 3 ORDER BY XSD_FIELD_ID").Rows.Cast<DataRow>().Select(r => (string)r[0]).ToArray();
        }

        /// <summary>
        /// DBNull here means no login holds the edit lock on link 3.
        /// </summary>
        static object LockedBy() { return Db.Query("SELECT LOCKED_BY FROM RPT_TEMPLATE_MAP WHERE RPT_TEMPLATE_ID = 3").Rows[0][0]; }

        [Fact]
        public void SelectingALinkListsItsLayoutFieldsWithTheirStoredMappingsReadOnly()
        {
            var screen = Open();
            // Before Edit, 101 shows its stored 'Doc No'. The custom grid renders class and
            // characteristic as 'Cls-Size', DOCUMENT 1 as 'Order' and 0 as 'Document'.
            Assert.Equal(new[] { "Client property|", "Document number|Doc No", "Order number|", "Remarks|" }, Shown(screen, "xtlReportTemplate"));
            Assert.Equal(new[] { "Client property|Cls-Size|Order", "Document number||Document", "Order number||Document", "Remarks||Document" },
                Shown(screen, "xtlReportTemplateCustomProperties"));
            // A pick made while read-only must not stick: the sorted row at index 2 is still
            // 'Order number|' with no field.
            Choose(screen, "xtlReportTemplate", "Order number", 1, "Order No");
            Assert.Equal("Order number|", Shown(screen, "xtlReportTemplate")[2]);
            Assert.True(Ui.Get<ToolStripItem>(screen, "btnEdit").Enabled);
            Assert.False(Ui.Get<ToolStripItem>(screen, "tsmAdd").Enabled);
        }

        [Fact]
        public void EditTakesTheLockThatASecondLoginCannotTake()
        {
            var screen = Open();
            Ui.Click(screen, "btnEdit");
            // Edit writes the login into LOCKED_BY before making the grid editable.
            Assert.Equal("admin", LockedBy());
            Assert.True(Ui.Get<TreeList>(screen, "xtlReportTemplate").OptionsBehavior.Editable);
            var first = form;
            // Opening again as 'other' reassigns form, so first keeps the admin screen for its own
            // disposal.
            var second = Open("other");
            Ui.Click(second, "btnEdit");
            // The second login's Edit only reports the lock held by admin and leaves its grid
            // read-only.
            Assert.Equal(new[] { "Selected template is locked by some one" }, Ui.Messages);
            Assert.False(Ui.Get<TreeList>(second, "xtlReportTemplate").OptionsBehavior.Editable);
            // The admin screen is still in edit mode, so its close prompt is answered No before it
            // is disposed.
            Ui.Answer(DialogResult.No);
            first.Dispose();
        }

        [Fact]
        public void SavingWritesOneRowPerFieldWithTheCustomPropertiesAndReleasesTheLock()
        {
            var screen = Open();
            Ui.Click(screen, "btnEdit");
            Choose(screen, "xtlReportTemplate", "Order number", 1, "Order No");
            // Custom choices are set per column: column 1 takes the class-characteristic pair,
            // column 2 the Order/Document flag.
            Choose(screen, "xtlReportTemplateCustomProperties", "Remarks", 1, "Cls-Colour");
            Choose(screen, "xtlReportTemplateCustomProperties", "Remarks", 2, "Order");
            Choose(screen, "xtlReportTemplateCustomProperties", "Client property", 2, "Document");
            Assert.Equal("Client property|Cls-Size|Document", Shown(screen, "xtlReportTemplateCustomProperties")[0]);
            Ui.Click(screen, "tsmAdd");
            Assert.Equal(new[] { "Template mapping details are saved" }, Ui.Messages);
            // One row is saved per layout field, including 104, which had none. 'Order No' saves
            // as field 2. Remarks saves as class 1, characteristic 7 (Colour), DOCUMENT 1 for
            // Order. Client property keeps characteristic 8 with DOCUMENT 0 for Document.
            Assert.Equal(new[] { "101:1:0:0:0", "102:2:0:0:0", "103:0:1:8:0", "104:0:1:7:1" }, Stored());
            // A successful save clears LOCKED_BY and re-enables Edit.
            Assert.Equal(DBNull.Value, LockedBy());
            Assert.True(Ui.Get<ToolStripItem>(screen, "btnEdit").Enabled);
        }

        [Fact]
        public void AFieldMappedBothWaysKeepsTheLoadedCustomMappings()
        {
            var screen = Open();
            Ui.Click(screen, "btnEdit");
            // Document number already maps to 'Doc No', so giving it a custom pair as well
            // provokes the conflict under test.
            Choose(screen, "xtlReportTemplateCustomProperties", "Document number", 1, "Cls-Colour");
            Choose(screen, "xtlReportTemplateCustomProperties", "Remarks", 1, "Cls-Colour");
            Ui.Click(screen, "tsmAdd");
            Assert.Equal(new[] { "Some of the selected fields are mapped in field mapping,so you cannot change those fields in Custom mapping",
                "Template mapping details are saved" }, Ui.Messages);
            // After the warning the custom-grid edits are dropped: 103 keeps its loaded
            // Cls-Size/Order mapping and Remarks saves with zeros instead of Cls-Colour, while the
            // field mappings are still written.
            Assert.Equal(new[] { "101:1:0:0:0", "102:0:0:0:0", "103:0:1:8:1", "104:0:0:0:0" }, Stored());
        }

        [Fact]
        public void TwoFieldsOnTheSameDataSaveNothing()
        {
            var screen = Open();
            Ui.Click(screen, "btnEdit");
            // Remarks now takes the same class, characteristic and Order flag that Client property
            // already has.
            Choose(screen, "xtlReportTemplateCustomProperties", "Remarks", 1, "Cls-Size");
            Choose(screen, "xtlReportTemplateCustomProperties", "Remarks", 2, "Order");
            Choose(screen, "xtlReportTemplate", "Order number", 1, "Order No");
            Ui.Click(screen, "tsmAdd");
            Assert.Equal(new[] { "Cannot map the same data in to two columns" }, Ui.Messages);
            // Nothing is written: the table holds only the three seeded rows, with no row for 104.
            Assert.Equal(new[] { "101:1:0:0:0", "102:0:0:0:0", "103:0:1:8:1" }, Stored());
            // The screen stays in edit mode so the user can correct the mapping.
            Assert.True(Ui.Get<ToolStripItem>(screen, "tsmAdd").Enabled);
            Assert.False(Ui.Get<ToolStripItem>(screen, "btnEdit").Enabled);
        }

        [Fact]
        public void ClosingAsksWhetherToSave()
        {
            var screen = Open();
            Ui.Click(screen, "btnEdit");
            Choose(screen, "xtlReportTemplate", "Order number", 1, "Order No");
            // Yes answers the save prompt raised by Close; the save then reports success and
            // stores field 102 as field 2.
            Ui.Answer(DialogResult.Yes);
            screen.Close();
            Assert.Equal(new[] { "Do you want to save the changes?", "Template mapping details are saved" }, Ui.Messages);
            Assert.Equal("102:2:0:0:0", Stored()[1]);
        }

        [Fact]
        public void ClosingWithoutSavingReleasesTheLockAndOnlyTheLockHolderSaves()
        {
            Open();
            Ui.Click(form, "btnEdit");
            // No on the close prompt still releases the lock that Edit took.
            Ui.Answer(DialogResult.No);
            form.Close();
            Assert.Equal(DBNull.Value, LockedBy());
            // Another login now holds the lock and row 103 is removed, so any save by the admin
            // screen would show up as a rewritten 103.
            Db.Exec("UPDATE RPT_TEMPLATE_MAP SET LOCKED_BY = 'other'", "DELETE FROM RPT_FIELD_MAP WHERE XSD_FIELD_ID = 103");
            Open();
            // The screen opened without Edit still asks on close, but Yes saves nothing here:
            // LOCKED_BY stays 'other' and 103 stays gone.
            Ui.Answer(DialogResult.Yes);
            form.Close();
            Assert.Equal(new[] { "Do you want to save the changes?", "Do you want to save the changes?" }, Ui.Messages);
            Assert.Equal("other", LockedBy());
            Assert.Equal(new[] { "101:1:0:0:0", "102:0:0:0:0" }, Stored());
        }
    }
}
