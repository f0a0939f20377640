/*
 * Builds printable output for one transmittal: either an RDLC report, shown in a viewer or
 * exported to PDF, or an Excel workbook filled from a template attached to the transmittal type.
 * Each path starts from the transmittal id given to a constructor and runs SQL through the shared
 * tools object's GetData and ExecuteSQL. The values it reads are kept in instance fields that
 * later steps consume. In the workbook path, PrintTrans loads the document rows, then reads the
 * type's format code, then gathers recipients, organisation and customer or vendor details, and
 * GenerateExcelTemplate writes them into fixed cells. These steps pass data through fields such as
 * the format code and recipient strings, so they must run in that order on one instance.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using Microsoft.Reporting.WinForms;
using Utilities;
using WrenchReports;

namespace CustomReportsInt
{
    /// <summary>
    /// Holds the state of one print run: the constructor fixes the transmittal id, and each query
    /// method stores what it reads in the fields below for the report or workbook writer. Most
    /// methods return 1 on success and -1 on failure, with the error text in a ref string.
    /// </summary>
    public class TransPrint
    {

        #region "Custom Field names"

        
        /// <summary>
        /// Addressee block for the workbook. TransUsers fills these from the vendor query when the
        /// format code is VENDOR, or from the customer query when it is CLIENT. Otherwise they stay
        /// empty, and GenerateExcelTemplate writes them to cells D10 to D16.
        /// </summary>
        private string sClient_Name = string.Empty;
        private string sClient_Ad1 = string.Empty;
        private string sClient_Ad2 = string.Empty;
        private string sClient_City = string.Empty;
        private string sClient_Phone = string.Empty;
        private string sClient_Fax = string.Empty;
        private string sClient_Mail = string.Empty;
        private string sTo = string.Empty;
        private string sVendorContact = string.Empty;
        /// <summary>
        /// One-command array, because GetData takes a command array. TransUsers overwrites its only
        /// slot with the vendor lookup each time it runs.
        /// </summary>
        private string[] sGetVendorDetails = new string[1];
        
        #endregion

        /// <summary>
        /// Format codes stored on the transmittal type. GetFormat hands all three to callers, and
        /// FILE_FORMAT1 and FILE_FORMAT2 choose which cells and columns the workbook fill uses.
        /// </summary>
        private const string FILE_FORMAT0 = "";
        private const string FILE_FORMAT1 = "VENDOR";
        private const string FILE_FORMAT2 = "CLIENT";

        /// <summary>
        /// Column names looked up in each document row when the document-number column D is filled.
        /// The first is used for CLIENT format and the second for VENDOR format, and both come from
        /// DOC_INFO in the transmittal query.
        /// </summary>
        private const string CUSTOM_CLIENT_DOC_NO_NAME = "CLIENT_DOC_NO";
        private const string CUSTOM_VENDOR_DOC_NO_NAME = "VENDOR_DOC_NO";


        /// <summary>
        /// Path of the workbook after GenerateExcelTemplate saves it. The same path is also copied
        /// to the tools object.
        /// </summary>
        public string sSavedPath = string.Empty;
        /// <summary>
        /// One Excel link shared by both fill methods and by AbandonHiddenExcel. That is why a
        /// failed fill can close the same instance it started.
        /// </summary>
        WrenchExcelLink oExcel = new WrenchExcelLink();
        /// <summary>
        /// Filled by GetTransmittalDetails. TransUsers passes this field by ref, so the method and
        /// its callers work on the same DataSet when they test RELEASED_BY.
        /// </summary>
        DataSet oDsTransMittalDetails = null;
        /// <summary>
        /// First value of the CLIENT_DOC_NO characteristic column, set by TransUsers. PrintTrans
        /// sends it as the CLIENT_DOC_NO report parameter.
        /// </summary>
        private string sCustomValue = string.Empty;
        private Shared.Tools oTools;
        private string sTranId = string.Empty ;
        private DataSet oDsCustomCharValue = null ;
        private DataSet oDsTrans = new DataSet();
        private DataSet oDsVendorDetails=null;
        private string sOrg_Name=string.Empty;
        private string sOrg_Address = string.Empty;
        private string sOrg_Phone=string.Empty;
        private string sOrg_Fax=string.Empty;
        private string sOrgEmail = string.Empty;

        private int iTransDocId = 0;
        private string sFirstUser = string.Empty;
        private int iLCSType = -1;
        private int iLCSRevId = 0;

        /// <summary>
        /// Address lines, phone and fax of the first TO recipient, taken by TransUsers before that
        /// row is removed from the recipient list.
        /// </summary>
        private string sAdd1 = string.Empty;
        private string sAdd2 = string.Empty;
        private string sAdd3 = string.Empty;
        
        private System.Windows.Forms.MouseEventArgs oMEA;
        
        private DataTable oDtUpdateUserRevNo = new DataTable();

        /// <summary>
        /// Designation is filled only when the transmittal has a RELEASED_BY value, and then comes
        /// from the logged-in user's row rather than the recipient's.
        /// </summary>
        private string sDesg = string.Empty;
        private string sPhone = string.Empty;
        private string sFax = string.Empty;
        private string sMailId = string.Empty;
        /// <summary>
        /// Project number and name, set from ORDER_NO and ORDER_NAME of the first document row by
        /// whichever TransmittalPrint overload ran.
        /// </summary>
        private string sProjectNo = string.Empty;
        private string sProjectName = string.Empty;

        private string sReleasedBy = string.Empty;

        private bool bFrommail = false;
        private int iTransIdFromMail = 0;

        private string sFormatCode = string.Empty;
        /// <summary>
        /// Comma-separated names and newline-separated mail ids of the distribution-list members
        /// (TO_CC_DL = 2), built by TransUsers for cells D19 and D17.
        /// </summary>
        private string sDistributionList = string.Empty;
        private string sDstrListMail = string.Empty;

        /// <summary>
        /// Client project number and agreement number from project characteristics. They are filled
        /// only for the CLIENT format and are combined into cell D13.
        /// </summary>
        private string sClientProjectNo = string.Empty;
        private string sAgreementNo = string.Empty;
        /// <summary>
        /// Optional override table set by the caller, with IDOC_ID and USER_REV_NO columns. When it
        /// has rows, GenerateExcelTemplate takes a document's revision from it instead of from the
        /// transmittal row.
        /// </summary>
        public DataTable oDTNewDocRevNo = null;

        private int iFlagLoading = 1;
        /// <summary>
        /// Passed to GenerateExcelTemplate as ShowFile. 1 opens Excel visibly and 0 runs it hidden
        /// and quits after saving.
        /// </summary>
        public int iShowExcel=0;

        /// <summary>
        /// Order type descriptions joined by commas, sent as the ORDER_TYPE_DESC report parameter.
        /// </summary>
        private string sProjectTypes = string.Empty;
        private string sPMName = string.Empty;
        private string sPMDesg = string.Empty;

        /// <summary>
        /// Transmittal reference number, read from TRANS_REF_NO only when that value is non-empty.
        /// </summary>
        private string sTransRefNo=string.Empty;
        /// <summary>
        /// Customer address text built line by line by TransmittalPrint and sent as CUST_ADDRESS.
        /// </summary>
        string sCAddress = string.Empty ;
        /// <summary>
        /// Hold CUST_COL_4 to CUST_COL_6 from TP_PROJECT_DET, in that order.
        /// </summary>
        string sProj_Custom1 = string.Empty;
        string sProj_Custom2 = string.Empty;
        string sProj_Custom3 = string.Empty;

        /// <summary>
        /// Parsed release date. Only its short-date string is passed on.
        /// </summary>
        DateTime dReleasedOn = DateTime.Now;


        /// <summary>
        /// Transmittal id fixed at construction. Every query in this class filters on it, directly
        /// or through a parameter set from it.
        /// </summary>
        private int iTransmittalID = 0;
        /// <summary>
        /// Release date text. When a constructor supplies it, the public TransmittalPrint parses it
        /// and takes the silent PDF path. When it is empty, the date is read from the data and the
        /// viewer is used.
        /// </summary>
        private string sReleaseDate = string.Empty ;
        /// <summary>
        /// Set by the public TransmittalPrint when the release date came from the constructor. It
        /// switches that method to PDF export.
        /// </summary>
        private bool bHideGui = false;

        /// <summary>
        /// Report viewer used by InitialiseReport and ExportReport. Only the four-argument
        /// constructor sets it, so the PDF path needs that constructor.
        /// </summary>
        ReportViewer oRep = null;
        #region "Constructors"
        
        /// <summary>
        /// Transmittal type code used by getFileId and getFormatCode to find the template and
        /// format. Only the three-argument constructor sets it.
        /// </summary>
        private string sTransmittalCode = string.Empty;

        /// <summary>
        /// Keeps the shared tools instance and transmittal id. No type code or viewer is set, so
        /// the template lookup works on an empty code and only the viewer path of the public
        /// TransmittalPrint applies.
        /// </summary>
        public TransPrint(ref Shared.Tools roTools, int iTransId)
        {

            oTools = roTools;

            iTransmittalID = iTransId;
        }

        /// <summary>
        /// Also keeps the transmittal type code, which the workbook path needs to find the attached
        /// template file and its format code.
        /// </summary>
        public TransPrint(ref Shared.Tools roTools, int iTransId, string sTransCode)
        {

            oTools = roTools;

            iTransmittalID = iTransId;
            sTransmittalCode = sTransCode;
        }

        /// <summary>
        /// Keeps a release date and the caller's report viewer. With a non-empty date, the public
        /// TransmittalPrint renders into this viewer and exports a PDF instead of showing a window.
        /// </summary>
        public TransPrint(ref Shared.Tools roTools,  int iTransId, string sDate, ref ReportViewer roRptViewer)
        {

            oTools = roTools;
            
            iTransmittalID = iTransId;
            sReleaseDate = sDate;
            oRep = roRptViewer;
        }


        #endregion

        /// <summary>
        /// Loads the TRANSMITTAL_MST row for the id into the shared field. It returns 1 whether or
        /// not a row was found (it shows a message box when none exists), and -1 only when the
        /// query fails or returns no table.
        /// </summary>
        private int GetTransmittalDetails(int iTransId, ref DataSet oDsTrnsDetails, ref string rsErr)
        {
            try
            {
                int iResult = -1;
                string[] saSQL = new string[1];
                // A single command, so the result is expected as Tables[0].
                saSQL[0] = "*, SELECT * FROM TRANSMITTAL_MST WHERE TRANS_ID = " + iTransId;

                iResult = oTools.GetData(oTools.Native, saSQL, ref oDsTransMittalDetails, ref rsErr);
                if (iResult != 1) throw new Exception();

                if (oDsTransMittalDetails == null) throw new Exception();
                if (oDsTransMittalDetails.Tables.Count == 0) throw new Exception();

                if (oDsTransMittalDetails.Tables[0].Rows.Count == 0)
                {
                    MessageBox.Show("No transmittal exists for the given ID");
                    return 1;
                }

                return 1;
            }
            catch
            {
                return -1;
            }
        }

        #region "Trams print"

        /// <summary>
        /// Method prints trans.
        /// </summary>
        /// <returns>Returns 1 if success</returns>
        /// <returns>Returns -1 if any error</returns>
        public int TransmittalPrint( ref string sPathAndFileName, ref string rsErr)
        {
            int iRetVal = -1;
            string[] saSQL=new string[1]; 
            string[] saCommand = new string[4];
            string[] sErrs = new string[1];
            // Receives per-command errors from ExecuteSQL. The combined error text goes to rsErr.
            DataTable oParams = new DataTable();
            
            // Parameter table of name/value pairs. It is filled row by row below and converted to
            // report parameters by InitialiseReport or the viewer.
            oParams.Columns.Add("P_NAME");
            oParams.Columns.Add("P_VALUE");
            DataRow r;

            r = oParams.NewRow();
            
            // Separate viewer component, used only when the report is shown on screen rather than
            // exported.
            WReportViewer.WReportViewer oReportPrint = new WReportViewer.WReportViewer();
            
            oTools.Msg("Searching...");
            Cursor.Current = Cursors.WaitCursor;

            try
            {

                // TP_SET runs first with the login name and the transmittal id. The second query
                // below then reads TP_PROJECT_DET rows keyed by the same login name and id.
                saSQL[0] = "TP_SET '" + oTools.CompileSQL(oTools.LoginName) + "'," + iTransmittalID;
                iRetVal = oTools.ExecuteSQL(oTools.Native,saSQL, ref sErrs, ref rsErr);
                if (iRetVal != 1) goto CleanUp;

         
                // The four commands come back as four tables in this order: 0 is one row per
                // document with the transmittal header columns repeated, 1 is project detail
                // columns, 2 is order type descriptions, and 3 is the customer address. Table 0 is
                // the one bound to the report.
                saCommand[0] = "*,SELECT TRANS_DOC_DET.IDOC_ID AS trans_idoc_id, TRANS_DOC_DET.USER_REV_NO AS trans_doc_rev_no,  " +
                    "TRANS_DOC_DET.COPIES AS AStrans_doc_copies, TRANS_DOC_DET.REMARKS AS trans_doc_remarks,  " +
                    "TRANS_DOC_DET.INTERNAL_STATUS_CODE AS trans_doc_int_status_code, INT_STAT_MSTR.INTR_STAT_DESC AS trans_doc_int_stat_dec,  " +
                    "TRANS_DOC_DET.DOC_NO AS AStrans_doc_doc_no,  TRANS_DOC_DET.DOC_DESCRIPTION AS trans_doc_doc_desc, " +
                    "TRANS_DOC_DET.APR_REQ_CODE  ARCD, view_trans_mst.* , DOC_INFO.SHEET_SIZE,DOC_SIZE_MSTR.SHT_DESC,DOC_INFO.CLIENT_DOC_NO,DOC_INFO.VENDOR_DOC_NO  " +
                    "FROM TRANS_DOC_DET " +
                    "INNER JOIN (SELECT TRANSMITTAL_MST.TRANS_ID, TRANSMITTAL_MST.TRANS_REF_NO,  " +
                    "TRANSMITTAL_MST.TRANS_CATEGORY,TRANSMITTAL_CATEGORY_MSTR.TC_DESC,  " +
                    "TRANSMITTAL_MST.TRANS_TYPE_CODE, TRANSMITTAL_TYPE_MSTR.TRANS_DESC,  " +
                    "TRANSMITTAL_MST.TRANS_SERIES, TRANSMITTAL_MST.ORDER_ID, ORDER_MASTER.ORDER_NO, ORDER_MASTER.ORDER_NAME,ORDER_MASTER.PM_NAME,  " +
                    "TRANSMITTAL_MST.TRANS_DESC AS trans_mst_desc, TRANSMITTAL_MST.TRANS_STATUS,TRANSMITTAL_MST.RELEASED_BY,  " +
                    "TRANSMITTAL_MST.CREATED_BY, TRANSMITTAL_MST.CREATED_ON, TRANSMITTAL_MST.RELEASED_ON,  " +
                    "TRANSMITTAL_MST.TRANS_REMARKS, TRANSMITTAL_MST.SERVER_ID, TRANSMITTAL_MST.STATUS_CODE,SERVER_MST.SERVER_DESC,TRANSMITTAL_TYPE_MSTR.FILE_ID " +
                    ",USER_MSTR.USER_NAME,USER_MSTR.EXT_MAIL_ID   " +
                    "FROM TRANSMITTAL_CATEGORY_MSTR  " +
                    "INNER JOIN TRANSMITTAL_MST ON TRANSMITTAL_CATEGORY_MSTR.TC_ID =  " +
                    "TRANSMITTAL_MST.TRANS_CATEGORY INNER JOIN TRANSMITTAL_TYPE_MSTR ON  " +
                    "TRANSMITTAL_MST.TRANS_TYPE_CODE = TRANSMITTAL_TYPE_MSTR.TRANS_CODE  " +
                    "LEFT OUTER JOIN ORDER_MASTER ON TRANSMITTAL_MST.ORDER_ID =  " +
                    "ORDER_MASTER.ORDER_ID INNER JOIN SERVER_MST ON TRANSMITTAL_MST.SERVER_ID = SERVER_MST.SERVER_ID  " +
                    "LEFT JOIN USER_MSTR ON USER_MSTR.LOGIN_NAME = ORDER_MASTER.PM_NAME) " +

                    " view_trans_mst ON TRANS_DOC_DET.TRANS_ID = view_trans_mst.TRANS_ID  " +
                    "INNER JOIN DOC_INFO ON TRANS_DOC_DET.IDOC_ID = DOC_INFO.IDOC_ID " +
                    "LEFT JOIN DOC_SIZE_MSTR ON DOC_INFO.SHEET_SIZE = DOC_SIZE_MSTR.SHT_SIZE " +
                    "LEFT OUTER JOIN INT_STAT_MSTR ON TRANS_DOC_DET.INTERNAL_STATUS_CODE =  " +
                    "INT_STAT_MSTR.INTR_STAT_CODE LEFT OUTER JOIN DOC_APR_REQ_CODES_MSTR darcm on  " +
                    "TRANS_DOC_DET.APR_REQ_CODE  = darcm.APR_REQ_CODE  " +
                    "WHERE view_trans_mst.TRANS_ID = " + iTransmittalID ;

                // Reads the project manager and custom project columns for this transmittal and
                // the current login. Only its first row is used.
                saCommand[1] = "*,SELECT ORDER_ID,LOGIN_NAME,TRANS_ID,PM_LOGIN_NAME,PM_NAME,  " +
                    "PM_DESIG,CUST_COL_4,CUST_COL_5,CUST_COL_6 FROM TP_PROJECT_DET  " +
                    "WHERE TRANS_ID = " + iTransmittalID +
                    "  AND LOGIN_NAME = '" + oTools.CompileSQL(oTools.LoginName) + "'";

                // One row per order line, so a project with several order lines gives several type
                // descriptions that are joined below.
                saCommand[2] = "*,SELECT ORDER_TYPE_MSTR.ORDER_TYPE_DESC  " +
                    "FROM ORDER_TYPE_MSTR RIGHT OUTER JOIN ORDER_LINE_DET ON  " +
                    "ORDER_TYPE_MSTR.ORDER_TYPE_ID = ORDER_LINE_DET.ORDER_TYPE_ID " +
                    "RIGHT OUTER JOIN TRANSMITTAL_MST  " +
                    "INNER JOIN ORDER_MASTER ON TRANSMITTAL_MST.ORDER_ID =" +
                    "ORDER_MASTER.ORDER_ID ON  ORDER_LINE_DET.ORDER_ID =" +
                    "ORDER_MASTER.ORDER_ID  " +
                    "WHERE TRANSMITTAL_MST.TRANS_ID = " + iTransmittalID + "" ;

                // Customer of the transmittal's order. Because of the inner joins, no row comes
                // back when the transmittal has no order or the order has no matching customer.
                saCommand[3] = "*,SELECT TRANSMITTAL_MST.TRANS_ID,"+
                    "ORDER_MASTER.CUSTOMER_CODE, CUSTOMER_MSTR.NAME,"+ 
                    "CUSTOMER_MSTR.ADDR1,CUSTOMER_MSTR.ADDR2,"+ 
                    "CUSTOMER_MSTR.ADDR3,CUSTOMER_MSTR.CITY,CUSTOMER_MSTR.PHONE,"+ 
                    "CUSTOMER_MSTR.MOBILE,CUSTOMER_MSTR.FAX,"+ 
                    "CUSTOMER_MSTR.LAST_EDITED_BY,"+ 
                    "CUSTOMER_MSTR.LAST_EDITED_ON,CUSTOMER_MSTR.EMAIL FROM "+
                    "TRANSMITTAL_MST INNER JOIN "+ 
                    "ORDER_MASTER ON "+
                    "TRANSMITTAL_MST.ORDER_ID = ORDER_MASTER.ORDER_ID "+
                    "INNER JOIN "+ 
                    "CUSTOMER_MSTR ON "+
                    "ORDER_MASTER.CUSTOMER_CODE = "+
                    "CUSTOMER_MSTR.CUSTOMER_CODE "+ 
                    "WHERE TRANSMITTAL_MST.TRANS_ID =  "+ iTransmittalID + "";
                

                // GetData fills oDsTrans in place. Any result other than 1 skips to CleanUp and
                // returns that value.
                iRetVal = oTools.GetData(oTools.Native, saCommand, ref oDsTrans, ref rsErr);
                if (iRetVal != 1) goto CleanUp;

                // All field updates below depend on exactly four result tables. With any other
                // count the parameters are still built, but from the fields' previous values.
                if (oDsTrans != null && oDsTrans.Tables.Count==4 )
                {
                    // An empty release date means no constructor supplied one. The date is then
                    // taken from the data and the report will be shown rather than exported.
                    if (sReleaseDate == "")
                    {
                        if (oDsTrans.Tables[0].Rows.Count > 0)
                        {

                            // A DBNull value converts to an empty string, so a NULL RELEASED_ON
                            // fails both tests and takes the else branch, leaving the date empty.
                            if (oDsTrans.Tables[0].Rows[0]["RELEASED_ON"] != System.DBNull.Value ||
                                    oDsTrans.Tables[0].Rows[0]["RELEASED_ON"].ToString() != "")
                            {
                                sReleaseDate = oDsTrans.Tables[0].Rows[0]["RELEASED_ON"].ToString();
                                dReleasedOn = Convert.ToDateTime(sReleaseDate.ToString());

                                // Reduces the stored timestamp to the current culture's short date
                                // pattern, dropping the time.
                                sReleaseDate = dReleasedOn.ToShortDateString();


                            }
                            else
                            {
                                sReleaseDate = string.Empty;

                            }
                            
                            if (oDsTrans.Tables[0].Rows[0]["TRANS_REF_NO"].ToString() != "")
                            {
                                sTransRefNo = oDsTrans.Tables[0].Rows[0]["TRANS_REF_NO"].ToString();
                            }

                            if (oDsTrans.Tables[0].Rows[0]["ORDER_NO"].ToString() != "")
                            {
                                sProjectNo = oDsTrans.Tables[0].Rows[0]["ORDER_NO"].ToString();
                            }

                            if (oDsTrans.Tables[0].Rows[0]["ORDER_NAME"].ToString() != "")
                            {
                                sProjectName = oDsTrans.Tables[0].Rows[0]["ORDER_NAME"].ToString();
                            }

                        }

                    }
                    else
                    {
                        
                        // A supplied date string is parsed with the current culture and
                        // reformatted the same way, so the parameter always carries a short date
                        // whatever form the caller used.
                        dReleasedOn = Convert.ToDateTime(sReleaseDate.ToString());

                        sReleaseDate = dReleasedOn.ToShortDateString();


                        if (oDsTrans.Tables[0].Rows[0]["TRANS_REF_NO"].ToString() != "")
                        {
                            sTransRefNo = oDsTrans.Tables[0].Rows[0]["TRANS_REF_NO"].ToString();
                        }

                        if (oDsTrans.Tables[0].Rows[0]["ORDER_NO"].ToString() != "")
                        {
                            sProjectNo = oDsTrans.Tables[0].Rows[0]["ORDER_NO"].ToString();
                        }

                        if (oDsTrans.Tables[0].Rows[0]["ORDER_NAME"].ToString() != "")
                        {
                            sProjectName = oDsTrans.Tables[0].Rows[0]["ORDER_NAME"].ToString();
                        }

                        // Supplying a date is what selects PDF export below.
                        bHideGui = true;
                    }

                    // Only the first project detail row is used. Each custom column is copied only
                    // when non-empty, so an empty value leaves the field as it was.
                    if (oDsTrans.Tables[1].Rows.Count > 0)
                    {

                        if (oDsTrans.Tables[1].Rows[0]["CUST_COL_4"].ToString() != "")
                        {
                            sProj_Custom1 = oDsTrans.Tables[1].Rows[0]["CUST_COL_4"].ToString();

                        }

                        if (oDsTrans.Tables[1].Rows[0]["CUST_COL_5"].ToString() != "")
                        {
                            sProj_Custom2 = oDsTrans.Tables[1].Rows[0]["CUST_COL_5"].ToString();

                        }

                        if (oDsTrans.Tables[1].Rows[0]["CUST_COL_6"].ToString() != "")
                        {
                            sProj_Custom3 = oDsTrans.Tables[1].Rows[0]["CUST_COL_6"].ToString();

                        }

                        if (oDsTrans.Tables[1].Rows[0]["PM_NAME"].ToString() != "")
                        {
                            sPMName = oDsTrans.Tables[1].Rows[0]["PM_NAME"].ToString();

                        }

                        if (oDsTrans.Tables[1].Rows[0]["PM_DESIG"].ToString() != "")
                        {
                            sPMDesg = oDsTrans.Tables[1].Rows[0]["PM_DESIG"].ToString();

                        }

                    }

                    if (oDsTrans.Tables[2].Rows.Count > 0)
                    {
                        // Joins every order type with a trailing comma and then drops the last
                        // character. For example, rows "Design" and "Supply" give
                        // "Design,Supply,", which becomes "Design,Supply".
                        foreach (DataRow row in oDsTrans.Tables[2].Rows)
                        {
                            sProjectTypes = sProjectTypes
                                             + row["ORDER_TYPE_DESC"].ToString()
                                             + ",";
                        }
                        if (sProjectTypes != "")
                        {
                            sProjectTypes = sProjectTypes.Remove(sProjectTypes.Length - 1);
                        }

                    }

                    if(oDsTrans.Tables[3].Rows.Count>0)
                    {
                        
                        // Starts with the customer name and appends each non-blank part after a
                        // comma and a line break. For example, NAME "N", ADDR1 "A1" and CITY "C",
                        // with the rest blank, give "N," then "A1," then "C" on three lines. Fax
                        // and phone get "FAX: " and "PH: " prefixes.
                        sCAddress += oDsTrans.Tables[3].Rows[0]["NAME"].ToString();

                        if (oDsTrans.Tables[3].Rows[0]["ADDR1"].ToString().Trim() != "")
                        {
                            sCAddress = sCAddress + ","
                                         + System.Environment.NewLine
                                         + oDsTrans.Tables[3].Rows[0]["ADDR1"].ToString().Trim();

                        }

                        if (oDsTrans.Tables[3].Rows[0]["ADDR2"].ToString().Trim() != "")
                        {
                            sCAddress = sCAddress + ","
                                         + System.Environment.NewLine
                                         + oDsTrans.Tables[3].Rows[0]["ADDR2"].ToString().Trim();

                        }

                        if (oDsTrans.Tables[3].Rows[0]["ADDR3"].ToString().Trim() != "")
                        {
                            sCAddress = sCAddress + ","
                                         + System.Environment.NewLine
                                         + oDsTrans.Tables[3].Rows[0]["ADDR3"].ToString().Trim();

                        }

                        if (oDsTrans.Tables[3].Rows[0]["CITY"].ToString().Trim() != "")
                        {
                            sCAddress = sCAddress + ","
                                         + System.Environment.NewLine
                                         + oDsTrans.Tables[3].Rows[0]["CITY"].ToString().Trim();

                        }

                        if (oDsTrans.Tables[3].Rows[0]["FAX"].ToString().Trim() != "")
                        {
                            sCAddress = sCAddress + ","
                                         + System.Environment.NewLine
                                         + "FAX: "
                                         + oDsTrans.Tables[3].Rows[0]["FAX"].ToString().Trim();

                        }

                        if (oDsTrans.Tables[3].Rows[0]["PHONE"].ToString().Trim() != "")
                        {
                            sCAddress = sCAddress + ","
                                         + System.Environment.NewLine
                                         + "PH: "
                                         + oDsTrans.Tables[3].Rows[0]["PHONE"].ToString().Trim();

                        }

                    }


                }

                // Each parameter is one row: P_NAME holds the report parameter name and P_VALUE
                // its text. Empty values are still added, so the report always receives every
                // name.
                r["P_NAME"] = "RELEASED_ON";
                r["P_VALUE"] = sReleaseDate;
                oParams.Rows.Add(r);

                r = oParams.NewRow();
                r["P_NAME"] = "TRANS_REF_NO";
                r["P_VALUE"] = sTransRefNo;
                oParams.Rows.Add(r);

                r = oParams.NewRow();
                r["P_NAME"] = "ORDER_NO";
                r["P_VALUE"] = sProjectNo;
                oParams.Rows.Add(r);

                r = oParams.NewRow();
                r["P_NAME"] = "ORDER_NAME";
                r["P_VALUE"] = sProjectName;
                oParams.Rows.Add(r);

                r = oParams.NewRow();
                r["P_NAME"] = "CUST_COL_4";
                r["P_VALUE"] = sProj_Custom1 ;
                oParams.Rows.Add(r);

                r = oParams.NewRow();
                r["P_NAME"] = "CUST_COL_5";
                r["P_VALUE"] = sProj_Custom2;
                oParams.Rows.Add(r);

                r = oParams.NewRow();
                r["P_NAME"] = "CUST_COL_6";
                r["P_VALUE"] = sProj_Custom3;
                oParams.Rows.Add(r);

                r = oParams.NewRow();
                r["P_NAME"] = "PM_NAME";
                r["P_VALUE"] = sPMName;
                oParams.Rows.Add(r);

                r = oParams.NewRow();
                r["P_NAME"] = "PM_DESIG";
                r["P_VALUE"] = sPMDesg;
                oParams.Rows.Add(r);

                r = oParams.NewRow();
                r["P_NAME"] = "ORDER_TYPE_DESC";
                r["P_VALUE"] = sProjectTypes;
                oParams.Rows.Add(r);

                r = oParams.NewRow();
                r["P_NAME"] = "CUST_ADDRESS";
                r["P_VALUE"] = sCAddress;
                oParams.Rows.Add(r);

                r = oParams.NewRow();

                // The export path writes under the application folder in a "WRENCH TEMP"
                // subfolder, which is created on first use.
                if (bHideGui)
                {
                    if (!Directory.Exists(oTools.ApplicationPath + "\\WRENCH TEMP"))
                    {
                        Directory.CreateDirectory(oTools.ApplicationPath + "\\WRENCH TEMP");
                    }

                    // The file name carries a timestamp down to hundredths of a second, with dots
                    // as time separators because colons are not allowed in Windows file names. It
                    // is returned to the caller through sPathAndFileName.
                    sPathAndFileName = oTools.ApplicationPath + "\\WRENCH TEMP\\Transmittal " + 
                        System.DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss.ff") + ".pdf";
                    oTools.Msg("Generating Transmittal Report Please Wait...");

                        // Loads the RDLC file, binds table 0 and sets parameters on the viewer
                        // from the third constructor. ExportReport then renders that same viewer,
                        // so this call must come first.
                        iRetVal = InitialiseReport(oTools.ApplicationPath + "\\TransmittalPrint.rdlc", "Transmittal_TS_Table0", oDsTrans, oParams, ref rsErr);
                        if (iRetVal != 1) goto CleanUp;
                        
                        iRetVal = ExportReport(Shared.Enumerators.ReportExportFormat.ExportFormat.PDF, sPathAndFileName, ref rsErr);
                        if (iRetVal != 1) goto CleanUp;
                   
                }
                else
                {
                    oTools.Msg("Generating Report Please Wait...");
                    // The on-screen path passes the whole DataSet and the parameter table to the
                    // viewer component, under the same data source name as the export path.
                    iRetVal = oReportPrint.ShowReport(oTools.ApplicationPath + "\\TransmittalPrint.rdlc", "Transmittal_TS_Table0", oDsTrans, oParams, ref rsErr);
                    if (iRetVal != 1) goto CleanUp;

                }

                iRetVal = 1;

            }

            catch (Exception Ex)
            {
                rsErr = Ex.Message;
                iRetVal = -1;
            }

        // Reached on success, on an early failure and after an exception, so the status message
        // and wait cursor are always reset.
        CleanUp:
            oTools.Msg();
            Cursor.Current = Cursors.Default;

            return iRetVal;
        }

        /// <summary>
        /// Prepares the shared viewer's local report. It checks that the RDLC file exists and that
        /// table 0 has at least one row, binds only table 0 under the given data source name, turns
        /// parameter rows into report parameters, and refreshes. It returns -1 with a message on a
        /// missing file, on no data or on any exception.
        /// </summary>
        private int InitialiseReport
            (string vsRDLCPath, string vsDSName, DataSet voDSReport, DataTable oTblParams, ref string rsErr)
        {


            int iRetVal = 1;
            ReportParameter[] oParameter;
            int j;

            string sParamValue = string.Empty;

            try
            {
                if (!File.Exists(vsRDLCPath))
                {
                    rsErr = "The specified Report File Does not exist! \r\nFile name is " + vsRDLCPath;
                    iRetVal = -1;
                    goto CleanUp;
                }


                // A report with no document rows is rejected here, so an empty transmittal never
                // produces a PDF.
                if (voDSReport == null || voDSReport.Tables.Count < 1 || voDSReport.Tables[0].Rows.Count < 1)
                {
                    rsErr = "No Data!";
                    iRetVal = -1;
                    goto CleanUp;
                }

                // Clearing the data sources first stops an earlier run on the same viewer from
                // leaving a second source bound.
                oRep.LocalReport.DataSources.Clear();
                oRep.LocalReport.EnableExternalImages = true;

                // Only the first table is bound. The other tables in the DataSet serve only to
                // compute parameter values.
                oRep.LocalReport.DataSources.Add(new ReportDataSource(vsDSName, voDSReport.Tables[0]));
                oRep.LocalReport.EnableExternalImages = true;

                oRep.LocalReport.ReportPath = vsRDLCPath;

                if (oTblParams.Rows.Count > 0)
                {
                    // One ReportParameter per parameter row, at the same index. A row with an
                    // empty name leaves its slot null.
                    oParameter = new ReportParameter[oTblParams.Rows.Count];
                    for (j = 0; j < oTblParams.Rows.Count; j++)
                    {
                        if (oTblParams.Rows[j]["P_NAME"] != null && oTblParams.Rows[j]["P_NAME"].ToString() != "")
                        {
                            if (oTblParams.Rows[j]["P_VALUE"] == null) sParamValue = "";
                            else sParamValue = oTblParams.Rows[j]["P_VALUE"].ToString();

                            // The third argument marks the parameter as visible. A null value
                            // becomes an empty string.
                            oParameter[j] = new ReportParameter(oTblParams.Rows[j]["P_NAME"].ToString(),
                                            sParamValue, true);
                        }
                    }
                    oRep.LocalReport.SetParameters(oParameter);

                }
                

                // Refreshes the viewer after the path, data and parameters are set. ExportReport
                // renders from the same LocalReport afterwards.
                oRep.RefreshReport();

                
                iRetVal = 1;
            }
            catch (Exception Ex)
            {
                rsErr = "Unable to create PDF document \r\n" + Ex.Message;
                iRetVal = -1;
            }

        CleanUp:
            return iRetVal;

        }

        /// <summary>
        /// Renders the report already loaded into the shared viewer and writes the bytes to the
        /// given file. It returns -1 for an empty file name, an unknown format or a render or write
        /// failure.
        /// </summary>
        private int ExportReport
            (Shared.Enumerators.ReportExportFormat.ExportFormat eExpFormat, string sFileName, ref string rsErr)
        {
            int iRetVal = 1;
            string sFormat = "";

            // A blank or whitespace-only name is rejected before any rendering is done.
            if (sFileName.Trim() == "")
            {
                rsErr = "Export file name must be specified";
                iRetVal = -1;
                goto CleanUp;
            }

            // Maps the enum to the format name that LocalReport.Render accepts. Any other enum
            // value ends the method with an error.
            switch (eExpFormat)
            {

                case Shared.Enumerators.ReportExportFormat.ExportFormat.PDF:

                    sFormat = "PDF";
                    break;
                case Shared.Enumerators.ReportExportFormat.ExportFormat.Excel:
                    sFormat = "Excel";
                    break;

                case Shared.Enumerators.ReportExportFormat.ExportFormat.Image:
                    sFormat = "Image";
                    break;
                default:
                    rsErr = "Export file format must be specified";
                    iRetVal = -1;
                    goto CleanUp;


            }

            try
            {
                Microsoft.Reporting.WinForms.Warning[] oWarnings;
                string[] oStreamDetails;


                string sMimeType = "", sFileEx = "", sFileNameGenerated = "", sDeviceInfo = "";

                // Empty device info uses the renderer defaults. Only the byte array is kept, and
                // the MIME type, extension, stream ids and warnings are ignored.
                byte[] bytes = oRep.LocalReport.Render(sFormat, sDeviceInfo, out sMimeType, out sFileEx, out sFileNameGenerated, out oStreamDetails, out oWarnings);

                // FileMode.Create replaces an existing file of the same name.
                FileStream oStrFileSave = new FileStream(sFileName, FileMode.Create);
                oStrFileSave.Write(bytes, 0, bytes.Length);
                oStrFileSave.Close();

                iRetVal = 1;
            }
            catch (Exception Ex)
            {
                iRetVal = -1;
                rsErr = "Unable to export report, \r\n" + Ex.Message;
            }


        CleanUp:

            return iRetVal;
        }


        #endregion

        #region "Public Functions"

        /// <summary>
        /// Writes the three format codes into the caller's array at indexes 0, 1 and 2. An array
        /// shorter than three raises an index error, which is caught and gives -1.
        /// </summary>
        public int GetFormat(ref string[] sFormat, ref string rsErr)
        {
            try
            {
                sFormat[0] = FILE_FORMAT0;
                sFormat[1] = FILE_FORMAT1;
                sFormat[2] = FILE_FORMAT2;
                return 1;

            }

            catch
            {

                return -1;

            }

        }

        #endregion
        #region "Private Functions"

        /// <summary>
        /// Numbered CLIENT 0 and VENDOR 1, unlike the GetFormat array where VENDOR is at index 1
        /// and CLIENT at index 2.
        /// </summary>
        public enum CustomType
        {
            CLIENT=0,
            VENDOR=1
        }

        /// <summary>
        /// Looks up where the CLIENT_PROJ_NO and AGREEMENT_NO characteristics are stored for
        /// projects, reads each one for the given project id, and keeps the first value of each in
        /// sClientProjectNo and sAgreementNo. It returns -1 when neither characteristic is defined
        /// or on any error, and 1 otherwise, even if no value was found.
        /// </summary>
        private int GetProjectCustomCharValues(int iProjId, ref string rsErr)
        {
            int iRet = -1;
            string[] saCommand = new string[1];
            string[] saSQL = new string[2];
            DataSet oDsData = null;
            DataSet oDsCustDet = null;
            string sCharName = string.Empty;
            int iCharTableId = 0;
            int iAgreementTableId = 0;
            string sCharField = string.Empty;
            string sAgreementField = string.Empty;

            try
            {
                // Each returned row names a TABLE_ID and FIELD_NAME. These are used below to build
                // the name of the detail table and the column to read.
                saCommand[0] = "*,SELECT TABLE_ID,FIELD_NAME,CHAR_NAME FROM CUSTOM_CHAR_MSTR " +
                                "WHERE CHAR_NAME IN ('CLIENT_PROJ_NO','AGREEMENT_NO')";

                iRet = oTools.GetData(oTools.Native, saCommand, ref oDsData, ref rsErr);
                if (iRet != 1) throw new Exception(rsErr);

                if (oDsData != null && oDsData.Tables.Count > 0 && oDsData.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow oRow in oDsData.Tables[0].Rows)
                    {
                        sCharName = oRow["CHAR_NAME"].ToString();
                        // If a characteristic appears in more than one row, the last row read
                        // wins.
                        if (sCharName == "CLIENT_PROJ_NO")
                        {
                            iCharTableId = Convert.ToInt32(oRow["TABLE_ID"].ToString());
                            sCharField = oRow["FIELD_NAME"].ToString();
                        }
                        else if (sCharName == "AGREEMENT_NO")
                        {
                            iAgreementTableId = Convert.ToInt32(oRow["TABLE_ID"].ToString());
                            sAgreementField = oRow["FIELD_NAME"].ToString();
                        }

                    }

                    // The detail table name is built from TABLE_ID. For example, TABLE_ID 3 reads
                    // CUSTOM_OBJECT_CHAR_DETAILS_3, and only rows for this project object are
                    // taken. A characteristic that is not defined gets no query and stays empty.
                    if (sCharField != string.Empty)
                    saSQL[0] = "*,SELECT  OBJECT_ID," + sCharField + " FROM " +
                                    " CUSTOM_OBJECT_CHAR_DETAILS_" + iCharTableId +
                                    " WHERE OBJECT=" + (int)Shared.Enumerators.CustomCharObjects.PROJECT +
                                    " AND OBJECT_ID=" + iProjId;

                    if (sAgreementField != string.Empty)
                    saSQL[1] = "*,SELECT  OBJECT_ID," + sAgreementField + " FROM " +
                                    " CUSTOM_OBJECT_CHAR_DETAILS_" + iAgreementTableId +
                                    " WHERE OBJECT=" + (int)Shared.Enumerators.CustomCharObjects.PROJECT +
                                    " AND OBJECT_ID=" + iProjId;

                    // Only -1 counts as failure here, so other non-1 results still let the values
                    // be read.
                    iRet = oTools.GetData(oTools.Native, saSQL, ref oDsCustDet, ref rsErr);
                    if (iRet == -1) throw new Exception();

                    // Both tables must be present before either value is read. The values come
                    // from the first matching row, using the column names found above.
                    if (oDsCustDet != null && oDsCustDet.Tables.Count > 1)
                    {
                        if (oDsCustDet.Tables[0].Rows.Count > 0) sClientProjectNo = oDsCustDet.Tables[0].Rows[0][sCharField].ToString();
                        if (oDsCustDet.Tables[1].Rows.Count > 0) sAgreementNo = oDsCustDet.Tables[1].Rows[0][sAgreementField].ToString();

                    }
                }
                else
                {
                    // No characteristic definitions at all is reported as failure. PrintTrans does
                    // not check this result.
                    return -1;
                }

            }
            catch (Exception Ex)
            {
                rsErr = Ex.Message;
                return -1;
            }

            return 1;

        }

        /// <summary>
        /// Finds the template file id of a transmittal type code. It returns 1 with the id, 0 when
        /// the type has no row or its FILE_ID is NULL, and -1 when the query fails.
        /// </summary>
        private int getFileId(string sTransId, ref int iFileID, ref string rsErr)           
        {
            int iResult = -1;
            string rsRetVal = string.Empty;
            string[] sSQLName = new string[1];
            DataSet oDataSet = null;
            sSQLName[0] = "*,select  * from transmittal_type_mstr where trans_code = '" + oTools.CompileSQL(sTransId) + "'";
            try
            {
                iResult = oTools.GetData(oTools.Native, sSQLName, ref oDataSet, ref rsRetVal);
                if (iResult != 1) throw new Exception();

                if (oDataSet == null) throw new Exception();
                if (oDataSet.Tables.Count == 0) throw new Exception();

                // Only the first row is used, so the type code is taken as unique in
                // transmittal_type_mstr.
                if (oDataSet.Tables[0].Rows.Count > 0)
                {
                    // NULL FILE_ID means no template is attached. That gives 0 rather than an
                    // error, and GenerateExcelTemplate then shows a message and stops.
                    if (oDataSet.Tables[0].Rows[0]["FILE_ID"] != System.DBNull.Value)
                    {
                        iFileID = Convert.ToInt32(oDataSet.Tables[0].Rows[0]["FILE_ID"].ToString());
                        return 1;
                    }

                    else
                    {
                        rsRetVal = "No template attached with this Transmittal";
                        return 0;
                    }
 
                }

                else
                {
                    rsRetVal = "No template attached with this Transmittal";
                    return 0;
                }


            }

            catch
            {

                return -1;
            }

        }

        /// <summary>
        /// Gets the transmittal_type_mstr's format code by querying using the transmittal type code
        /// </summary>
        /// <param name="sTransId">Transmittal type code</param>
        /// <param name="sFormatCode">Returns the format code</param>
        /// <param name="rsErr">Returns any error occurred while executing the function</param>
        /// <returns>1 if the format code was read</returns>
        /// <returns>0 if no data or no template exists for the code passed</returns>
        /// <returns>-1 if any error</returns>
        private int getFormatCode(string sTransId, ref string sFormatCode, ref string rsErr)
        {
            int iResult = -1;
            string rsRetVal = string.Empty;

            string[] sSQLName = new string[1];
            DataSet oDataSet = null;
            sSQLName[0] = "*,select  * from transmittal_type_mstr where trans_code = '" + oTools.CompileSQL(sTransId) + "'";
            try
            {
                iResult = oTools.GetData(oTools.Native, sSQLName, ref oDataSet, ref rsRetVal);
                if (iResult != 1) throw new Exception();

                if (oDataSet == null) throw new Exception();
                if (oDataSet.Tables.Count == 0) throw new Exception();

                

                if (oDataSet.Tables[0].Rows.Count > 0)
                {
                    // A template must be attached (FILE_ID not NULL) before the format code is
                    // read, so a type without a template gives 0 even if FILE_FORMAT_CODE is set.
                    if (oDataSet.Tables[0].Rows[0]["FILE_ID"] != System.DBNull.Value)
                    {
                        // The value is stored as read. Later comparisons in TransUsers and the
                        // workbook fill uppercase it first.
                        sFormatCode = oDataSet.Tables[0].Rows[0]["FILE_FORMAT_CODE"].ToString();
                        return 1;
                    }

                    else
                    {
                        rsRetVal = "No template attached with this Transmittal";
                        return 0;
                    }

                }

                else
                {
                    rsRetVal = "No template attached with this Transmittal";
                    return 0;
                }


            }

            catch
            {

                return -1;
            }

        }

        /// <summary>
        /// Runs the workbook print. It loads document rows and header data, checks that the type
        /// has a template, reads the format code, gathers recipients and addresses, adds project
        /// characteristics for the CLIENT format, builds the parameter rows, and hands everything
        /// to GenerateExcelTemplate. It returns 1 on success and -1 on failure, with the error in
        /// rsErr.
        /// </summary>
        public int PrintTrans(bool bHideGui, 
                                ref string sPathAndFileName,
                                ref string rsErr)
        {

            oTools.Msg("Searching...");
            Cursor.Current = Cursors.WaitCursor;

            // Stays -1 when the transmittal has no order, which skips the project characteristic
            // lookup.
            int iProjId = -1;

            int iResult = -1;

            DocumentTools oDocTools = new DocumentTools(ref oTools);
            DataTable dtParams = new DataTable();
            DataSet oDSCombined = new DataSet();
            dtParams.Columns.Add("P_NAME");
            dtParams.Columns.Add("P_VALUE");
            DataRow r= dtParams.NewRow();
            
            



            try
            {
                
                WReportViewer.WReportViewer oReportPrint = new WReportViewer.WReportViewer();
                DataSet oDsData = new DataSet();

                string sUsers = string.Empty;
                    

                    // Fills oDsData with one row per document, including the STATUS_DESC column,
                    // and sets sProjectNo and sProjectName.
                    iResult = TransmittalPrint(ref oDsData, iTransmittalID, ref rsErr);
                    if (iResult != 1) goto CleanUp;

                    if (oDsData != null && oDsData.Tables.Count > 0 && oDsData.Tables[0].Rows.Count > 0)
                    {
                        // FILE_ID comes from the transmittal type. An empty or non-positive id
                        // stops the print before any workbook is opened. A value that is not a
                        // number throws and is caught below.
                        if (oDsData.Tables[0].Rows[0]["FILE_ID"].ToString() == string.Empty || Convert.ToInt32(oDsData.Tables[0].Rows[0]["FILE_ID"].ToString()) <= 0)
                        {
                            rsErr = "Report template not specified for this transmittal type";
                            iResult = -1;
                            goto CleanUp;
                        }

                        // ORDER_ID is empty when the transmittal has no order, because of the left
                        // join in the transmittal query.
                        if (oDsData.Tables[0].Rows[0]["ORDER_ID"].ToString() != string.Empty)
                        {
                            iProjId = Convert.ToInt32(oDsData.Tables[0].Rows[0]["ORDER_ID"].ToString());
                        }

                    }

                    // Same name/value row layout as the report path. GenerateExcelTemplateFromMenu
                    // later looks these rows up by P_NAME.
                    r["P_NAME"] = "ORDER_NO";
                    r["P_VALUE"] = sProjectNo;
                    dtParams.Rows.Add(r);

                    r = dtParams.NewRow();
                    r["P_NAME"] = "ORDER_NAME";
                    r["P_VALUE"] = sProjectName;
                    dtParams.Rows.Add(r);

                   
                    r = dtParams.NewRow();
                    r["P_NAME"] = CUSTOM_CLIENT_DOC_NO_NAME;
                    r["P_VALUE"] = sCustomValue;
                    dtParams.Rows.Add(r);

                    r = dtParams.NewRow();

                    // The flag is set to true here, so the workbook branch below runs whatever
                    // value the caller passed.
                    bHideGui = true;

                    if (bHideGui)
                    {
                        // Must run before TransUsers, which branches on sFormatCode to choose
                        // vendor or customer addressee data. Only -1 stops the run, so a type
                        // without a template (0) continues.
                        iResult = getFormatCode(sTransmittalCode, ref sFormatCode, ref rsErr);
                        if (iResult == -1) goto CleanUp;
                        // Fills the recipient, organisation, address and distribution fields used
                        // in the parameters and the workbook. sUsers receives the TO recipients
                        // after the first.
                        iResult = TransUsers(bHideGui, iTransmittalID, ref sUsers, ref rsErr);
                        if (iResult == -1) goto CleanUp;
                        // This is an exact, case-sensitive match on the stored code, unlike the
                        // uppercased comparisons elsewhere. Only CLIENT-format transmittals with
                        // an order read the client project and agreement numbers.
                        if (sFormatCode == FILE_FORMAT2)
                        {
                            if (iProjId != -1)
                            {
                                // The result is not checked. If the lookup fails, sClientProjectNo
                                // and sAgreementNo keep their earlier values.
                                iResult = GetProjectCustomCharValues(iProjId, ref rsErr);
                            }
                        }

                        r["P_NAME"] = "S_USER";
                        r["P_VALUE"] = sUsers;
                        dtParams.Rows.Add(r);

                        r = dtParams.NewRow();
                        r["P_NAME"] = "ORG_NAME";
                        r["P_VALUE"] = sOrg_Name.ToString().Trim();
                        dtParams.Rows.Add(r);

                        r = dtParams.NewRow();
                        r["P_NAME"] = "ORG_ADDRESS";
                        r["P_VALUE"] = sOrg_Address.ToString().Trim();
                        dtParams.Rows.Add(r);

                        r = dtParams.NewRow();
                        r["P_NAME"] = "ORG_PHONE";
                        r["P_VALUE"] = sOrg_Phone.ToString().Trim();
                        dtParams.Rows.Add(r);

                        r = dtParams.NewRow();
                        r["P_NAME"] = "ORG_FAX";
                        r["P_VALUE"] = sOrg_Fax.ToString().Trim();
                        dtParams.Rows.Add(r);

                        r = dtParams.NewRow();
                        r["P_NAME"] = "ORG_EMAIL";
                        r["P_VALUE"] = sOrgEmail.ToString().Trim();
                        dtParams.Rows.Add(r);

                        r = dtParams.NewRow();
                        r["P_NAME"] = "FIRST_USER";
                        r["P_VALUE"] = sFirstUser.ToString().Trim();
                        dtParams.Rows.Add(r);

                        r = dtParams.NewRow();
                        r["P_NAME"] = "RELEASED_BY";
                        r["P_VALUE"] = sReleasedBy.ToString().Trim();
                        dtParams.Rows.Add(r);

                        r = dtParams.NewRow();
                        r["P_NAME"] = "ADD1";
                        r["P_VALUE"] = sAdd1.ToString().Trim();
                        dtParams.Rows.Add(r);

                        r = dtParams.NewRow();
                        r["P_NAME"] = "ADD2";
                        r["P_VALUE"] = sAdd2.ToString().Trim();
                        dtParams.Rows.Add(r);

                        r = dtParams.NewRow();
                        r["P_NAME"] = "ADD3";
                        r["P_VALUE"] = sAdd3.ToString().Trim();
                        dtParams.Rows.Add(r);

                        r = dtParams.NewRow();
                        r["P_NAME"] = "DESIGNATION";
                        r["P_VALUE"] = sDesg.ToString().Trim();
                        dtParams.Rows.Add(r);

                        r = dtParams.NewRow();
                        r["P_NAME"] = "PHONE";
                        r["P_VALUE"] = sPhone.ToString().Trim();
                        dtParams.Rows.Add(r);

                        r = dtParams.NewRow();
                        r["P_NAME"] = "FAX";
                        r["P_VALUE"] = sFax.ToString().Trim();
                        dtParams.Rows.Add(r);

                        r = dtParams.NewRow();
                        r["P_NAME"] = "TRANSREF_NO";
                        r["P_VALUE"] = sTransRefNo;
                        dtParams.Rows.Add(r);

                        r = dtParams.NewRow();

                        // Merging the DataTable adds it as a table of the new DataSet, so the
                        // parameter rows become oDSCombined.Tables[0].
                        oDSCombined.Merge(dtParams);
                        oDSCombined.AcceptChanges();
                        
                        // Returns nothing. It reports its own errors in a message box, so
                        // PrintTrans still returns 1 after a failed fill.
                        GenerateExcelTemplate(oDSCombined, iShowExcel, oDsData, ref rsErr);

                    }
                    else
                    {
                        oTools.Msg("Generating Report Please Wait...");
                        iResult = oReportPrint.ShowReport(oTools.ApplicationPath + "\\TransPrintNew.rdlc", "Transmittal_TS_Table0", oDsData, dtParams, ref rsErr);
                        if (iResult != 1) goto CleanUp;

                    }

                    // Reached only when every checked step above succeeded.
                    iResult = 1;
           
                oTools.Msg();
            }

            catch (Exception Ex)
            {
                iResult = -1;
                rsErr = Ex.Message;
            }
           

        CleanUp:
            oTools.Msg();
            Cursor.Current = Cursors.Default;
            return iResult;

        }

        /// <summary>
        /// Loads the document rows of a transmittal into oDsTrn. It chooses the query by the
        /// transmittal status, adds a STATUS_DESC column filled from the lifecycle status master,
        /// and sets sProjectNo and sProjectName from the first row. It returns 1 on success and -1
        /// on failure.
        /// </summary>
        private int TransmittalPrint(ref DataSet oDsTrn, int iTransId, ref string rsErr)
        {
            int iRetVal = -1;
            string rsRetVal = "";
            string[] saSQL = new string[1];

            oTools.Msg("Searching...");
            Cursor.Current = Cursors.WaitCursor;

            DataSet oDsCompleteDetails = new DataSet();



            // The status is read for the constructor's id, with the actual value returned. A
            // positive status takes document number, revision, description and approval code as
            // stored on TRANS_DOC_DET. Zero, or -1 on a lookup error, uses the second query.
            if (GetTransStatus(iTransmittalID,true) > 0)
            {
                saSQL[0] = "*,SELECT " +
                    "TRANS_DOC_DET.IDOC_ID AS trans_idoc_id, TRANS_DOC_DET.USER_REV_NO AS trans_doc_rev_no, " +
                    "TRANS_DOC_DET.COPIES AS AStrans_doc_copies, TRANS_DOC_DET.REMARKS AS trans_doc_remarks, " +
                    "TRANS_DOC_DET.INTERNAL_STATUS_CODE AS trans_doc_int_status_code, INT_STAT_MSTR.INTR_STAT_DESC AS trans_doc_int_stat_dec, " +
                    "TRANS_DOC_DET.DOC_NO AS AStrans_doc_doc_no,  TRANS_DOC_DET.DOC_DESCRIPTION AS trans_doc_doc_desc, " +
                    "TRANS_DOC_DET.APR_REQ_CODE  ARCD, view_trans_mst.* , DOC_INFO.SHEET_SIZE,DOC_SIZE_MSTR.SHT_DESC,DOC_INFO.CLIENT_DOC_NO,DOC_INFO.VENDOR_DOC_NO  " +
                    "FROM TRANS_DOC_DET " +
                    "INNER JOIN (SELECT TRANSMITTAL_MST.TRANS_ID, TRANSMITTAL_MST.TRANS_REF_NO, " +
                    "TRANSMITTAL_MST.TRANS_CATEGORY,TRANSMITTAL_CATEGORY_MSTR.TC_DESC, " +
                    "TRANSMITTAL_MST.TRANS_TYPE_CODE, TRANSMITTAL_TYPE_MSTR.TRANS_DESC, " +
                    "TRANSMITTAL_MST.TRANS_SERIES, TRANSMITTAL_MST.ORDER_ID, ORDER_MASTER.ORDER_NO, ORDER_MASTER.ORDER_NAME,ORDER_MASTER.PM_NAME, " +
                    "TRANSMITTAL_MST.TRANS_DESC AS trans_mst_desc, TRANSMITTAL_MST.TRANS_STATUS,TRANSMITTAL_MST.RELEASED_BY, " +
                    "TRANSMITTAL_MST.CREATED_BY, TRANSMITTAL_MST.CREATED_ON, TRANSMITTAL_MST.RELEASED_ON, " +
                    "TRANSMITTAL_MST.TRANS_REMARKS, TRANSMITTAL_MST.SERVER_ID, TRANSMITTAL_MST.STATUS_CODE,SERVER_MST.SERVER_DESC,TRANSMITTAL_TYPE_MSTR.FILE_ID" +
                    ",USER_MSTR.USER_NAME,USER_MSTR.EXT_MAIL_ID " +
                    "FROM TRANSMITTAL_CATEGORY_MSTR " +
                    "INNER JOIN TRANSMITTAL_MST ON TRANSMITTAL_CATEGORY_MSTR.TC_ID = " +
                    "TRANSMITTAL_MST.TRANS_CATEGORY INNER JOIN TRANSMITTAL_TYPE_MSTR ON " +
                    "TRANSMITTAL_MST.TRANS_TYPE_CODE = TRANSMITTAL_TYPE_MSTR.TRANS_CODE " +
                    "LEFT OUTER JOIN ORDER_MASTER ON TRANSMITTAL_MST.ORDER_ID = " +
                    "ORDER_MASTER.ORDER_ID INNER JOIN SERVER_MST ON TRANSMITTAL_MST.SERVER_ID = SERVER_MST.SERVER_ID " +
                    "LEFT JOIN USER_MSTR ON USER_MSTR.LOGIN_NAME = ORDER_MASTER.PM_NAME) " +
                    
                    " view_trans_mst ON TRANS_DOC_DET.TRANS_ID = view_trans_mst.TRANS_ID " +
                    "INNER JOIN DOC_INFO ON TRANS_DOC_DET.IDOC_ID = DOC_INFO.IDOC_ID " +
                    "LEFT JOIN DOC_SIZE_MSTR ON DOC_INFO.SHEET_SIZE = DOC_SIZE_MSTR.SHT_SIZE "+
                    "LEFT OUTER JOIN INT_STAT_MSTR ON TRANS_DOC_DET.INTERNAL_STATUS_CODE = " +
                    "INT_STAT_MSTR.INTR_STAT_CODE LEFT OUTER JOIN DOC_APR_REQ_CODES_MSTR darcm on " +
                    "TRANS_DOC_DET.APR_REQ_CODE  = darcm.APR_REQ_CODE  " +
                    "WHERE view_trans_mst.TRANS_ID = " + iTransId;
            }
            else
            {

                // This query joins each transmitted document to its row in DOC_INFO or
                // DOC_INFO_REV with the same revision number (the UNION of both). Number,
                // description and approval code then come from that exact revision rather than
                // from the transmittal detail row.
                saSQL[0] = "*,SELECT " +
            "TRANS_DOC_DET.IDOC_ID AS trans_idoc_id, view_doc_info_all.USER_REV_NO AS trans_doc_rev_no, " +
                    "TRANS_DOC_DET.COPIES AS AStrans_doc_copies, TRANS_DOC_DET.REMARKS AS trans_doc_remarks, " +
                    "TRANS_DOC_DET.INTERNAL_STATUS_CODE AS trans_doc_int_status_code, INT_STAT_MSTR.INTR_STAT_DESC AS trans_doc_int_stat_dec, " +
                    "view_doc_info_all.DOC_NO AS AStrans_doc_doc_no, " +
                    "view_doc_info_all.DOC_DESCRIPTION AS trans_doc_doc_desc, " +
                    "view_doc_info_all.ARCD, view_trans_mst.* ," +
                    "DOC_INFO.SHEET_SIZE,DOC_SIZE_MSTR.SHT_DESC,DOC_INFO.CLIENT_DOC_NO,DOC_INFO.VENDOR_DOC_NO " +
                    "FROM TRANS_DOC_DET " +
                    "INNER JOIN (SELECT TRANSMITTAL_MST.TRANS_ID, TRANSMITTAL_MST.TRANS_REF_NO," +
                    " TRANSMITTAL_MST.TRANS_CATEGORY,TRANSMITTAL_CATEGORY_MSTR.TC_DESC," +
                    " TRANSMITTAL_MST.TRANS_TYPE_CODE, TRANSMITTAL_TYPE_MSTR.TRANS_DESC," +
                    " TRANSMITTAL_MST.TRANS_SERIES, TRANSMITTAL_MST.ORDER_ID, ORDER_MASTER.ORDER_NO, ORDER_MASTER.ORDER_NAME,ORDER_MASTER.PM_NAME," +
                    " TRANSMITTAL_MST.TRANS_DESC AS trans_mst_desc, TRANSMITTAL_MST.TRANS_STATUS,TRANSMITTAL_MST.RELEASED_BY," +
                    " TRANSMITTAL_MST.CREATED_BY, TRANSMITTAL_MST.CREATED_ON, TRANSMITTAL_MST.RELEASED_ON," +
                    " TRANSMITTAL_MST.TRANS_REMARKS, TRANSMITTAL_MST.SERVER_ID,SERVER_MST.SERVER_DESC," +
                    "TRANSMITTAL_MST.STATUS_CODE,TRANSMITTAL_TYPE_MSTR.FILE_ID,USER_MSTR.USER_NAME,USER_MSTR.EXT_MAIL_ID " +
                    "FROM " +
                    " TRANSMITTAL_CATEGORY_MSTR INNER JOIN TRANSMITTAL_MST ON TRANSMITTAL_CATEGORY_MSTR.TC_ID =" +
                    " TRANSMITTAL_MST.TRANS_CATEGORY INNER JOIN TRANSMITTAL_TYPE_MSTR " +
                    " ON TRANSMITTAL_MST.TRANS_TYPE_CODE = TRANSMITTAL_TYPE_MSTR.TRANS_CODE LEFT OUTER JOIN ORDER_MASTER" +
                    " ON TRANSMITTAL_MST.ORDER_ID = ORDER_MASTER.ORDER_ID INNER JOIN SERVER_MST " +
                    " ON TRANSMITTAL_MST.SERVER_ID = SERVER_MST.SERVER_ID LEFT JOIN USER_MSTR ON USER_MSTR.LOGIN_NAME = ORDER_MASTER.PM_NAME)" +
                    " view_trans_mst ON TRANS_DOC_DET.TRANS_ID = view_trans_mst.TRANS_ID " +
                    "INNER JOIN " +
                    " (select tdd.idoC_id,DI.REVISION_NO, DI.USER_REV_NO, DI.doc_no,DI.doc_description,di.APR_REQ_CODE ARCD " +
                    " from doc_info di inner join trans_doc_det tdd on " +
                    " di.idOC_id = tdd.idOC_id and di.revision_no = tdd.doc_rev_no " +
                    " LEFT OUTER join DOC_APR_REQ_CODES_MSTR darcm on " +
                    " di.APR_REQ_CODE  = darcm.APR_REQ_CODE  " +
                    " where tdd.trans_id = " + iTransId + " union " +
                    " select tdd.idoC_id,DI.REVISION_NO,DI.USER_REV_NO,DI.doc_no,DI.doc_description ,di.APR_REQ_CODE ARCD " +
                    " from doc_info_rev di inner join trans_doc_det tdd on " +
                    "  di.idOC_id = tdd.idOC_id and di.revision_no = tdd.doc_rev_no " +
                    " LEFT OUTER join DOC_APR_REQ_CODES_MSTR darcm on " +
                    " di.APR_REQ_CODE  = darcm.APR_REQ_CODE  " +
                    " where tdd.trans_id = " + iTransId +
                    ") view_doc_info_all " +
                    "ON TRANS_DOC_DET.IDOC_ID = view_doc_info_all.IDOC_ID AND TRANS_DOC_DET.DOC_REV_NO = view_doc_info_all.REVISION_NO " +
                    "INNER JOIN DOC_INFO ON TRANS_DOC_DET.IDOC_ID = DOC_INFO.IDOC_ID " +
                    "LEFT JOIN DOC_SIZE_MSTR ON DOC_INFO.SHEET_SIZE = DOC_SIZE_MSTR.SHT_SIZE " +
                    "LEFT OUTER JOIN " +
                    "INT_STAT_MSTR ON TRANS_DOC_DET.INTERNAL_STATUS_CODE = " +
                    "INT_STAT_MSTR.INTR_STAT_CODE WHERE view_trans_mst.TRANS_ID = " + iTransId;
            }


            try
            {
                // Fills the caller's DataSet. Its result is checked only after the status
                // description step, which can overwrite iRetVal.
                iRetVal = oTools.GetData(oTools.Native, saSQL, ref oDsTrn, ref rsErr);
                
                string sStatusCode = string.Empty;
                string[] saCommand = new string[2];
                string  sStatusDesc = string.Empty;

                if (oDsTrn != null)
                {
                    if (oDsTrn.Tables.Count > 0)
                    {
                        if (oDsTrn.Tables[0].Rows.Count > 0)
                        {
                            // The column is added whenever there are rows, even if no status text
                            // is found. Later reads of STATUS_DESC, such as cell D21, then find
                            // the column, empty if need be.
                            oDsTrn.Tables[0].Columns.Add(new DataColumn("STATUS_DESC", typeof(string)));

                            sStatusCode = oDsTrn.Tables[0].Rows[0]["STATUS_CODE"].ToString().Trim();
                            

                            if (sStatusCode != string.Empty)
                            {

                                // Uses the status code of the first row. The code comes from the
                                // transmittal header, so it is the same on every row.
                                saCommand[0] = "*,SELECT STATUS_DESC FROM LIFECYCLE_STATUS_MASTER WHERE (STATUS_CODE = '" + oTools.CompileSQL(sStatusCode) + "')";
                                iRetVal = oTools.GetData(oTools.Native, saCommand, ref oDsCompleteDetails, ref rsRetVal);
                                
                                if (iRetVal != 1) throw new Exception();

                                if (oDsCompleteDetails == null) throw new Exception();
                                if (oDsCompleteDetails.Tables.Count == 0) throw new Exception();

                                if (oDsCompleteDetails.Tables[0].Rows.Count > 0)
                                {

                                    sStatusDesc = oDsCompleteDetails.Tables[0].Rows[0]["STATUS_DESC"].ToString();
                                    // Copies the one description to every document row, so any row
                                    // can supply it.
                                    foreach (DataRow newRow in oDsTrn.Tables[0].Rows)
                                    {
                                        newRow["STATUS_DESC"] = sStatusDesc;
                                    }

                                    // Accepting the changes leaves the added values as unmodified
                                    // data.
                                    oDsTrn.AcceptChanges();

                                }
                            }

                        }

                    }
                }

                // A failed main query or status lookup ends here without touching the project
                // fields.
                if (iRetVal != 1) goto CleanUp;


                if (oDsTrn != null && oDsTrn.Tables[0].Rows.Count>0 && oDsTrn.Tables.Count > 0)
                {
                    // Project number and name come from the first row. They are empty strings when
                    // the transmittal has no order.
                    sProjectNo = oDsTrn.Tables[0].Rows[0]["ORDER_NO"].ToString();
                    sProjectName = oDsTrn.Tables[0].Rows[0]["ORDER_NAME"].ToString();
                }

                oDsTrn.AcceptChanges();
                
                iRetVal = 1;
            }

            catch (Exception Ex)
            {
                rsErr = Ex.Message;
                iRetVal = -1;
            }


        CleanUp:
            oTools.Msg();
            Cursor.Current = Cursors.Default;

            return iRetVal;
        }

        /// <summary>
        /// Gathers recipient and addressee data for the workbook with six queries run together,
        /// then sets many fields in turn. It depends on sFormatCode already being set by
        /// getFormatCode. It returns 1 with sUsrs holding the TO recipients after the first, joined
        /// by commas, and -1 on failure.
        /// </summary>
        private int TransUsers(bool bHideGui ,int iTransId, ref string sUsrs, ref string rsErr)
        {

            int iRetVal = -1;
            string rsRetVal = "";

            DataSet oDsCompleteDetails = new DataSet();
            string sFilteredCCUsers = string.Empty;

            oTools.Msg("Searching...");
            Cursor.Current = Cursors.WaitCursor;

            string[] saSql = new string[6];



            // Table 0: the TO recipients (TO_CC_DL = 0) with their user details, in the order the
            // database returns them. The first row is treated as the addressee.
            saSql[0] = "*,SELECT TRANS_TO_CC_DL_DET.TRANS_ID, TRANS_TO_CC_DL_DET.TO_CC_DL, USER_MSTR.LOGIN_NAME," +
                            "USER_MSTR.USER_NAME,USER_MSTR.EXT_MAIL_ID, USER_MSTR.STAFF_CODE, " +
                            "USER_MSTR.DISPLN_CODE, USER_MSTR.ADD1, USER_MSTR.ADD2, USER_MSTR.ADD3,USER_MSTR.ADD4, " +
                            "USER_MSTR.CITY, USER_MSTR.PIN, USER_MSTR.PHONE, USER_MSTR.MOBILE, USER_MSTR.FAX," +
                            "USER_MSTR.DESIGNATION, USER_MSTR.ORIGIN_CODE, " +
                            "TRANSMITTAL_MST.TRANS_REMARKS " +
                            "FROM TRANS_TO_CC_DL_DET " +
                            "INNER JOIN USER_MSTR ON TRANS_TO_CC_DL_DET.USER_ID = USER_MSTR.LOGIN_NAME " +
                            " INNER JOIN " +
                            " TRANSMITTAL_MST ON TRANS_TO_CC_DL_DET.TRANS_ID = TRANSMITTAL_MST.TRANS_ID " +
                            "WHERE TRANS_TO_CC_DL_DET.TRANS_ID='" + iTransId + "' AND TRANS_TO_CC_DL_DET.TO_CC_DL = 0";


            //Get the details of the current login once the trans has been released

            if (GetTransmittalDetails(iTransId, ref oDsTransMittalDetails, ref rsRetVal) != -1)
            {
                // The test reads the first row, so it needs GetTransmittalDetails to have found
                // the transmittal. Only then is table 1 the logged-in user's row.
                if (oDsTransMittalDetails.Tables[0].Rows[0]["RELEASED_BY"] != System.DBNull.Value)
                {
                    saSql[1] = "*,SELECT LOGIN_NAME, USER_NAME,DESIGNATION,PHONE,FAX FROM USER_MSTR WHERE LOGIN_NAME = '" + oTools.CompileSQL(oTools.LoginName) + "'";
                }
                else
                {
                    saSql[1] = "*,SELECT LOGIN_NAME, USER_NAME ,DESIGNATION,PHONE,FAX FROM USER_MSTR WHERE LOGIN_NAME IS NULL";
                }
            }

            // Table 2: organisation details from SYS_CONFIG. Only the first row is read.
            saSql[2] = "*,SELECT ORGANISATION_NAME,ORG_ADDRESS,ORG_PHONE,ORG_FAX,ORG_EMAIL FROM SYS_CONFIG";
            // Table 3: where the CLIENT_DOC_NO characteristic is stored. It names the detail table
            // number and the column read below.
            saSql[3] = "*,select table_id,FIELD_NAME from CUSTOM_CHAR_MSTR where char_name = 'CLIENT_DOC_NO'";
            // Table 4: distribution-list members (TO_CC_DL = 2), joined below into names and mail
            // ids.
            saSql[4] = "*,SELECT TRANS_TO_CC_DL_DET.TRANS_ID, TRANS_TO_CC_DL_DET.TO_CC_DL, USER_MSTR.LOGIN_NAME," +
                            "USER_MSTR.USER_NAME,USER_MSTR.EXT_MAIL_ID, USER_MSTR.STAFF_CODE, " +
                            "USER_MSTR.DISPLN_CODE, USER_MSTR.ADD1, USER_MSTR.ADD2, USER_MSTR.ADD3,USER_MSTR.ADD4, " +
                            "USER_MSTR.CITY, USER_MSTR.PIN, USER_MSTR.PHONE, USER_MSTR.MOBILE, USER_MSTR.FAX," +
                            "USER_MSTR.DESIGNATION, USER_MSTR.ORIGIN_CODE " +
                            "FROM TRANS_TO_CC_DL_DET " +
                            "INNER JOIN USER_MSTR ON TRANS_TO_CC_DL_DET.USER_ID = USER_MSTR.LOGIN_NAME " +
                            "WHERE TRANS_TO_CC_DL_DET.TRANS_ID='" + iTransId + "' AND TRANS_TO_CC_DL_DET.TO_CC_DL =2";


            // Table 5: the customer of the transmittal's order. It is used as the addressee for
            // the CLIENT format.
            saSql[5] = " *,SELECT DISTINCT TRANSMITTAL_MST.ORDER_ID, CUSTOMER_MSTR.NAME, " +
                        "CUSTOMER_MSTR.ADDR1, CUSTOMER_MSTR.ADDR2, CUSTOMER_MSTR.ADDR3," +
                        " CUSTOMER_MSTR.CITY, CUSTOMER_MSTR.PHONE, CUSTOMER_MSTR.MOBILE," +
                        " CUSTOMER_MSTR.EMAIL, CUSTOMER_MSTR.LAST_EDITED_ON," +
                        " CUSTOMER_MSTR.LAST_EDITED_BY, CUSTOMER_MSTR.FAX, " +
                        "TRANSMITTAL_MST.TRANS_ID FROM CUSTOMER_MSTR INNER JOIN " +
                        "ORDER_MASTER ON CUSTOMER_MSTR.CUSTOMER_CODE = " +
                        "ORDER_MASTER.CUSTOMER_CODE INNER JOIN " +
                        "TRANSMITTAL_MST ON ORDER_MASTER.ORDER_ID = " +
                        "TRANSMITTAL_MST.ORDER_ID WHERE " +
                        "(TRANSMITTAL_MST.TRANS_ID = " + iTransId + ")";



            try
            {
               

                // The six commands are read as six tables in command order, and the later code
                // indexes them by that position.
                iRetVal = oTools.GetData(oTools.Native, saSql, ref oDsCompleteDetails, ref rsRetVal);
               
                if (iRetVal != 1) goto CleanUp;

                // VENDOR format: the addressee is the vendor linked to a TO recipient through
                // DISPLN_CODE. TOP 1 keeps one vendor even when several TO recipients match.
                if (sFormatCode.ToUpper() == FILE_FORMAT1)
                {
                    sGetVendorDetails[0] = "*,SELECT TOP 1 VENDOR_HDR_MST.VENDOR_CODE, VENDOR_HDR_MST.VENDOR_NAME, VENDOR_HDR_MST.ADDR1, VENDOR_HDR_MST.ADDR2, " +
                            " VENDOR_HDR_MST.ADDR3, VENDOR_HDR_MST.CITY, VENDOR_HDR_MST.PHONE,VENDOR_HDR_MST.FAX,VENDOR_HDR_MST.EMAIL, " +
                            "USER_MSTR.LOGIN_NAME,USER_MSTR.EXT_MAIL_ID FROM USER_MSTR INNER JOIN VENDOR_HDR_MST ON USER_MSTR.DISPLN_CODE = VENDOR_HDR_MST.VENDOR_CODE  " +
                            " INNER JOIN TRANS_TO_CC_DL_DET TC ON USER_MSTR.LOGIN_NAME=TC.USER_ID AND TC.TO_CC_DL=0 AND TC.TRANS_ID=" +
                            iTransId;


                    iRetVal = oTools.GetData(oTools.Native, sGetVendorDetails, ref oDsVendorDetails, ref rsRetVal);
                    if (iRetVal != 1) throw new Exception();

                    if (oDsVendorDetails == null) throw new Exception();
                    if (oDsVendorDetails.Tables[0] == null) throw new Exception();

                    if (oDsVendorDetails.Tables[0].Rows.Count > 0)
                    {
                        sVendorContact = oDsVendorDetails.Tables[0].Rows[0]["LOGIN_NAME"].ToString();
                        sClient_Name = oDsVendorDetails.Tables[0].Rows[0]["VENDOR_NAME"].ToString();
                        sClient_Ad1 = oDsVendorDetails.Tables[0].Rows[0]["ADDR1"].ToString();
                        sClient_Ad2 = oDsVendorDetails.Tables[0].Rows[0]["ADDR2"].ToString();
                        sClient_City = oDsVendorDetails.Tables[0].Rows[0]["CITY"].ToString();
                        sClient_Phone = oDsVendorDetails.Tables[0].Rows[0]["PHONE"].ToString();
                        sClient_Fax = oDsVendorDetails.Tables[0].Rows[0]["FAX"].ToString();
                        sClient_Mail = oDsVendorDetails.Tables[0].Rows[0]["EMAIL"].ToString();
                        sMailId = oDsVendorDetails.Tables[0].Rows[0]["EXT_MAIL_ID"].ToString();
                        

                    }
                }
                else if (sFormatCode.ToUpper() == FILE_FORMAT2)
                {
                    // CLIENT format: the customer row from table 5 becomes the addressee. Other
                    // format codes leave the addressee fields unchanged.
                    if (oDsCompleteDetails.Tables[5] != null)
                    {
                        if (oDsCompleteDetails.Tables[5].Rows.Count > 0)
                        {
                            sClient_Name = oDsCompleteDetails.Tables[5].Rows[0]["NAME"].ToString();
                            sClient_Ad1 = oDsCompleteDetails.Tables[5].Rows[0]["ADDR1"].ToString();
                            sClient_Ad2 = oDsCompleteDetails.Tables[5].Rows[0]["ADDR2"].ToString();
                            sClient_City = oDsCompleteDetails.Tables[5].Rows[0]["CITY"].ToString();
                            sClient_Phone = oDsCompleteDetails.Tables[5].Rows[0]["PHONE"].ToString();
                            sClient_Fax = oDsCompleteDetails.Tables[5].Rows[0]["FAX"].ToString();
                            sClient_Mail = oDsCompleteDetails.Tables[5].Rows[0]["EMAIL"].ToString();

                        }


                    }
                }


                // Names are separated by commas and mail ids by line feeds, with no separator
                // after the last. For example, members U1 and U2 give "U1,U2" and two mail ids on
                // two lines.
                if (oDsCompleteDetails.Tables[4] != null)
                {

                    if (oDsCompleteDetails.Tables[4].Rows.Count > 0)
                    {

                        int iRecCount = oDsCompleteDetails.Tables[4].Rows.Count;
                        int iRowCnt = 0;

                        foreach (DataRow r in oDsCompleteDetails.Tables[4].Rows)
                        {

                            iRowCnt = iRowCnt + 1;

                            sDistributionList  = sDistributionList +
                                                 r["USER_NAME"].ToString();

                            sDstrListMail =  sDstrListMail +
                                                 r["EXT_MAIL_ID"].ToString();

                           if(iRowCnt < iRecCount)
                            {
                                sDistributionList  = sDistributionList + ",";
                                sDstrListMail = sDstrListMail + '\n' ;
                            }

                        }
                    }
                }

                // Reads the CLIENT_DOC_NO column from the detail table named by TABLE_ID. The
                // query has no filter, so the value kept later is the first column of the first
                // row of that whole table.
                if (oDsCompleteDetails.Tables[3].Rows.Count > 0)
                {
                    int iTable_Id = Convert.ToInt32(oDsCompleteDetails.Tables[3].Rows[0]["TABLE_ID"].ToString());
                    string sFieldName = oDsCompleteDetails.Tables[3].Rows[0]["FIELD_NAME"].ToString();

                    string[] saCommand = new string[1];

                    saCommand[0] = "*, SELECT " + sFieldName + " FROM CUSTOM_OBJECT_CHAR_DETAILS_" + iTable_Id;

                    iRetVal = oTools.GetData(oTools.Native, saCommand, ref oDsCustomCharValue, ref rsRetVal);
                    if (iRetVal == -1) throw new Exception();


                }



                // Everything below that depends on the first TO recipient runs only when there is
                // at least one.
                if (oDsCompleteDetails.Tables[0].Rows.Count > 0)
                {


                    // For VENDOR the first user is the vendor contact's login name. For CLIENT it
                    // is the first TO recipient's user name, with that recipient's mail id
                    // replacing the vendor mail id.
                    if (sFormatCode.ToUpper() == FILE_FORMAT1)
                    {
                        sFirstUser = sVendorContact;
                    }
                    else if (sFormatCode.ToUpper() == FILE_FORMAT2)
                    {
                        sFirstUser = oDsCompleteDetails.Tables[0].Rows[0]["USER_NAME"].ToString();
                        sMailId = oDsCompleteDetails.Tables[0].Rows[0]["EXT_MAIL_ID"].ToString();
                    }

                    // Address, phone and fax always come from the first TO recipient, whatever the
                    // format.
                    sAdd1 = oDsCompleteDetails.Tables[0].Rows[0]["ADD1"].ToString();
                    sAdd2 = oDsCompleteDetails.Tables[0].Rows[0]["ADD2"].ToString();
                    sAdd3 = oDsCompleteDetails.Tables[0].Rows[0]["ADD3"].ToString();

                    sPhone = oDsCompleteDetails.Tables[0].Rows[0]["PHONE"].ToString();
                    sFax = oDsCompleteDetails.Tables[0].Rows[0]["FAX"].ToString();

                    // Designation is taken from the logged-in user's row only after release.
                    // Before release it is cleared.
                    if (GetTransmittalDetails(iTransId, ref oDsTransMittalDetails, ref rsRetVal) != -1)
                    {
                        if (oDsTransMittalDetails.Tables[0].Rows[0]["RELEASED_BY"] != System.DBNull.Value)
                        {
                            sDesg = oDsCompleteDetails.Tables[1].Rows[0]["DESIGNATION"].ToString();
                          
                        }
                        else
                        {
                            sDesg = string.Empty;
                        }
                    }

                    // Keeps only the first value. When the lookup returned no rows, sCustomValue
                    // keeps its earlier value.
                    if (oDsCustomCharValue != null)
                    {
                        if (oDsCustomCharValue.Tables.Count > 0)
                        {
                            if (oDsCustomCharValue.Tables[0].Rows.Count > 0)
                            {
                                sCustomValue = oDsCustomCharValue.Tables[0].Rows[0][0].ToString();
                            }
                        }
                    }

                    // Each organisation value is copied when non-empty and otherwise reset to
                    // empty, so stale values from an earlier run do not remain.
                    if (oDsCompleteDetails.Tables[2].Rows.Count > 0)
                    {

                        if (oDsCompleteDetails.Tables[2].Rows[0]["ORGANISATION_NAME"].ToString() != "")
                        {
                            sOrg_Name = oDsCompleteDetails.Tables[2].Rows[0]["ORGANISATION_NAME"].ToString();

                        }
                        else
                        {
                            sOrg_Name = string.Empty;
                        }


                        if (oDsCompleteDetails.Tables[2].Rows[0]["ORG_ADDRESS"].ToString() != "")
                        {
                            sOrg_Address = oDsCompleteDetails.Tables[2].Rows[0]["ORG_ADDRESS"].ToString();

                        }
                        else
                        {
                            sOrg_Address = string.Empty;
                        }

                        if (oDsCompleteDetails.Tables[2].Rows[0]["ORG_PHONE"].ToString() != "")
                        {
                            sOrg_Phone = oDsCompleteDetails.Tables[2].Rows[0]["ORG_PHONE"].ToString();

                        }
                        else
                        {
                            sOrg_Phone = string.Empty;
                        }

                        if (oDsCompleteDetails.Tables[2].Rows[0]["ORG_FAX"].ToString() != "")
                        {
                            sOrg_Fax = oDsCompleteDetails.Tables[2].Rows[0]["ORG_FAX"].ToString();

                        }
                        else
                        {
                            sOrg_Fax = string.Empty;
                        }

                        if (oDsCompleteDetails.Tables[2].Rows[0]["ORG_EMAIL"].ToString() != "")
                        {
                            sOrgEmail = oDsCompleteDetails.Tables[2].Rows[0]["ORG_EMAIL"].ToString();

                        }
                        else
                        {
                            sOrgEmail = string.Empty;
                        }


                    }


                    // Removes the first TO recipient, who is already the addressee, so the user
                    // list below holds only the others. For example, recipients X, Y and Z give
                    // "Y,Z". With one recipient the list is empty.
                    oDsCompleteDetails.Tables[0].Rows.Remove(oDsCompleteDetails.Tables[0].Rows[0]);
                    oDsCompleteDetails.AcceptChanges();
                }

                

                // No remaining TO recipients is a success with an empty list.
                if (oDsCompleteDetails.Tables[0].Rows.Count == 0)
                {
                    sUsrs = "";
                    iRetVal = 1;
                    goto CleanUp;
                }

                // Joins with a trailing comma and then drops the last character, as in the project
                // type list.
                foreach (DataRow r in oDsCompleteDetails.Tables[0].Rows)
                {
                    sUsrs =  sUsrs +
                                r["USER_NAME"].ToString() + ",";

                }

                if (sUsrs != "")
                {
                    sUsrs = sUsrs.Remove(sUsrs.Length - 1);
                }

                


                iRetVal = 1;

            }

            catch (Exception Ex)
            {
                iRetVal = -1;
                rsErr = Ex.Message;
            }

        CleanUp:
            oTools.Msg();
            Cursor.Current = Cursors.Default;

            return iRetVal;
        }

        /// <summary>
        /// Copies the template file attached to the transmittal type, opens it in Excel (visible
        /// for ShowFile 1, hidden for 0), and writes header cells and one row per document from row
        /// 27 down. It then saves, records the saved path and file id on the tools object, and
        /// quits a hidden Excel. Any failure shows a message box, and a hidden instance is closed
        /// unsaved.
        /// </summary>
        public void GenerateExcelTemplate(DataSet oDsGeneralDetails,int ShowFile, DataSet oDsTransDetails, ref string rsErr)
        {
            int iResult = -1;

            string sInpDate = string.Empty;
            string sInpAddClientProject = string.Empty;


            DocumentTools oDocTools = new DocumentTools(ref oTools);


            try
            {
                int iFileId = 0;
                // A type without a template (0) ends quietly after a message. Only a query failure
                // (-1) is treated as an error.
                iResult = getFileId(sTransmittalCode, ref iFileId, ref rsErr);
                if (iResult == -1) throw new Exception();
                else if (iResult == 0)
                {
                    MessageBox.Show("No template attached with this Transmitta");
                    goto CleanUp;
                }

                // The template is copied as TransmittalTemplate.xls in the application folder.
                // Copy_File takes the path by ref and may change it, and the returned path is the
                // one opened.
                string sDestFileName = oTools.ApplicationPath;

                sDestFileName = sDestFileName + "\\TransmittalTemplate.xls";

                iResult = oDocTools.Copy_File(iFileId, ref sDestFileName, ref rsErr);
                if (iResult != 1) throw new Exception(rsErr);

                // Values other than 0 and 1 start no Excel instance, so OpenWorkbook below runs
                // without one.
                if (ShowFile == 1)
                {
                    if (oExcel.StartExcel(WrenchExcelLink.ShowMode.Visible, ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                }
                else if (ShowFile == 0)
                {
                    if (oExcel.StartExcel(WrenchExcelLink.ShowMode.Invisible, ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                }

                // All cell writes go to "Sheet1", which the template must contain.
                if (oExcel.OpenWorkbook(sDestFileName, ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();

                oExcel.SetActiveSheet("Sheet1", ref rsErr);



                
                if (oDsGeneralDetails == null) throw new Exception();
                if (oDsGeneralDetails.Tables.Count == 0) throw new Exception();
                if (oDsTransDetails == null) throw new Exception();
                if (oDsTransDetails.Tables.Count == 0) throw new Exception();
                
                // The date written to D6 comes from the tools object. Its result code is not
                // checked.
                iResult = oTools.GetDate(ref sInpDate, ref rsErr);
               

                // Header cells are fixed. D7, D8, I6, I16, I18 and D23 come from the first
                // document row, so the transmittal must have at least one document.
                if (oExcel.SetRangeValue("D6", sInpDate, ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                if (oExcel.SetRangeValue("D7", oDsTransDetails.Tables[0].Rows[0]["ORDER_NO"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                if (oExcel.SetRangeValue("D8", oDsTransDetails.Tables[0].Rows[0]["ORDER_NAME"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();

                if (oExcel.SetRangeValue("D10", sClient_Name, ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                if (oExcel.SetRangeValue("D11", sClient_Ad1, ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                // Combines the second address line and the city. For example, "A2" and "C" give
                // "A2,C", a blank ADDR2 gives "C", and a blank city leaves ADDR2 alone.
                string sAddr2 = string.Empty;
                sAddr2 = sClient_Ad2;
                if (sClient_City != string.Empty)
                {
                    if (sAddr2 == string.Empty)
                    {
                        sAddr2 = sClient_City;
                    }
                    else
                    {
                        sAddr2 = sAddr2 + "," + sClient_City;
                    }
                }
                if (oExcel.SetRangeValue("D12", sAddr2, ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                // D13 holds the client project number, the agreement number, or both on two lines
                // separated by a line feed.
                if (sClientProjectNo != string.Empty)
                {

                    sInpAddClientProject = "Client Project No.:" + sClientProjectNo;
                }

                if (sAgreementNo != string.Empty)
                {
                    if (sInpAddClientProject == string.Empty)
                    {
                        sInpAddClientProject = "Agreement No.:" + sAgreementNo;
                    }
                    else
                    {
                        sInpAddClientProject = sInpAddClientProject +
                                                '\n' +
                                                "Agreement No.:" + sAgreementNo;
                    }

                }
               

                if (oExcel.SetRangeValue("D13", sInpAddClientProject, ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                if (oExcel.SetRangeValue("D14", sClient_Phone, ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                if (oExcel.SetRangeValue("D15", sClient_Fax, ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                if (oExcel.SetRangeValue("D16", sMailId, ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                if (oExcel.SetRangeValue("D17", sDstrListMail, ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                if (oExcel.SetRangeValue("D18", sFirstUser, ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                if (oExcel.SetRangeValue("D19", sDistributionList, ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();

                // I16 and I18 hold the mail id and user name joined on the order's PM_NAME login,
                // which means the project manager's details.
                if (oExcel.SetRangeValue("I6", oDsTransDetails.Tables[0].Rows[0]["TRANS_REF_NO"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                if (oExcel.SetRangeValue("I16", oDsTransDetails.Tables[0].Rows[0]["EXT_MAIL_ID"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                if (oExcel.SetRangeValue("I18", oDsTransDetails.Tables[0].Rows[0]["USER_NAME"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();

                // Only CLIENT-format sheets get the status description.
                if (sFormatCode.ToUpper() == FILE_FORMAT2)
                {
                    if (oExcel.SetRangeValue("D21", oDsTransDetails.Tables[0].Rows[0]["STATUS_DESC"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                }
                
                if (oExcel.SetRangeValue("D23", oDsTransDetails.Tables[0].Rows[0]["TRANS_MST_DESC"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();


               

                // Document rows start at sheet row 27 and go down one row per document. For
                // example, the third document lands on row 29.
                int iTableRowNo;
                iTableRowNo = 27;
                DataRow[] drrawtab1;

                // Column lookups such as "AStrans_Doc_Doc_no" differ in case from the query
                // aliases. DataRow lookup by name ignores case when no exact match exists, so they
                // resolve.
                foreach (DataRow r in oDsTransDetails.Tables[0].Rows)
                {

                    if (oExcel.SetRangeValue("A" + iTableRowNo, r["AStrans_Doc_Doc_no"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();

                    // Column D holds the client document number for CLIENT and the vendor document
                    // number for VENDOR. Other formats leave it empty.
                    if (sFormatCode.ToUpper() == FILE_FORMAT2)
                    {
                        if (oExcel.SetRangeValue("D" + iTableRowNo, r[CUSTOM_CLIENT_DOC_NO_NAME].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                    }
                    else if (sFormatCode.ToUpper() == FILE_FORMAT1)
                    {
                        if (oExcel.SetRangeValue("D" + iTableRowNo, r[CUSTOM_VENDOR_DOC_NO_NAME].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                    }
                    
                    // Revision override: when the caller's table has a row for this document's
                    // IDOC_ID, its USER_REV_NO is written. Otherwise the transmittal row's
                    // revision is used.
                    if (oDTNewDocRevNo != null && oDTNewDocRevNo.Rows.Count > 0)
                    {
                        oDTNewDocRevNo.PrimaryKey = new DataColumn[] { oDTNewDocRevNo.Columns["IDOC_ID"] };
                        // The filter is built by concatenation, so IDOC_ID must be numeric. The
                        // primary key set above requires unique IDOC_ID values in the override
                        // table.
                        drrawtab1 = oDTNewDocRevNo.Select("IDOC_ID=" + r["TRANS_IDOC_ID"].ToString());

                       

                        if (drrawtab1.Length > 0)
                        {
                            if (oExcel.SetRangeValue("E" + iTableRowNo, drrawtab1[0]["USER_REV_NO"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                        }
                        else 
                        {
                            if (oExcel.SetRangeValue("E" + iTableRowNo, r["trans_Doc_Rev_no"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                        }

                    }
                    else
                    {
                        if (oExcel.SetRangeValue("E" + iTableRowNo, r["trans_Doc_Rev_no"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                    }
                    // Layout by format. Column F always holds the description and N the remarks.
                    // CLIENT puts the sheet size description in J, copies in K and the approval
                    // code in L. VENDOR puts the sheet size description in L and the approval code
                    // in M.
                    if (oExcel.SetRangeValue("F" + iTableRowNo, r["trans_Doc_Doc_Desc"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();

                    if (sFormatCode.ToUpper() == FILE_FORMAT2)
                    {
                       
                        if (oExcel.SetRangeValue("J" + iTableRowNo, r["SHT_DESC"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                            }
                    else if (sFormatCode.ToUpper() == FILE_FORMAT1)
                    {
                        if (oExcel.SetRangeValue("L" + iTableRowNo, r["SHT_DESC"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                    }

                    if (sFormatCode.ToUpper() == FILE_FORMAT2)
                    {
                        if (oExcel.SetRangeValue("K" + iTableRowNo, r["ASTRANS_DOC_COPIES"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                    }

                    

                    if (sFormatCode.ToUpper() == FILE_FORMAT2)
                    {
                        if (oExcel.SetRangeValue("L" + iTableRowNo, r["ARCD"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                    }
                    else if (sFormatCode.ToUpper() == FILE_FORMAT1)
                    {
                        if (oExcel.SetRangeValue("M" + iTableRowNo, r["ARCD"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                    }

                    if (oExcel.SetRangeValue("N" + iTableRowNo, r["TRANS_DOC_REMARKS"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                   


                    // Advances to the next sheet row, one row per document and no gaps.
                    iTableRowNo = iTableRowNo + 1;


                }

                // Saves with an empty name. The path it was saved under is then read back with
                // GetPath.
                oExcel.SaveWorkbook("", ref rsErr);

                // The saved path and template file id are left on the shared tools object for
                // later steps.
                oExcel.GetPath(ref sSavedPath, ref rsErr);
                oTools.sTemplateSavedPath = sSavedPath;
                oTools.iTmplFileId = iFileId;
                
                // A hidden instance is quit after a successful save. A visible one stays open for
                // the user.
                if (ShowFile == 0)
                    oExcel.QuitApplication(ref rsErr);
                    
                
            CleanUp:
                
                return;
            
            }
                       
            catch (Exception Ex)
            {
                // The message comes from the exception, not from rsErr. Exceptions thrown without
                // a message show the default exception text.
                MessageBox.Show(Ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                if (ShowFile == 0)
                    AbandonHiddenExcel();
            }


        }

        /// <summary>
        /// The menu variant fills the organisation details from the parameter rows matched by
        /// P_NAME instead of the recipient fields. Failures are shown as in the main fill.
        /// </summary>
        public void GenerateExcelTemplateFromMenu(DataSet oDsGeneralDetails, int ShowFile, DataSet oDsTransDetails, ref string rsErr)
        {
            int iResult = -1;

            string sInpDate = string.Empty;

            DocumentTools oDocTools = new DocumentTools(ref oTools);


            try
            {
                int iFileId = 0;
                // Starts the same way as GenerateExcelTemplate: template lookup, copy, start Excel
                // and open the workbook.
                iResult = getFileId(sTransmittalCode, ref iFileId, ref rsErr);
                if (iResult == -1) throw new Exception();
                else if (iResult == 0)
                {
                    MessageBox.Show("No template attached with this Transmitta");
                    goto CleanUp;
                }

                string sDestFileName = oTools.ApplicationPath;

                sDestFileName = sDestFileName + "\\TransmittalTemplate.xls";

                iResult = oDocTools.Copy_File(iFileId, ref sDestFileName, ref rsErr);
                if (iResult != 1) throw new Exception(rsErr);

                if (ShowFile == 1)
                {
                    if (oExcel.StartExcel(WrenchExcelLink.ShowMode.Visible, ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                }
                else if (ShowFile == 0)
                {
                    if (oExcel.StartExcel(WrenchExcelLink.ShowMode.Invisible, ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                }

                if (oExcel.OpenWorkbook(sDestFileName, ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();

                oExcel.SetActiveSheet("Sheet1", ref rsErr);

                if (oDsGeneralDetails == null) throw new Exception();
                if (oDsGeneralDetails.Tables.Count == 0) throw new Exception();
                if (oDsTransDetails == null) throw new Exception();
                if (oDsTransDetails.Tables.Count == 0) throw new Exception();

                iResult = oTools.GetDate(ref sInpDate, ref rsErr);

                // Several writes in this method ignore their result code, so a failed cell does
                // not stop the fill.
                oExcel.SetRangeValue("D6", sInpDate, ref rsErr);

                oExcel.SetRangeValue("D7",oDsTransDetails.Tables[0].Rows[0]["ORDER_NO"].ToString(), ref rsErr);

                oExcel.SetRangeValue("D8", oDsTransDetails.Tables[0].Rows[0]["ORDER_NAME"].ToString(), ref rsErr);

                // Looks up parameter rows by name in the first table of oDsGeneralDetails.
                // PrintTrans builds that table from its parameter rows. A missing name leaves the
                // cell untouched.
                DataRow[] drTmp1 = oDsGeneralDetails.Tables[0].Select("P_NAME = 'ORG_NAME'");
                if (drTmp1.Length > 0)
                {
                    if (oExcel.SetRangeValue("D10", drTmp1[0]["P_VALUE"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                }

                // D14 and D15 both receive the ORG_ADDRESS value.
                DataRow[] drTmp2 = oDsGeneralDetails.Tables[0].Select("P_NAME = 'ORG_ADDRESS'");
                if (drTmp2.Length > 0)
                {
                    oExcel.SetRangeValue("D14", drTmp2[0]["P_VALUE"].ToString(), ref rsErr);
                }

                DataRow[] drTmp3 = oDsGeneralDetails.Tables[0].Select("P_NAME = 'ORG_ADDRESS'");
                if (drTmp3.Length > 0)
                {
                    oExcel.SetRangeValue("D15", drTmp3[0]["P_VALUE"].ToString(), ref rsErr);
                }

                DataRow[] drTmp4 = oDsGeneralDetails.Tables[0].Select("P_NAME = 'ORG_PHONE' ");
                if (drTmp4.Length > 0)
                {
                    oExcel.SetRangeValue("D16", drTmp4[0]["P_VALUE"].ToString(), ref rsErr);
                }

                DataRow[] drTmp5 = oDsGeneralDetails.Tables[0].Select("P_NAME = 'ORG_FAX' ");
                if (drTmp5.Length > 0)
                {
                    oExcel.SetRangeValue("D17", drTmp5[0]["P_VALUE"].ToString(), ref rsErr);
                }

                DataRow[] drTmp6 = oDsGeneralDetails.Tables[0].Select("P_NAME = 'ORG_EMAIL'");
                if (drTmp6.Length > 0)
                {
                    oExcel.SetRangeValue("D18", drTmp6[0]["P_VALUE"].ToString(), ref rsErr);
                }


                // Uses the distribution-list field that TransUsers set on this instance. It is
                // empty unless TransUsers ran first.
                if (oExcel.SetRangeValue("D19", sDistributionList, ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();

                oExcel.SetRangeValue("I6", oDsTransDetails.Tables[0].Rows[0]["TRANS_REF_NO"].ToString(), ref rsErr);

                // I18 gets PM_NAME from the order, and D23 gets TRANS_REMARKS rather than the
                // transmittal description.
                if (oExcel.SetRangeValue("I18", oDsTransDetails.Tables[0].Rows[0]["PM_NAME"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();


                // STATUS_DESC is read for every format here. The column exists only when the rows
                // came from the private TransmittalPrint.
                if (oExcel.SetRangeValue("D21", oDsTransDetails.Tables[0].Rows[0]["STATUS_DESC"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                if (oExcel.SetRangeValue("D23", oDsTransDetails.Tables[0].Rows[0]["TRANS_REMARKS"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();

                // Same row layout as the main fill, from row 27, with these differences: no
                // revision override, and J holds the SHEET_SIZE code rather than its description.
                int iTableRowNo;
                iTableRowNo = 27;

                foreach (DataRow r in oDsTransDetails.Tables[0].Rows)
                {
                        
                        if (oExcel.SetRangeValue("A" + iTableRowNo, r["AStrans_Doc_Doc_no"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();

                        if (sFormatCode.ToUpper() == FILE_FORMAT2)
                        {
                            if (oExcel.SetRangeValue("D" + iTableRowNo, r[CUSTOM_CLIENT_DOC_NO_NAME].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                        }
                        else if (sFormatCode.ToUpper() == FILE_FORMAT1)
                        {
                            if (oExcel.SetRangeValue("D" + iTableRowNo, r[CUSTOM_VENDOR_DOC_NO_NAME].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                        }

                        if (oExcel.SetRangeValue("E" + iTableRowNo, r["trans_Doc_Rev_no"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();


                        if (oExcel.SetRangeValue("F" + iTableRowNo, r["trans_Doc_Doc_Desc"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                        // Copies are written to K for every format.
                        if (oExcel.SetRangeValue("J" + iTableRowNo, r["SHEET_SIZE"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                        if (oExcel.SetRangeValue("K" + iTableRowNo, r["ASTRANS_DOC_COPIES"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();

                        if (sFormatCode.ToUpper() == FILE_FORMAT2)
                        {
                            if (oExcel.SetRangeValue("L" + iTableRowNo, r["ARCD"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                        }
                        else if (sFormatCode.ToUpper() == FILE_FORMAT1)
                        {
                            if (oExcel.SetRangeValue("M" + iTableRowNo, r["ARCD"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();
                        }

                        if (oExcel.SetRangeValue("N" + iTableRowNo, r["TRANS_DOC_REMARKS"].ToString(), ref rsErr) == WrenchExcelLink.ReturnCodes.Failure) throw new Exception();

                        iTableRowNo = iTableRowNo + 1;


                }


                // Unlike GenerateExcelTemplate, the saved path and file id are not recorded on the
                // tools object.
                oExcel.SaveWorkbook("", ref rsErr);

                if (ShowFile == 0)
                    oExcel.QuitApplication(ref rsErr);

            CleanUp:

                return;

            }

            catch (Exception Ex)
            {
                // Same failure handling as the main fill: a message box, then an unsaved close of
                // a hidden instance.
                MessageBox.Show(Ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                if (ShowFile == 0)
                    AbandonHiddenExcel();
            }


        }



        #endregion


        /// <summary>
        /// Closes a hidden instance unsaved and quits it after a failed fill, as nobody can see or
        /// close it.
        /// </summary>
        private void AbandonHiddenExcel()
        {
            // Close and quit errors go to this local string and are dropped, so the caller's error
            // text stays as the failed step left it.
            string sQuitErr = "";
            oExcel.CloseWorkbook(WrenchExcelLink.SaveMode.Abandon, ref sQuitErr);
            oExcel.QuitApplication(ref sQuitErr);
        }

        /// <summary>
        /// Function which gets the trans status
        /// </summary>
        /// <param name="iTransId">Transmittal id</param>
        /// <param name="bActualStatus">True to return the status itself; false to return -1 when the status is above 0</param>
        /// <returns>The status, 1, or -1 if any error</returns>
        private int GetTransStatus(int iTransId, bool bActualStatus)
        {
            int iRetVal = 1;
            int iTransStatus = 0;
            string sTransId = "";
            string rsErr = "";
            string[] saSQL = new string[1];
            DataSet oDS = new DataSet();

            try
            {
                sTransId = System.Convert.ToString(iTransId);

                // TRANS_STATUS must convert to an integer. A non-numeric value throws and gives
                // -1.
                saSQL[0] = "*, Select TRANS_STATUS FROM TRANSMITTAL_MST WHERE TRANS_ID = " + sTransId;
                iRetVal = oTools.GetData(oTools.Native, saSQL, ref oDS, ref rsErr);
                // A failed query or no row for the id gives -1.
                if ((iRetVal != 1) || (oDS == null) || (oDS.Tables.Count < 1) || (oDS.Tables[0].Rows.Count < 1))
                {
                    iRetVal = -1;
                    goto CleanUp;
                }

                iTransStatus = System.Convert.ToInt32(oDS.Tables[0].Rows[0]["TRANS_STATUS"].ToString().Trim());
                // With bActualStatus false, a positive status gives -1. Zero or a negative status
                // returns the GetData result, 1. For example, status 2 gives -1 and status 0 gives
                // 1. With true, status 2 returns 2.
                if (!bActualStatus)
                {
                    if (iTransStatus > 0)
                    {
                        iRetVal = -1;
                        goto CleanUp;
                    }
                }
                else
                {
                    iRetVal = iTransStatus;
                    goto CleanUp;
                }
            }
            catch (System.Exception)
            {
                iRetVal = -1;
            }

        CleanUp:
            return iRetVal;
        }
    }
}
