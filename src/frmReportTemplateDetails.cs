/*
 * Creates or edits one TEMPLATE_MST row, which holds a template name, a stored document file and
 * three section-presence flags. The constructors take the shared tools object, a mode flag and a
 * dataset whose structure is cloned into oDs. A template id above zero selects edit mode, and in
 * that mode Load fills the controls from the database. OK checks the inputs and stores a newly
 * browsed file through DocumentTools, then inserts or updates the row and mirrors the change into
 * oDs. txtTemplateFile.Tag carries the stored file id between these steps, and bClickOk reports
 * whether a save finished.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace CustomReportsInt
{
    public partial class frmReportTemplateDetails : Form
    {
        #region Declarations

        //Global Declaration 
        Shared.Tools oTools;
        /// <summary>
        /// Gates both save branches in btnOk_Click and the load in the Load handler. When it is
        /// false, OK saves nothing and the form stays open.
        /// </summary>
        bool bFlagCheck = false;
        /// <summary>
        /// The three flags hold 0 or 1 and are refreshed by CheckBoxValue before each insert or
        /// update. iTemplateId stays 0 for a new template, and a positive value selects edit mode.
        /// </summary>
        int iReportHeader = 0, iReportFooter = 0, iPageFooter = 0, iTemplateId = 0;
        /// <summary>
        /// Set only by Cancel and cleared after a save. FormClosing reads it to force bClickOk to
        /// false.
        /// </summary>
        bool bCheck = false;
        /// <summary>
        /// The constructors replace this with a Clone of the caller's dataset, which copies the
        /// tables and columns but no rows. Rows get into it only through fDisplayTemplateDetails or
        /// fTemplateInsertion.
        /// </summary>
        DataSet oDs = new DataSet();
        /// <summary>
        /// Becomes true only after a successful insert or update, just before Close.
        /// </summary>
        public bool bClickOk = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the controls only. The tools object, mode flag, template id and dataset keep
        /// their defaults.
        /// </summary>
        public frmReportTemplateDetails()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Insert mode. iTemplateId stays 0, so with bFlag true OK takes the insert branch, and
        /// NewRow in fTemplateInsertion uses the columns cloned from oDsCp.
        /// </summary>
        public frmReportTemplateDetails(ref Shared.Tools roTools, bool bFlag, DataSet oDsCp)
        {
            InitializeComponent();
            oTools = roTools;
            bFlagCheck = bFlag;
            oDs = oDsCp.Clone();
        }

        public frmReportTemplateDetails(ref Shared.Tools roTools, bool bFlag, int iTempId, DataSet oDsCpy)
        {
            InitializeComponent();
            oTools = roTools;
            bFlagCheck = bFlag;
            // A zero or negative id leaves iTemplateId at 0, so the form then behaves as in insert
            // mode.
            if (iTempId > 0)
            {
                iTemplateId = iTempId;
            }
            oDs = oDsCpy.Clone();
            // A primary key on TEMPLATE_ID lets Rows.Find in fTemplateUpdation locate the row by
            // id.
            oDs.Tables[0].PrimaryKey = new DataColumn[] { oDs.Tables[0].Columns["TEMPLATE_ID"] };
        }

        #endregion

        #region Private members
        //To Get CheckBox values
        private int CheckBoxValue()
        {
            // Each flag becomes 1 when its box is checked and 0 otherwise. The method always
            // returns 1, and its callers ignore that value.
            iReportHeader = (chkReportHeader.Checked == true) ? 1 : 0;
            iReportFooter = (chkReportFooter.Checked == true) ? 1 : 0;
            iPageFooter = (chkPageFooter.Checked == true) ? 1 : 0;
            return 1;
        }

        #endregion

        #region Public members

        /// <summary>
        /// Reads the row for iTemplateId into oDs and copies it into the controls. It returns
        /// GetData's code when GetData fails, -1 after an exception, and otherwise 1. It also
        /// returns 1 when no row matches, and then the controls keep their values.
        /// </summary>
        public int fDisplayTemplateDetails()
        {
            int iRetVal = -1;
            string sMsg = string.Empty;
            string[] sSelect = new string[1];
            try
            {
                sSelect[0] = "*, Select  " +
                    "TEMPLATE_ID," +
                    "FILE_ID," +
                    "TEMPLATE_NAME,  " +
                    "REPORT_HEADER_PRESENT," +
                    "REPORT_FOOTER_PRESENT," +
                    "PAGE_FOOTER_PRESENT " +
                    " From TEMPLATE_MST" + 
                    " WHERE TEMPLATE_ID = " + iTemplateId + "";
                // GetData signals failure with any value other than 1 and puts the text in sMsg,
                // which is shown before returning.
                iRetVal = oTools.GetData(oTools.Native, sSelect, ref oDs, ref sMsg);
                if (iRetVal != 1)
                {
                    MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return iRetVal;
                }

                if (oDs != null && !oDs.Tables.Count.Equals(0) && !oDs.Tables[0].Rows.Count.Equals(0))
                {
                    txtTemplateName.Text = oDs.Tables[0].Rows[0]["TEMPLATE_NAME"].ToString();
                    // A FILE_ID above 0 goes into Tag, and the box shows a placeholder instead of
                    // a path. btnOk_Click compares against this exact text to tell the kept file
                    // from a newly browsed one. With FILE_ID 0, both Tag and Text are left
                    // unchanged.
                    if (Convert.ToInt32(oDs.Tables[0].Rows[0]["FILE_ID"]) > 0)
                    {
                        txtTemplateFile.Tag = Convert.ToInt32(oDs.Tables[0].Rows[0]["FILE_ID"].ToString());
                        txtTemplateFile.Text = "<File Attached...>";
                    }

                    // A value of 1 checks the box and 0 clears it. Any other number leaves the box
                    // as it was. The two blocks below handle the footer flags the same way.
                    if (Convert.ToInt32(oDs.Tables[0].Rows[0]["REPORT_HEADER_PRESENT"].ToString()) == 1)
                    {
                        chkReportHeader.Checked = true;
                    }
                    else if (Convert.ToInt32(oDs.Tables[0].Rows[0]["REPORT_HEADER_PRESENT"].ToString()) == 0)
                    {
                        chkReportHeader.Checked = false;
                    }
                    else if (oDs.Tables[0].Rows[0]["REPORT_HEADER_PRESENT"].ToString().Equals(DBNull.Value))
                    {
                        chkReportHeader.Checked = false;
                    }

                    if (Convert.ToInt32(oDs.Tables[0].Rows[0]["REPORT_FOOTER_PRESENT"].ToString()) == 1)
                    {
                        chkReportFooter.Checked = true;
                    }
                    else if (Convert.ToInt32(oDs.Tables[0].Rows[0]["REPORT_FOOTER_PRESENT"].ToString()) == 0)
                    {
                        chkReportFooter.Checked = false;
                    }
                    else if (oDs.Tables[0].Rows[0]["REPORT_FOOTER_PRESENT"].ToString().Equals(DBNull.Value))
                    {
                        chkReportFooter.Checked = false;
                    }

                    if (Convert.ToInt32(oDs.Tables[0].Rows[0]["PAGE_FOOTER_PRESENT"].ToString()) == 1)
                    {
                        chkPageFooter.Checked = true;
                    }
                    else if (Convert.ToInt32(oDs.Tables[0].Rows[0]["PAGE_FOOTER_PRESENT"].ToString()) == 0)
                    {
                        chkPageFooter.Checked = false;
                    }
                    else if (oDs.Tables[0].Rows[0]["PAGE_FOOTER_PRESENT"].ToString().Equals(DBNull.Value))
                    {
                        chkPageFooter.Checked = false;
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return iRetVal;
            }
            iRetVal = 1;
            return iRetVal;
        }


        /// <summary>
        /// Inserts a new template with the next free id and the file id already placed in Tag. It
        /// then adds the same values to oDs. It returns ExecuteSQL's code, or -1 when no positive
        /// id is obtained or an exception is caught.
        /// </summary>
        public int fTemplateInsertion()
        {
            int iRetVal = -1, iMax = 0;
            string sMsg = "";
            string[] sSqlUpdt = new string[1], sResult = new string[1]; DataRow oRow;
            try
            {
                CheckBoxValue();
                iMax = GetMaxValue();

                // GetMaxValue gives -1 when its query fails, so nothing is inserted and this
                // method returns -1.
                if (iMax > 0)
                {
                    // Single quotes in the name are doubled so they stay inside the SQL literal:
                    // O'Neil is sent as 'O''Neil'. The cached row below stores the name without
                    // the doubling.
                    sSqlUpdt[0] = "INSERT INTO TEMPLATE_MST(" +
                    "TEMPLATE_ID," +
                    "FILE_ID, " +
                    "TEMPLATE_NAME," +
                    "REPORT_HEADER_PRESENT," +
                    "REPORT_FOOTER_PRESENT, " +
                    "PAGE_FOOTER_PRESENT) VALUES  (" +
                    iMax + "," +
                    Convert.ToInt32(txtTemplateFile.Tag.ToString()) + ",  '" +
                    txtTemplateName.Text.ToString().Trim().Replace("'", "''") + "'," +
                    iReportHeader + ",  " +
                    iReportFooter + "," +
                    iPageFooter + ")";
                    iRetVal = oTools.ExecuteSQL(oTools.Native, sSqlUpdt, ref sResult, ref sMsg);
                    if (iRetVal != 1)
                    {
                        MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return iRetVal;
                    }

                    oRow = oDs.Tables[0].NewRow();
                    oRow["TEMPLATE_ID"] = iMax;
                    oRow["FILE_ID"] = Convert.ToInt32(txtTemplateFile.Tag.ToString());
                    oRow["TEMPLATE_NAME"] = txtTemplateName.Text.ToString().Trim();
                    oRow["REPORT_HEADER_PRESENT"] = iReportHeader;
                    oRow["REPORT_FOOTER_PRESENT"] = iReportFooter;
                    oRow["PAGE_FOOTER_PRESENT"] = iPageFooter;
                    oDs.Tables[0].Rows.Add(oRow);
                    // AcceptChanges marks the new row as Unchanged, so oDs shows no pending edits.
                    oDs.AcceptChanges();
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(oTools.GetMessage(Ex.Message, 1100182, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            return iRetVal;
        }


        /// <summary>
        /// Writes the name, file id and flags to the row with iTemplateId, then updates the
        /// matching row in oDs. The name passes through oTools.CompileSQL before being embedded. It
        /// returns 1 on success, ExecuteSQL's code when that fails, and -1 after an exception.
        /// </summary>
        public int fTemplateUpdation()
        {
            int iRetVal = -1;
            string sMsg = "";
            string[] sSql = new string[1], sResult = new string[1];
            DataRow oRow;
            try
            {
                CheckBoxValue();
                sSql[0] = "UPDATE TEMPLATE_MST SET " +
                    " TEMPLATE_NAME='" + oTools.CompileSQL(txtTemplateName.Text).Trim() + "', " +
                    " FILE_ID=" + txtTemplateFile.Tag + ", " +
                    " REPORT_HEADER_PRESENT=" + iReportHeader + " ," +
                    " REPORT_FOOTER_PRESENT=" + iReportFooter + ", " +
                    " PAGE_FOOTER_PRESENT=" + iPageFooter + " " +
                    " WHERE TEMPLATE_ID=" + iTemplateId;
                iRetVal = oTools.ExecuteSQL(oTools.Native, sSql, ref sResult, ref sMsg);
                if (iRetVal != 1)
                {
                    MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return iRetVal;
                }
                oDs.Tables[0].PrimaryKey = new DataColumn[] { oDs.Tables[0].Columns["TEMPLATE_ID"] };
                // Find depends on the key set just above. It returns the row that
                // fDisplayTemplateDetails loaded into oDs.
                oRow = oDs.Tables[0].Rows.Find(iTemplateId);
                oRow["TEMPLATE_NAME"] = txtTemplateName.Text.ToString().Trim();
                oRow["FILE_ID"] = txtTemplateFile.Tag.ToString();
                oRow["REPORT_HEADER_PRESENT"] = iReportHeader;
                oRow["REPORT_FOOTER_PRESENT"] = iReportFooter;
                oRow["PAGE_FOOTER_PRESENT"] = iPageFooter;
                oDs.AcceptChanges();
            }
            catch (Exception Ex)
            {
                MessageBox.Show(oTools.GetMessage(Ex.Message, 1100184, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return iRetVal;
            }
            iRetVal = 1;
            return iRetVal;
        }

        /*Function to get Max of Field*/
        public int GetMaxValue()
        {
            // Produces the next TEMPLATE_ID as MAX + 1, so a highest id of 7 gives 8. When GetData
            // fails, its code is returned instead.
            int iRetVal = -1;
            string sMsg = "";
            string[] sSelect = new string[1];
            DataSet oDsCpy = new DataSet();
            try
            {
                sSelect[0] = "*, SELECT MAX(TEMPLATE_ID) FROM TEMPLATE_MST";

                iRetVal = oTools.GetData(oTools.Native, sSelect, ref oDsCpy, ref sMsg);
                if (iRetVal != 1)
                {
                    MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return iRetVal;
                }
                // On an empty table MAX returns NULL, which arrives as DBNull, so the first id is
                // 1.
                if (oDsCpy.Tables[0].Rows[0][0] == DBNull.Value)
                {
                    iRetVal = 1;
                }
                else
                {
                    iRetVal = int.Parse(oDsCpy.Tables[0].Rows[0][0].ToString());
                    iRetVal = iRetVal + 1;
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(oTools.GetMessage(Ex.Message, 1100180, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            return iRetVal;
        }

        #endregion

        #region Control Events

        /// <summary>
        /// Checks that both a name and a file are present, then stores the file and inserts or
        /// updates the template according to the mode. The finally block clears the status message
        /// and restores the cursor, including after the early returns.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            Utilities.DocumentTools oDT = new Utilities.DocumentTools(ref oTools);
            string sMsg = "";
            int iRetVal = -1;
            int iFileId = 0;
            oTools.Msg("Saving template details...");
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // A name that CompileSQL turns into an empty string counts as missing. The return
                // still runs the finally block.
                if (oTools.CompileSQL(txtTemplateName.Text.ToString().Trim()) == "")
                {
                    MessageBox.Show("Please Specify the template name", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    txtTemplateName.Focus();
                    return;
                }
                if (oTools.CompileSQL(txtTemplateFile.Text.ToString().Trim()) == "")
                {
                    MessageBox.Show("Please select a template file", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    txtTemplateFile.Focus();
                    return;
                }
                if (bFlagCheck && iTemplateId == 0)
                {
                    // Add_File stores the file found at the path and reports its new id through
                    // iFileId. Tag is set before the failure check because fTemplateInsertion
                    // reads the id from Tag.
                    iRetVal = oDT.Add_File(ref iFileId, txtTemplateFile.Text.ToString().Trim(), ref sMsg);
                    txtTemplateFile.Tag = iFileId;
                    if (iRetVal == -1)
                    {
                        MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    // A template that was not saved keeps no stored file.
                    if (fTemplateInsertion() != 1)
                    {
                        oDT.Remove_File(iFileId, ref sMsg);
                        return;
                    }
                    // bCheck is cleared so that FormClosing does not turn bClickOk back to false
                    // during Close.
                    txtTemplateName.Text = "";
                    txtTemplateFile.Focus();
                    txtTemplateFile.Tag = 0;
                    txtTemplateFile.Text = "";
                    bCheck = false;
                    bClickOk = true;
                    this.Close();
                }
                else if (bFlagCheck && iTemplateId > 0)
                {
                    // The stored file is replaced only once the new one is stored and the template
                    // refers to it.
                    int iOldFileId = Convert.ToInt32(txtTemplateFile.Tag.ToString());
                    // Only a path picked through Browse is stored. The placeholder means the
                    // existing file is kept, so iFileId stays 0.
                    if (oTools.CompileSQL(txtTemplateFile.Text.ToString().Trim()) != "" && !txtTemplateFile.Text.ToString().Equals("<File Attached...>"))
                    {
                        iRetVal = oDT.Add_File(ref iFileId, txtTemplateFile.Text.ToString().Trim(), ref sMsg);
                        if (iRetVal == -1)
                        {
                            MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                        txtTemplateFile.Tag = iFileId;
                    }
                    if (fTemplateUpdation() != 1)
                    {
                        // Removes the file stored just now, if any. Tag gets the previous id back,
                        // so a retry updates against the old file.
                        if (iFileId != 0) oDT.Remove_File(iFileId, ref sMsg);
                        txtTemplateFile.Tag = iOldFileId;
                        return;
                    }
                    // A Tag of 0 means no file was stored before, so there is nothing to remove.
                    if (iFileId != 0 && iOldFileId != 0)
                    {
                        iRetVal = oDT.Remove_File(iOldFileId, ref sMsg);
                        if (iRetVal == -1)
                        {
                            MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    // Same closing sequence as the insert branch: bCheck cleared, bClickOk set,
                    // then Close.
                    txtTemplateName.Text = "";
                    txtTemplateFile.Focus();
                    bCheck = false;
                    bClickOk = true;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                oTools.Msg();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Fills the controls only in edit mode with a positive id. The return code is ignored
        /// because fDisplayTemplateDetails shows its own messages.
        /// </summary>
        private void frmReportTemplateDetails_Load(object sender, EventArgs e)
        {
            try
            {
                if (bFlagCheck && iTemplateId > 0)
                {
                    fDisplayTemplateDetails();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// After Cancel, this keeps bClickOk false. Closing by any other route leaves bClickOk as
        /// the save logic set it.
        /// </summary>
        private void frmReportTemplateDetails_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bCheck)
            {
                bClickOk = false;
            }
        }

        /// <summary>
        /// bCheck is set before Close so that FormClosing agrees that nothing was saved.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            bCheck = true;
            bClickOk = false;
            this.Close();
        }

        /// <summary>
        /// The dialog offers only .doc files, as set in InitializeComponent, and accepts only one
        /// file that exists. Cancelling keeps the current text. A chosen path replaces the
        /// placeholder, so in edit mode OK stores it as a new file.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                OpenTemplateFile.CheckFileExists = true;
                OpenTemplateFile.CheckPathExists = true;
                OpenTemplateFile.Multiselect = false;
                if (OpenTemplateFile.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                {
                    return;
                }
                txtTemplateFile.Text = OpenTemplateFile.FileName;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Wired to the group box's Enter event in InitializeComponent. It has no body, so entering
        /// the group does nothing.
        /// </summary>
        private void gbodetails_Enter(object sender, EventArgs e)
        {

        }
        #endregion
    }
}
