/*
 * Checks that the RDLC file exists and that table 0 has rows, then builds a modal window around a
 * docked ReportViewer. It binds only table 0 and the parameter rows, and blocks until the user
 * closes the window. Any failure, including an exception from the report engine, comes back as -1
 * with its message.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;

namespace WReportViewer
{
    /// <summary>Shows a local report in a window of its own.</summary>
    public class WReportViewer
    {
        /// <summary>
        /// Shows the report with table 0 of voDs bound under vsDataSetName and each P_NAME/P_VALUE row
        /// of voParams as a parameter. Returns 1, or -1 with the reason.
        /// </summary>
        public int ShowReport(string vsRDLCPath, string vsDataSetName, DataSet voDs, DataTable voParams, ref string rsErr)
        {
            try
            {
                if (!File.Exists(vsRDLCPath))
                {
                    rsErr = "The specified Report File Does not exist! \r\nFile name is " + vsRDLCPath;
                    return -1;
                }
                // A data set whose first table is empty counts as no data, so an empty report is
                // never shown.
                if (voDs == null || voDs.Tables.Count < 1 || voDs.Tables[0].Rows.Count < 1)
                {
                    rsErr = "No Data!";
                    return -1;
                }
                using (Form oForm = new Form { Text = Path.GetFileNameWithoutExtension(vsRDLCPath), Width = 900, Height = 650 })
                {
                    ReportViewer oViewer = new ReportViewer { Dock = DockStyle.Fill };
                    oForm.Controls.Add(oViewer);
                    oViewer.LocalReport.DataSources.Add(new ReportDataSource(vsDataSetName, voDs.Tables[0]));
                    oViewer.LocalReport.ReportPath = vsRDLCPath;
                    ReportParameter[] oParams = new ReportParameter[voParams.Rows.Count];
                    for (int i = 0; i < voParams.Rows.Count; i++)
                        oParams[i] = new ReportParameter(voParams.Rows[i]["P_NAME"].ToString(), voParams.Rows[i]["P_VALUE"].ToString(), true);
                    oViewer.LocalReport.SetParameters(oParams);
                    oViewer.RefreshReport();
                    // ShowDialog blocks until the window closes; disposing the form then also
                    // disposes the viewer it contains.
                    oForm.ShowDialog();
                }
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }
    }
}
