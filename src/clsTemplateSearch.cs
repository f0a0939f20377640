using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace CustomReportsInt
{
    /// <summary>
    /// The search dialogs of the mapping screens: each lets the user choose one row and hands it
    /// back in table 0. A cancelled search gives an empty table.
    /// </summary>
    public class clsTemplateSearch
    {
        private Shared.Tools oTools;

        public clsTemplateSearch(ref Shared.Tools roTools)
        {
            oTools = roTools;
        }

        /// <summary>A report-template link (RPT_TEMPLATE_MAP) chosen in frmReportTemplateSearch.</summary>
        public int Get_ReportTemplateMap(ref DataSet roDs, ref string rsErr)
        {
            try
            {
                using (frmReportTemplateSearch oSearch = new frmReportTemplateSearch(ref oTools))
                {
                    // Under Mono a dialog that ends by hiding itself leaves the other windows
                    // disabled, so they are enabled again here.
                    Form[] oEnabled = Application.OpenForms.Cast<Form>().Where(f => f.Enabled).ToArray();
                    oSearch.ShowDialog();
                    foreach (Form oForm in oEnabled) oForm.Enabled = true;
                    roDs = oSearch.bClick && oSearch.coDs != null ? oSearch.coDs : Empty();
                }
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        /// <summary>A layout template (RPT_TEMPLATE_MST): TEMPLATE_ID, TEMPLATE_NAME.</summary>
        public int Get_Template(ref DataSet roDs, ref string rsErr)
        {
            return Choose("Templates", "*,SELECT TEMPLATE_ID, TEMPLATE_NAME FROM RPT_TEMPLATE_MST ORDER BY TEMPLATE_NAME",
                "TEMPLATE_NAME", ref roDs, ref rsErr);
        }

        /// <summary>A report (REPORT_MST): REPORT_ID, REPORT_NAME.</summary>
        public int Get_Report(ref DataSet roDs, ref string rsErr)
        {
            return Choose("Reports", "*,SELECT REPORT_ID, REPORT_NAME FROM REPORT_MST ORDER BY REPORT_NAME",
                "REPORT_NAME", ref roDs, ref rsErr);
        }

        private static DataSet Empty()
        {
            DataSet oDs = new DataSet();
            oDs.Tables.Add();
            return oDs;
        }

        /// <summary>Lists the rows of the query by vsNameColumn; the chosen row is handed back alone.</summary>
        private int Choose(string vsTitle, string vsSql, string vsNameColumn, ref DataSet roDs, ref string rsErr)
        {
            DataSet oDs = null;
            if (oTools.GetData(oTools.Native, new string[] { vsSql }, ref oDs, ref rsErr) != 1) return -1;
            DataTable oRows = oDs.Tables[0];
            using (Form oForm = new Form { Text = vsTitle, Width = 360, Height = 420, StartPosition = FormStartPosition.CenterParent,
                                           MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false })
            {
                ListBox lstRows = new ListBox { Dock = DockStyle.Fill, DisplayMember = oRows.Columns[vsNameColumn].ColumnName, DataSource = oRows };
                Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
                Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
                Panel pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
                pnlButtons.Controls.AddRange(new Control[] { btnOk, btnCancel });
                oForm.Controls.AddRange(new Control[] { lstRows, pnlButtons });
                oForm.AcceptButton = btnOk;
                oForm.CancelButton = btnCancel;
                lstRows.DoubleClick += (s, e) => oForm.DialogResult = DialogResult.OK;
                lstRows.SelectedIndex = -1;
                roDs = Empty();
                if (oForm.ShowDialog() == DialogResult.OK && lstRows.SelectedIndex >= 0)
                {
                    roDs = oDs.Clone();
                    roDs.Tables[0].ImportRow(oRows.Rows[lstRows.SelectedIndex]);
                }
            }
            return 1;
        }
    }
}
