namespace CustomReportsInt
{
    partial class frmReportTemplateDetails
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmReportTemplateDetails));
            this.panel1 = new System.Windows.Forms.Panel();
            this.gbodetails = new System.Windows.Forms.GroupBox();
            this.button1 = new System.Windows.Forms.Button();
            this.chkPageFooter = new System.Windows.Forms.CheckBox();
            this.chkReportFooter = new System.Windows.Forms.CheckBox();
            this.chkReportHeader = new System.Windows.Forms.CheckBox();
            this.txtTemplateFile = new System.Windows.Forms.TextBox();
            this.txtTemplateName = new System.Windows.Forms.TextBox();
            this.lblFile = new System.Windows.Forms.Label();
            this.lblTemplateName = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.OpenTemplateFile = new System.Windows.Forms.OpenFileDialog();
            this.panel1.SuspendLayout();
            this.gbodetails.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gbodetails);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(8, 8);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(498, 228);
            this.panel1.TabIndex = 0;
            // 
            // gbodetails
            // 
            this.gbodetails.Controls.Add(this.button1);
            this.gbodetails.Controls.Add(this.chkPageFooter);
            this.gbodetails.Controls.Add(this.chkReportFooter);
            this.gbodetails.Controls.Add(this.chkReportHeader);
            this.gbodetails.Controls.Add(this.txtTemplateFile);
            this.gbodetails.Controls.Add(this.txtTemplateName);
            this.gbodetails.Controls.Add(this.lblFile);
            this.gbodetails.Controls.Add(this.lblTemplateName);
            this.gbodetails.Location = new System.Drawing.Point(3, 3);
            this.gbodetails.Name = "gbodetails";
            this.gbodetails.Size = new System.Drawing.Size(492, 184);
            this.gbodetails.TabIndex = 0;
            this.gbodetails.TabStop = false;
            this.gbodetails.Enter += new System.EventHandler(this.gbodetails_Enter);
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.Location = new System.Drawing.Point(376, 65);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(89, 24);
            this.button1.TabIndex = 10;
            this.button1.Text = "  Browse.....";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // chkPageFooter
            // 
            this.chkPageFooter.AutoSize = true;
            this.chkPageFooter.Location = new System.Drawing.Point(6, 155);
            this.chkPageFooter.Name = "chkPageFooter";
            this.chkPageFooter.Size = new System.Drawing.Size(128, 17);
            this.chkPageFooter.TabIndex = 9;
            this.chkPageFooter.Text = " Page Footer Present";
            this.chkPageFooter.UseVisualStyleBackColor = true;
            // 
            // chkReportFooter
            // 
            this.chkReportFooter.AutoSize = true;
            this.chkReportFooter.Location = new System.Drawing.Point(6, 132);
            this.chkReportFooter.Name = "chkReportFooter";
            this.chkReportFooter.Size = new System.Drawing.Size(134, 17);
            this.chkReportFooter.TabIndex = 8;
            this.chkReportFooter.Text = "Report Footer Present";
            this.chkReportFooter.UseVisualStyleBackColor = true;
            // 
            // chkReportHeader
            // 
            this.chkReportHeader.AutoSize = true;
            this.chkReportHeader.Location = new System.Drawing.Point(6, 109);
            this.chkReportHeader.Name = "chkReportHeader";
            this.chkReportHeader.Size = new System.Drawing.Size(140, 17);
            this.chkReportHeader.TabIndex = 7;
            this.chkReportHeader.Text = " Report Header Present";
            this.chkReportHeader.UseVisualStyleBackColor = true;
            // 
            // txtTemplateFile
            // 
            this.txtTemplateFile.Location = new System.Drawing.Point(108, 66);
            this.txtTemplateFile.Name = "txtTemplateFile";
            this.txtTemplateFile.ReadOnly = true;
            this.txtTemplateFile.Size = new System.Drawing.Size(262, 21);
            this.txtTemplateFile.TabIndex = 6;
            // 
            // txtTemplateName
            // 
            this.txtTemplateName.Location = new System.Drawing.Point(108, 26);
            this.txtTemplateName.Name = "txtTemplateName";
            this.txtTemplateName.Size = new System.Drawing.Size(262, 21);
            this.txtTemplateName.TabIndex = 5;
            // 
            // lblFile
            // 
            this.lblFile.AutoSize = true;
            this.lblFile.Location = new System.Drawing.Point(6, 69);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(80, 13);
            this.lblFile.TabIndex = 1;
            this.lblFile.Text = "Template File:*";
            // 
            // lblTemplateName
            // 
            this.lblTemplateName.AutoSize = true;
            this.lblTemplateName.Location = new System.Drawing.Point(6, 29);
            this.lblTemplateName.Name = "lblTemplateName";
            this.lblTemplateName.Size = new System.Drawing.Size(91, 13);
            this.lblTemplateName.TabIndex = 0;
            this.lblTemplateName.Text = "Template Name:*";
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
            this.tableLayoutPanel1.Location = new System.Drawing.Point(8, 198);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(498, 38);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnCancel.Location = new System.Drawing.Point(410, 12);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnOk.Location = new System.Drawing.Point(319, 12);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(85, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "&Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // OpenTemplateFile
            // 
            this.OpenTemplateFile.Filter = "MS Word|*.doc";
            // 
            // frmReportTemplateDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(514, 252);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmReportTemplateDetails";
            this.Padding = new System.Windows.Forms.Padding(8, 8, 8, 16);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Report Template Details";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmReportTemplateDetails_FormClosing);
            this.Load += new System.EventHandler(this.frmReportTemplateDetails_Load);
            this.panel1.ResumeLayout(false);
            this.gbodetails.ResumeLayout(false);
            this.gbodetails.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox gbodetails;
        private System.Windows.Forms.Label lblFile;
        private System.Windows.Forms.Label lblTemplateName;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox chkPageFooter;
        private System.Windows.Forms.CheckBox chkReportFooter;
        private System.Windows.Forms.CheckBox chkReportHeader;
        private System.Windows.Forms.TextBox txtTemplateFile;
        private System.Windows.Forms.TextBox txtTemplateName;
        private System.Windows.Forms.OpenFileDialog OpenTemplateFile;
    }
}
