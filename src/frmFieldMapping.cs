/*
 * Lets a user pick one report template and map each XSD field of its layout either to a report
 * field or to a class/characteristic custom property marked Document or Order, then saves the
 * result into RPT_FIELD_MAP. Selecting a template loads its ids, then the report-field lookup, the
 * mapping grid, the custom-property lookup and the custom grid, in that order, because the custom
 * grid resolves its keys through the custom lookup. Cell edits are copied into shared DataSets by
 * the CellValueChanged handlers, keyed by XSD_FIELD_ID. Edit takes a row lock in RPT_TEMPLATE_MAP,
 * and a save, or closing without saving, releases it. Database work goes through the Tools
 * instance given to the constructor, except the unlock on close, which opens its own connection
 * from oTools.Native.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace CustomReportsInt
{
	/// <summary>
	/// Summary description for frmFieldMapping.
	/// </summary>
	public class frmFieldMapping : System.Windows.Forms.Form
	{
		#region "Form Designer Generated Code"
		private System.Windows.Forms.Panel panel1;
		private DataSet oDs = new DataSet();		
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label lblFieldmapping;
		private System.Windows.Forms.Label lblCustomProperties;
		/// <summary>
		/// Mapping grid's table: one row per XSD field of the template's layout, with FIELD_ID
		/// holding the mapped report field or empty; keyed on XSD_FIELD_ID once filled.
		/// </summary>
		private DataSet oDsXSDMapping=new DataSet();
		/// <summary>
		/// Custom grid's table: the same query result as oDsXSDMapping, kept as separate rows, plus
		/// the CUSTOM_KEY_ID and CUST_DOC_PROJ columns added on load.
		/// </summary>
		private DataSet oDsXSDCustomMapping=new DataSet();
		/// <summary>
		/// TEMPLATE_ID and REPORT_ID of the selected template, set by fReportTemplateSelection;
		/// they drive the layout-field and report-field queries.
		/// </summary>
		private int iTemplateId=0;
		private int iReportId=0;
		private System.Windows.Forms.Button btnSelect;
		private System.Windows.Forms.TextBox	txtReportTemplateDescr;
		private System.Windows.Forms.Label		label1;
		/// <summary>
		/// Copy of the custom grid's table as loaded, before any edit; SaveReportMapping writes it
		/// back instead of the edits when a field is mapped both ways.
		/// </summary>
		private DataSet oDsExisting = new DataSet();
		/// <summary>
		/// Report-field lookup rows for iReportId, plus a blank FIELD_ID 0 row.
		/// </summary>
		private DataSet oDsLookUpEdit=new DataSet();
		/// <summary>
		/// Class/characteristic lookup rows, numbered by CUSTOM_KEY_ID from 1 in query order, plus
		/// a blank key 0 row.
		/// </summary>
		private DataSet oDsLookUpEditCustomProperties=new DataSet();
		private DataSet oDsCheck = new DataSet();
		/// <summary>
		/// Raised only around the grid binding and focusing in the two Fill methods.
		/// </summary>
		private bool bflagSelection = false;
		private DevExpress.XtraTreeList.TreeList xtlReportTemplateCustomProperties;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn3;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcCustomProperty;
		private DevExpress.XtraTreeList.TreeList xtlReportTemplate;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn4;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn5;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn6;
		private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit rIReportFieldsCust;
		private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit rIReportFields;
		private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox riCustomCombo;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton tsmAdd;
		private System.Windows.Forms.ToolStripButton tsmClose;
		private System.Windows.Forms.ToolStripButton btnEdit;
		private System.Windows.Forms.Panel panel2;
		#endregion

		//Setup handle to tools class for use by entire form
		#region "Generic error handler procedure"
		private Shared.Tools oTools;
		private System.ComponentModel.IContainer components = null;
		#endregion

		
		#region "Windows form Initilalization, dispose functions"
		/// <summary>
		/// Leaves oTools null, and every database call, message title and status text in this form
		/// goes through oTools.
		/// </summary>
		public frmFieldMapping()
		{
			InitializeComponent();
		}

		//Custom forms load
		public frmFieldMapping(ref Shared.Tools roTools)
		{
			InitializeComponent();
			// The caller's Tools instance is kept for connections, message titles, status text,
			// the login name and the server date.
			oTools = roTools;			
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Top grid shows XSD_FIELD_DESC and edits FIELD_ID through rIReportFields; lower grid
		/// edits CUSTOM_KEY_ID through rIReportFieldsCust and CUST_DOC_PROJ through riCustomCombo,
		/// whose values 0 and 1 show as Document and Order. The XSD_FIELD_ID columns have no
		/// visible index, so they stay hidden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFieldMapping));
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.xtlReportTemplateCustomProperties = new DevExpress.XtraTreeList.TreeList();
			this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.rIReportFieldsCust = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			this.tlcCustomProperty = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.riCustomCombo = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
			this.lblCustomProperties = new System.Windows.Forms.Label();
			this.xtlReportTemplate = new DevExpress.XtraTreeList.TreeList();
			this.treeListColumn4 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn5 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn6 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.rIReportFields = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnSelect = new System.Windows.Forms.Button();
			this.txtReportTemplateDescr = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lblFieldmapping = new System.Windows.Forms.Label();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.tsmAdd = new System.Windows.Forms.ToolStripButton();
			this.btnEdit = new System.Windows.Forms.ToolStripButton();
			this.tsmClose = new System.Windows.Forms.ToolStripButton();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.xtlReportTemplateCustomProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rIReportFieldsCust)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.riCustomCombo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.xtlReportTemplate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rIReportFields)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Controls.Add(this.xtlReportTemplate);
			this.panel1.Controls.Add(this.groupBox1);
			this.panel1.Controls.Add(this.lblFieldmapping);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 28);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(894, 524);
			this.panel1.TabIndex = 0;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.xtlReportTemplateCustomProperties);
			this.panel2.Controls.Add(this.lblCustomProperties);
			this.panel2.Location = new System.Drawing.Point(10, 288);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(866, 232);
			this.panel2.TabIndex = 11;
			// 
			// xtlReportTemplateCustomProperties
			// 
			this.xtlReportTemplateCustomProperties.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
				this.treeListColumn1,
				this.treeListColumn2,
				this.treeListColumn3,
				this.tlcCustomProperty});
			this.xtlReportTemplateCustomProperties.Location = new System.Drawing.Point(3, 25);
			this.xtlReportTemplateCustomProperties.Name = "xtlReportTemplateCustomProperties";
			this.xtlReportTemplateCustomProperties.OptionsMenu.EnableColumnMenu = false;
			this.xtlReportTemplateCustomProperties.OptionsMenu.EnableFooterMenu = false;
			this.xtlReportTemplateCustomProperties.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.xtlReportTemplateCustomProperties.OptionsView.ShowRoot = false;
			this.xtlReportTemplateCustomProperties.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
				this.rIReportFieldsCust,
				this.riCustomCombo});
			this.xtlReportTemplateCustomProperties.Size = new System.Drawing.Size(859, 203);
			this.xtlReportTemplateCustomProperties.TabIndex = 9;
			this.xtlReportTemplateCustomProperties.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.xtlReportTemplateCustomProperties_CellValueChanged);
			// 
			// treeListColumn1
			// 
			this.treeListColumn1.Caption = "XSD Field Id";
			this.treeListColumn1.FieldName = "XSD_FIELD_ID";
			this.treeListColumn1.Name = "treeListColumn1";
			this.treeListColumn1.OptionsColumn.AllowEdit = false;
			this.treeListColumn1.OptionsColumn.AllowFocus = false;
			this.treeListColumn1.OptionsColumn.AllowMove = false;
			this.treeListColumn1.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn1.OptionsColumn.ShowInCustomizationForm = false;
			this.treeListColumn1.Width = 288;
			// 
			// treeListColumn2
			// 
			this.treeListColumn2.Caption = "Fields to be Mapped";
			this.treeListColumn2.FieldName = "XSD_FIELD_DESC";
			this.treeListColumn2.Name = "treeListColumn2";
			this.treeListColumn2.OptionsColumn.AllowEdit = false;
			this.treeListColumn2.OptionsColumn.AllowFocus = false;
			this.treeListColumn2.OptionsColumn.AllowMove = false;
			this.treeListColumn2.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn2.OptionsColumn.ShowInCustomizationForm = false;
			this.treeListColumn2.VisibleIndex = 0;
			this.treeListColumn2.Width = 221;
			// 
			// treeListColumn3
			// 
			this.treeListColumn3.Caption = "Report fields";
			this.treeListColumn3.ColumnEdit = this.rIReportFieldsCust;
			this.treeListColumn3.FieldName = "CUSTOM_KEY_ID";
			this.treeListColumn3.Name = "treeListColumn3";
			this.treeListColumn3.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn3.OptionsColumn.ShowInCustomizationForm = false;
			this.treeListColumn3.VisibleIndex = 1;
			this.treeListColumn3.Width = 300;
			// 
			// rIReportFieldsCust
			// 
			this.rIReportFieldsCust.AutoHeight = false;
			this.rIReportFieldsCust.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.rIReportFieldsCust.Name = "rIReportFieldsCust";
			this.rIReportFieldsCust.NullText = "";
			// 
			// tlcCustomProperty
			// 
			this.tlcCustomProperty.Caption = "Document/Project";
			this.tlcCustomProperty.ColumnEdit = this.riCustomCombo;
			this.tlcCustomProperty.FieldName = "CUST_DOC_PROJ";
			this.tlcCustomProperty.Name = "tlcCustomProperty";
			this.tlcCustomProperty.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tlcCustomProperty.OptionsColumn.ShowInCustomizationForm = false;
			this.tlcCustomProperty.VisibleIndex = 2;
			this.tlcCustomProperty.Width = 334;
			// 
			// riCustomCombo
			// 
			this.riCustomCombo.AutoHeight = false;
			this.riCustomCombo.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.riCustomCombo.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
				new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Document", 0, -1),
				new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Order", 1, -1)});
			this.riCustomCombo.Name = "riCustomCombo";
			// 
			// lblCustomProperties
			// 
			this.lblCustomProperties.AutoSize = true;
			this.lblCustomProperties.Location = new System.Drawing.Point(5, 6);
			this.lblCustomProperties.Name = "lblCustomProperties";
			this.lblCustomProperties.Size = new System.Drawing.Size(138, 13);
			this.lblCustomProperties.TabIndex = 6;
			this.lblCustomProperties.Text = "Custom Properties Mapping";
			// 
			// xtlReportTemplate
			// 
			this.xtlReportTemplate.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
				this.treeListColumn4,
				this.treeListColumn5,
				this.treeListColumn6});
			this.xtlReportTemplate.Location = new System.Drawing.Point(7, 81);
			this.xtlReportTemplate.Name = "xtlReportTemplate";
			this.xtlReportTemplate.OptionsMenu.EnableColumnMenu = false;
			this.xtlReportTemplate.OptionsMenu.EnableFooterMenu = false;
			this.xtlReportTemplate.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.xtlReportTemplate.OptionsView.ShowRoot = false;
			this.xtlReportTemplate.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
				this.rIReportFields});
			this.xtlReportTemplate.Size = new System.Drawing.Size(869, 204);
			this.xtlReportTemplate.TabIndex = 10;
			this.xtlReportTemplate.SelectionChanged += new System.EventHandler(this.xtlReportTemplate_SelectionChanged);
			this.xtlReportTemplate.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.xtlReportTemplate_CellValueChanged);
			this.xtlReportTemplate.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(this.xtlReportTemplate_AfterFocusNode);
			// 
			// treeListColumn4
			// 
			this.treeListColumn4.Caption = "XSD Field Id";
			this.treeListColumn4.FieldName = "XSD_FIELD_ID";
			this.treeListColumn4.Name = "treeListColumn4";
			this.treeListColumn4.OptionsColumn.AllowEdit = false;
			this.treeListColumn4.OptionsColumn.AllowFocus = false;
			this.treeListColumn4.OptionsColumn.AllowMove = false;
			this.treeListColumn4.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn4.OptionsColumn.ShowInCustomizationForm = false;
			this.treeListColumn4.Width = 288;
			// 
			// treeListColumn5
			// 
			this.treeListColumn5.Caption = "Fields to be Mapped";
			this.treeListColumn5.FieldName = "XSD_FIELD_DESC";
			this.treeListColumn5.Name = "treeListColumn5";
			this.treeListColumn5.OptionsColumn.AllowEdit = false;
			this.treeListColumn5.OptionsColumn.AllowFocus = false;
			this.treeListColumn5.OptionsColumn.AllowMove = false;
			this.treeListColumn5.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn5.OptionsColumn.ShowInCustomizationForm = false;
			this.treeListColumn5.VisibleIndex = 0;
			this.treeListColumn5.Width = 221;
			// 
			// treeListColumn6
			// 
			this.treeListColumn6.Caption = "Report fields";
			this.treeListColumn6.ColumnEdit = this.rIReportFields;
			this.treeListColumn6.FieldName = "FIELD_ID";
			this.treeListColumn6.Name = "treeListColumn6";
			this.treeListColumn6.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.treeListColumn6.OptionsColumn.ShowInCustomizationForm = false;
			this.treeListColumn6.VisibleIndex = 1;
			this.treeListColumn6.Width = 300;
			// 
			// rIReportFields
			// 
			this.rIReportFields.AutoHeight = false;
			this.rIReportFields.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.rIReportFields.Name = "rIReportFields";
			this.rIReportFields.NullText = "";
			this.rIReportFields.EditValueChanged += new System.EventHandler(this.rIReportFields_EditValueChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnSelect);
			this.groupBox1.Controls.Add(this.txtReportTemplateDescr);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(8, 4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(864, 54);
			this.groupBox1.TabIndex = 8;
			this.groupBox1.TabStop = false;
			// 
			// btnSelect
			// 
			this.btnSelect.Location = new System.Drawing.Point(547, 19);
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.Size = new System.Drawing.Size(27, 23);
			this.btnSelect.TabIndex = 2;
			this.btnSelect.Text = "...";
			this.btnSelect.UseVisualStyleBackColor = true;
			this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
			// 
			// txtReportTemplateDescr
			// 
			this.txtReportTemplateDescr.Location = new System.Drawing.Point(180, 20);
			this.txtReportTemplateDescr.Name = "txtReportTemplateDescr";
			this.txtReportTemplateDescr.ReadOnly = true;
			this.txtReportTemplateDescr.Size = new System.Drawing.Size(362, 21);
			this.txtReportTemplateDescr.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(153, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Report Template Description:*";
			// 
			// lblFieldmapping
			// 
			this.lblFieldmapping.AutoSize = true;
			this.lblFieldmapping.Location = new System.Drawing.Point(9, 63);
			this.lblFieldmapping.Name = "lblFieldmapping";
			this.lblFieldmapping.Size = new System.Drawing.Size(72, 13);
			this.lblFieldmapping.TabIndex = 7;
			this.lblFieldmapping.Text = "Field Mapping";
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.tsmAdd,
				this.btnEdit,
				this.tsmClose});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(894, 25);
			this.toolStrip1.TabIndex = 3;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// tsmAdd
			// 
			this.tsmAdd.Image = ((System.Drawing.Image)(resources.GetObject("tsmAdd.Image")));
			this.tsmAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsmAdd.Name = "tsmAdd";
			this.tsmAdd.Size = new System.Drawing.Size(51, 22);
			this.tsmAdd.Text = "&Save";
			this.tsmAdd.ToolTipText = "Add Template";
			this.tsmAdd.Click += new System.EventHandler(this.tsmAdd_Click);
			// 
			// btnEdit
			// 
			this.btnEdit.Image = ((System.Drawing.Image)(resources.GetObject("btnEdit.Image")));
			this.btnEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Size = new System.Drawing.Size(45, 22);
			this.btnEdit.Text = "&Edit";
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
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
			// frmFieldMapping
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(894, 568);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.panel1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFieldMapping";
			this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Field Mapping";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmFieldMapping_FormClosing);
			this.Load += new System.EventHandler(this.frmFieldMapping_Load);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.xtlReportTemplateCustomProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rIReportFieldsCust)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.riCustomCombo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.xtlReportTemplate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rIReportFields)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Custom Header code
		//Custom implemented code
		public int FillTreeList(DevExpress.XtraTreeList.TreeList roTreeList, ref string rsErr)
		{
			//Fill the tree on the form with list data

			//Variable declaration
			int		iResult = -1;
			string[] sSql=new string[1];
			xtlReportTemplate.Nodes.Clear();
		
			// The right outer join keeps every XSD field of the template's layout, so unmapped
			// fields come back with FIELD_ID, CL_ID, CH_ID and DOCUMENT empty. roTreeList is not
			// read; the method works on xtlReportTemplate directly.
			try
			{
				//Field Mapping sql query 
				sSql[0]= "*,SELECT RPT_XSD_MST.XSD_FIELD_ID, " +
						"RPT_FIELD_MAP.RPT_TEMPLATE_ID, RPT_FIELD_MAP.FIELD_ID, RPT_FIELD_MAP.CL_ID, RPT_FIELD_MAP.CH_ID, RPT_FIELD_MAP.DOCUMENT, " +
						"RPT_XSD_MST.XSD_FIELD_NAME,RPT_XSD_MST.XSD_FIELD_DESC, RPT_TEMPLATE_MST.TEMPLATE_ID FROM RPT_FIELD_MAP RIGHT OUTER JOIN RPT_TEMPLATE_DET INNER JOIN RPT_TEMPLATE_MST ON " +
						"RPT_TEMPLATE_DET.TEMPLATE_ID = RPT_TEMPLATE_MST.TEMPLATE_ID INNER JOIN RPT_XSD_MST ON RPT_TEMPLATE_DET.RDLC_FILE_ID = RPT_XSD_MST.RDLC_FILE_ID ON " +
						"RPT_FIELD_MAP.XSD_FIELD_ID = RPT_XSD_MST.XSD_FIELD_ID WHERE (RPT_TEMPLATE_MST.TEMPLATE_ID = " + iTemplateId + ")";
				
				//Filling record into Dataset
				iResult = oTools.GetData(oTools.Native , sSql,ref oDsXSDMapping ,ref rsErr);
				// Any result other than 1 is shown and returned as is. When the query succeeds but
				// has no rows, the method returns 1 and binds nothing.
				if(iResult != 1)
				{	
					MessageBox.Show(rsErr,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
					goto NormalExit;
				}

				//Check if dataset has rows and filling them into the treelist if availble
				if(oDsXSDMapping == null || oDsXSDMapping.Tables.Count.Equals(0) || oDsXSDMapping.Tables[0].Rows.Count.Equals(0) )
					goto NormalExit;
				
				// should not trigger change events
				bflagSelection = true;
				oDsXSDMapping.Tables[0].AcceptChanges();
				xtlReportTemplate.KeyFieldName = "XSD_FIELD_Id" ;                               
				// XSD_FIELD_ID as primary key is what lets xtlReportTemplate_CellValueChanged use
				// Rows.Find; a repeated id would make this assignment throw, which the catch turns
				// into -1 with the message in rsErr.
				oDsXSDMapping.Tables[0].PrimaryKey = new DataColumn[]{oDsXSDMapping.Tables[0].Columns["XSD_FIELD_ID"]};
				xtlReportTemplate.DataSource = oDsXSDMapping.Tables[0].DefaultView;
				
				if( xtlReportTemplate.Nodes.Count > 0)
				{
					// Focusing the first node, then no node, and clearing the selection leaves the
					// grid bound with no row picked.
					xtlReportTemplate.FocusedNode = xtlReportTemplate.Nodes.FirstNode ;
					xtlReportTemplate.FocusedNode = null;
					xtlReportTemplate.Selection.Clear();
				}

				// end no trigger event
				bflagSelection = false ;
			}
			catch(Exception ex)
			{
				// An exception returns -1 without a message box; btnSelect_Click shows its own
				// text.
				rsErr = ex.Message;
				goto NormalExit;
			}

			iResult = 1;

		NormalExit:
			return iResult;
		}


		public int FillTreeListCustomProperties(DevExpress.XtraTreeList.TreeList roTreeList, ref string rsErr)
		{
			//Fill the tree on the form with list data

			//Variable declaration
			int		iResult = -1;
			string[] sSql=new string[1];
			// Same query as FillTreeList, but into oDsXSDCustomMapping, so the two grids edit
			// separate rows for the same fields.
			xtlReportTemplateCustomProperties.Nodes.Clear();
		
			try
			{
				//Field Mapping sql query 
				sSql[0]= "*,SELECT RPT_XSD_MST.XSD_FIELD_ID, " +
					"RPT_FIELD_MAP.RPT_TEMPLATE_ID, RPT_FIELD_MAP.FIELD_ID, RPT_FIELD_MAP.CL_ID, RPT_FIELD_MAP.CH_ID, RPT_FIELD_MAP.DOCUMENT, " +
					"RPT_XSD_MST.XSD_FIELD_NAME,RPT_XSD_MST.XSD_FIELD_DESC, RPT_TEMPLATE_MST.TEMPLATE_ID FROM RPT_FIELD_MAP RIGHT OUTER JOIN RPT_TEMPLATE_DET INNER JOIN RPT_TEMPLATE_MST ON " +
					"RPT_TEMPLATE_DET.TEMPLATE_ID = RPT_TEMPLATE_MST.TEMPLATE_ID INNER JOIN RPT_XSD_MST ON RPT_TEMPLATE_DET.RDLC_FILE_ID = RPT_XSD_MST.RDLC_FILE_ID ON " +
					"RPT_FIELD_MAP.XSD_FIELD_ID = RPT_XSD_MST.XSD_FIELD_ID WHERE (RPT_TEMPLATE_MST.TEMPLATE_ID = " + iTemplateId + ")";
				
				//Filling record into Dataset
				iResult = oTools.GetData(oTools.Native , sSql,ref oDsXSDCustomMapping ,ref rsErr);
				if(iResult != 1)
				{	
					MessageBox.Show(rsErr,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
					goto NormalExit;
				}

				
				//Check if dataset has rows and filling them into the treelist if availble
				if(oDsXSDCustomMapping == null || oDsXSDCustomMapping.Tables.Count.Equals(0) || oDsXSDCustomMapping.Tables[0].Rows.Count.Equals(0) )
					goto NormalExit;
				
				// Two editor columns not in the query: CUSTOM_KEY_ID for the property lookup,
				// CUST_DOC_PROJ for the Document/Order combo.
				oDsXSDCustomMapping.Tables[0].Columns.Add("CUSTOM_KEY_ID",typeof(Int32));
				oDsXSDCustomMapping.Tables[0].Columns.Add("CUST_DOC_PROJ",typeof(int));

				if(oDsXSDCustomMapping.Tables.Count > 0)
				{
                   
					foreach(DataRow oDr in oDsXSDCustomMapping.Tables[0].Rows)
					{
                         // A stored DOCUMENT value becomes the combo value; a field with none
                         // starts at 0, shown as Document.
                         if(oDr["DOCUMENT"].ToString() != "")
						 {
                             oDr["CUST_DOC_PROJ"]=oDr["DOCUMENT"];
						 }
						 else
						 {
							oDr["CUST_DOC_PROJ"]=0;
						 }
					}
				}
                oDsXSDCustomMapping.AcceptChanges();
				DataRow[] arr;

				foreach(DataRow oDr in oDsXSDCustomMapping.Tables[0].Rows)
				{
					// Fields with no stored class and characteristic keep CUSTOM_KEY_ID empty.
					if(oDr["CL_ID"].ToString() == "" && oDr["CH_ID"].ToString() == "" )
						continue;
                     
					// The stored CL_ID and CH_ID pair is turned back into this load's
					// CUSTOM_KEY_ID, because those keys are only row numbers of the lookup;
					// FillLookUpCustomProperties must have run first. Example: stored CL_ID 4 and
					// CH_ID 9 matching the third lookup row gives CUSTOM_KEY_ID 3. With no match
					// the key stays empty.
					arr=oDsLookUpEditCustomProperties.Tables[0].Select("CL_ID="+oDr["CL_ID"].ToString()+" AND " +
						" CH_ID=" + oDr["CH_ID"].ToString());
					if (arr.Length > 0 )
					{
						oDr["CUSTOM_KEY_ID"]=arr[0]["CUSTOM_KEY_ID"];
						oDr.AcceptChanges();
					}
				}
				oDsXSDCustomMapping.AcceptChanges();

				// should not trigger change events
				bflagSelection = true;
				oDsXSDCustomMapping.Tables[0].AcceptChanges();
				// Snapshot taken after the keys are resolved and before binding, so it holds the
				// mapping as stored for the save's conflict case.
				oDsExisting=oDsXSDCustomMapping.Copy();
				oDsExisting.AcceptChanges();
				xtlReportTemplateCustomProperties.KeyFieldName = "XSD_FIELD_Id";                               
				// Same XSD_FIELD_ID key as in FillTreeList, used by the custom grid's
				// CellValueChanged handler.
				oDsXSDCustomMapping.Tables[0].PrimaryKey = new DataColumn[]{oDsXSDCustomMapping.Tables[0].Columns["XSD_FIELD_ID"]};
				xtlReportTemplateCustomProperties.DataSource = oDsXSDCustomMapping.Tables[0].DefaultView;
				
				if( xtlReportTemplateCustomProperties.Nodes.Count > 0)
				{
					xtlReportTemplateCustomProperties.FocusedNode = xtlReportTemplateCustomProperties.Nodes.FirstNode ;
					xtlReportTemplateCustomProperties.FocusedNode = null;
					xtlReportTemplateCustomProperties.Selection.Clear();
				}

				// end no trigger event
				bflagSelection = false ;
			}
			catch(Exception ex)
			{
				rsErr = ex.Message;
				goto NormalExit;
			}

			iResult = 1;

		NormalExit:
			return iResult;
		}


		public int fReportTemplateSelection()
		{
			int			iResult= -1;
			string		sErrDescription="";

			DataSet	oDsReportTemp=new DataSet();
			clsTemplateSearch oTempSearch;

			try
			{		
				// Get_ReportTemplateMap fills oDsReportTemp; any result other than 1 is shown and
				// ends the selection.
				oTempSearch = new clsTemplateSearch(ref oTools);				
                iResult=oTempSearch.Get_ReportTemplateMap(ref oDsReportTemp,ref sErrDescription);
				if(iResult != 1)
				{	
					MessageBox.Show(sErrDescription,oTools.ApplicationName ,MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
					goto NormalExit;
				}

				// There is no record available to edit
				iResult= -1;
				if( oDsReportTemp == null ) goto NormalExit;
				if( oDsReportTemp.Tables.Count == 0) goto NormalExit;
				if( oDsReportTemp.Tables[0].Rows.Count == 0) goto NormalExit;
				oDsReportTemp.Tables[0].Columns.Add("LOCKED_BY",typeof(System.String));
				oDsReportTemp.AcceptChanges();
				
				// Only the first returned row is used. Its RPT_TEMPLATE_ID (kept in the Tag)
				// addresses the mapping rows and the lock, its TEMPLATE_ID the layout fields, and
				// its REPORT_ID the report fields.
				txtReportTemplateDescr.Tag=System.Convert.ToInt32(oDsReportTemp.Tables[0].Rows[0]["RPT_TEMPLATE_ID"].ToString());
				txtReportTemplateDescr.Text=oDsReportTemp.Tables[0].Rows[0]["RPT_TEMP_DESCR"].ToString();
				// Convert.ToInt32 on an empty TEMPLATE_ID or REPORT_ID throws, and the catch shows
				// the message and returns -1.
				iTemplateId=System.Convert.ToInt32(oDsReportTemp.Tables[0].Rows[0]["TEMPLATE_ID"].ToString());
				iReportId=System.Convert.ToInt32(oDsReportTemp.Tables[0].Rows[0]["REPORT_ID"].ToString());
				iResult=1;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				goto NormalExit;
			}

			// An error, a cancelled search or an empty result returns -1, and btnSelect_Click
			// then keeps what is loaded.
			NormalExit:
			return iResult;
		}

		public int FillLookUp(	   ref string sError)
		{
			int iResult  = -1;			
			string sErr="";

			string [] sSql = new string[1];

			try
			{				
				
				// Report fields of the selected report; iReportId must already be set by
				// fReportTemplateSelection.
				sSql[0]="*, SELECT REPORT_ID,FIELD_ID,FIELD_NAME,FIELD_DESCR FROM RPT_ALL_FIELDS_LIST WHERE REPORT_ID="+ iReportId+"";
				iResult = oTools.GetData(oTools.Native ,sSql , ref oDsLookUpEdit, ref sErr);				
				if(iResult != 1)
				{	
					MessageBox.Show(sErr,oTools.ApplicationName ,MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
					goto NormalExit;
				}

				// An empty result counts as success, and no blank row is added.
				if(oDsLookUpEdit.Tables[0].Rows.Count.Equals(0) || oDsLookUpEdit == null || oDsLookUpEdit.Tables.Count.Equals(0))
				{
					iResult =  1;
					goto NormalExit;
				}
				
				oDsLookUpEdit.AcceptChanges();
				// The blank FIELD_ID 0 row lets the user clear a mapping; SaveReportMapping writes
				// 0 for it, and its FIELD_ID > 0 test treats it as unmapped.
				DataRow dr =oDsLookUpEdit.Tables[0].NewRow();
                dr["REPORT_ID"]=0;
				dr["FIELD_ID"]=0;
				dr["FIELD_NAME"]="";
				dr["FIELD_DESCR"]="";
				oDsLookUpEdit.Tables[0].Rows.Add(dr);
				oDsLookUpEdit.AcceptChanges();

                // Grid cells hold FIELD_ID and show FIELD_DESCR.
                rIReportFields.ValueMember = "FIELD_ID";
                rIReportFields.DisplayMember = "FIELD_DESCR";
                rIReportFields.DataSource = oDsLookUpEdit.Tables[0] ;
				oDsLookUpEdit.AcceptChanges();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,oTools.ApplicationName ,MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				iResult=-1;
				goto NormalExit;
			}			
			iResult=1;

			NormalExit:
			return iResult;
		}

		public int FillLookUpCustomProperties(	   ref string sError)
		{
			int iResult  = -1;			
			string sErr="";

			string [] sSql = new string[1];
			int x=0;
			try
			{				
				
				sSql[0]="*, SELECT CLASS_MSTR.CL_DESCR + '-' + CHAR_MSTR.CAPTION CUSTOM_FIELD, CLASS_CHAR_MSTR.CL_ID, CLASS_CHAR_MSTR.CH_ID FROM CLASS_CHAR_MSTR INNER JOIN CLASS_MSTR ON CLASS_CHAR_MSTR.CL_ID = CLASS_MSTR.CL_ID INNER JOIN CHAR_MSTR ON CLASS_CHAR_MSTR.CH_ID = CHAR_MSTR.CH_ID";
				iResult = oTools.GetData(oTools.Native ,sSql , ref oDsLookUpEditCustomProperties, ref sErr);				
				if(iResult != 1)
				{	
					MessageBox.Show(sErr,oTools.ApplicationName ,MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
					goto NormalExit;
				}

				if(oDsLookUpEditCustomProperties.Tables[0].Rows.Count.Equals(0) || oDsLookUpEditCustomProperties == null || oDsLookUpEditCustomProperties.Tables.Count.Equals(0))
				{
					iResult =  1;
					goto NormalExit;
				}
				
				// CUSTOM_KEY_ID is a generated key: rows are numbered 1, 2, 3 and on in query
				// order, giving the lookup one value per CL_ID and CH_ID pair. It is never stored;
				// saves write CL_ID and CH_ID instead.
				oDsLookUpEditCustomProperties.Tables[0].Columns.Add("CUSTOM_KEY_ID",typeof(Int32));

				if(oDsLookUpEditCustomProperties.Tables.Count > 0)
				{
					foreach(DataRow oDr in oDsLookUpEditCustomProperties.Tables[0].Rows)
					{
						x=x+1;
						oDr["CUSTOM_KEY_ID"]=x;
					}
				}
				
				// Blank row with key 0 and CL_ID and CH_ID 0, for clearing a custom mapping.
				DataRow dr1 =oDsLookUpEditCustomProperties.Tables[0].NewRow();
				dr1["CUSTOM_KEY_ID"]=0;
				dr1["CL_ID"]=0;
				dr1["CH_ID"]=0;
				dr1["CUSTOM_FIELD"]="";
				oDsLookUpEditCustomProperties.Tables[0].Rows.Add(dr1);
				oDsLookUpEditCustomProperties.AcceptChanges();
				
				// Keying on CUSTOM_KEY_ID lets the custom grid's CellValueChanged handler find the
				// chosen row with Rows.Find(e.Value).
				oDsLookUpEditCustomProperties.Tables[0].PrimaryKey = new DataColumn[]{ oDsLookUpEditCustomProperties.Tables[0].Columns["CUSTOM_KEY_ID"]}; 
				oDsLookUpEditCustomProperties.AcceptChanges();
				
				rIReportFieldsCust.ValueMember = "CUSTOM_KEY_ID";
				rIReportFieldsCust.DisplayMember = "CUSTOM_FIELD";
				rIReportFieldsCust.DataSource = oDsLookUpEditCustomProperties.Tables[0] ;
				oDsLookUpEditCustomProperties.AcceptChanges();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,oTools.ApplicationName ,MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				iResult=-1;
				goto NormalExit;
			}			
			iResult=1;

		NormalExit:
			return iResult;
		}

		
		#endregion
		
		#region Save Mapping
		/// <summary>
		/// Returns 1 only when the mapping statements and the unlock both succeed; any other path
		/// returns -1, and a failure before the unlock keeps the lock.
		/// </summary>
		private int SaveReportMapping()
		{
			//To save the values in RPT_FIELD_MAP.
			int iResult = -1;
			int iSaved = -1;
			int iSel_Count=0;
			int iXSDFieldID=0;
			int iCLID=0;
			int iCHID=0;
			int iDOCUMENT=0;
			int iXSdFieldIdCustom=0;

			string ssql=string.Empty;
			string serrDescription=string.Empty;
			bool bFlag=false;
			int iNOTemp = 0;

			//Variable declaration
			string[]	strsql			= null;	
			string[] strsqlQuery = new string[1];
			string[] strsqlResult = new string[1];
			int iStrCount=0;

            ArrayList arrayList_SQL = new ArrayList();
			
			DataSet		dsTemp=new DataSet();
			DataSet		dsMapDetails=new DataSet();
			DataSet ds1=new DataSet();
            DataSet dsReportQueryCheck = new DataSet();
			
			// PostEditor commits any cell still open for editing, so its value reaches the
			// DataSets through CellValueChanged before they are read.
			xtlReportTemplate.PostEditor();
			xtlReportTemplateCustomProperties.PostEditor();

			// Status text and wait cursor are reset at NormalExit on every path.
			oTools.Msg("Saving mapping details...");
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            //Filling the data for (RPT_FIELD_MAP)with insert query.
			try
			{
				//Cleaning the Array List
				arrayList_SQL.Capacity =0;
				
				//First check for duplicate in RPT_FIELD_MAP for selected Template
				strsqlQuery[0]="*, SELECT COUNT(*) FROM RPT_FIELD_MAP WHERE RPT_TEMPLATE_ID = "+ txtReportTemplateDescr.Tag + "";
				iResult = oTools.GetData(oTools.Native ,strsqlQuery , ref dsReportQueryCheck, ref serrDescription);				
				if(iResult != 1)
				{	
					MessageBox.Show(serrDescription,oTools.ApplicationName ,MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
					goto NormalExit;
				}
				
				//Check count
				iNOTemp = System.Convert.ToInt32(dsReportQueryCheck.Tables[0].Rows[0][0].ToString());
				//if record count is greater than zero delete all records from RPT_FIELD_MAP
				if(iNOTemp > 0)
				{
					// Statements run in list order: this delete, then one insert per field, then
					// the custom-property updates, which need the inserted rows to exist.
					arrayList_SQL.Capacity=arrayList_SQL.Capacity + 1;
					ssql="DELETE FROM RPT_FIELD_MAP WHERE RPT_TEMPLATE_ID = "+ txtReportTemplateDescr.Tag+ "";
					arrayList_SQL.Add(ssql);
				}

				iSel_Count=oDsXSDMapping.Tables[0].Rows.Count;
				iStrCount=0;
				for(iStrCount=0;iStrCount<iSel_Count;iStrCount++)
				{
					// An empty FIELD_ID is written as 0; every XSD field gets a row, mapped or
					// not, with DOCUMENT 0.
					if(oDsXSDMapping.Tables[0].Rows[iStrCount]["FIELD_ID"].ToString()!="")
					{
						iXSDFieldID=System.Convert.ToInt32(oDsXSDMapping.Tables[0].Rows[iStrCount]["FIELD_ID"].ToString());
					}
					else
					{
						iXSDFieldID=0;
					}
					arrayList_SQL.Capacity=arrayList_SQL.Capacity + 1;
					ssql="INSERT INTO RPT_FIELD_MAP (XSD_FIELD_ID,RPT_TEMPLATE_ID,FIELD_ID,DOCUMENT) VALUES (" + System.Convert.ToInt32(oDsXSDMapping.Tables[0].Rows[iStrCount]["XSD_FIELD_ID"].ToString()) + ",  " + txtReportTemplateDescr.Tag + ",  " + iXSDFieldID + ",  0)";
					arrayList_SQL.Add(ssql);
			
				}

				DataRow[] arr;
				DataRow[] arr2;
				DataRow[] arr3;

				// bFlag is set when any XSD field has both a report field (FIELD_ID > 0) and a
				// custom property (CUSTOM_KEY_ID > 0). Example: field 12 mapped to report field 5
				// and to custom key 2 sets it.
				arr=oDsXSDMapping.Tables[0].Select("FIELD_ID > 0");
				foreach(DataRow oDr in arr)
				{
					arr2=oDsXSDCustomMapping.Tables[0].Select("CUSTOM_KEY_ID > 0");
					foreach(DataRow oDr1 in arr2)
					{
						if(System.Convert.ToInt32(oDr["XSD_FIELD_ID"].ToString()) == System.Convert.ToInt32(oDr1["XSD_FIELD_ID"].ToString()))
						{
							bFlag=true;
						}
					}
				}

					
				// In that case the custom edits are dropped and the custom mapping as loaded
				// (oDsExisting) is written back; the report-field inserts above are still saved.
				if(bFlag == true)
				{
					MessageBox.Show("Some of the selected fields are mapped in field mapping,so you cannot change those fields in Custom mapping",this.oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
					arr3=oDsExisting.Tables[0].Select("CUSTOM_KEY_ID > 0");
					if(arr3 != null)
					{
						// Merge copies the selected rows into ds1; the Tables.Count checks skip
						// the updates when the merge produced no table.
						ds1.Merge(arr3);
						ds1.AcceptChanges();
					}

					if(ds1.Tables.Count > 0 )
					{
						dsMapDetails=ds1.Copy();
						dsMapDetails.AcceptChanges();
					}


					if(dsMapDetails.Tables.Count > 0 )
					{
						try
						{
							// The three-column key rejects two fields mapped to the same class,
							// characteristic and Document/Order value: setting it throws on
							// duplicates, and the save stops before any SQL has run. Example:
							// fields 12 and 15 both on CL_ID 4, CH_ID 9, Document 0.
							dsMapDetails.Tables[0].PrimaryKey = null ;
							dsMapDetails.Tables[0].PrimaryKey = new DataColumn[]{
																					dsMapDetails.Tables[0].Columns["CL_ID"] , 
																					dsMapDetails.Tables[0].Columns["CH_ID"] ,
	                                                                                dsMapDetails.Tables[0].Columns["CUST_DOC_PROJ"] ,
	                                                                            };
						}
						catch(Exception)
						{
							MessageBox.Show("Cannot map the same data in to two columns",this.oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
							goto NormalExit;
						}

						iStrCount=dsMapDetails.Tables[0].Rows.Count;
						iSel_Count=0;
				
						for(iSel_Count=0;iSel_Count<iStrCount;iSel_Count++)
						{
							if(dsMapDetails.Tables[0].Rows[iSel_Count]["FIELD_ID"].ToString()!="")
							{
								iXSDFieldID=System.Convert.ToInt32(dsMapDetails.Tables[0].Rows[iSel_Count]["FIELD_ID"].ToString());
							}
							else
							{
								iXSDFieldID=0;
							}
							if(dsMapDetails.Tables[0].Rows[iSel_Count]["CL_ID"].ToString()!="")
							{
								iCLID=System.Convert.ToInt32(dsMapDetails.Tables[0].Rows[iSel_Count]["CL_ID"].ToString());
							}
							else
							{
								iCLID=0;
							}
							if(dsMapDetails.Tables[0].Rows[iSel_Count]["CH_ID"].ToString()!="")
							{
								iCHID=System.Convert.ToInt32(dsMapDetails.Tables[0].Rows[iSel_Count]["CH_ID"].ToString());
							}
							else
							{
								iCHID=0;
							}
							if(dsMapDetails.Tables[0].Rows[iSel_Count]["XSD_FIELD_ID"].ToString()!="")
							{
								iXSdFieldIdCustom=System.Convert.ToInt32(dsMapDetails.Tables[0].Rows[iSel_Count]["XSD_FIELD_ID"].ToString());
							}

							// The combo value, 0 for Document or 1 for Order, is stored as
							// DOCUMENT.
							iDOCUMENT=System.Convert.ToInt32(dsMapDetails.Tables[0].Rows[iSel_Count]["CUST_DOC_PROJ"].ToString());
							arrayList_SQL.Capacity=arrayList_SQL.Capacity + 1;
                     
							// Each update fills CL_ID, CH_ID and DOCUMENT on the row inserted
							// earlier in the same list for that XSD field.
							ssql="Update RPT_FIELD_MAP Set XSD_FIELD_ID = " + System.Convert.ToInt32(dsMapDetails.Tables[0].Rows[iSel_Count]["XSD_FIELD_ID"].ToString()) + ", CL_ID = " + iCLID + ",CH_ID = " + iCHID +  ", DOCUMENT = " + iDOCUMENT + " Where RPT_TEMPLATE_ID = "   + txtReportTemplateDescr.Tag + " AND XSD_FIELD_ID = "+ iXSdFieldIdCustom +"";
							arrayList_SQL.Add(ssql);
																				
						}

					}
				}



				else if(bFlag==false)
				{
					// No conflict: the current custom edits are written, with the same duplicate
					// check and updates as above.
					arr3=oDsXSDCustomMapping.Tables[0].Select("CUSTOM_KEY_ID > 0");
					if(arr3 != null)
					{
						ds1.Merge(arr3);
						ds1.AcceptChanges();
					}

					if(ds1.Tables.Count > 0 )
					{
						dsMapDetails=ds1.Copy();
						dsMapDetails.AcceptChanges();
					}


					if(dsMapDetails.Tables.Count > 0 )
					{
						try
						{
							dsMapDetails.Tables[0].PrimaryKey = null ;
							dsMapDetails.Tables[0].PrimaryKey = new DataColumn[]{dsMapDetails.Tables[0].Columns["CL_ID"] , dsMapDetails.Tables[0].Columns["CH_ID"] , dsMapDetails.Tables[0].Columns["CUST_DOC_PROJ"]};
						}
						catch(Exception)
						{
							MessageBox.Show("Cannot map the same data in to two columns",this.oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
							goto NormalExit;
						}

						iStrCount=dsMapDetails.Tables[0].Rows.Count;
						iSel_Count=0;
				
						for(iSel_Count=0;iSel_Count<iStrCount;iSel_Count++)
						{
							if(dsMapDetails.Tables[0].Rows[iSel_Count]["FIELD_ID"].ToString()!="")
							{
								iXSDFieldID=System.Convert.ToInt32(dsMapDetails.Tables[0].Rows[iSel_Count]["FIELD_ID"].ToString());
							}
							else
							{
								iXSDFieldID=0;
							}
							if(dsMapDetails.Tables[0].Rows[iSel_Count]["CL_ID"].ToString()!="")
							{
								iCLID=System.Convert.ToInt32(dsMapDetails.Tables[0].Rows[iSel_Count]["CL_ID"].ToString());
							}
							else
							{
								iCLID=0;
							}
							if(dsMapDetails.Tables[0].Rows[iSel_Count]["CH_ID"].ToString()!="")
							{
								iCHID=System.Convert.ToInt32(dsMapDetails.Tables[0].Rows[iSel_Count]["CH_ID"].ToString());
							}
							else
							{
								iCHID=0;
							}
							if(dsMapDetails.Tables[0].Rows[iSel_Count]["XSD_FIELD_ID"].ToString()!="")
							{
								iXSdFieldIdCustom=System.Convert.ToInt32(dsMapDetails.Tables[0].Rows[iSel_Count]["XSD_FIELD_ID"].ToString());
							}
							iDOCUMENT=System.Convert.ToInt32(dsMapDetails.Tables[0].Rows[iSel_Count]["CUST_DOC_PROJ"].ToString());
							arrayList_SQL.Capacity=arrayList_SQL.Capacity + 1;
							ssql="Update RPT_FIELD_MAP Set XSD_FIELD_ID = " + System.Convert.ToInt32(dsMapDetails.Tables[0].Rows[iSel_Count]["XSD_FIELD_ID"].ToString()) + ", CL_ID = " + iCLID  + ",CH_ID = " + iCHID  +  ", DOCUMENT = "+ iDOCUMENT + " Where RPT_TEMPLATE_ID = "   + txtReportTemplateDescr.Tag + " AND XSD_FIELD_ID = "+ iXSdFieldIdCustom +"";
							arrayList_SQL.Add(ssql);																				
						}

					}
				}
		
				
				//Executing queries stored in strsql
				iStrCount=arrayList_SQL.Count;
				strsql=null;
				strsqlResult= null;
				strsql=new string[iStrCount];
	            strsqlResult=new string[iStrCount];
	            // The queued statements go to ExecuteSQL as one array; any result other than 1
	            // stops before the unlock.
	            arrayList_SQL.CopyTo(strsql);
				
				iResult=oTools.ExecuteSQL(this.oTools.Native,strsql,ref strsqlResult,ref serrDescription);
				if(iResult != 1)
				{	
					MessageBox.Show(serrDescription,oTools.ApplicationName ,MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
					goto NormalExit;
				}

				strsql=null;
				strsqlResult= null;
				strsql=new string[1];
				strsqlResult=new string[1];;
				//Add the query to unlock the record
				strsql[0]="UPDATE RPT_TEMPLATE_MAP SET LOCKED_BY= NULL ,LOCKED_ON=NULL WHERE RPT_TEMPLATE_ID="+ txtReportTemplateDescr.Tag + "";

				// The unlock runs only after the mapping statements succeeded, clearing the lock
				// btnEdit_Click set.
				iResult=oTools.ExecuteSQL(this.oTools.Native,strsql,ref strsqlResult,ref serrDescription);
				if(iResult != 1)
				{	
					MessageBox.Show(serrDescription,oTools.ApplicationName ,MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
					goto NormalExit;
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,oTools.ApplicationName ,MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				goto NormalExit;
			}
		
			MessageBox.Show("Template mapping details are saved",this.oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
			iSaved = 1;

		NormalExit:
			oTools.Msg();
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			return iSaved;
		}
		#endregion
		
		#region codehandlers
		//Command button events
		private void btnOk_Click(object sender, System.EventArgs e)
		{
		}

		private void frmFieldMapping_Load(object sender, System.EventArgs e)
		{
			try
			{
				// Save and Edit stay disabled until a template is loaded; btnSelect_Click enables
				// Edit, and btnEdit_Click enables Save.
				tsmAdd.Enabled=false;
				btnEdit.Enabled=false;
			}
			catch(Exception)
			{
			}
		}



		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void btnSelect_Click(object sender, System.EventArgs e)
		{
            int iResult = -1;
			string sErrDescription=string.Empty;
			string serrDescription=string.Empty;

            try
			{
                iResult=fReportTemplateSelection();
				if(iResult == -1)
				{
					return;
				}
				// Each lookup is bound before its grid, and the custom grid resolves its keys
				// through the custom lookup table, so this order must hold.
				xtlReportTemplate.ClearNodes(); 
				xtlReportTemplateCustomProperties.ClearNodes();
				
				iResult=FillLookUp(ref serrDescription);
				if (iResult != 1)
				{
					return ;
				}
				iResult=FillTreeList(xtlReportTemplate ,ref serrDescription);
				if (iResult != 1)
				{
					MessageBox.Show("Error while loading data." , oTools.ApplicationName,MessageBoxButtons.OK ,MessageBoxIcon.Exclamation);
				}
				
				// Both grids stay read-only until Edit takes the lock.
				xtlReportTemplate.OptionsBehavior.Editable=false;

				iResult=FillLookUpCustomProperties(ref serrDescription);
				if (iResult != 1)
				{
					return ;
				}
				iResult=FillTreeListCustomProperties(xtlReportTemplateCustomProperties ,ref serrDescription);
				if (iResult != 1)
				{
					MessageBox.Show("Error while loading data." , oTools.ApplicationName,MessageBoxButtons.OK ,MessageBoxIcon.Exclamation);
				}
				xtlReportTemplateCustomProperties.OptionsBehavior.Editable=false;
				// Edit becomes available once both lookups have loaded, whether or not the grid
				// fills reported an error.
				btnEdit.Enabled=true;
			
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString() , oTools.ApplicationName,MessageBoxButtons.OK ,MessageBoxIcon.Exclamation);
			}
		}

		private void xtlReportTemplate_SelectionChanged(object sender, System.EventArgs e)
		{
		}
		
		private void xtlReportTemplate_AfterFocusNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
		{
		}

		private void rIReportFields_EditValueChanged(object sender, System.EventArgs e)
        {
		}

		private void tsmClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void xtlReportTemplate_CellValueChanged(object sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
		{
			try
			{
				// The row is found through the first selected node's XSD_FIELD_ID and the key set
				// in FillTreeList; with no selection or no match the exception is swallowed and
				// the value is not copied.
				DataRow dr=oDsXSDMapping.Tables[0].Rows.Find(xtlReportTemplate.Selection[0]["XSD_FIELD_ID"]);
				dr["FIELD_ID"]=e.Value;
				// AcceptChanges leaves the row unmodified; the save reads the values, not row
				// states.
				dr.AcceptChanges();
			}
			catch
			{
			}
		}

		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			try
			{
				int iResult=-1;
				int iLocked=0;
				string serrDescription="";
				string currentDatetime="";

				string[] sSql=new string[1];
				DataSet ds=new DataSet();
				string[] sResult=new string[1];

				// The server date from GetDate becomes LOCKED_ON.
				iLocked=oTools.GetDate(ref currentDatetime,ref serrDescription);
				if( iLocked != 1)
				{
					MessageBox.Show(serrDescription,this.oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
					return;
				}

				
				// The LOCKED_BY IS NULL condition lets the update take the lock only when no one
				// holds it; quotes in the login name and date are doubled for the SQL literal.
				sSql[0]=" UPDATE RPT_TEMPLATE_MAP SET LOCKED_BY='"+ (oTools.LoginName ?? "").Replace("'", "''") + "',LOCKED_ON='"+ (currentDatetime ?? "").Replace("'", "''") + "' WHERE RPT_TEMPLATE_ID=" + txtReportTemplateDescr.Tag + " AND LOCKED_BY IS NULL";
				iResult=oTools.ExecuteSQL(this.oTools.Native , sSql , ref sResult , ref serrDescription);
				if (iResult != 1)
				{
					MessageBox.Show(serrDescription,this.oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
					return;
				}
				// A result other than "1" is treated as the row being locked already, and editing
				// stays off.
				if(sResult[0] !="1")
				{
					MessageBox.Show("Selected template is locked by some one",this.oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
					return;
				}
				
				// With the lock held, both grids become editable and Save replaces Edit.
				xtlReportTemplate.OptionsBehavior.Editable=true;
				xtlReportTemplateCustomProperties.OptionsBehavior.Editable=true;
                btnEdit.Enabled=false;
				tsmAdd.Enabled=true;
			}
			catch
			{
			}
		}

		private void xtlReportTemplateCustomProperties_CellValueChanged(object sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
		{
			try
			{
				// The row is located through the selected node's XSD_FIELD_ID, using the primary
				// key set when the grid was filled. Any exception here is swallowed, and the row
				// stays unchanged.
				// Only a change in the property column sets the custom property; the
				// Document/Project choice is already in the row.
				if (e.Column != treeListColumn3) return;
				DataRow dr=oDsXSDCustomMapping.Tables[0].Rows.Find(xtlReportTemplateCustomProperties.Selection[0]["XSD_FIELD_ID"]);
				dr["CUSTOM_KEY_ID"]=e.Value;
				dr.AcceptChanges();
				// The lookup row for the chosen key supplies CL_ID and CH_ID. Example: picking key
				// 3 copies that row's CL_ID 4 and CH_ID 9; picking the blank key 0 sets both to 0,
				// and the save skips the row because its CUSTOM_KEY_ID is not above 0.
				DataRow dr1=oDsLookUpEditCustomProperties.Tables[0].Rows.Find(e.Value);
				dr["CL_ID"]=System.Convert.ToInt32(dr1["CL_ID"].ToString());
				dr.AcceptChanges();
				dr["CH_ID"]=System.Convert.ToInt32(dr1["CH_ID"].ToString());
				dr.AcceptChanges();
			}
			catch
			{        
			}
		}

		private void frmFieldMapping_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			try
			{
				// No is the default answer. Anything other than Yes closes without saving, and
				// releases the lock that Edit took (Save is enabled only while it is held).
				if(MessageBox.Show(string.Concat("Do you want to save the changes?"), this.oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button2) != DialogResult.Yes)
				{
					// A parameterized command on a new connection from oTools.Native, disposed by
					// the using blocks; the Tag is converted back to the template id.
					if (tsmAdd.Enabled)
						using (DbConnection oCon = SqlServer.SqlServerStandIn.Open(oTools.Native))
						using (DbCommand oCmd = oCon.CreateCommand())
						{
							oCmd.CommandText = "UPDATE RPT_TEMPLATE_MAP SET LOCKED_BY = NULL, LOCKED_ON = NULL WHERE RPT_TEMPLATE_ID = @id";
							DbParameter oId = oCmd.CreateParameter();
							oId.ParameterName = "id";
							oId.Value = System.Convert.ToInt32(txtReportTemplateDescr.Tag);
							oCmd.Parameters.Add(oId);
							oCmd.ExecuteNonQuery();
						}
					return;
				}

				// The save runs only when a template's mapping has been loaded and its lock is
				// held. A save that fails keeps the form open with the lock.
				if (tsmAdd.Enabled && oDsXSDMapping.Tables.Count > 0 && oDsXSDMapping.Tables[0].Rows.Count > 0)
				{
					//To save the values in the table RPT_FIELD_MAP
					if (SaveReportMapping() != 1) e.Cancel = true;
				}


			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString() , oTools.ApplicationName,MessageBoxButtons.OK ,MessageBoxIcon.Exclamation);
			}
		}

		private void tsmAdd_Click(object sender, System.EventArgs e)
		{
			try
			{
				// After a save, Edit is enabled again, because the save released the lock. A save
				// that failed keeps the lock, so Save stays enabled.
				if (SaveReportMapping() != 1) return;
				btnEdit.Enabled=true;
				tsmAdd.Enabled=false;
				
			}
			catch(Exception )
			{
			}
		}

        private void tsmProperties_Click(object sender, System.EventArgs e)
        {

        }

		#endregion
        
	}
}
