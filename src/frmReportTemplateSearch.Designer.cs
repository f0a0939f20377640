using System.ComponentModel;

namespace CustomReportsInt {
	public partial class frmReportTemplateSearch {
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmReportTemplateSearch));
            this.panel1 = new System.Windows.Forms.Panel();
            this.xtlReportTemplate = new DevExpress.XtraTreeList.TreeList();
            this.tlcTemplateId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcReportId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.tlcReportTemplateDescr = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.TlcRptTemplateId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtlReportTemplate)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.xtlReportTemplate);
            this.panel1.Location = new System.Drawing.Point(4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(583, 413);
            this.panel1.TabIndex = 0;
            // 
            // xtlReportTemplate
            // 
            this.xtlReportTemplate.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tlcTemplateId,
            this.tlcReportId,
            this.TlcRptTemplateId,
            this.tlcReportTemplateDescr});
            this.xtlReportTemplate.Location = new System.Drawing.Point(6, 6);
            this.xtlReportTemplate.Name = "xtlReportTemplate";
            this.xtlReportTemplate.OptionsBehavior.Editable = false;
            this.xtlReportTemplate.OptionsMenu.EnableColumnMenu = false;
            this.xtlReportTemplate.OptionsMenu.EnableFooterMenu = false;
            this.xtlReportTemplate.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.xtlReportTemplate.OptionsView.ShowRoot = false;
            this.xtlReportTemplate.Size = new System.Drawing.Size(572, 401);
            this.xtlReportTemplate.TabIndex = 4;
            this.xtlReportTemplate.SelectionChanged += new System.EventHandler(this.xtlReportTemplate_SelectionChanged);
            this.xtlReportTemplate.MouseUp += new System.Windows.Forms.MouseEventHandler(this.xtlReportTemplate_MouseUp);
            this.xtlReportTemplate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.xtlReportTemplate_MouseDown);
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
            // tlcReportId
            // 
            this.tlcReportId.Caption = "Report Id";
            this.tlcReportId.FieldName = "REPORT_ID";
            this.tlcReportId.Name = "tlcReportId";
            this.tlcReportId.OptionsColumn.AllowEdit = false;
            this.tlcReportId.OptionsColumn.AllowFocus = false;
            this.tlcReportId.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcReportId.OptionsColumn.ShowInCustomizationForm = false;
            this.tlcReportId.Width = 136;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 91F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 91F));
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnOk, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(8, 418);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(576, 40);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnCancel.Location = new System.Drawing.Point(488, 14);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnOk.Location = new System.Drawing.Point(397, 14);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(85, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "&Select";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // tlcReportTemplateDescr
            // 
            this.tlcReportTemplateDescr.Caption = "Report Template Description";
            this.tlcReportTemplateDescr.FieldName = "RPT_TEMP_DESCR";
            this.tlcReportTemplateDescr.Name = "tlcReportTemplateDescr";
            this.tlcReportTemplateDescr.VisibleIndex = 0;
            this.tlcReportTemplateDescr.Width = 278;
            // 
            // TlcRptTemplateId
            // 
            this.TlcRptTemplateId.Caption = "Report Template Id";
            this.TlcRptTemplateId.FieldName = "RPT_TEMPLATE_ID";
            this.TlcRptTemplateId.Name = "TlcRptTemplateId";
            this.TlcRptTemplateId.Width = 166;
            // 
            // frmReportTemplateSearch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(592, 466);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmReportTemplateSearch";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Report Template Search";
            this.KeyPreview = true;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmReportTemplateSearch_KeyDown);
            this.Load += new System.EventHandler(this.frmReportTemplateSearch_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtlReportTemplate)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		private IContainer components = null;
		

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private DevExpress.XtraTreeList.TreeList xtlReportTemplate;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcTemplateId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcReportId;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		private DevExpress.XtraTreeList.Columns.TreeListColumn TlcRptTemplateId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcReportTemplateDescr;
	}
}
