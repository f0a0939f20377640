/*
 * Covers the template list screen with its add, properties, remove, view, copy and mapping-details
 * actions, plus the admin check and file storage it relies on. Each test clears TEMPLATE_MST and
 * FILE_STORE, seeds an admin and a guest login, and writes its files into a shared temporary
 * folder. Files reach the database through DocumentTools.Add_File, which Store wraps, and template
 * rows are inserted directly with the file id they point at. Details dialogs are driven by
 * handlers given to Ui.Then before the toolbar click that shows them. Outcomes are read back from
 * the tree, the database, Ui.Messages and the file system.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using Xunit;

namespace CustomReportsInt.Tests
{
    public class TemplateScreenTests : IDisposable
    {
        /// <summary>
        /// Shared by all tests and created in the constructor; NewFile overwrites same-named files,
        /// so tests can reuse names such as letter.doc.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "cr-templates");
        Form form;

        public TemplateScreenTests()
        {
            Ui.Reset();
            Directory.CreateDirectory(folder);
            Db.Exec("DELETE FROM TEMPLATE_MST", "DELETE FROM FILE_STORE", "DELETE FROM USER_MSTR",
                "INSERT INTO USER_MSTR (LOGIN_NAME, USER_NAME, IS_ADMIN) VALUES ('admin', 'Admin', 1), ('guest', 'Guest', 0)");
        }

        public void Dispose() { form?.Dispose(); }

        /// <summary>
        /// Writes the text into folder and returns the full path, either for the details dialog or
        /// for Store.
        /// </summary>
        string NewFile(string name, string text)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Stores the file in FILE_STORE through DocumentTools, asserts success, and returns the
        /// new file id for a TEMPLATE_MST row to reference.
        /// </summary>
        int Store(string name, string text)
        {
            var tools = Db.Tools();
            int id = 0; string err = "";
            Assert.Equal(1, new Utilities.DocumentTools(ref tools).Add_File(ref id, NewFile(name, text), ref err));
            return id;
        }

        frmReportTemplate Open(string login = "admin")
        {
            var tools = Db.Tools(login);
            var screen = new frmReportTemplate(ref tools);
            form = screen;
            screen.Show();
            Ui.Pump();
            return screen;
        }

        static TreeList Tree(Form f) { return Ui.Get<TreeList>(f, "xtlReportTemplate"); }

        /// <summary>
        /// Selects by focusing the node at the given index; ElementAt fails if the tree has fewer
        /// nodes.
        /// </summary>
        static void Pick(Form f, int index) { Tree(f).FocusedNode = Tree(f).Nodes.ElementAt(index); }

        static bool Enabled(Form f, string item) { return Ui.Get<ToolStripItem>(f, item).Enabled; }

        [Fact]
        public void TheListShowsTheTemplatesWithTheirFileAndFlagsAndNothingSelected()
        {
            // Alpha refers to file 4, Beta to 0 and Gamma to NULL. Only the nonzero file id shows
            // as attached, and the flag values show as booleans.
            Db.Exec("INSERT INTO TEMPLATE_MST VALUES (1, 4, 'Alpha', 1, 0, 1), (2, 0, 'Beta', 0, 1, 0), (3, NULL, 'Gamma', 0, 0, 0)");
            var screen = Open();
            DataGridView grid = Tree(screen).Controls.OfType<DataGridView>().Single();
            // Header texts are compared exactly, including the trailing space in 'Report Header '.
            Assert.Equal(new[] { "Template Name", "File Attached", "Report Header ", "Report Footer", "Page Footer" },
                grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
            Assert.Equal(new object[] { "Alpha", true, true, false, true }, grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
            Assert.Equal(new object[] { "Beta", false, false, true, false }, grid.Rows[1].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
            Assert.Equal(false, grid.Rows[2].Cells[1].Value);
            // Nothing is selected right after loading, so the per-template actions start disabled
            // and enable only after a pick.
            Assert.Equal(0, Tree(screen).Selection.Count);
            Assert.False(Enabled(screen, "tsmProperties"));
            Pick(screen, 1);
            Assert.True(Enabled(screen, "tsmProperties") && Enabled(screen, "tsmRemove") && Enabled(screen, "tsmMappingDetails"));
        }

        [Fact]
        public void ANonAdminLoginCannotChangeTemplates()
        {
            Db.Exec("INSERT INTO TEMPLATE_MST VALUES (1, 0, 'Alpha', 0, 0, 0)");
            var screen = Open("guest");
            Pick(screen, 0);
            // The guest can still select a row, yet every changing action stays disabled; the item
            // name labels whichever assertion fails.
            Assert.Equal(1, Tree(screen).Selection.Count);
            foreach (string item in new[] { "tsmAdd", "tsmProperties", "tsmRemove", "tsmView", "tsmCopy" })
                Assert.False(Enabled(screen, item), item);
        }

        [Fact]
        public void AdminAccessIsReadFromTheLoginsFlag()
        {
            var tools = Db.Tools();
            var security = new Security.Tools(ref tools);
            string err = "";
            // Returns 1 for a login flagged admin, 0 for one that is not, and 0 for a login that
            // does not exist.
            Assert.Equal(1, security.GetAdminAccess("admin", ref err));
            Assert.Equal(0, security.GetAdminAccess("guest", ref err));
            Assert.Equal(0, security.GetAdminAccess("nobody", ref err));
            // A connection to port 1 cannot succeed, so the call returns -1 and fills err instead
            // of throwing.
            var broken = new Shared.Tools("Host=127.0.0.1;Port=1;Username=postgres;Database=none", "admin", "x", folder);
            Assert.Equal(-1, new Security.Tools(ref broken).GetAdminAccess("admin", ref err));
            Assert.NotEqual("", err);
        }

        [Fact]
        public void AddStoresTheNameAndFileUnderTheNextIdAndListsIt()
        {
            // The only existing id is 7, so the new template is expected under 8.
            Db.Exec("INSERT INTO TEMPLATE_MST VALUES (7, 0, 'Alpha', 0, 0, 0)");
            var screen = Open();
            string file = NewFile("letter.doc", "letter body");
            Ui.Then<frmReportTemplateDetails>(d =>
            {
                Ui.Get<TextBox>(d, "txtTemplateName").Text = "Letter";
                Ui.Get<TextBox>(d, "txtTemplateFile").Text = file;
                Ui.Get<CheckBox>(d, "chkReportHeader").Checked = true;
                Ui.Click(d, "btnOk");
            });
            // Clicking tsmAdd shows the dialog filled by the handler above, and its OK stores the
            // template.
            Ui.Click(screen, "tsmAdd");
            DataRow row = Db.Query("SELECT T.TEMPLATE_ID, T.REPORT_HEADER_PRESENT, T.PAGE_FOOTER_PRESENT, F.FILE_DATA FROM TEMPLATE_MST T " +
                "JOIN FILE_STORE F ON F.FILE_ID = T.FILE_ID WHERE T.TEMPLATE_NAME = 'Letter'").Rows[0];
            // The join proves TEMPLATE_MST points at the stored file, and the file's bytes decode
            // as UTF-8 back to the written text. The ticked header box stores 1 and the untouched
            // page footer stays 0.
            Assert.Equal(8, row["TEMPLATE_ID"]);
            Assert.Equal(1, row["REPORT_HEADER_PRESENT"]);
            Assert.Equal(0, row["PAGE_FOOTER_PRESENT"]);
            Assert.Equal("letter body", System.Text.Encoding.UTF8.GetString((byte[])row["FILE_DATA"]));
            // The tree is reloaded after adding, and the new node reports FILE_ATTACHED 1.
            Assert.Equal(new[] { "Alpha", "Letter" }, Tree(screen).Nodes.Select(n => n["TEMPLATE_NAME"].ToString()));
            Assert.Equal(1, Tree(screen).Nodes.Last()["FILE_ATTACHED"]);
            Assert.Empty(Ui.Messages);
        }

        [Fact]
        public void AddWithoutANameOrAFileSaysSoAndSavesNothing()
        {
            var screen = Open();
            string file = NewFile("letter.doc", "x");
            // One dialog sees three attempts: OK without a name, OK without a file, then Cancel. A
            // refused OK keeps the dialog open, which is why the later clicks reach the same
            // dialog.
            Ui.Then<frmReportTemplateDetails>(d =>
            {
                Ui.Get<TextBox>(d, "txtTemplateFile").Text = file;
                Ui.Click(d, "btnOk");
                Ui.Get<TextBox>(d, "txtTemplateName").Text = "Letter";
                Ui.Get<TextBox>(d, "txtTemplateFile").Text = "";
                Ui.Click(d, "btnOk");
                Ui.Click(d, "btnCancel");
            });
            Ui.Click(screen, "tsmAdd");
            Assert.Equal(new[] { "Please Specify the template name", "Please select a template file" }, Ui.Messages);
            Assert.Equal(0, Db.Query("SELECT * FROM TEMPLATE_MST").Rows.Count);
            // No file is stored either, even though the first attempt named a real one.
            Assert.Equal(0, Db.Query("SELECT * FROM FILE_STORE").Rows.Count);
        }

        [Fact]
        public void PropertiesShowsTheTemplateSavesChangesAndReplacesTheFile()
        {
            int oldFile = Store("old.doc", "old");
            // The template starts with old.doc stored, header 1 and footer 0.
            Db.Exec("INSERT INTO TEMPLATE_MST VALUES (3, " + oldFile + ", 'Alpha', 1, 0, 0)");
            var screen = Open();
            Pick(screen, 0);
            string shownName = null;
            string file = NewFile("new.doc", "new");
            Ui.Then<frmReportTemplateDetails>(d =>
            {
                // The dialog comes prefilled from the selected template; the name is captured here
                // and checked after the dialog closes.
                shownName = Ui.Get<TextBox>(d, "txtTemplateName").Text;
                Ui.Get<TextBox>(d, "txtTemplateName").Text = "Renamed";
                Ui.Get<CheckBox>(d, "chkPageFooter").Checked = true;
                Ui.Get<TextBox>(d, "txtTemplateFile").Text = file;
                Ui.Click(d, "btnOk");
            });
            Ui.Click(screen, "tsmProperties");
            Assert.Equal("Alpha", shownName);
            DataRow row = Db.Query("SELECT T.TEMPLATE_NAME, T.REPORT_HEADER_PRESENT, T.PAGE_FOOTER_PRESENT, F.FILE_DATA FROM TEMPLATE_MST T " +
                "JOIN FILE_STORE F ON F.FILE_ID = T.FILE_ID WHERE T.TEMPLATE_ID = 3").Rows[0];
            // Name and footer change, the header flag is kept, and the file content is now 'new'.
            Assert.Equal(new object[] { "Renamed", 1, 1, "new" },
                new[] { row[0], row[1], row[2], System.Text.Encoding.UTF8.GetString((byte[])row[3]) });
            // There is still one FILE_STORE row: the old file's row does not remain beside the new
            // one.
            Assert.Equal(1, Db.Query("SELECT * FROM FILE_STORE").Rows.Count);
            // The tree shows the new name without the screen being reopened.
            Assert.Equal("Renamed", Tree(screen).Nodes.First()["TEMPLATE_NAME"]);
        }

        [Fact]
        public void RemoveAsksThenDeletesTheTemplateAndItsFile()
        {
            int file = Store("a.doc", "a");
            Db.Exec("INSERT INTO TEMPLATE_MST VALUES (1, " + file + ", 'Alpha', 0, 0, 0)");
            var screen = Open();
            Pick(screen, 0);
            // Cancel on the confirmation leaves both the template and its file.
            Ui.Answer(DialogResult.Cancel);
            Ui.Click(screen, "tsmRemove");
            Assert.Equal(1, Db.Query("SELECT * FROM TEMPLATE_MST").Rows.Count);
            Assert.Equal(1, Db.Query("SELECT * FROM FILE_STORE").Rows.Count);
            Pick(screen, 0);
            // OK confirms. The template row and its stored file are deleted, and the tree is
            // emptied with no selection left.
            Ui.Answer(DialogResult.OK);
            Ui.Click(screen, "tsmRemove");
            Assert.Equal(new[] { "Are You Sure to Remove the selected Template?", "Are You Sure to Remove the selected Template?" }, Ui.Messages);
            Assert.Equal(0, Db.Query("SELECT * FROM TEMPLATE_MST").Rows.Count);
            Assert.Equal(0, Db.Query("SELECT * FROM FILE_STORE").Rows.Count);
            Assert.Equal(0, Tree(screen).Nodes.Count);
            Assert.Equal(0, Tree(screen).Selection.Count);
        }

        [Fact]
        public void RemovingATemplateWithoutAFileDeletesItAndNoOtherTemplatesFile()
        {
            int file = Store("b.doc", "b");
            // Alpha has no file while Beta has one, so removing Alpha must leave Beta and Beta's
            // stored file.
            Db.Exec("INSERT INTO TEMPLATE_MST VALUES (1, NULL, 'Alpha', 0, 0, 0), (2, " + file + ", 'Beta', 0, 0, 0)");
            var screen = Open();
            Tree(screen).FocusedNode = Tree(screen).Nodes.Single(n => (string)n["TEMPLATE_NAME"] == "Alpha");
            Ui.Answer(DialogResult.OK);
            Ui.Click(screen, "tsmRemove");
            Assert.Equal(new[] { "Are You Sure to Remove the selected Template?" }, Ui.Messages);
            Assert.Equal("Beta", Db.Query("SELECT TEMPLATE_NAME FROM TEMPLATE_MST").Rows.Cast<DataRow>().Single()[0]);
            Assert.Equal(1, Db.Query("SELECT * FROM FILE_STORE").Rows.Count);
        }

        [Fact]
        public void AReplacementFileThatCannotBeStoredKeepsTheStoredOne()
        {
            int oldFile = Store("old.doc", "old");
            Db.Exec("INSERT INTO TEMPLATE_MST VALUES (3, " + oldFile + ", 'Alpha', 1, 0, 0)");
            var screen = Open();
            Pick(screen, 0);
            Ui.Then<frmReportTemplateDetails>(d =>
            {
                // The path names a file that does not exist. OK fails with a single message, the
                // dialog stays open, and Cancel then closes it.
                Ui.Get<TextBox>(d, "txtTemplateFile").Text = Path.Combine(folder, "missing.doc");
                Ui.Click(d, "btnOk");
                Ui.Click(d, "btnCancel");
            });
            Ui.Click(screen, "tsmProperties");
            Assert.Single(Ui.Messages);
            // The stored content is still 'old', so the failed replacement changed neither
            // FILE_STORE nor the template's file link.
            Assert.Equal("old", System.Text.Encoding.UTF8.GetString((byte[])Db.Query("SELECT F.FILE_DATA FROM TEMPLATE_MST T " +
                "JOIN FILE_STORE F ON F.FILE_ID = T.FILE_ID WHERE T.TEMPLATE_ID = 3").Rows[0][0]));
        }

        [Fact]
        public void ViewWritesTheStoredFileForTheViewerAndCopyWritesItWhereTheUserSays()
        {
            int file = Store("view.doc", "stored text");
            Db.Exec("INSERT INTO TEMPLATE_MST VALUES (1, " + file + ", 'Alpha', 0, 0, 0)");
            var screen = Open();
            Pick(screen, 0);
            Ui.Click(screen, "tsmView");
            Assert.Empty(Ui.Messages);
            // View writes the stored bytes into the temp directory under the file id, a space and
            // the original name; for file id 5 the file would be '5 view.doc'.
            Assert.Equal("stored text", File.ReadAllText(Path.Combine(Path.GetTempPath(), file + " view.doc")));
            // A fresh name on each run keeps an earlier copy from satisfying the check.
            string target = Path.Combine(folder, "copy-" + Guid.NewGuid() + ".doc");
            // Sets the path the save dialog shown by tsmCopy will receive.
            Ui.SaveAs(target);
            Ui.Click(screen, "tsmCopy");
            Assert.Equal("stored text", File.ReadAllText(target));
        }

        [Fact]
        public void MappingDetailsOpensTheLinkScreen()
        {
            Db.Exec("INSERT INTO TEMPLATE_MST VALUES (1, 0, 'Alpha', 0, 0, 0)");
            var screen = Open();
            Pick(screen, 0);
            Ui.Click(screen, "tsmMappingDetails");
            // The link screen opened by tsmMappingDetails is not the tracked form, so it is
            // disposed here.
            Form links = Application.OpenForms.OfType<frmReportTemplateMap>().Single();
            Assert.True(links.Visible);
            links.Dispose();
        }
    }
}
