/*
 * Hosts the caller's ReportViewer in a form. The constructor binds table 0 of roDs1 as the main
 * data and loads the RDLC named in row 0 of table 2 of roDsXSDdet from the application folder.
 * Sub-report data is supplied later, when the viewer raises SubreportProcessing. A failure while
 * binding is put in rsErr, but the form is still built.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;

namespace CustomReportsInt
{
    /// <summary>
    /// Shows a custom-layout report: the main layout (row 0 of the layouts table) filled from table 0
    /// of roDs1, its sub-reports from roDs2 to roDs5, each bound under DataSetName_TableName.
    /// </summary>
    public class frmRptViewer : Form
    {
        private DataSet[] oSubReportDs;

        public frmRptViewer(string vsTitle, ref ReportViewer roRptViewer, bool vbHideGui, ref DataSet roDsXSDdet, ref DataSet roDs1,
            ref DataSet roDs2, ref DataSet roDs3, ref DataSet roDs4, ref DataSet roDs5, ref Shared.Tools roTools, ref string rsErr)
        {
            Text = vsTitle;
            Width = 900;
            Height = 650;
            roRptViewer.Dock = DockStyle.Fill;
            Controls.Add(roRptViewer);
            oSubReportDs = new DataSet[] { roDs2, roDs3, roDs4, roDs5 };
            try
            {
                // Removing the handler before adding it means a viewer passed to this form twice
                // ends up with this instance's handler only once; removing a handler that is not
                // attached does nothing.
                roRptViewer.LocalReport.SubreportProcessing -= SubreportProcessing;
                roRptViewer.LocalReport.SubreportProcessing += SubreportProcessing;
                roRptViewer.LocalReport.DataSources.Clear();
                roRptViewer.LocalReport.DataSources.Add(new ReportDataSource(roDs1.DataSetName + "_" + roDs1.Tables[0].TableName, roDs1.Tables[0]));
                // "C:\App" and "Trans.rdlc" give "C:\App\Trans.rdlc"; ApplicationPath has no
                // trailing backslash, so one is added here.
                roRptViewer.LocalReport.ReportPath = roTools.ApplicationPath + "\\" + roDsXSDdet.Tables[2].Rows[0]["RDLC_FILE_NAME"].ToString();
                roRptViewer.RefreshReport();
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
            }
        }

        private void SubreportProcessing(object sender, SubreportProcessingEventArgs e)
        {
            // Every sub-report request gets all of the non-null sets from roDs2 to roDs5,
            // whichever sub-report is asking, each named DataSetName_TableName to match the
            // report's data set names.
            foreach (DataSet oDs in oSubReportDs)
                if (oDs != null)
                    e.DataSources.Add(new ReportDataSource(oDs.DataSetName + "_" + oDs.Tables[0].TableName, oDs.Tables[0]));
        }
    }
}
