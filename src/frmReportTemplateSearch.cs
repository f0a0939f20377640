/*
 * Loads every row of RPT_TEMPLATE_MAP into oDs through oTools when the form loads, binds that
 * table to the tree list, and lets the user choose rows with the Select button or a double-click
 * on a cell. Each chosen row is found in oDs by RPT_TEMPLATE_ID and copied into coDs, which has
 * the same schema. The form then hides instead of closing, so the caller can still read coDs and
 * bClick. Load, the search and the error dialogs all use oTools, so the form must be built with
 * the constructor that takes it.
 */
using Shared;
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraTreeList.Nodes;

namespace CustomReportsInt {
	public partial class frmReportTemplateSearch : Form {
		#region Class Level Variables
		/// <summary>
		/// Set to true after a choice by Select or by double-click, and to false by Cancel. Escape
		/// closes the form without changing it.
		/// </summary>
		public bool bClick = false;
		private Tools oTools;
		private DataSet oDs;
		/// <summary>
		/// Holds the last mouse-down arguments, so MouseUp can hit-test the press point and read
		/// its click count.
		/// </summary>
		private MouseEventArgs oMEA;
		/// <summary>
		/// Holds only the chosen rows. It stays null until the first choice and is replaced on each
		/// later one.
		/// </summary>
		public DataSet coDs;
		#endregion

		#region Constructors and Destructor
		public frmReportTemplateSearch() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}
		public frmReportTemplateSearch(ref Tools roTools) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Instance Variable Initialization
			oTools = roTools;
		}
		#endregion Constructors and Destructor

		#region Private Functions
		private void SearchReportTemplate() {
			int TmpResult = -1;

			string psSQLData = "";
			// (1 + 1) - 1 gives a one-element array that holds the single query.
			string[] sData = new string[(1 + 1) - 1];

			oTools.Msg("Searching...");
			Cursor.Current = Cursors.WaitCursor;

			sData[0] = "*," +						   //0
				"SELECT " +							  //1
				"RPT_TEMPLATE_ID," +					//2
				"REPORT_ID," +						  //3
				"TEMPLATE_ID, " +					   //4
				"RPT_TEMP_DESCR " +					 //5
				"FROM " +							   //6
				"RPT_TEMPLATE_MAP";					 //7

			try {
				TmpResult = oTools.GetData(oTools.Native, 
																							(sData), 
																							ref oDs, 
																							ref psSQLData);
				// Any result other than 1 is treated as failure, and psSQLData is shown as the
				// error text.
				if (!TmpResult.Equals(1))
				{
					MessageBox.Show(psSQLData, 
																 oTools.ApplicationName, 
																 MessageBoxButtons.OK, 
																 MessageBoxIcon.Exclamation);
				}
				else
				{
					// With no rows there is nothing to pick, so Select is disabled.
					// SelectionChanged turns it back on.
					if (oDs.Tables[(0 + 1) - 1].Rows.Count.Equals(0))
					{
						this.btnOk.Enabled = false;
					}

					// Rows.Find in both selection paths needs this primary key; without it, Find
					// throws.
					oDs.Tables[(0 + 1) - 1].PrimaryKey = new DataColumn[] {oDs.Tables[0].Columns["RPT_TEMPLATE_ID"]};
					xtlReportTemplate.DataSource = oDs.Tables[(0 + 1) - 1];

					xtlReportTemplate.KeyFieldName = "RPT_TEMPLATE_Id";

					if (xtlReportTemplate.Nodes.Count > 0)
					{
						// Clears the initial selection so the user must pick a row. Select with an
						// empty selection shows a prompt instead.
						xtlReportTemplate.Selection.Clear();
					}
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, 
															oTools.ApplicationName, 
															MessageBoxButtons.OK, 
															MessageBoxIcon.Exclamation);
			}

			// Runs after both the success and the error paths, because every exception above is
			// caught.
			oTools.Msg();
			Cursor.Current = Cursors.Default;
		}
		private void SelectedReportTemplate() {
			object[] TmpKeyVal = new object[1];

			try
			{
				if (xtlReportTemplate.Selection.Count == 0)
				{
					return;
				}

				// Clone copies the schema and key but no rows, so coDs ends up with only the
				// selected rows.
				this.coDs = oDs.Clone();

				foreach (TreeListNode vDR in xtlReportTemplate.Selection)
				{
					TmpKeyVal[0] = vDR["RPT_TEMPLATE_ID"].ToString();

					// A selected node whose key is not found in oDs is skipped.
					DataRow TmpDataRow = oDs.Tables[0].Rows.Find(TmpKeyVal);

					if (TmpDataRow == null)
					{
					}
					else
					{
						coDs.Tables[0].ImportRow(TmpDataRow);
					}

				}

				// Marks the imported rows as unchanged.
				coDs.AcceptChanges();

				// close the form since we are done...
				this.Hide();
			}
			catch(Exception exc)
			{
				MessageBox.Show(exc.Message, 
															oTools.ApplicationName, 
															MessageBoxButtons.OK, 
															MessageBoxIcon.Exclamation);
			}
		}
		#endregion Private Functions

		#region Event Functions
		private void btnOk_Click(Object sender, EventArgs e) {
			try
			{
				if (xtlReportTemplate.Selection.Count == 0)
				{
					// user has not entered a selection yet...
					MessageBox.Show("Please select an entry...", 
																 oTools.ApplicationName, 
																 MessageBoxButtons.OK, 
																 MessageBoxIcon.Exclamation);
					return;
				}

				// SelectedReportTemplate already hides the form, so bClick is set after the form
				// is hidden.
				SelectedReportTemplate();
				this.bClick = true;
			}
			catch(Exception exc)
			{
				MessageBox.Show(exc.Message, 
															oTools.ApplicationName, 
															MessageBoxButtons.OK, 
															MessageBoxIcon.Exclamation);
			}
		}

		private void xtlReportTemplate_SelectionChanged(Object sender, EventArgs e) {
			try
			{
				// Re-enables Select once the tree has any node, which undoes the disable made for
				// an empty result.
				if (xtlReportTemplate.Nodes.Count > 0 || xtlReportTemplate.Selection.Count > 0)
				{
					this.xtlReportTemplate.Refresh();
					this.btnOk.Enabled = true;
				}
			}
			catch(Exception exc)
			{
				MessageBox.Show(exc.Message, 
															oTools.ApplicationName, 
															MessageBoxButtons.OK, 
															MessageBoxIcon.Exclamation);
			}
		}

		private void btnCancel_Click(Object sender, EventArgs e) {
			this.bClick = false;
			Close();
		}

		private void frmReportTemplateSearch_Load(Object sender, EventArgs e) {
			oTools.Msg();
			Cursor.Current = Cursors.Default;
			// Runs the query only after the status message is cleared.
			SearchReportTemplate();
		}

		private void xtlReportTemplate_MouseDown(Object sender, MouseEventArgs e) {
			this.oMEA = e;
		}

		private void xtlReportTemplate_MouseUp(Object sender, MouseEventArgs e) {
			try
			{
				// Uses the mouse-down position and click count, because the press carries the
				// double-click count. If no press was stored, oMEA is null and the empty outer
				// catch swallows the error.
				Point Pt = new Point(oMEA.X, oMEA.Y);
				DevExpress.XtraTreeList.TreeListHitInfo xTLHI = xtlReportTemplate.CalcHitInfo(Pt);

				if (xTLHI.HitInfoType.Equals(DevExpress.XtraTreeList.HitInfoType.Cell) && oMEA.Clicks == 2)
				{
					// the user has double clicked, select it
					if (xtlReportTemplate.Selection.Count > 0)
					{
						try
						{
							this.coDs = oDs.Clone();

							foreach (TreeListNode vDR in xtlReportTemplate.Selection)
							{
								// Same lookup and copy as SelectedReportTemplate, but here the key
								// string is passed straight to Find.
								DataRow TmpDataRow = oDs.Tables[0].Rows.Find(vDR["RPT_TEMPLATE_ID"].ToString());

								if (TmpDataRow == null)
								{
								}
								else
								{
									coDs.Tables[0].ImportRow(TmpDataRow);
								}
							}

							coDs.AcceptChanges();
							this.bClick = true;
							this.Hide();
						}
						catch(Exception exc)
						{
							MessageBox.Show(exc.Message , 
																		oTools.ApplicationName , 
																		MessageBoxButtons.OK , 
																		MessageBoxIcon.Asterisk);
							return;
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// KeyPreview, set in the designer, lets the form see Escape before the focused control
		/// does.
		/// </summary>
		private void frmReportTemplateSearch_KeyDown(Object sender, KeyEventArgs e) {
			if (e.KeyCode.Equals(Keys.Escape))
			{
				Close();
			}
		}
		#endregion
	}
}
