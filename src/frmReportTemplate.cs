/*
 * Shows every row of TEMPLATE_MST in a DevExpress tree list and offers add, edit, remove, view,
 * file copy and mapping actions on the selected template. Load first checks admin access, then
 * fills the list through FillTreeList and keeps a schema-only copy of the result for the detail
 * dialogs. Selecting or focusing a node copies its id and name into fields, and the toolbar
 * actions read those fields rather than the live selection. Remove deletes the database row, drops
 * the cached row from oDs, and then removes the attached file. The add and edit dialogs reload the
 * list only when they report OK.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Shared;
using Utilities;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using Security;

namespace CustomReportsInt
{
	/// <summary>
	/// Maintainance Screen for Report Templates
	/// </summary>
	public class frmReportTemplate : System.Windows.Forms.Form
	{

		/// <summary>
		/// Shared helper passed in by the caller; queries, status messages, the access check and
		/// the document and child forms all use it.
		/// </summary>
		private Shared.Tools oTools;
		private bool bflagNew = false;
		private bool bflagProperties = false;
		/// <summary>
		/// Last TEMPLATE_MST result; table 0 backs the tree list through its DefaultView, and
		/// fTemplateDeletion removes rows from it directly so the list updates without a new query.
		/// </summary>
		private DataSet oDs = new DataSet();
		private int iTem = 0;
		/// <summary>
		/// 1 lets SelectionChanged enable the action buttons; Load sets it to 0 when the admin
		/// access check returns 0 or -1, which keeps them disabled.
		/// </summary>
		private int iEditable = 1;
        /// <summary>
        /// Set by SelectedValue from the first selected node; removal and the Properties dialog act
        /// on this value, not on the current selection.
        /// </summary>
        private int iTemplateId = 0;
        private string sTemplateName = string.Empty;
        /// <summary>
        /// True only while FillTreeList binds and resets focus, so the selection events raised then
        /// do not overwrite iTemplateId and sTemplateName.
        /// </summary>
        private bool bflagSelection = false;
		/// <summary>
		/// Filled in Load with a schema-only clone of oDs and passed to both detail dialogs.
		/// </summary>
		public System.Data.DataSet oDsCopy = new DataSet();
		/// <summary>
		/// FILE_ID of the template being removed; fRemoveTemplate sets it to 0 before each lookup.
		/// </summary>
		public int iSField = 0;
		#region Controls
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
		private System.Windows.Forms.ContextMenuStrip cmEditTemplate;
		private System.Windows.Forms.ToolStripMenuItem tlmCheckin;
		private System.Windows.Forms.ToolStripMenuItem tlmCheckout;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcTemplateId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcTemplateName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcFileAttached;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcReportHeader;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcReportFooter;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcPageFooter;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit ricFileAttached;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit ricReportHeader;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit ricReportFooter;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit ricPageFooter;
		private System.ComponentModel.IContainer components;
		#endregion
		/// <summary>
		/// Leaves oTools null, and Load and the data methods use it.
		/// </summary>
		public frmReportTemplate()
		{
			InitializeComponent();
		}

        public frmReportTemplate(ref Shared.Tools roTools)
		{
			InitializeComponent();
			oTools =roTools;		
		}

		/// <summary>
		/// Loads all templates sorted by name and binds them to xtlReportTemplate. Returns 1 on
		/// success; a GetData failure is shown and its result returned, and an exception puts its
		/// message in rsErr.
		/// </summary>
		public int FillTreeList(TreeList roTreeList,ref string rsErr)
		{
			int iRetVal=-1;
			string sSQL="";
            string[] sRetvalues = new string[1];
			xtlReportTemplate.Nodes.Clear();
			try
			{
                sSQL = "*, Select 0 AS FILE_ATTACHED, TEMPLATE_ID,FILE_ID,TEMPLATE_NAME,  REPORT_HEADER_PRESENT,REPORT_FOOTER_PRESENT,PAGE_FOOTER_PRESENT  From TEMPLATE_MST ORDER BY TEMPLATE_NAME";
                sRetvalues[0] = sSQL;

                // GetData runs the single query in sRetvalues, fills oDs and returns 1 on success.
                iRetVal = oTools.GetData(oTools.Native, sRetvalues, ref oDs, ref rsErr);
				if(iRetVal != 1)
				{
					MessageBox.Show(rsErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return iRetVal;
				}
				else
				{
					// An empty result leaves the current binding as it is and still returns 1.
					if(oDs!=null && oDs.Tables.Count!=0 && oDs.Tables[0].Rows.Count!=0)
					{
						bflagSelection = true;
						// FILE_ATTACHED arrives as 0 for every row; rows with a positive FILE_ID
						// are set to 1, which ricFileAttached shows as checked. For example,
						// FILE_ID 7 gives 1, while 0 or NULL stays 0 because NULL fails the
						// comparison.
						DataRow[] dr = oDs.Tables[0].Select("FILE_ID > 0");
						if(dr!=null)
						{
							foreach(DataRow r in dr)
							{
								r["FILE_ATTACHED"] = 1;
							}
						}
						// Marks the FILE_ATTACHED edits as unchanged, so the bound table holds no
						// pending changes.
						oDs.Tables[0].AcceptChanges();
                        xtlReportTemplate.KeyFieldName = "TEMPLATE_Id";
						// The key lets fTemplateDeletion find a row by TEMPLATE_ID with Rows.Find.
						oDs.Tables[0].PrimaryKey = new DataColumn[] {oDs.Tables[0].Columns["TEMPLATE_ID"]};
						xtlReportTemplate.DataSource = oDs.Tables[0].DefaultView;
						if (xtlReportTemplate.Nodes.Count > 0)
						{
							// Focusing the first node, then no node, then clearing the selection
							// starts the form with nothing selected; bflagSelection is still true,
							// so the events these steps raise skip SelectedValue.
							xtlReportTemplate.FocusedNode = xtlReportTemplate.Nodes.FirstNode;
							xtlReportTemplate.FocusedNode = null;
							xtlReportTemplate.Selection.Clear();
						}
						bflagSelection = false;
					}
				}
			}
			catch(Exception ex)
			{
				rsErr=ex.Message;
                return iRetVal;
			}		
			iRetVal = 1;
			return iRetVal;
		}

		/// <summary>
		/// Copies TEMPLATE_ID and TEMPLATE_NAME of the first selected node into the fields. With no
		/// selection it returns 1 and leaves them unchanged; a conversion error returns 0.
		/// </summary>
		public int SelectedValue(ref string rsErr)
		{
			int iRetVal=1;
            string sMsg = "";

			try
			{
				if(xtlReportTemplate.Selection.Count != 0)
				{
                    iTemplateId = Convert.ToInt32(xtlReportTemplate.Selection[0]["TEMPLATE_ID"].ToString());
                    sTemplateName = xtlReportTemplate.Selection[0]["TEMPLATE_NAME"].ToString();
					iRetVal =1;
				}
			}
			catch(Exception ex)
			{
				sMsg = ex.Message;
				iRetVal =0;
			}

			return iRetVal;

		}

		/// <summary>
		/// Deletes the template in iTemplateId and then its attached file. FILE_ID is read from the
		/// database before the delete, because the row is gone afterwards. The file is removed only
		/// when the delete succeeded and FILE_ID is not zero. A missing template row or FILE_ID
		/// leaves iSField at zero. Returns -1 on a fetch failure or a file removal
		/// failure.
		/// </summary>
		private int fRemoveTemplate()
        {
            string[] sRetValues = new string[1];
			string sErr="";
			int iRetVal=-1;
			int iRetValue=-1;
			DataSet oDsFile=new DataSet();
			try
			{
                sRetValues[0] = "*,SELECT FILE_ID FROM TEMPLATE_MST WHERE TEMPLATE_ID = " + iTemplateId + "";
				iRetVal = oTools.GetData(oTools.Native,sRetValues,ref  oDsFile, ref sErr);
				if(iRetVal == -1)
				{
					iRetValue= iRetVal;
					return iRetValue;
				}
				iSField = 0;
				if(oDsFile.Tables[0].Rows.Count>0 && oDsFile.Tables[0].Rows[0]["FILE_ID"] != DBNull.Value)
				{
					iSField = Convert.ToInt32(oDsFile.Tables[0].Rows[0]["FILE_ID"].ToString());
				}
				// fTemplateDeletion returns -1 when the user cancels or the delete fails; no file
				// is then removed, and the method goes on to return 1.
				if(fTemplateDeletion()!=-1)
				{							
					DocumentTools oDoc=new DocumentTools(ref oTools);
					if(iSField != 0)
					{
						iRetValue=oDoc.Remove_File(iSField,ref sErr);
						if(iRetValue == -1)
						{
							MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
							return iRetValue;
						}
					}
				}
				iRetValue=1;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			return iRetValue;
		}
					
		/// <summary>
		/// Delete the Template 
		/// </summary>
		/// <returns></returns>
		public int fTemplateDeletion()
		{
			int iRetVal=-1;
			string sErr="";
			string[] sSelect=new string[2];
			string[] sRetVal=new string[2];
			try
			{
				// Button2 makes Cancel the default, so pressing Enter does not delete; cancelling
				// returns -1 before any SQL runs.
				if(MessageBox.Show("Are You Sure to Remove the selected Template?", oTools.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question,MessageBoxDefaultButton.Button2)!= DialogResult.OK)
				{
					iRetVal=-1;
					return iRetVal;
				}

                sSelect[0] = "DELETE FROM TEMPLATE_MST WHERE TEMPLATE_ID = " + iTemplateId + "";
				// ExecuteSQL runs the one statement in sSelect; any result other than 1 is shown
				// and reported as -1.
				iRetVal = oTools.ExecuteSQL(oTools.Native,sSelect,ref sRetVal,ref sErr);
				if(iRetVal!=1)
				{
					MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					iRetVal = -1;
					return iRetVal;
				}
				// After the database delete, the matching cached row is found by key, removed and
				// accepted, so the bound view drops the node without reloading.
				oDs.Tables[0].PrimaryKey = new DataColumn[] {oDs.Tables[0].Columns["TEMPLATE_ID"]};
                DataRow drFind = (oDs.Tables[0].Rows.Find(iTemplateId));
				oDs.Tables[0].Rows.Remove(drFind);
                oDs.AcceptChanges();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return iRetVal;
			}
			iRetVal=1;
			return iRetVal;
		}


        /// <summary>
        /// Copy the Template File
        /// </summary>
        private void CopyAttachedTemplateFile()
        {
            int iRetVal = -1;
            int iRecordFileId = 0;
            string RsErr = "";
            string sName = "";

            // An empty list returns without a message.
            if (xtlReportTemplate.Nodes.Count == 0)
                return;

            if (xtlReportTemplate.Selection.Count == 0)
            {
                MessageBox.Show("Please select a template to copy the file attached", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // A DBNull FILE_ID converts to an empty string, so this check catches templates
            // without a file before Convert.ToInt32 sees it.
            if (Convert.ToString(xtlReportTemplate.Selection[0]["FILE_ID"]).Trim().Equals(""))
            {
                MessageBox.Show("No file is attached with the selected template", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {
                iRecordFileId = Convert.ToInt32(Convert.ToString(xtlReportTemplate.Selection[0]["FILE_ID"]).Trim());
                if (iRecordFileId == 0)
                {
                    MessageBox.Show("No file is attached with the selected template", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                DocumentTools lDocToolinstobj = new DocumentTools(ref oTools);
                // Copy_File returns 1 on success; any other result shows RsErr.
                iRetVal = lDocToolinstobj.Copy_File(iRecordFileId, ref sName, ref RsErr);
                if (iRetVal != 1)
                {
                    MessageBox.Show(RsErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

		#region Events
		private void tsmAdd_Click(object sender, System.EventArgs e)
		{
			try
			{

				bflagNew = true;
				int iRetVal = -1;
				string sErr = string.Empty;
				// bflagNew puts the details dialog into create mode; ShowDialog blocks until it
				// closes, and the list is read again only when bClickOk is set.
				frmReportTemplateDetails oRt =new frmReportTemplateDetails(ref oTools, bflagNew, oDsCopy);
				oRt.ShowDialog();

				if (oRt.bClickOk)
				{
					iRetVal=FillTreeList(xtlReportTemplate,ref sErr);
					if(iRetVal!=1)
					{ 
						MessageBox.Show(sErr.ToString(),oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning); 
					}
				}
			}
			catch
			{
				return;
			}
		}

		private void tsmRemove_Click(object sender, System.EventArgs e)
		{
			int iRetVal=-1;
			// The status message and wait cursor are reset in finally on every path out.
			oTools.Msg("Removing Template ....");
			Cursor.Current = Cursors.WaitCursor;
			try
			{

				if(xtlReportTemplate.Selection.Count > 0)
				{
					iRetVal=fRemoveTemplate();
					if(iRetVal==-1)
					{ 
						return; 
					}
					// Leaves nothing selected once the deleted node has gone from the list.
					if(xtlReportTemplate.Selection.Count > 0)
					{
						xtlReportTemplate.Selection.Clear();
					}
				}
			}
			catch
			{
				return;
			}
			finally
			{
				oTools.Msg();
				Cursor.Current = Cursors.Default;
			}
		}

		private void tsmProperties_Click(object sender, System.EventArgs e)
		{
			try
			{
				int iRetVal = -1;
				string sErr = string.Empty;
				bflagProperties = true;
				// Passes iTemplateId from the last selection, which is why Properties stays
				// disabled until a node is selected.
				frmReportTemplateDetails oRt =new frmReportTemplateDetails(ref oTools, bflagProperties,iTemplateId, oDsCopy);
				oRt.ShowDialog();
				if (oRt.bClickOk)
				{

					iRetVal=FillTreeList(xtlReportTemplate,ref sErr);
					if(iRetVal!=1)
					{
						MessageBox.Show(sErr.ToString(),oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning); 
					}
				}
			}
			catch
			{
				return;
			}
		}

		private void tsmMappingDetails_Click(object sender, System.EventArgs e)
		{
			// Opened modeless, so the list is not reloaded when the mapping form closes.
			frmReportTemplateMap frm=new frmReportTemplateMap(ref oTools);
			frm.Show();
		}

		private void tsmView_Click(object sender, System.EventArgs e)
		{
			int iRetVal=-1;
			string sErr="";
			int iItem=0;
			DocumentTools oDoc=new DocumentTools(ref oTools);

			try
			{
				// Opens the file only when the selection has a FILE_ID above 0; a value
				// Convert.ToInt32 cannot parse, such as the empty string from DBNull, throws, and
				// the catch shows its message.
				if(xtlReportTemplate.Selection.Count > 0 && Convert.ToInt32 (Convert.ToString(xtlReportTemplate.Selection[0]["FILE_ID"]))>0 )
				{
					iItem=Convert.ToInt32 (Convert.ToString(xtlReportTemplate.Selection[0]["FILE_ID"]));
					iRetVal=oDoc.View_File(iItem,ref sErr);
					if(iRetVal!=1)
					{
						MessageBox.Show(sErr.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			finally
			{
				oTools.Msg();
				Cursor.Current=System.Windows.Forms.Cursors.Default;
			}
		}

		private void tsmCopy_Click(object sender, System.EventArgs e)
		{
			try 
			{
				// Any exception that escapes the copy is dropped without a message.
				CopyAttachedTemplateFile();
			}
			catch
			{
				return;
			}	
		}

		private void tsmClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		#endregion

		private void xtlReportTemplate_SelectionChanged(object sender, System.EventArgs e)
		{
			int iRetVal=-1;
			string sErr="";
			Cursor.Current=System.Windows.Forms.Cursors.WaitCursor;
            if (xtlReportTemplate.Selection.Count > 0)
			{
				// Skipped while FillTreeList is binding; see bflagSelection.
				if(!bflagSelection)
				{
					iRetVal=SelectedValue(ref sErr);
					if(iRetVal!=1)
					{
						MessageBox.Show(oTools.GetMessage(sErr,1100048,true),oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
					}
				}
				// Buttons come back only for users who passed the access check in Load.
				if(iEditable == 1)
				{
					tsmProperties.Enabled=true;
					tsmRemove.Enabled=true;
					tsmView.Enabled=true;
					tsmCopy.Enabled=true;
					tsmMappingDetails.Enabled=true;						
				}
				xtlReportTemplate.Refresh();
			}
			else
			{
				Cursor.Current=System.Windows.Forms.Cursors.Default;
			}
		}

		private void xtlReportTemplate_AfterFocusNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
		{
			try 
			{
				// Focus changes run the same logic as selection changes, so moving the focus also
				// updates iTemplateId and the buttons.
				xtlReportTemplate_SelectionChanged(sender,e);
			}
			catch
			{
				return;
			}	
		}

		private void frmReportTemplate_Load(object sender, System.EventArgs e)
		{
			Shared.WidowsXP.XPVisualize(this);
			int iRetVal = -1;
			string sErr = "";
			string sLogin = oTools.LoginName;
			Security.Tools oSec =new Security.Tools(ref oTools);
			// A result of 0 or -1 both count as no admin access: Add, Properties, Remove, View and
			// Copy are disabled and iEditable becomes 0, while Mapping Details is turned off by
			// the reset below.
			iRetVal =  oSec.GetAdminAccess(sLogin, ref sErr);
			if (iRetVal == 0 || iRetVal == -1)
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
				Cursor.Current=System.Windows.Forms.Cursors.WaitCursor;
				iRetVal=FillTreeList(xtlReportTemplate, ref sErr);
				if(iRetVal!=1)
				{
					MessageBox.Show("Error while data.",oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
				} 
				// DataSet.Clone copies the tables and columns without rows, so the dialogs get an
				// empty set with the same shape as oDs.
				oDsCopy = oDs.Clone();
				Cursor.Current=System.Windows.Forms.Cursors.Default;
			}
			catch(Exception ex)
			{
				sErr=ex.Message;
				return;
			}
			// Buttons that need a selection start disabled for every user; SelectionChanged
			// enables them once a node is picked and iEditable is 1.
			tsmProperties.Enabled=false;
			tsmRemove.Enabled=false;
			tsmView.Enabled=false;
			tsmMappingDetails.Enabled=false;
			tsmCopy.Enabled=false;
		}

		/// <summary>
		/// Disposing components also releases cmEditTemplate, which the designer created inside
		/// that container.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmReportTemplate));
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
            this.tlcFileAttached = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ricFileAttached = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tlcReportHeader = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ricReportHeader = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tlcReportFooter = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ricReportFooter = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tlcPageFooter = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ricPageFooter = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.cmEditTemplate = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlmCheckin = new System.Windows.Forms.ToolStripMenuItem();
            this.tlmCheckout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtlReportTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ricFileAttached)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ricReportHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ricReportFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ricPageFooter)).BeginInit();
            this.cmEditTemplate.SuspendLayout();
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
            this.toolStrip1.TabIndex = 1;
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
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(8, 8, 8, 16);
            this.panel1.Size = new System.Drawing.Size(894, 543);
            this.panel1.TabIndex = 2;
            // 
            // xtlReportTemplate
            // 
            this.xtlReportTemplate.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tlcTemplateId,
            this.tlcTemplateName,
            this.tlcFileAttached,
            this.tlcReportHeader,
            this.tlcReportFooter,
            this.tlcPageFooter});
            this.xtlReportTemplate.ContextMenuStrip = this.cmEditTemplate;
            this.xtlReportTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtlReportTemplate.Location = new System.Drawing.Point(8, 8);
            this.xtlReportTemplate.Name = "xtlReportTemplate";
            this.xtlReportTemplate.OptionsBehavior.Editable = false;
            this.xtlReportTemplate.OptionsMenu.EnableColumnMenu = false;
            this.xtlReportTemplate.OptionsMenu.EnableFooterMenu = false;
            this.xtlReportTemplate.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.xtlReportTemplate.OptionsView.ShowRoot = false;
            this.xtlReportTemplate.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.ricFileAttached,
            this.ricReportHeader,
            this.ricReportFooter,
            this.ricPageFooter});
            this.xtlReportTemplate.Size = new System.Drawing.Size(878, 519);
            this.xtlReportTemplate.TabIndex = 2;
            this.xtlReportTemplate.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(this.xtlReportTemplate_AfterFocusNode);
            this.xtlReportTemplate.SelectionChanged += new System.EventHandler(this.xtlReportTemplate_SelectionChanged);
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
            this.tlcTemplateName.Width = 136;
            // 
            // tlcFileAttached
            // 
            this.tlcFileAttached.Caption = "File Attached";
            this.tlcFileAttached.ColumnEdit = this.ricFileAttached;
            this.tlcFileAttached.FieldName = "FILE_ATTACHED";
            this.tlcFileAttached.Name = "tlcFileAttached";
            this.tlcFileAttached.OptionsColumn.AllowEdit = false;
            this.tlcFileAttached.OptionsColumn.AllowFocus = false;
            this.tlcFileAttached.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcFileAttached.OptionsColumn.ShowInCustomizationForm = false;
            this.tlcFileAttached.VisibleIndex = 1;
            this.tlcFileAttached.Width = 138;
            // 
            // ricFileAttached
            // 
            this.ricFileAttached.AutoHeight = false;
            this.ricFileAttached.Name = "ricFileAttached";
            this.ricFileAttached.ValueChecked = 1;
            this.ricFileAttached.ValueUnchecked = 0;
            // 
            // tlcReportHeader
            // 
            this.tlcReportHeader.Caption = "Report Header ";
            this.tlcReportHeader.ColumnEdit = this.ricReportHeader;
            this.tlcReportHeader.FieldName = "REPORT_HEADER_PRESENT";
            this.tlcReportHeader.Name = "tlcReportHeader";
            this.tlcReportHeader.OptionsColumn.AllowEdit = false;
            this.tlcReportHeader.OptionsColumn.AllowFocus = false;
            this.tlcReportHeader.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcReportHeader.OptionsColumn.ShowInCustomizationForm = false;
            this.tlcReportHeader.VisibleIndex = 2;
            this.tlcReportHeader.Width = 198;
            // 
            // ricReportHeader
            // 
            this.ricReportHeader.AutoHeight = false;
            this.ricReportHeader.Name = "ricReportHeader";
            this.ricReportHeader.ValueChecked = 1;
            this.ricReportHeader.ValueUnchecked = 0;
            // 
            // tlcReportFooter
            // 
            this.tlcReportFooter.Caption = "Report Footer";
            this.tlcReportFooter.ColumnEdit = this.ricReportFooter;
            this.tlcReportFooter.FieldName = "REPORT_FOOTER_PRESENT";
            this.tlcReportFooter.Name = "tlcReportFooter";
            this.tlcReportFooter.OptionsColumn.AllowEdit = false;
            this.tlcReportFooter.OptionsColumn.AllowFocus = false;
            this.tlcReportFooter.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcReportFooter.OptionsColumn.ShowInCustomizationForm = false;
            this.tlcReportFooter.VisibleIndex = 3;
            this.tlcReportFooter.Width = 196;
            // 
            // ricReportFooter
            // 
            this.ricReportFooter.AutoHeight = false;
            this.ricReportFooter.Name = "ricReportFooter";
            this.ricReportFooter.ValueChecked = 1;
            this.ricReportFooter.ValueUnchecked = 0;
            // 
            // tlcPageFooter
            // 
            this.tlcPageFooter.Caption = "Page Footer";
            this.tlcPageFooter.ColumnEdit = this.ricPageFooter;
            this.tlcPageFooter.FieldName = "PAGE_FOOTER_PRESENT";
            this.tlcPageFooter.Name = "tlcPageFooter";
            this.tlcPageFooter.OptionsColumn.AllowEdit = false;
            this.tlcPageFooter.OptionsColumn.AllowFocus = false;
            this.tlcPageFooter.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcPageFooter.OptionsColumn.ShowInCustomizationForm = false;
            this.tlcPageFooter.VisibleIndex = 4;
            this.tlcPageFooter.Width = 196;
            // 
            // ricPageFooter
            // 
            this.ricPageFooter.AutoHeight = false;
            this.ricPageFooter.Name = "ricPageFooter";
            this.ricPageFooter.ValueChecked = 1;
            this.ricPageFooter.ValueUnchecked = 0;
            // 
            // cmEditTemplate
            // 
            this.cmEditTemplate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlmCheckin,
            this.tlmCheckout});
            this.cmEditTemplate.Name = "cmEditTemplate";
            this.cmEditTemplate.Size = new System.Drawing.Size(136, 48);
            // 
            // tlmCheckin
            // 
            this.tlmCheckin.Name = "tlmCheckin";
            this.tlmCheckin.Size = new System.Drawing.Size(135, 22);
            this.tlmCheckin.Text = "Check In";
            this.tlmCheckin.ToolTipText = "Check in the temple file";
            // 
            // tlmCheckout
            // 
            this.tlmCheckout.Name = "tlmCheckout";
            this.tlmCheckout.Size = new System.Drawing.Size(135, 22);
            this.tlmCheckout.Text = "Check Out";
            this.tlmCheckout.ToolTipText = "Check out the template file";
            // 
            // frmReportTemplate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(894, 568);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "frmReportTemplate";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Report Template";
            this.Load += new System.EventHandler(this.frmReportTemplate_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtlReportTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ricFileAttached)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ricReportHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ricReportFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ricPageFooter)).EndInit();
            this.cmEditTemplate.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
    }
}
