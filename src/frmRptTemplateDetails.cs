/*
 * Lists the report templates in a read-only tree list and sets the toolbar by the login's admin
 * access. On load the form asks the security tools whether the current login has admin access,
 * then calls FillTreeList, which runs one query through the shared tools object and binds the
 * result table to the tree. The dataset oDs is shared by the fill and the load handler, which then
 * clones its schema into oDsCopy. The tools object comes from the second constructor, and both the
 * load handler and the fill read it.
 */
#region NameSpaces
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Shared;
#endregion

namespace CustomReportsInt
{
    public class frmRptTemplateDetails : System.Windows.Forms.Form
    {
        #region Fields
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsmAdd;
        private System.Windows.Forms.ToolStripButton tsmRemove;
        private System.Windows.Forms.ToolStripButton tsmProperties;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsmMappingDetails;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsmView;
        private System.Windows.Forms.ToolStripButton tsmCopy;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsmClose;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraTreeList.TreeList xtlReportTemplate;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcTemplateId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcTemplateName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcRDLCAttached;
        private System.ComponentModel.IContainer components = null;
        private Shared.Tools oTools;
        private bool bflagNew = false;
        private bool bflagProperties = false;
        private DataSet oDs = new DataSet();
        private int iTem = 0;
        /// <summary>
        /// Starts at 1 and drops to 0 when the admin check in the load handler refuses access or
        /// fails.
        /// </summary>
        private int iEditable = 1;
        private int iTemplateId = 0;
        private string sTemplateName = string.Empty;
        private bool bflagSelection = false;
        #endregion

        #region Public Fields
        /// <summary>
        /// Set by the load handler to a schema-only clone of oDs, so it has the same tables and
        /// columns but no rows.
        /// </summary>
        public DataSet oDsCopy = new DataSet();
        public int iSField = 0;
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves oTools unset, while the load handler and FillTreeList both read it.
        /// </summary>
        public frmRptTemplateDetails()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Keeps the caller's tools object, which supplies the login name, database access and the
        /// application name used as the message box caption.
        /// </summary>
        public frmRptTemplateDetails(ref  Shared.Tools roTools)
        {
            InitializeComponent();
            oTools = roTools;

        }
        #endregion

        #region Methods
        /// <summary>
        /// Fills treelist
        /// </summary>
        /// <param name="roTreeList"></param>
        /// <param name="rsErr"></param>
        public int FillTreeList(DevExpress.XtraTreeList.TreeList roTreeList, ref string rsErr)
        {
            // Returns 1 when the query succeeds, even with no rows. When GetData reports failure,
            // the method shows rsErr and returns GetData's own return value.
            int iret = -1;
            string[] sArrTable = new string[1];
            xtlReportTemplate.Nodes.Clear();
          
            try
            {

                // RDLC_ATTACHED comes back as a constant 0 for every row and is set in memory
                // below from RDLC_FILE_ID.
                sArrTable[0] = "*,SELECT 0 AS RDLC_ATTACHED, RPT_TEMPLATE_MST.TEMPLATE_ID, RPT_TEMPLATE_MST.TEMPLATE_NAME," +
"RPT_TEMPLATE_DET.RDLC_FILE_ID FROM RPT_TEMPLATE_MST INNER JOIN RPT_TEMPLATE_DET ON" +
" RPT_TEMPLATE_DET.TEMPLATE_ID =RPT_TEMPLATE_MST.TEMPLATE_ID";
             iret = oTools.GetData(oTools.Native, sArrTable, ref oDs, ref rsErr);

                if (iret == 1)
                {
                    if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                    {
                        // True only while the table is being bound and the focus is reset below.
                        bflagSelection = true;
                        // Marks each row that has a layout file. A row with RDLC_FILE_ID 7 gets
                        // RDLC_ATTACHED 1, and a row with 0 keeps 0.
                        DataRow[] oRow = oDs.Tables[0].Select("RDLC_FILE_ID > 0");
                        if (oRow != null)
                        {
                            foreach (DataRow orow in oRow)
                            {
                                orow["RDLC_ATTACHED"]= 1;
                            }

                        }
                        // Commits the flag edits so the rows read as unchanged rather than left as
                        // pending changes in oDs.
                        oDs.Tables[0].AcceptChanges();

                        xtlReportTemplate.KeyFieldName = "TEMPLATE_Id";
                        // Each row is one layout of a template, so the key is the template and its
                        // layout file; a template with several layouts has several rows.
                        oDs.Tables[0].PrimaryKey = new DataColumn[] { oDs.Tables[0].Columns["TEMPLATE_ID"], oDs.Tables[0].Columns["RDLC_FILE_ID"] };
                        xtlReportTemplate.DataSource = oDs.Tables[0].DefaultView;
                       
                        if (xtlReportTemplate.Nodes.Count > 0)
                        {
                            // Focusing the first node and then clearing focus and selection leaves
                            // nothing selected after binding. This matches the load handler
                            // disabling every button that needs a selected template.
                            xtlReportTemplate.FocusedNode = xtlReportTemplate.Nodes.FirstNode;
                            xtlReportTemplate.FocusedNode = null;
                            xtlReportTemplate.Selection.Clear();
                        }
                        bflagSelection = false;

                    }

                }
                else
                {
                    MessageBox.Show(rsErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return iret;
                }
            }
            catch (System.Exception excep)
            {
                rsErr = excep.Message;
                return iret;
            }
            iret = 1;
            return iret;
        }
        #endregion

        #region Events
        private void frmRptTemplateDetails_Load(object sender, System.EventArgs e)
        {
            Shared.WidowsXP.XPVisualize(this);
            int iret = -1;
            string sErr = "";
            // Only logins with admin access may maintain report templates
            string sLoginName = oTools.LoginName;
            Security.Tools oSecurityTools = new Security.Tools(ref oTools);
            iret = oSecurityTools.GetAdminAccess(sLoginName, ref sErr);
            // A result of 0 and a result of -1 are both treated as no access, so an error in the
            // check makes the form read-only just as a refusal does.
            if (iret == 0 || iret == -1)
            {
                tsmAdd.Enabled = false;
                tsmProperties.Enabled = false;
                tsmRemove.Enabled = false;
                tsmView.Enabled = false;
                tsmCopy.Enabled = false;
                iEditable = 0;
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                iret = FillTreeList(xtlReportTemplate, ref sErr);
                if (iret != 1)
                {
                    MessageBox.Show("Error while data.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                }
                // DataSet.Clone copies structure only, so oDsCopy starts empty even when rows were
                // loaded. This line also runs after a failed fill.
                oDsCopy = oDs.Clone();
                Cursor.Current = Cursors.Default;
            }
            catch (System.Exception ex)
            {
                sErr = ex.Message;
                return;
            }
            // Nothing is selected after loading, so the selection-dependent buttons start disabled
            // for every login, leaving Add (for admins) and Close. An exception above returns
            // before this point, so the buttons then stay as the admin check left them.
            tsmProperties.Enabled = false;
            tsmRemove.Enabled = false;
            tsmView.Enabled = false;
            tsmMappingDetails.Enabled = false;
            tsmCopy.Enabled = false;
        }

        private void tsmAdd_Click(object sender, System.EventArgs e)
        {

        }

        private void tsmRemove_Click(object sender, System.EventArgs e)
        {

        }

        private void tsmProperties_Click(object sender, System.EventArgs e)
        {

        }

        private void tsmMappingDetails_Click(object sender, System.EventArgs e)
        {

        }

        private void tsmView_Click(object sender, System.EventArgs e)
        {

        }

        private void tsmCopy_Click(object sender, System.EventArgs e)
        {

        }


        private void tsmClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }


        #endregion
        #region "Windows Form Designer generated code"
        /// <summary>
        /// The template id column gets no VisibleIndex, so the tree shows only the template name
        /// and the attached flag. The id column still binds TEMPLATE_ID.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRptTemplateDetails));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsmAdd = new System.Windows.Forms.ToolStripButton();
            this.tsmRemove = new System.Windows.Forms.ToolStripButton();
            this.tsmProperties = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmMappingDetails = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmView = new System.Windows.Forms.ToolStripButton();
            this.tsmCopy = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmClose = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.xtlReportTemplate = new DevExpress.XtraTreeList.TreeList();
            this.tlcTemplateId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcTemplateName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcRDLCAttached = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtlReportTemplate)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmAdd,
            this.tsmRemove,
            this.tsmProperties,
            this.toolStripSeparator2,
            this.tsmMappingDetails,
            this.toolStripSeparator3,
            this.tsmView,
            this.tsmCopy,
            this.toolStripSeparator1,
            this.tsmClose});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(894, 25);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsmAdd
            // 
            this.tsmAdd.Image = ((System.Drawing.Image)(resources.GetObject("tsmAdd.Image")));
            this.tsmAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsmAdd.Name = "tsmAdd";
            this.tsmAdd.Size = new System.Drawing.Size(46, 22);
            this.tsmAdd.Text = "&Add";
            this.tsmAdd.ToolTipText = "Add Template";
            this.tsmAdd.Click += new System.EventHandler(this.tsmAdd_Click);
            // 
            // tsmRemove
            // 
            this.tsmRemove.Image = ((System.Drawing.Image)(resources.GetObject("tsmRemove.Image")));
            this.tsmRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsmRemove.Name = "tsmRemove";
            this.tsmRemove.Size = new System.Drawing.Size(66, 22);
            this.tsmRemove.Text = "&Remove";
            this.tsmRemove.ToolTipText = "Remove Template";
            this.tsmRemove.Click += new System.EventHandler(this.tsmRemove_Click);
            // 
            // tsmProperties
            // 
            this.tsmProperties.Image = ((System.Drawing.Image)(resources.GetObject("tsmProperties.Image")));
            this.tsmProperties.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsmProperties.Name = "tsmProperties";
            this.tsmProperties.Size = new System.Drawing.Size(76, 22);
            this.tsmProperties.Text = "&Properties";
            this.tsmProperties.ToolTipText = "Edit Template Details";
            this.tsmProperties.Click += new System.EventHandler(this.tsmProperties_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tsmMappingDetails
            // 
            this.tsmMappingDetails.Image = ((System.Drawing.Image)(resources.GetObject("tsmMappingDetails.Image")));
            this.tsmMappingDetails.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsmMappingDetails.Name = "tsmMappingDetails";
            this.tsmMappingDetails.Size = new System.Drawing.Size(102, 22);
            this.tsmMappingDetails.Text = "&Mapping Details";
            this.tsmMappingDetails.ToolTipText = "Edit Mapping Details";
            this.tsmMappingDetails.Click += new System.EventHandler(this.tsmMappingDetails_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // tsmView
            // 
            this.tsmView.Image = ((System.Drawing.Image)(resources.GetObject("tsmView.Image")));
            this.tsmView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsmView.Name = "tsmView";
            this.tsmView.Size = new System.Drawing.Size(49, 22);
            this.tsmView.Text = "&View";
            this.tsmView.ToolTipText = "View Template";
            this.tsmView.Click += new System.EventHandler(this.tsmView_Click);
            // 
            // tsmCopy
            // 
            this.tsmCopy.Image = ((System.Drawing.Image)(resources.GetObject("tsmCopy.Image")));
            this.tsmCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsmCopy.Name = "tsmCopy";
            this.tsmCopy.Size = new System.Drawing.Size(52, 22);
            this.tsmCopy.Text = "&Copy";
            this.tsmCopy.ToolTipText = "Copy Template";
            this.tsmCopy.Click += new System.EventHandler(this.tsmCopy_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsmClose
            // 
            this.tsmClose.Image = ((System.Drawing.Image)(resources.GetObject("tsmClose.Image")));
            this.tsmClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsmClose.Name = "tsmClose";
            this.tsmClose.Size = new System.Drawing.Size(53, 22);
            this.tsmClose.Text = "&Close";
            this.tsmClose.ToolTipText = "Close Template Window";
            this.tsmClose.Click += new System.EventHandler(this.tsmClose_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.xtlReportTemplate);
            this.panel1.Location = new System.Drawing.Point(3, 28);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(888, 521);
            this.panel1.TabIndex = 3;
            // 
            // xtlReportTemplate
            // 
            this.xtlReportTemplate.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tlcTemplateId,
            this.tlcTemplateName,
            this.tlcRDLCAttached});
            this.xtlReportTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtlReportTemplate.Location = new System.Drawing.Point(0, 0);
            this.xtlReportTemplate.Name = "xtlReportTemplate";
            this.xtlReportTemplate.OptionsBehavior.Editable = false;
            this.xtlReportTemplate.OptionsMenu.EnableColumnMenu = false;
            this.xtlReportTemplate.OptionsMenu.EnableFooterMenu = false;
            this.xtlReportTemplate.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.xtlReportTemplate.OptionsView.ShowRoot = false;
            this.xtlReportTemplate.Size = new System.Drawing.Size(888, 521);
            this.xtlReportTemplate.TabIndex = 3;
            // 
            // tlcTemplateId
            // 
            this.tlcTemplateId.Caption = "Template Id";
            this.tlcTemplateId.FieldName = "TEMPLATE_ID";
            this.tlcTemplateId.Name = "tlcTemplateId";
            this.tlcTemplateId.OptionsColumn.AllowEdit = false;
            this.tlcTemplateId.OptionsColumn.AllowFocus = false;
            this.tlcTemplateId.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcTemplateId.OptionsColumn.ShowInCustomizationForm = false;
            this.tlcTemplateId.Width = 288;
            // 
            // tlcTemplateName
            // 
            this.tlcTemplateName.Caption = "Template Name";
            this.tlcTemplateName.FieldName = "TEMPLATE_NAME";
            this.tlcTemplateName.Name = "tlcTemplateName";
            this.tlcTemplateName.OptionsColumn.AllowEdit = false;
            this.tlcTemplateName.OptionsColumn.AllowFocus = false;
            this.tlcTemplateName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcTemplateName.OptionsColumn.ShowInCustomizationForm = false;
            this.tlcTemplateName.VisibleIndex = 0;
            this.tlcTemplateName.Width = 265;
            // 
            // tlcRDLCAttached
            // 
            this.tlcRDLCAttached.Caption = "RDLC Attached";
            this.tlcRDLCAttached.FieldName = "RDLC_ATTACHED";
            this.tlcRDLCAttached.Name = "tlcRDLCAttached";
            this.tlcRDLCAttached.OptionsColumn.AllowEdit = false;
            this.tlcRDLCAttached.OptionsColumn.AllowFocus = false;
            this.tlcRDLCAttached.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcRDLCAttached.OptionsColumn.ShowInCustomizationForm = false;
            this.tlcRDLCAttached.VisibleIndex = 1;
            this.tlcRDLCAttached.Width = 609;
            // 
            // frmRptTemplateDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(894, 568);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmRptTemplateDetails";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 16);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Report Template Details";
            this.Load += new System.EventHandler(this.frmRptTemplateDetails_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtlReportTemplate)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Dispose
        /// <summary>
        /// Disposes the designer component container only on an explicit dispose, then lets the
        /// base form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        
    }
}
