/*
 * Exercises the screens that link reports to layout templates: the template search dialog, the
 * link editor with its pick lists, the editor's link to field mapping, and the layout template
 * list. Each test starts from two reports, two templates, links 4 and 5, and one admin and one
 * non-admin login. Dialogs shown inside a click are answered by handlers given to Ui.Then before
 * that click. Results are checked in the screens' controls, in Ui.Messages and in
 * RPT_TEMPLATE_MAP.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using Xunit;

namespace CustomReportsInt.Tests
{
    public class LinkScreenTests : IDisposable
    {
        /// <summary>
        /// The screen a test opens, disposed in Dispose; forms opened by the screen itself are
        /// disposed inside their tests.
        /// </summary>
        Form form;

        public LinkScreenTests()
        {
            Ui.Reset();
            Db.Exec("DELETE FROM RPT_TEMPLATE_MAP", "DELETE FROM REPORT_MST", "DELETE FROM RPT_TEMPLATE_MST", "DELETE FROM RPT_TEMPLATE_DET",
                "DELETE FROM USER_MSTR",
                "INSERT INTO USER_MSTR (LOGIN_NAME, USER_NAME, IS_ADMIN) VALUES ('admin', 'Admin', 1), ('guest', 'Guest', 0)",
                "INSERT INTO REPORT_MST VALUES (1, 'Transmittals'), (2, 'Orders')",
                "INSERT INTO RPT_TEMPLATE_MST VALUES (1, 'Layout A'), (2, 'Layout B')",
                "INSERT INTO RPT_TEMPLATE_MAP (RPT_TEMPLATE_ID, REPORT_ID, TEMPLATE_ID, RPT_TEMP_DESCR) VALUES (4, 2, 1, 'Orders on A'), (5, 1, 1, 'Transmittals on A')");
        }

        public void Dispose() { form?.Dispose(); }

        static void Mouse(Control grid, string method, Point at, int clicks)
        {
            // Raises the grid's non-public mouse handler by reflection with a left-button event at
            // the given point and click count, standing in for a real mouse press.
            grid.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, clicks, at.X, at.Y, 0) });
        }

        /// <summary>
        /// Runs the search as a caller would. The user action drives the dialog shown during
        /// Get_ReportTemplateMap, the call must return 1, and the filled DataSet is handed back for
        /// inspection.
        /// </summary>
        static DataSet Search(Action<frmReportTemplateSearch> user)
        {
            Ui.Then(user);
            var tools = Db.Tools();
            DataSet ds = null; string err = "";
            Assert.Equal(1, new clsTemplateSearch(ref tools).Get_ReportTemplateMap(ref ds, ref err));
            return ds;
        }

        [Fact]
        public void TheSearchHandsBackTheChosenLinkOnOkOrDoubleClickAndNothingOnCancelOrEscape()
        {
            DataSet ok = Search(d =>
            {
                // OK with nothing focused is refused with a message and the dialog stays open, so
                // the second OK, after link 5 is focused, is the one that returns.
                Ui.Click(d, "btnOk");
                TreeList tree = Ui.Get<TreeList>(d, "xtlReportTemplate");
                Assert.Equal(2, tree.Nodes.Count);
                tree.FocusedNode = tree.Nodes.Single(n => (int)n["RPT_TEMPLATE_ID"] == 5);
                Ui.Click(d, "btnOk");
            });
            Assert.Equal(new[] { "Please select an entry..." }, Ui.Messages);
            DataRow row = ok.Tables[0].Rows.Cast<DataRow>().Single();
            // Exactly one row comes back, carrying the chosen link's id, report, template and
            // description.
            Assert.Equal(new object[] { 5, 1, 1, "Transmittals on A" }, new[] { row["RPT_TEMPLATE_ID"], row["REPORT_ID"], row["TEMPLATE_ID"], row["RPT_TEMP_DESCR"] });

            DataSet doubleClicked = Search(d =>
            {
                TreeList tree = Ui.Get<TreeList>(d, "xtlReportTemplate");
                // The double-click is replayed on the inner DataGridView, 3 pixels inside the
                // first cell of link 4's row. The row index comes from node order, so the test
                // relies on grid rows following the tree's nodes.
                DataGridView grid = tree.Controls.OfType<DataGridView>().Single();
                int row = tree.Nodes.ToList().FindIndex(n => (int)n["RPT_TEMPLATE_ID"] == 4);
                Rectangle cell = grid.GetCellDisplayRectangle(0, row, false);
                Point at = new Point(cell.X + 3, cell.Y + 3);
                Mouse(grid, "OnMouseDown", at, 1);
                Mouse(grid, "OnMouseUp", at, 1);
                // Down and up with one click, then again with two, is the sequence a real
                // double-click produces.
                Mouse(grid, "OnMouseDown", at, 2);
                Mouse(grid, "OnMouseUp", at, 2);
            });
            Assert.Equal(4, doubleClicked.Tables[0].Rows.Cast<DataRow>().Single()["RPT_TEMPLATE_ID"]);

            // Cancel returns an empty table even with a node focused, and so does Escape, which is
            // sent through the non-public OnKeyDown.
            Assert.Equal(0, Search(d => { Ui.Get<TreeList>(d, "xtlReportTemplate").FocusedNode = Ui.Get<TreeList>(d, "xtlReportTemplate").Nodes.First(); Ui.Click(d, "btnCancel"); }).Tables[0].Rows.Count);
            Assert.Equal(0, Search(d => d.GetType().GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(d, new object[] { new KeyEventArgs(Keys.Escape) })).Tables[0].Rows.Count);
        }

        frmReportTemplateMap OpenLinks(string login = "admin")
        {
            // Opens the link editor for the given login and records it in form so Dispose can
            // close it.
            var tools = Db.Tools(login);
            var screen = new frmReportTemplateMap(ref tools);
            form = screen;
            screen.Show();
            Ui.Pump();
            return screen;
        }

        /// <summary>Answers the next pick list with the row shown as name, or with Cancel when name is null.</summary>
        static void Choose(string name)
        {
            // Handles whichever form the pick list is. The row is chosen by the text the ListBox
            // displays, and First fails if no row has that text; OK or Cancel is then clicked by
            // button caption.
            Ui.Then<Form>(picker =>
            {
                if (name != null)
                {
                    ListBox list = Ui.All(picker).OfType<ListBox>().Single();
                    list.SelectedIndex = Enumerable.Range(0, list.Items.Count).First(i => list.GetItemText(list.Items[i]) == name);
                }
                Ui.All(picker).OfType<Button>().Single(b => b.Text == (name == null ? "Cancel" : "OK")).PerformClick();
            });
        }

        static void Link(frmReportTemplateMap screen, string report, string template, string description)
        {
            // Each pick handler is set up just before the button that opens that pick list: report
            // first, then template.
            Choose(report);
            Ui.Click(screen, "btnReportId");
            Choose(template);
            Ui.Click(screen, "btnTemplateId");
            Ui.Get<TextBox>(screen, "txtRptTemplateDescription").Text = description;
        }

        [Fact]
        public void ALinkIsSavedUnderTheNextIdReplacedForAnExistingPairAndDeleted()
        {
            var screen = OpenLinks();
            Link(screen, "Transmittals", "Layout B", "First");
            Ui.Click(screen, "btnSave");
            // With links 4 and 5 seeded, the new link takes id 6, and the screen clears its fields
            // after saving.
            Assert.Equal("6 First", Db.Query("SELECT RPT_TEMPLATE_ID || ' ' || RPT_TEMP_DESCR FROM RPT_TEMPLATE_MAP WHERE REPORT_ID = 1 AND TEMPLATE_ID = 2").Rows[0][0]);
            Assert.Equal("", Ui.Get<TextBox>(screen, "txtReportId").Text);

            Link(screen, "Transmittals", "Layout B", "Second");
            Ui.Click(screen, "btnSave");
            // Saving the same report and template again keeps a single row and replaces its
            // description.
            Assert.Equal(new object[] { "Second" }, Db.Query("SELECT RPT_TEMP_DESCR FROM RPT_TEMPLATE_MAP WHERE REPORT_ID = 1 AND TEMPLATE_ID = 2").Rows.Cast<DataRow>().Select(r => r[0]));

            // Delete identifies the link by report and template alone, so the empty description
            // does not stop it.
            Link(screen, "Transmittals", "Layout B", "");
            Ui.Click(screen, "btnDelete");
            Assert.Equal(0, Db.Query("SELECT * FROM RPT_TEMPLATE_MAP WHERE REPORT_ID = 1 AND TEMPLATE_ID = 2").Rows.Count);
            // Only the seeded links 4 and 5 remain after the delete.
            Assert.Equal(2, Db.Query("SELECT * FROM RPT_TEMPLATE_MAP").Rows.Count);
            Assert.Empty(Ui.Messages);
        }

        [Fact]
        public void SavingSaysWhatIsMissingAndACancelledPickKeepsTheEarlierChoice()
        {
            var screen = OpenLinks();
            // Each save attempt reports only the first missing part: report, then template, then
            // description.
            Ui.Click(screen, "btnSave");
            Choose("Orders");
            Ui.Click(screen, "btnReportId");
            // A cancelled pick leaves the earlier choice, 'Orders', in place.
            Choose(null);
            Ui.Click(screen, "btnReportId");
            Assert.Equal("Orders", Ui.Get<TextBox>(screen, "txtReportId").Text);
            Ui.Click(screen, "btnSave");
            Choose("Layout A");
            Ui.Click(screen, "btnTemplateId");
            Ui.Click(screen, "btnSave");
            Assert.Equal(new[] { "Please select a Report", "Please Select a Template", "Please enter a Report Template Description " }, Ui.Messages);
            // None of the refused saves adds a row.
            Assert.Equal(2, Db.Query("SELECT * FROM RPT_TEMPLATE_MAP").Rows.Count);
        }

        [Fact]
        public void ANonAdminLoginCannotSaveOrDeleteLinks()
        {
            // guest has IS_ADMIN 0 in the seed, so both buttons load disabled.
            var screen = OpenLinks("guest");
            Assert.False(Ui.Get<Button>(screen, "btnSave").Enabled);
            Assert.False(Ui.Get<Button>(screen, "btnDelete").Enabled);
        }

        [Fact]
        public void TheLinkLabelOpensTheFieldMapping()
        {
            var screen = OpenLinks();
            // OnLinkClicked is not public, so the click is raised by reflection; the mapping
            // screen it opens is not tracked by form and is disposed here.
            Ui.Get<LinkLabel>(screen, "linkLabel1").GetType().GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Ui.Get<LinkLabel>(screen, "linkLabel1"), new object[] { new LinkLabelLinkClickedEventArgs(null) });
            Form mapping = Application.OpenForms.OfType<frmFieldMapping>().Single();
            Assert.True(mapping.Visible);
            mapping.Dispose();
        }

        [Fact]
        public void TheLayoutTemplatesListShowsWhetherALayoutIsAttached()
        {
            // Template 1 gets two detail rows whose second values are 3 and 4, and template 2 gets
            // one row with 0. The sorted grid shows 1 for each Layout A row and 0 for Layout B.
            Db.Exec("INSERT INTO RPT_TEMPLATE_DET VALUES (1, 3, 1, 'a.rdlc'), (1, 4, 0, 'a-sub.rdlc'), (2, 0, 1, 'b.rdlc')");
            var tools = Db.Tools();
            var screen = new frmRptTemplateDetails(ref tools);
            form = screen;
            screen.Show();
            Ui.Pump();
            DataGridView grid = Ui.Get<TreeList>(screen, "xtlReportTemplate").Controls.OfType<DataGridView>().Single();
            Assert.Equal(new[] { "Layout A 1", "Layout A 1", "Layout B 0" },
                grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + " " + r.Cells[1].Value).OrderBy(s => s));
        }
    }
}
