/*
 * Maintains rows of RPT_TEMPLATE_MAP, each linking a report ID to a template ID with a
 * description, through a small fixed-size dialog. The two "..." buttons fill the read-only report
 * and template boxes, keeping the row ID in each box's Tag and the display name in its Text. Save
 * and Delete check those boxes, count the existing rows for the pair with fCheckCount, and then
 * insert, replace or remove rows. New RPT_TEMPLATE_ID values come from GetMaxValue, and every
 * query and message goes through the shared oTools object, so the form needs the ref constructor.
 * On load, Save and Delete are enabled only when the admin check returns something other than 0 or
 * -1.
 */
#region Using Directives
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
#endregion

namespace CustomReportsInt
{
    public class frmReportTemplateMap : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared helper that supplies data access (GetData, ExecuteSQL), the application name for
        /// message boxes, the status-bar text and the login name. Only the ref constructor assigns
        /// it.
        /// </summary>
        Shared.Tools oTools;
        private System.Data.DataSet oDs = new System.Data.DataSet();
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnReportId;
        private System.Windows.Forms.TextBox txtRptTemplateDescription;
        private System.Windows.Forms.TextBox txtTemplateId;
        private System.Windows.Forms.TextBox txtReportId;
        private System.Windows.Forms.Label lblRptTemplate;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnTemplateId;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Leaves oTools unassigned, so the load handler and every button here except Cancel would
        /// fail on it; callers use the overload below.
        /// </summary>
        public frmReportTemplateMap()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Stores the caller's Tools instance so this form shares its connection settings and
        /// status bar rather than building its own.
        /// </summary>
        public frmReportTemplateMap(ref Shared.Tools roTools)
        {
            InitializeComponent();
            oTools = roTools;
        }


        /// <summary>
        /// Asks clsTemplateSearch for a template and, if it yields at least one row, copies
        /// TEMPLATE_ID from the first row into txtTemplateId.Tag and TEMPLATE_NAME into its Text.
        /// On a failed search, a null DataSet, no tables or no rows, both properties keep their old
        /// values. Every path, including an exception, ends at PROC_EXIT, which sets the return
        /// value to 1.
        /// </summary>
        public int fTemplateSelection()
        {
            int functionReturnValue = -1;
            string sMsg = "";
            DataSet Ds = new DataSet();
            clsTemplateSearch oSearch;


            try
            {

                oSearch = new clsTemplateSearch(ref oTools);
                if (txtTemplateId.Text.ToString().Trim().Equals(""))
                {
                    functionReturnValue = oSearch.Get_Template(ref Ds, ref sMsg);
                }
                else
                {
                    functionReturnValue = oSearch.Get_Template(ref Ds, ref sMsg);
                }

                // Get_Template reports success as 1; any other value means sMsg holds the text to
                // show.
                if (functionReturnValue != 1)
                {
                    MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    goto PROC_EXIT;
                }
                else
                {
                    if (Ds == null)
                    {
                        goto PROC_EXIT;
                    }
                    if (Ds.Tables.Count == 0)
                    {
                        goto PROC_EXIT;
                    }
                    if (Ds.Tables[0].Rows.Count == 0)
                    {
                        goto PROC_EXIT;
                    }
                    // The ID goes into Tag as a string; Save and Delete later turn it back into an
                    // int with Convert.ToInt32, so the column must hold a whole number.
                    txtTemplateId.Tag = Ds.Tables[0].Rows[0]["TEMPLATE_ID"].ToString();
                    txtTemplateId.Text = Ds.Tables[0].Rows[0]["TEMPLATE_NAME"].ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        // Reached by every path, so the caller always receives 1 from this method.
        PROC_EXIT:
            functionReturnValue = 1;
            return functionReturnValue;
        }


        /// <summary>
        /// Works the same way as fTemplateSelection, but for reports. The first row's REPORT_ID
        /// goes into txtReportId.Tag and REPORT_NAME into its Text, and the return value is always
        /// set to 1 at PROC_EXIT.
        /// </summary>
        public int fReportSelection()
        {
            int functionReturnValue = -1;
            string sMsg = "";
            DataSet Ds = new DataSet();
            clsTemplateSearch oSearch;


            try
            {

                oSearch = new clsTemplateSearch(ref oTools);
                if (txtReportId.Text.ToString().Trim().Equals(""))
                {
                    functionReturnValue = oSearch.Get_Report(ref Ds, ref sMsg);
                }
                else
                {
                    functionReturnValue = oSearch.Get_Report(ref Ds, ref sMsg);
                }

                if (functionReturnValue != 1)
                {
                    MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    goto PROC_EXIT;
                }
                else
                {
                    if (Ds == null)
                    {
                        goto PROC_EXIT;
                    }
                    if (Ds.Tables.Count == 0)
                    {
                        goto PROC_EXIT;
                    }
                    if (Ds.Tables[0].Rows.Count == 0)
                    {
                        goto PROC_EXIT;
                    }
                    // Tag carries the numeric key used in the SQL built by the save and delete
                    // paths, while Text only shows the name and is what those paths check for
                    // emptiness.
                    txtReportId.Tag = Ds.Tables[0].Rows[0]["REPORT_ID"].ToString();
                    txtReportId.Text = Ds.Tables[0].Rows[0]["REPORT_NAME"].ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                goto PROC_EXIT;
            }
        PROC_EXIT:
            functionReturnValue = 1;
            return functionReturnValue;
        }


        /// <summary>
        /// Retrives the Maximun Value in the RPT_TEMPLATE_MAP Table
        /// </summary>
        /// <returns></returns>
        public int GetMaxValue()
        {
            // Stays -1 if an exception is thrown before GetData returns. That is not above 0, so
            // fReportTemplateInsertion skips the insert.
            int functionReturnValue = -1;
            string sMsg = "";
            string[] sSql = new string[1];
            DataSet Ds = new DataSet();
            try
            {
                sSql[0] = "*, SELECT MAX(RPT_TEMPLATE_ID) FROM RPT_TEMPLATE_MAP";
                // The query returns one row with one column. On success the next ID is MAX+1, for
                // example a highest RPT_TEMPLATE_ID of 7 gives 8.
                functionReturnValue = oTools.GetData(oTools.Native, sSql, ref Ds, ref sMsg);
                // On a failed query the method returns GetData's own non-1 code after showing
                // sMsg. The caller only inserts when the value is above 0.
                if (functionReturnValue != 1)
                {
                    MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    goto PROC_EXIT;
                }
                else
                {
                    // MAX over an empty table yields NULL, so the first mapping gets ID 1.
                    if (Ds.Tables[0].Rows[0][0] == System.DBNull.Value)
                    {
                        functionReturnValue = 1;
                        goto PROC_EXIT;
                    }
                    else
                    {
                        functionReturnValue = int.Parse(Ds.Tables[0].Rows[0][0].ToString());
                        functionReturnValue++;
                        goto PROC_EXIT;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        PROC_EXIT:
            return functionReturnValue;
        }

        /// <summary>
        /// Checks for Duplicate records in the RPT_TMPLATE_MAP Table
        /// </summary>
        /// <param name="iReportId"></param>
        /// <param name="iTempId"></param>
        /// <param name="iCount"></param>
        /// <returns></returns>
        private int fCheckCount(int iReportId, int iTempId, ref int iCount)
        {
            // Looks up how many rows already join the given report and template, and writes the
            // number into iCount. A result of -1 from GetData is passed straight back. Any other
            // result falls through to return 1, and iCount changes only when GetData returned
            // exactly 1. If an exception is thrown, iCount is forced to 1 and the return value is
            // whatever GetData last gave, or -1 if it never returned.
            string[] sSql = new string[1];
            int functionReturnValue = -1;
            DataSet Ds = new DataSet();
            string sMsg = "";
            try
            {

                // Both IDs are ints, so they are placed straight into the SQL text without quotes.
                sSql[0] = "*,SELECT COUNT(*) AS ICOUNT FROM RPT_TEMPLATE_MAP " + " WHERE REPORT_ID = " + iReportId + " AND TEMPLATE_ID = " + iTempId + " ";
                functionReturnValue = oTools.GetData(oTools.Native, sSql, ref Ds, ref sMsg);
                if (functionReturnValue == -1)
                {
                    goto PROC_EXIT;
                }
                if (functionReturnValue == 1)
                {
                    iCount = Convert.ToInt32(Ds.Tables[0].Rows[0]["ICOUNT"].ToString());
                }
            }
            catch (Exception)
            {
                // Forcing a count of 1 makes the save path take its delete-then-insert branch
                // rather than a plain insert whenever the method still returns a positive value.
                iCount = 1;
                goto PROC_EXIT;
            }
            functionReturnValue = 1;
        PROC_EXIT:
            return functionReturnValue;
        }

        /// <summary>
        /// Inserts record into RPT_TEMPLATE_MAP Table
        /// </summary>
        /// <returns></returns>
        public int fReportTemplateInsertion()
        {
            // Returns ExecuteSQL's result, and 1 means the row was written. It stays -1 when
            // GetMaxValue gives 0 or less, or when an exception occurs before the execute, for
            // example a Tag that is not a number.
            int functionReturnValue = -1;
            int intmaxvalue = 0;
            string sMsg = "";
            string[] sSql = new string[1];
            string[] sFields = new string[1];
            try
            {
                intmaxvalue = GetMaxValue();
                // A value of 0 or less from GetMaxValue means the ID lookup failed, so nothing is
                // inserted.
                if (intmaxvalue > 0)
                {
                    // The report and template keys come from the Tags set by the selection
                    // methods. Only the free-text description is passed through oTools.CompileSQL
                    // before it goes inside single quotes.
                    sSql[0] = "INSERT INTO RPT_TEMPLATE_MAP(RPT_TEMPLATE_ID,"+
                               "REPORT_ID, TEMPLATE_ID," +
                               "RPT_TEMP_DESCR) " +
                               "VALUES  (" + intmaxvalue + "," +
                               Convert.ToInt32(txtReportId.Tag.ToString()) + ",  " +
                               Convert.ToInt32(txtTemplateId.Tag.ToString()) + ",  '" +
                               oTools.CompileSQL(txtRptTemplateDescription.Text.ToString()) + "')";
                    functionReturnValue = oTools.ExecuteSQL(oTools.Native, sSql, ref sFields, ref sMsg);
                    if (functionReturnValue != 1)
                    {
                        MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        goto PROC_EXIT;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        PROC_EXIT:
            return functionReturnValue;
        }
           


        /// <summary>
        /// Removes a record in the RPT_TMPLATE_MAP Table
        /// </summary>
        /// <returns></returns>
        private int fReportTemplateDeletion()
        {
            // Removes every RPT_TEMPLATE_MAP row whose REPORT_ID and TEMPLATE_ID match the two
            // Tags, not just one RPT_TEMPLATE_ID. It returns 1 unless ExecuteSQL returns -1 or an
            // exception occurs; those return -1, or 0 if GetDate throws.
            string[] sSql = new string[1];
            string[] sFields = new string[1];
            string sMsg = "";
            string currentDate = "";
            int RetRows = 0; int retVal = -1;
            try
            {
                // currentDate is filled here, but the delete below does not read it.
                RetRows = oTools.GetDate(ref currentDate, ref sMsg);
            }
            catch (Exception)
            {
                // RetRows is still 0 here because GetDate threw before assigning it, so the method
                // returns 0.
                retVal = RetRows;
                goto PROC_EXIT;
            }
            try
            {
                sFields[0] = "";
                sSql[0] = "DELETE FROM RPT_TEMPLATE_MAP " + " WHERE REPORT_ID=" + Convert.ToInt32(txtReportId.Tag) + "  AND TEMPLATE_ID = " + Convert.ToInt32(txtTemplateId.Tag) + "";
                RetRows = oTools.ExecuteSQL(oTools.Native, sSql, ref sFields, ref sMsg);
                // Only -1 counts as a failure. Any other result, including a delete that matched
                // no rows, carries on to return 1.
                if (RetRows == -1)
                {
                    MessageBox.Show(sMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    retVal = RetRows;
                    goto PROC_EXIT;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                retVal = (-1);
                goto PROC_EXIT;
            }
            try
            {
            }
            catch (Exception)
            {
                retVal = 0;
                goto PROC_EXIT;
            }
            retVal = 1;
        PROC_EXIT:
            return retVal;
        }
            

        /// <summary>
        /// Handler for the Save button. Each exit, including an exception, falls through to
        /// PROC_EXIT, which clears the status text and restores the cursor. A report, a template
        /// and a description must all be present; the count then decides between a plain insert (no
        /// row for the pair yet) and a delete followed by an insert (one or more rows exist).
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            int iReturn = -1;
            int iCount = 0;


            oTools.Msg("Saving Report Template details...");
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // The check looks at the displayed Text, not the Tag, because Text stays empty
                // until a selection fills it and is cleared again after each save.
                if (oTools.CompileSQL(txtReportId.Text.ToString().Trim()) == "")
                {
                    MessageBox.Show("Please select a Report", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    txtReportId.Focus();
                    goto PROC_EXIT;
                }

                if (oTools.CompileSQL(txtTemplateId.Text.ToString().Trim()) == "")
                {
                    MessageBox.Show("Please Select a Template", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    txtTemplateId.Focus();
                    goto PROC_EXIT;
                }
                if (oTools.CompileSQL(txtRptTemplateDescription.Text.ToString().Trim()) == "")
                {
                    MessageBox.Show("Please enter a Report Template Description ", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    txtRptTemplateDescription.Focus();
                    goto PROC_EXIT;
                }
                // Convert.ToInt32 on the Tag object works for both the string set by selection and
                // the int 0 set after a save.
                iReturn = fCheckCount(Convert.ToInt32(txtReportId.Tag), Convert.ToInt32(txtTemplateId.Tag), ref iCount);
                if (iReturn == -1)
                {
                    goto PROC_EXIT;
                }
                // With iCount still 0 from its start value, any positive return that did not set
                // iCount leads to an insert.
                if (iReturn > 0)
                {
                    if (iCount == 0)
                    {
                        if (fReportTemplateInsertion() != 1) goto PROC_EXIT;
                        // After a successful save, the pair is reset to Tag 0 and empty Text so
                        // the next save must pick both again. The description is left as typed.
                        txtReportId.Tag = 0;
                        txtReportId.Text = "";
                        txtReportId.Focus();
                        txtTemplateId.Tag = 0;
                        txtTemplateId.Text = "";
                    }
                    else
                        if (iCount > 0)
                        {
                            // The delete must run before the insert, otherwise the pair would
                            // briefly have two rows and the next count would be wrong. A failed
                            // delete adds nothing, and a failed insert keeps the selection, so
                            // saving again adds the mapping anew.
                            if (fReportTemplateDeletion() != 1 || fReportTemplateInsertion() != 1) goto PROC_EXIT;
                            txtReportId.Tag = 0;
                            txtReportId.Text = "";
                            txtReportId.Focus();
                            txtTemplateId.Tag = 0;
                            txtTemplateId.Text = "";
                        }
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        PROC_EXIT:
            oTools.Msg();
            Cursor.Current = Cursors.Default;

        }

        /// <summary>
        /// Closes the dialog without any check; anything not yet saved is discarded.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Opens the template search. The -1 check does not change the outcome, because
        /// fTemplateSelection shows its own messages and returns 1.
        /// </summary>
        private void btnTemplateId_Click(object sender, System.EventArgs e)
        {

            int iReturn = -1;
            string sMsg = string.Empty;
            string sRef = string.Empty;
            try
            {
                iReturn = this.fTemplateSelection();
                if (iReturn == -1)
                {
                    return;
                }

            }
            catch (Exception oException)
            {
                MessageBox.Show(oException.ToString(), this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }
        }
        /// <summary>
        /// Handler for the Delete button. It checks only the report and template boxes, since no
        /// description is needed to remove a row. Rows are removed only when the count for the pair
        /// is above 0; a count of 0 ends quietly with no message. The status text and cursor are
        /// restored at PROC_EXIT on every path.
        /// </summary>
        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            int iReturn = -1;
            int iCount = 0;


            oTools.Msg("Removing Report Template details...");
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (oTools.CompileSQL(txtReportId.Text.ToString().Trim()) == "")
                {
                    MessageBox.Show("Please select a Report", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    txtReportId.Focus();
                    goto PROC_EXIT;
                }

                if (oTools.CompileSQL(txtTemplateId.Text.ToString().Trim()) == "")
                {
                    MessageBox.Show("Please Select a Template", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    txtTemplateId.Focus();
                    goto PROC_EXIT;
                }

                // Tag.ToString() is used here, so a Tag that was never set (null) throws and is
                // reported by the catch below.
                iReturn = fCheckCount(Convert.ToInt32(txtReportId.Tag.ToString()), Convert.ToInt32(txtTemplateId.Tag.ToString()), ref iCount);
                if (iReturn == -1)
                {
                    goto PROC_EXIT;
                }
                if (iReturn > 0)
                {
                    if (iCount > 0)
                    {
                        if (fReportTemplateDeletion() != 1) goto PROC_EXIT;
                        txtReportId.Tag = 0;
                        txtReportId.Text = "";
                        txtReportId.Focus();
                        txtTemplateId.Tag = 0;
                        txtTemplateId.Text = "";
                    }
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        PROC_EXIT:
            oTools.Msg();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Opens the report search, which fills txtReportId's Tag and Text from the first row it
        /// returns.
        /// </summary>
        private void btnReportId_Click(object sender, System.EventArgs e)
        {
            int iReturn = -1;
            string sMsg = string.Empty;
            string sRef = string.Empty;
            try
            {
                iReturn = this.fReportSelection();
                if (iReturn == -1)
                {
                    return;
                }

            }
            catch (Exception oException)
            {
                MessageBox.Show(oException.ToString(), this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }
        }

        /// <summary>
        /// Applies visual styling, then sets the buttons that write data by the admin level of the
        /// current login. A result of 0 or -1 from GetAdminAccess, or an exception, disables both
        /// Save and Delete, so the form can only be used to browse.
        /// </summary>
        private void frmReportTemplateMap_Load(object sender, EventArgs e)
        {
            Shared.WidowsXP.XPVisualize(this);
            int iAdmin = -1;
            string sMsg = "";
            string sLogin = oTools.LoginName;


            try
            {
                Security.Tools oSecurity = new Security.Tools(ref oTools);
                iAdmin = oSecurity.GetAdminAccess(sLogin, ref sMsg);

                if ((iAdmin == 0) || (iAdmin == -1))
                {
                    btnSave.Enabled = false;
                    btnDelete.Enabled = false;
                }
                else
                {
                    btnSave.Enabled = true;
                    btnDelete.Enabled = true;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                btnSave.Enabled = false;
                btnDelete.Enabled = false;
            }

        }

        /// <summary>
        /// Opens the field-mapping form without making it modal and hands it the same Tools
        /// instance, so this dialog stays usable while that form is open.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

            frmFieldMapping objLoad = new frmFieldMapping(ref oTools);
            objLoad.Show();

        }

        /// <summary>
        /// Standard WinForms disposal: frees the designer's component container only when disposing
        /// is true, then lets the base Form release its handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. Note that the Save button's Click is wired to btnOk_Click. The
        /// report and template boxes are read-only, so only the "..." buttons can fill them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmReportTemplateMap));
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnTemplateId = new System.Windows.Forms.Button();
            this.btnReportId = new System.Windows.Forms.Button();
            this.txtRptTemplateDescription = new System.Windows.Forms.TextBox();
            this.txtTemplateId = new System.Windows.Forms.TextBox();
            this.txtReportId = new System.Windows.Forms.TextBox();
            this.lblRptTemplate = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Location = new System.Drawing.Point(5, 7);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(486, 153);
            this.panel1.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnTemplateId);
            this.groupBox1.Controls.Add(this.btnReportId);
            this.groupBox1.Controls.Add(this.txtRptTemplateDescription);
            this.groupBox1.Controls.Add(this.txtTemplateId);
            this.groupBox1.Controls.Add(this.txtReportId);
            this.groupBox1.Controls.Add(this.lblRptTemplate);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(7, 1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(471, 146);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // btnTemplateId
            // 
            this.btnTemplateId.Location = new System.Drawing.Point(403, 59);
            this.btnTemplateId.Name = "btnTemplateId";
            this.btnTemplateId.Size = new System.Drawing.Size(29, 23);
            this.btnTemplateId.TabIndex = 9;
            this.btnTemplateId.Text = "...";
            this.btnTemplateId.UseVisualStyleBackColor = true;
            this.btnTemplateId.Click += new System.EventHandler(this.btnTemplateId_Click);
            // 
            // btnReportId
            // 
            this.btnReportId.Location = new System.Drawing.Point(403, 33);
            this.btnReportId.Name = "btnReportId";
            this.btnReportId.Size = new System.Drawing.Size(29, 23);
            this.btnReportId.TabIndex = 6;
            this.btnReportId.Text = "...";
            this.btnReportId.UseVisualStyleBackColor = true;
            this.btnReportId.Click += new System.EventHandler(this.btnReportId_Click);
            // 
            // txtRptTemplateDescription
            // 
            this.txtRptTemplateDescription.Location = new System.Drawing.Point(172, 88);
            this.txtRptTemplateDescription.Name = "txtRptTemplateDescription";
            this.txtRptTemplateDescription.Size = new System.Drawing.Size(293, 21);
            this.txtRptTemplateDescription.TabIndex = 5;
            // 
            // txtTemplateId
            // 
            this.txtTemplateId.Location = new System.Drawing.Point(172, 61);
            this.txtTemplateId.Name = "txtTemplateId";
            this.txtTemplateId.ReadOnly = true;
            this.txtTemplateId.Size = new System.Drawing.Size(218, 21);
            this.txtTemplateId.TabIndex = 4;
            // 
            // txtReportId
            // 
            this.txtReportId.Location = new System.Drawing.Point(172, 33);
            this.txtReportId.Name = "txtReportId";
            this.txtReportId.ReadOnly = true;
            this.txtReportId.Size = new System.Drawing.Size(218, 21);
            this.txtReportId.TabIndex = 3;
            // 
            // lblRptTemplate
            // 
            this.lblRptTemplate.AutoSize = true;
            this.lblRptTemplate.Location = new System.Drawing.Point(10, 91);
            this.lblRptTemplate.Name = "lblRptTemplate";
            this.lblRptTemplate.Size = new System.Drawing.Size(153, 13);
            this.lblRptTemplate.TabIndex = 2;
            this.lblRptTemplate.Text = "Report Template Description:*";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 62);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(117, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Template Description:*";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(106, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Report Description:*";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 91F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 91F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 91F));
            this.tableLayoutPanel1.Controls.Add(this.btnSave, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnDelete, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.linkLabel1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(8, 164);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(478, 41);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // btnSave
            // 
            this.btnSave.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnSave.Location = new System.Drawing.Point(208, 15);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(85, 23);
            this.btnSave.TabIndex = 7;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnCancel.Location = new System.Drawing.Point(390, 15);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnDelete.Location = new System.Drawing.Point(299, 15);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(85, 23);
            this.btnDelete.TabIndex = 9;
            this.btnDelete.Text = "&Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(3, 0);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(47, 13);
            this.linkLabel1.TabIndex = 10;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Mapping";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // frmReportTemplateMap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(494, 221);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmReportTemplateMap";
            this.Padding = new System.Windows.Forms.Padding(8, 8, 8, 16);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Report Template Mapping";
            this.Load += new System.EventHandler(this.frmReportTemplateMap_Load);
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
