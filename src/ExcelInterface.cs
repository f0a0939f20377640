/*
 * Moves data between .xls workbooks and DataSets by driving Excel through a link object whose
 * calls report a return code and fill a ref error string. Excel_GetValues, Excel_SetValues and
 * Excel_ValidateFields share one flow: check the file and DataSet, start Excel and open the
 * workbook, then walk the rows of the first table. For each row they route on CHAR_MODE through a
 * FieldType switch to a sheet-and-range helper or a document-property helper, and write
 * TARGET_EXISTS and EXCEPTION back into the row. They then save, close and quit in a separate
 * cleanup block. The remaining methods build new workbooks: an empty file, one sheet per
 * DataTable, a task/document import template with data validation, and a formatted export of one
 * DataTable. Public methods mostly return 1 for success or -1 for failure, with the message in the
 * ref rsErr.
 */
using System;
using System.Data;
using System.Windows.Forms;
namespace CustomReportsInt
{
    /// <summary>
    /// Instance methods all work through the single oExcel field, so each call starts Excel on that
    /// object and ends by quitting it. The two static methods build their own local link object
    /// instead.
    /// </summary>
    class ExcelInterface
    {
        public ExcelInterface()
        {

        }
        #region Utility methods used in excel templete for Mapping
        /// <summary>
        /// Fills the VALUE column of every mapping row in the first table with what the workbook
        /// holds at that row's LOCATION/CONTAINER. It returns 1 once the loop and AcceptChanges
        /// finish, and -1 if an input check fails or an exception stops the loop. A failure inside
        /// one row does not stop the loop; it only marks that row with TARGET_EXISTS 0 and its
        /// EXCEPTION text.
        /// </summary>
        public int Excel_GetValues(string vsSourceFilePath, ref DataSet roDsExcelValues,ref string rsErr)
        {
            // Stays -1 unless the whole try block completes. The cleanup block below never changes
            // it, so a failed save or close after a good read still returns 1.
            int iMethodReturn = -1;
            int iRowCount = 0;
            int iCount=0;
            int iMethodRetSuccess = 1;
            int iMethodRetFailure = -1;
            int iCharMode = 0;
            // These flags record how far startup got, so cleanup closes only what was opened. For
            // example, if OpenWorkbook fails, iWorkbook stays 0 and cleanup skips save/close but
            // still quits Excel.
            int iExcelApplication = 0;
            int iWorkbook = 0;  
            string sErr = "";
            string sLocation = "";
            string sContainer = "";
            string sValue = "";
            // The input checks run before Excel is started, so bad input returns -1 without
            // launching anything.
            if (!System.IO.File.Exists(vsSourceFilePath ))
            {
                rsErr = "Specified file doesnot exists";
                return iMethodRetFailure;
            }
            // The extension is trimmed and upper-cased before the compare, so "a.xls" and "a.XLS"
            // pass. "a.xlsx" fails, because ".XLSX" is not ".XLS".
            if (!System.IO.Path.GetExtension(vsSourceFilePath).ToString().Trim().ToUpper().Equals(".XLS"))
            {
                rsErr = "Specified file is not an excel file";
                return iMethodRetFailure;
            }
            // A null DataSet and a DataSet with no tables give the same message. Only Tables[0] is
            // read later; any further tables are ignored.
            if (roDsExcelValues == null)
            {
                rsErr = "Invalid data set supplied";
                return iMethodRetFailure;
            }
            if (roDsExcelValues.Tables.Count == 0)
            {
                rsErr = "Invalid data set supplied";
                return iMethodRetFailure;
            }
            try
            {
                //Invoke excel application
                if (oExcel.StartExcel(WrenchExcelLink.ShowMode.Visible, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    throw new System.Exception("Failed to run Excel. ERROR : " + sErr);
                // Set right after StartExcel succeeds, so a later failure still lets cleanup call
                // QuitApplication.
                iExcelApplication = 1;
                //open excel file 
                if (oExcel.OpenWorkbook (vsSourceFilePath,ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    throw new System.Exception("Failed to open workbook. ERROR : " + sErr);
                iWorkbook = 1;
                //Get Rows count into variable 
                iRowCount = roDsExcelValues.Tables[0].Rows.Count;             
                // iRowCount is captured once before the loop; the loop only edits cells, so the
                // row count does not change during it.
                for (iCount = 0; iCount < iRowCount; iCount++)
                {
                    // Reset per row, so a reader that fails before assigning leaves "" rather than
                    // the previous row's value in sValue.
                    sValue = "";
                    // Convert.ToInt32 on the string form throws FormatException for text or an
                    // empty/DBNull cell. The outer catch then ends the whole loop with -1, and
                    // AcceptChanges is never reached, so rows edited so far stay as pending
                    // changes.
                    iCharMode = Convert.ToInt32(roDsExcelValues.Tables[0].Rows[iCount]["CHAR_MODE"].ToString());
                    sLocation = roDsExcelValues.Tables[0].Rows[iCount]["LOCATION"].ToString();
                    sContainer = roDsExcelValues.Tables[0].Rows[iCount]["CONTAINER"].ToString();
                    // A row is skipped only when both LOCATION and CONTAINER are empty; it is
                    // marked with the string "-1". A row with just one of them filled still goes
                    // to Excel.
                    if (sLocation.Equals("") && sContainer.Equals(""))
                    {
                        roDsExcelValues.Tables[0].Rows[iCount]["TARGET_EXISTS"] = "-1";
                        continue;
                    }
                    //call function to execute excel functions
                    if (Excel_GetValue(iCharMode, sLocation, sContainer, ref  sValue, ref  sErr) == iMethodRetSuccess)
                    {
                        // On success, both the read text and the int success code are written back
                        // to the row.
                        roDsExcelValues.Tables[0].Rows[iCount]["VALUE"] = sValue;
                        roDsExcelValues.Tables[0].Rows[iCount]["TARGET_EXISTS"] =iMethodRetSuccess;
                    }
                    else
                    {
                        // On failure VALUE is left as it was, and the row records the message and
                        // TARGET_EXISTS 0. Together with "-1" for skipped rows and 1 for
                        // successes, this gives three distinct states.
                        roDsExcelValues.Tables[0].Rows[iCount]["EXCEPTION"] = sErr;
                        roDsExcelValues.Tables[0].Rows[iCount]["TARGET_EXISTS"] = 0;
                    }
                }
                // Marks every edited row as unchanged, so after a successful run a caller using
                // GetChanges or RowState sees no modifications.
                roDsExcelValues.AcceptChanges ();
                iMethodReturn = 1;
            }
            catch(System.Exception e)
            {
                // Only the message is kept; iMethodReturn is still -1 here, which becomes the
                // return value.
                rsErr = e.Message;

            }
            // Kept in its own try so cleanup runs after both the success and the exception path.
            // Any throw inside it is swallowed by the empty catch.
            try
            {
                //Save and close the workbook
                if (iWorkbook == 1)
                {
                    // Save and close share this try, so a failed SaveWorkbook throws past
                    // CloseWorkbook and QuitApplication. Excel is then left running unless the
                    // link object handles it.
                    if (oExcel.SaveWorkbook("", ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                        throw new System.Exception("Failed to Save Excel. ERROR : " + sErr);
                    if (oExcel.CloseWorkbook(WrenchExcelLink.SaveMode.Abandon, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                        throw new System.Exception("Failed to close Excel. ERROR : " + sErr);
                }
                if (iExcelApplication == 1)
                {
                    // Only an explicit Failure code raises a modal MessageBox, which blocks the
                    // calling thread until the user dismisses it. Other non-success codes pass
                    // silently.
                    if (oExcel.QuitApplication(ref sErr) == WrenchExcelLink.ReturnCodes.Failure)
                        MessageBox.Show("Failed to close the application. ERROR:" + sErr);
                }

            }
            catch
            {
            }
            return iMethodReturn;
        }
        /// <summary>
        /// Routes one row to a reader by its CHAR_MODE code, turning the reader's result into 1 or
        /// -1. For example, code 1 goes to the file-property reader, which uses only vsContainer;
        /// vsLocation is ignored. An unknown code returns -1 without setting rsErr, so the caller
        /// records whatever message sErr already held.
        /// </summary>
        private int Excel_GetValue(int viFieldType, string vsLocation, string vsContainer, ref string rsValue, ref string rsErr)
        {
            int iMethodReturn = -1;
            int iMethodRetSuccess = 1;
            int iMethodRetFailure = -1;
            // The case labels are the int constants from FieldType, so they compare directly with
            // the int parsed from CHAR_MODE.
            switch (viFieldType)
            {
                case FieldType.AttributeValue:
                   if( Excel_GetValue_Attributes (vsLocation,vsContainer,ref rsValue,ref rsErr)==iMethodRetSuccess)
                      iMethodReturn = iMethodRetSuccess;
                    else
                       iMethodReturn = iMethodRetFailure;
                    break;
                case FieldType.FileProperties:
                   if( Excel_GetValue_FileProperties(vsContainer,ref rsValue,ref rsErr)==iMethodRetSuccess)
                      iMethodReturn = iMethodRetSuccess;
                    else
                       iMethodReturn = iMethodRetFailure;
                    break;
                case FieldType.CustomFileProperties:
                   if(Excel_GetValue_CustomFileProperties(vsContainer,ref rsValue,ref rsErr)==iMethodRetSuccess)
                      iMethodReturn = iMethodRetSuccess;
                    else
                       iMethodReturn = iMethodRetFailure;
                    break;  
                default:
                    iMethodReturn = iMethodRetFailure;
                    break;

            }

            return iMethodReturn;
        }

        /// <summary>
        /// Reads one cell or range. vsLocation names the sheet and vsContainer the range address,
        /// for example a sheet name and "B4". GetRangeValue takes no sheet argument, so
        /// SetActiveSheet must run first; otherwise the address would be read from whichever sheet
        /// was active before.
        /// </summary>
        private int Excel_GetValue_Attributes(string vsLocation, string vsContainer, ref string rsValue, ref string  rsErr)
        {  
            int iMethodReturn=-1;
            string sErr = string.Empty;
            // Filled by GetRangeValue; if the link leaves it null, the ToString call below throws
            // NullReferenceException and the catch turns it into -1 with that exception's message.
            object oValue=null;
            try
            {
                //Set to active sheet
                if (oExcel.SetActiveSheet(vsLocation,ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    throw new System.Exception("Failed to retrive the Sheet. ERROR : " + sErr);
                //Get Target value
                if (oExcel.GetRangeValue (vsContainer,ref oValue,ref sErr)  != WrenchExcelLink.ReturnCodes.Success)
                    throw new System.Exception("Failed to read Value. ERROR : " + sErr);
                // The value is always handed back as text, whatever type Excel returned.
                rsValue = oValue.ToString (); 
                iMethodReturn = 1;                     
            
        }
            catch (System.Exception e)
            {
                // Both link failures and ToString failures end here; iMethodReturn is still -1, so
                // the method returns failure with the message.
                rsErr = e.Message ;            
            }
            return iMethodReturn;
        }
        /// <summary>
        /// Reads one built-in document property named by vsContainer. Ten names are accepted; any
        /// other name returns -1 with "Supplied container is not supported". The switch compares
        /// strings exactly and case-sensitively, so "author" is rejected while "Author" is read.
        /// </summary>
        private int Excel_GetValue_FileProperties(string vsContainer, ref string rsValue, ref string rsErr)
        {
            // Starts at 1 so the ten matching cases need no assignment. 0 is used only as the
            // internal "not supported" marker, and it is turned into -1 after the try.
            int iMethodReturn=1;
            int iMethodRetFailure=-1;
            object oValue=null;
            string sErr = string.Empty;
            try
            {
                // Each case passes the same literal it matched, so the accepted names are exactly
                // the case labels below.
                switch (vsContainer)
                {
                    case "Application":
                        if (oExcel.GetPropertyValue("Application", ref oValue,ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                            throw new System.Exception("Failed to read Value. ERROR : " + sErr);                       
                        // As with cell reads, a null property value makes ToString throw, and the
                        // catch turns that into -1.
                        rsValue = oValue.ToString(); 
                        break;
                    case "Author":
                        if (oExcel.GetPropertyValue("Author", ref oValue, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                            throw new System.Exception("Failed to read Value. ERROR : " + sErr);
                        rsValue = oValue.ToString();                   
                        break;
                    case "Comments":
                        if (oExcel.GetPropertyValue("Comments", ref oValue, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                            throw new System.Exception("Failed to read Value. ERROR : " + sErr);
                        rsValue = oValue.ToString();                    
                        break;
                    case "FullName":
                        if (oExcel.GetPropertyValue("FullName", ref oValue, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                            throw new System.Exception("Failed to read Value. ERROR : " + sErr);
                        rsValue = oValue.ToString();                    
                        break;
                    case "Name":
                        if (oExcel.GetPropertyValue("Name", ref oValue, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                            throw new System.Exception("Failed to read Value. ERROR : " + sErr);
                        rsValue = oValue.ToString();                    
                        break;
                    case "Path":
                        if (oExcel.GetPropertyValue("Path", ref oValue, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                            throw new System.Exception("Failed to read Value. ERROR : " + sErr);
                        rsValue = oValue.ToString();                    
                        break;
                    case "RevisionNumber":
                        if (oExcel.GetPropertyValue("RevisionNumber", ref oValue, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                            throw new System.Exception("Failed to read Value. ERROR : " + sErr);
                        rsValue = oValue.ToString();                    
                        break;
                    case "Subject":
                        if (oExcel.GetPropertyValue("Subject", ref oValue, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                            throw new System.Exception("Failed to read Value. ERROR : " + sErr);
                        rsValue = oValue.ToString();                    
                        break;
                    case "Title":
                        if (oExcel.GetPropertyValue("Title", ref oValue, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                            throw new System.Exception("Failed to read Value. ERROR : " + sErr);
                        rsValue = oValue.ToString();                    
                        break;
                    case "WriteReservedBy":
                        if (oExcel.GetPropertyValue("WriteReservedBy", ref oValue, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                            throw new System.Exception("Failed to read Value. ERROR : " + sErr);
                        rsValue = oValue.ToString();                     
                        break;
                    default:
                        // Marks the name as unsupported instead of throwing, so the check after
                        // the try can set its own message.
                        iMethodReturn = 0;
                        break;
                }                        
        }
            catch (System.Exception e)
            {
                rsErr = e.Message ;
                // Returns straight from the catch, so the unsupported check below is not reached
                // after a link failure.
                return iMethodRetFailure;
            }
            // Reached only when no exception occurred; a 0 here means the default case ran.
            if (iMethodReturn == 0)
            {
                rsErr = "Supplied container is not supported";
                return iMethodRetFailure;
            }
            return iMethodReturn;
        }
        private int Excel_GetValue_CustomFileProperties(string vsContainer, ref string rsValue, ref string rsErr)
        {
            int iMethodReturn=1;

            return iMethodReturn;
        }

        /// <summary>
        /// Writes each mapping row's VALUE into the workbook at its LOCATION/CONTAINER, in the same
        /// order of checks, startup, row loop and cleanup as Excel_GetValues. The written values
        /// reach the file only through the SaveWorkbook call in the cleanup block. The return
        /// follows the same rule: 1 if the loop finishes, -1 if an input check fails or an
        /// exception ends the loop.
        /// </summary>
        public int Excel_SetValues(string vsSourceFilePath, ref DataSet roDsExcelValues, ref string rsErr)
        {
            int iMethodReturn = -1;
            int iRowCount = 0;
            int iCount = 0;
            int iMethodRetSuccess = 1;
            int iMethodRetFailure = -1;
            int iCharMode = 0;
            // Same startup flags as in Excel_GetValues: cleanup only closes the workbook if
            // OpenWorkbook succeeded, and only quits if StartExcel did.
            int iExcelApplication = 0;
            int iWorkbook = 0;
            string sErr = "";
            string sLocation = "";
            string sContainer = "";
            string sValue = "";
            if (!System.IO.File.Exists(vsSourceFilePath))
            {
                rsErr = "Specified file doesnot exists";
                return iMethodRetFailure;
            }
            // Same case-insensitive ".XLS" extension test as the reader; ".xlsx" files are
            // rejected.
            if (!System.IO.Path.GetExtension(vsSourceFilePath).ToString().Trim().ToUpper().Equals(".XLS"))
            {
                rsErr = "Specified file is not an excel file";
                return iMethodRetFailure;
            }
            if (roDsExcelValues == null)
            {
                rsErr = "Invalid data set supplied";
                return iMethodRetFailure;
            }
            if (roDsExcelValues.Tables.Count == 0)
            {
                rsErr = "Invalid data set supplied";
                return iMethodRetFailure;
            }
            try
            {
                //Invoke excel application
                if (oExcel.StartExcel(WrenchExcelLink.ShowMode.Visible, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    throw new System.Exception("Failed to run Excel. ERROR : " + sErr);
                iExcelApplication = 1;
                //open excel file 
                if (oExcel.OpenWorkbook(vsSourceFilePath, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    throw new System.Exception("Failed to open workbook. ERROR : " + sErr);
                iWorkbook = 1;
                //Get Rows count into variable 
                iRowCount = roDsExcelValues.Tables[0].Rows.Count;
                // Rows are processed in table order. A failing row is recorded and the loop moves
                // on to the next row.
                for (iCount = 0; iCount < iRowCount; iCount++)
                {
                    sValue = "";
                    // A non-numeric or empty CHAR_MODE throws here and ends the loop with -1. Rows
                    // before it may already have been written to the workbook, and cleanup still
                    // saves it.
                    iCharMode = Convert.ToInt32(roDsExcelValues.Tables[0].Rows[iCount]["CHAR_MODE"].ToString());
                    sLocation = roDsExcelValues.Tables[0].Rows[iCount]["LOCATION"].ToString();
                    sContainer = roDsExcelValues.Tables[0].Rows[iCount]["CONTAINER"].ToString();
                    // A DBNull VALUE becomes "" through ToString, so a null cell in the DataSet
                    // writes an empty string to Excel.
                    sValue = roDsExcelValues.Tables[0].Rows[iCount]["VALUE"].ToString();
                    // Rows with neither LOCATION nor CONTAINER are marked "-1" and never reach
                    // Excel.
                    if (sLocation.Equals("") && sContainer.Equals(""))
                    {
                        roDsExcelValues.Tables[0].Rows[iCount]["TARGET_EXISTS"] = "-1";
                        continue;
                    }
                    //call function to execute excel functions
                    if (Excel_SetValue(iCharMode, sLocation, sContainer, sValue, ref  sErr) == iMethodRetSuccess)
                    {
                        // On success only TARGET_EXISTS changes; VALUE keeps what was written.
                        roDsExcelValues.Tables[0].Rows[iCount]["TARGET_EXISTS"] = iMethodRetSuccess;
                    }
                    else
                    {
                        // The row keeps its VALUE and records why the write failed, with
                        // TARGET_EXISTS 0.
                        roDsExcelValues.Tables[0].Rows[iCount]["EXCEPTION"] = sErr;
                        roDsExcelValues.Tables[0].Rows[iCount]["TARGET_EXISTS"] = 0;
                    }
                }
                // Clears pending-change state on all rows after a completed loop, as the reader
                // does.
                roDsExcelValues.AcceptChanges();
                iMethodReturn = 1;
            }
            catch (System.Exception e)
            {
                rsErr = e.Message;

            }
            // Cleanup runs on both paths and swallows its own exceptions. Because of this, a save
            // failure here cannot change the return value.
            try
            {
                //Save and close the workbook
                if (iWorkbook == 1)
                {
                    // The save comes before the close with the Abandon mode, so the changes are
                    // written first.
                    if (oExcel.SaveWorkbook("", ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                        throw new System.Exception("Failed to Save Excel. ERROR : " + sErr);
                    if (oExcel.CloseWorkbook(WrenchExcelLink.SaveMode.Abandon, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                        throw new System.Exception("Failed to close Excel. ERROR : " + sErr);
                }
                if (iExcelApplication == 1)
                {
                    if (oExcel.QuitApplication(ref sErr) == WrenchExcelLink.ReturnCodes.Failure)
                        MessageBox.Show("Failed to close the application. ERROR:" + sErr);
                }

            }
            catch
            {
            }
            return iMethodReturn;
        }
        /// <summary>
        /// Routes one row's write by CHAR_MODE, mirroring Excel_GetValue: 0 goes to a sheet range,
        /// 1 to a document property, and 2 to the custom-property writer. Unknown codes return -1
        /// without setting rsErr.
        /// </summary>
        private int Excel_SetValue(int viFieldType, string vsLocation, string vsContainer, string sValue, ref string rsErr)
        {
            int iMethodReturn = -1;
            int iMethodRetSuccess = 1;
            int iMethodRetFailure = -1;
            // Uses the same FieldType constants as the reader, so a row's CHAR_MODE means the same
            // target for reading, writing and validating.
            switch (viFieldType)
            {
                case FieldType.AttributeValue:
                    if (Excel_SetValue_Attributes(vsLocation, vsContainer, sValue, ref rsErr) == iMethodRetSuccess)
                        iMethodReturn = iMethodRetSuccess;
                    else
                        iMethodReturn = iMethodRetFailure;
                    break;
                case FieldType.FileProperties:
                    if (Excel_SetValue_FileProperties(vsContainer, sValue, ref rsErr) == iMethodRetSuccess)
                        iMethodReturn = iMethodRetSuccess;
                    else
                        iMethodReturn = iMethodRetFailure;
                    break;
                case FieldType.CustomFileProperties:
                    if (Excel_SetValue_CustomFileProperties(vsContainer, sValue, ref rsErr) == iMethodRetSuccess)
                        iMethodReturn = iMethodRetSuccess;
                    else
                        iMethodReturn = iMethodRetFailure;
                    break;
                default:
                    iMethodReturn = iMethodRetFailure;
                    break;

            }

            return iMethodReturn;
        }

        /// <summary>
        /// Writes one value as text to range vsContainer on sheet vsLocation. As in the reader, the
        /// sheet is activated first because SetRangeValue takes only an address.
        /// </summary>
        private int Excel_SetValue_Attributes(string vsLocation, string vsContainer, string vsValue, ref string rsErr)
        {
            int iMethodReturn = -1;
            string sErr = string.Empty;
            try
            {
                //Set to active sheet
                if (oExcel.SetActiveSheet(vsLocation, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    throw new System.Exception("Failed to retrive the Sheet. ERROR : " + sErr);
                //set Target value
                if (oExcel.SetRangeValue(vsContainer, vsValue, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    throw new System.Exception("Failed to writing Value. ERROR : " + sErr);
                // Set only after both link calls succeed; any failure jumps to the catch with
                // iMethodReturn still -1.
                iMethodReturn = 1;

            }
            catch (System.Exception e)
            {
                rsErr = e.Message;
            }
            return iMethodReturn;
        }
        /// <summary>
        /// Writes one built-in document property. Only Author, Comments, Subject and Title are
        /// accepted here. Names that the reader accepts but that are not listed here, such as Path
        /// or Name, return -1 with "Supplied container is not supported".
        /// </summary>
        private int Excel_SetValue_FileProperties(string vsContainer, string vsValue, ref string rsErr)
        {
            // Same 1/0/-1 convention as the reader: start at 1, use 0 to mark an unsupported name,
            // and turn 0 into -1 after the try.
            int iMethodReturn = 1;
            int iMethodRetFailure = -1;
            string sErr = string.Empty;
            try
            {
                // Exact, case-sensitive match on the property name; each case writes the same name
                // it matched.
                switch (vsContainer)
                {
                    case "Author":
                        if (oExcel.SetPropertyValue("Author", vsValue, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                            throw new System.Exception("Failed to read Value. ERROR : " + sErr);
                        break;
                    case "Comments":
                        if (oExcel.SetPropertyValue("Comments", vsValue, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                            throw new System.Exception("Failed to read Value. ERROR : " + sErr);
                        break;
                    case "Subject":
                        if (oExcel.SetPropertyValue("Subject", vsValue, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                            throw new System.Exception("Failed to read Value. ERROR : " + sErr);
                        break;
                    case "Title":
                        if (oExcel.SetPropertyValue("Title", vsValue, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                            throw new System.Exception("Failed to read Value. ERROR : " + sErr);
                        break;
                    default:
                        // An unknown name never reaches Excel; the check after the try reports it.
                        iMethodReturn = 0;
                        break;
                }

            }
            catch (System.Exception e)
            {
                rsErr = e.Message;
                // A failed SetPropertyValue returns here with the link's message wrapped in rsErr.
                return iMethodRetFailure;
            }
            // Reached only without an exception; a 0 means the default case ran.
            if (iMethodReturn == 0)
            {
                rsErr = "Supplied container is not supported";
                return iMethodRetFailure;
            }
            return iMethodReturn;
        }
        private int Excel_SetValue_CustomFileProperties(string vsContainer, string vsValue, ref string rsErr)
        {
            int iMethodReturn = 1;

            return iMethodReturn;
        }
        
        #endregion
        #region Utility Methods used in Excel Validator

        /// <summary>
        /// Checks whether each mapping row's target can be reached in the workbook and records the
        /// result in TARGET_EXISTS as the string "1", "0" or "-1", plus EXCEPTION on failure. No
        /// values are copied into the DataSet. It follows the same order of checks, startup, loop
        /// and cleanup as the reader and writer, and returns 1 if the loop completes.
        /// </summary>
        public int Excel_ValidateFields(string vsSourceFilePath, ref DataSet roDsExcelFileData, ref string rsErr)
        {
            int iMethodReturn = -1;
            int iRowCount = 0;
            int iCount = 0;
            int iMethodRetSuccess = 1;
            int iMethodRetFailure = -1;
            int iCharMode = 0;
            int iExcelApplication = 0;
            int iWorkbook = 0;
            // Carries each row's result out of the helper chain; the helpers set it to 1 only when
            // the target is found.
            int iTargetExists = 0;
            string sErr = "";
            string sLocation = "";
            string sContainer = "";
            if (!System.IO.File.Exists(vsSourceFilePath))
            {
                rsErr = "Specified file doesnot exists";
                return iMethodRetFailure;
            }
            if (!System.IO.Path.GetExtension(vsSourceFilePath).ToString().Trim().ToUpper().Equals(".XLS"))
            {
                rsErr = "Specified file is not an excel file";
                return iMethodRetFailure;
            }
            if (roDsExcelFileData == null)
            {
                rsErr = "Invalid data set supplied";
                return iMethodRetFailure;
            }
            if (roDsExcelFileData.Tables.Count == 0)
            {
                rsErr = "Invalid data set supplied";
                return iMethodRetFailure;
            }
            try
            {
                //Open Excel Application
                if (oExcel.StartExcel(WrenchExcelLink.ShowMode.Visible, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    throw new System.Exception("Failed to run Excel. ERROR : " + sErr);
                // Startup flag, as in the reader: cleanup only calls QuitApplication if StartExcel
                // succeeded.
                iExcelApplication = 1;
                //Open Excel File
                if (oExcel.OpenWorkbook(vsSourceFilePath, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    throw new System.Exception("Failed to open workbook. ERROR : " + sErr);
                iWorkbook = 1;
                //Get Rows count into variable 
                iRowCount = roDsExcelFileData.Tables[0].Rows.Count;
                //Loop through all the source fields
                for (iCount = 0; iCount < iRowCount; iCount++)
                {
                    // Reset per row, so a failing or unknown-mode row reports "0" rather than the
                    // previous row's result.
                    iTargetExists = 0;
                    // As in the other loops, a bad CHAR_MODE throws and ends validation for all
                    // remaining rows with -1.
                    iCharMode = Convert.ToInt32(roDsExcelFileData.Tables[0].Rows[iCount]["CHAR_MODE"].ToString());
                    sLocation = roDsExcelFileData.Tables[0].Rows[iCount]["LOCATION"].ToString();
                    sContainer = roDsExcelFileData.Tables[0].Rows[iCount]["CONTAINER"].ToString();
                    // Rows with neither LOCATION nor CONTAINER get "-1", the same marker the
                    // reader and writer use.
                    if (sLocation.Equals("") && sContainer.Equals(""))
                    {
                        roDsExcelFileData.Tables[0].Rows[iCount]["TARGET_EXISTS"] = "-1";
                        continue;
                    }
                    //Call functions to validate the source fields
                    if (Excel_ValidateValue(iCharMode, sLocation, sContainer, ref  iTargetExists, ref  sErr) == iMethodRetSuccess)
                    {
                        // Here TARGET_EXISTS gets a string, while the reader and writer store an
                        // int; how it is kept depends on the column's type in the caller's table.
                        roDsExcelFileData.Tables[0].Rows[iCount]["TARGET_EXISTS"] = iTargetExists.ToString();
                    }
                    else
                    {
                        // On failure the row still gets the current iTargetExists value, normally
                        // "0", and the message from sErr.
                        roDsExcelFileData.Tables[0].Rows[iCount]["TARGET_EXISTS"] = iTargetExists.ToString();
                        roDsExcelFileData.Tables[0].Rows[iCount]["EXCEPTION"] = sErr;
                    }
                }
                //Accept changes 
                roDsExcelFileData.AcceptChanges();

                // Reached only if every row was handled without an exception escaping the loop.
                iMethodReturn = 1;
            }
            catch (System.Exception e)
            {
                rsErr = e.Message;
            }
            // Cleanup is the same as in the reader: save, close with Abandon, then quit. Errors
            // are swallowed, so they never change the return value.
            try
            {
                //Close the work book and excel application
                if (iWorkbook == 1)
                {
                    if (oExcel.SaveWorkbook("", ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                        throw new System.Exception("Failed to Save Excel. ERROR : " + sErr);
                    if (oExcel.CloseWorkbook(WrenchExcelLink.SaveMode.Abandon, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                        throw new System.Exception("Failed to close Excel. ERROR : " + sErr);
                }
                if (iExcelApplication == 1)
                {
                    if (oExcel.QuitApplication(ref sErr) == WrenchExcelLink.ReturnCodes.Failure)
                        MessageBox.Show("Failed to close the application. ERROR:" + sErr);
                }
            }
            catch
            {
            }
            return iMethodReturn;
        }
        /// <summary>
        /// Routes one row's check by CHAR_MODE. An unknown code returns -1 with riTargetExists
        /// untouched (0 from the caller's reset) and rsErr not set.
        /// </summary>
        private int Excel_ValidateValue(int viFieldType, string vsLocation, string vsContainer, ref int riTargetExists, ref string rsErr)
        {
            int iMethodReturn = -1;
            int iMethodRetSuccess = 1;
            int iMethodRetFailure = -1;
            // Uses the same FieldType codes as the reader and writer, so a row checked here is
            // routed the same way when it is later read or written.
            switch (viFieldType)
            {
                case FieldType.AttributeValue:
                    //Call the specific function for validating attributes
                    if (Excel_ValidateValue_Attributes(vsLocation, vsContainer, ref riTargetExists, ref rsErr) == iMethodRetSuccess)
                        iMethodReturn = iMethodRetSuccess;
                    else
                        iMethodReturn = iMethodRetFailure;
                    break;
                case FieldType.FileProperties:
                    //Call the specific function for validating file properties
                    if (Excel_ValidateValue_FileProperties(vsContainer, ref riTargetExists, ref rsErr) == iMethodRetSuccess)
                        iMethodReturn = iMethodRetSuccess;
                    else
                        iMethodReturn = iMethodRetFailure;
                    break;
                case FieldType.CustomFileProperties:
                    //Call the specific function for validating excel custom file properties
                    if (Excel_ValidateValue_CustomFileProperties(vsContainer, ref riTargetExists, ref rsErr) == iMethodRetSuccess)
                        iMethodReturn = iMethodRetSuccess;
                    else
                        iMethodReturn = iMethodRetFailure;
                    break;
                default:
                    iMethodReturn = iMethodRetFailure;
                    break;

            }

            return iMethodReturn;
        }
        /// <summary>
        /// A row passes if its sheet can be activated and its range read. The cell's content does
        /// not matter: a null value skips the ToString call and still counts as existing. For
        /// example, an empty cell on a valid sheet gives riTargetExists 1.
        /// </summary>
        private int Excel_ValidateValue_Attributes(string vsLocation, string vsContainer, ref int riTargetExists, ref string rsErr)
        {
            int iMethodReturn = -1;
            string sValue="";
            string sErr = string.Empty;
            try
            {
                //Set to the active sheet
                if (oExcel.SetActiveSheet(vsLocation, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    throw new System.Exception("Failed to retrive the Sheet. ERROR : " + sErr);
                // Declared inside the try, so each call starts with null before the read.
                object oValue = null;
                //Get Target Cell Value
                if (oExcel.GetRangeValue(vsContainer, ref oValue, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    throw new System.Exception("Failed to read Value. ERROR : " + sErr);
                //Convert the retrived value into string
                try
                {
                    if (oValue != null)
                        sValue = oValue.ToString();
                }
                catch
                {
                    // Failure leaves riTargetExists untouched, so the caller keeps its reset value
                    // of 0.
                    rsErr = "Specified value does not found";
                    return iMethodReturn;
                }

            }
            catch (System.Exception e)
            {
                // A failed sheet activation or range read ends here with the link's wrapped
                // message and -1.
                rsErr = e.Message;
                return iMethodReturn;
            }
            // Reached only when both link calls succeeded.
            riTargetExists = 1;
            iMethodReturn = 1;
        
            return iMethodReturn;
        }
        /// <summary>
        /// Checks only whether vsContainer is one of the ten property names the reader accepts;
        /// Excel is not called. For example, "Title" gives riTargetExists 1 and returns 1, while
        /// "Keywords" gives 0 and returns -1 with "Supplied container is not supported". The list
        /// matches Excel_GetValue_FileProperties, not the shorter writer list.
        /// </summary>
        private int Excel_ValidateValue_FileProperties(string vsContainer, ref int riTargetExists, ref string rsErr)
        {
            // Same 1/0/-1 convention as the property reader and writer: start at 1, mark
            // unsupported names with 0, and turn 0 into -1 after the try.
            int iMethodReturn = 1;
            int iMethodRetFailure = -1;
            try
            {
                // Exact, case-sensitive compare, so "title" is treated as unsupported.
                switch (vsContainer)
                {
                    case "Application":
                        riTargetExists = 1;
                        break;
                    case "Author":
                        riTargetExists = 1;
                        break;
                    case "Comments":
                        riTargetExists = 1;
                        break;
                    case "FullName":
                        riTargetExists = 1;
                        break;
                    case "Name":
                        riTargetExists = 1;
                        break;
                    case "Path":
                        riTargetExists = 1;
                        break;
                    case "RevisionNumber":
                        riTargetExists = 1;
                        break;
                    case "Subject":
                        riTargetExists = 1;
                        break;
                    case "Title":
                        riTargetExists = 1;
                        break;
                    case "WriteReservedBy":
                        riTargetExists = 1;
                        break;
                    default:
                        riTargetExists = 0;
                        // Sets the internal unsupported marker; the check after the try turns it
                        // into -1 with a message.
                        iMethodReturn = 0;
                        break;
                }

            }
            catch (System.Exception e)
            {
                rsErr = e.Message;
                return iMethodRetFailure;
            }
            // Converts the unsupported marker into a failure result and message.
            if (iMethodReturn == 0)
            {
                rsErr = "Supplied container is not supported";
                return iMethodRetFailure;
            }
            return iMethodReturn;
        }
        private int Excel_ValidateValue_CustomFileProperties(string vsContainer, ref int riTargetExists, ref string rsErr)
        {
            int iMethodReturn = 1;

            riTargetExists = 1;
            return iMethodReturn;
        }

        /// <summary>
        /// Creates a visible Excel session, adds a new workbook and saves it under sFileName
        /// exactly as given. There is no extension fix-up and no delete of an existing file, unlike
        /// the instance CreateExcelFile. A failed QuitApplication only shows a message box, so the
        /// method still returns 1 after a good save.
        /// </summary>
        public static int CreateEmptyExcelFile(string sFileName, ref string rsErr)
        {           
            // Collects link error text for the exception messages below.
            string sErr = string.Empty;
            try
            {
                // Being static, the method cannot use the oExcel field, so it builds its own link
                // object, which lives only for this call.
                WrenchExcelLink oExcel = new WrenchExcelLink(); 
                //Invoke excel application
                if (oExcel.StartExcel(WrenchExcelLink.ShowMode.Visible, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    throw new System.Exception("Failed to run Excel. ERROR : " + sErr);
                //Add new workbook
                if (oExcel.AddNewWorkBook(ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    throw new System.Exception("Failed to add new  WorkBook. ERROR : " + sErr);
                //Save Workbook              
                if (oExcel.SaveWorkbook(sFileName,ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    throw new System.Exception("Failed to Save Excel. ERROR : " + sErr);
                //Quit Excel Application
                if (oExcel.QuitApplication(ref sErr) == WrenchExcelLink.ReturnCodes.Failure)
                    MessageBox.Show("Failed to close the application. ERROR:" + sErr);
                
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                // COM exceptions and all other exceptions are handled the same way: the message
                // goes to rsErr and the method returns -1.
                rsErr = e.Message ;
                return -1;
            }
            catch (System.Exception e)
            {
                rsErr = e.Message;
                return -1;
            }

            // Reached after StartExcel, AddNewWorkBook and SaveWorkbook have all succeeded;
            // QuitApplication's result does not affect it.
            return 1;
        }
        /// <summary>
        /// Builds a workbook with one sheet per DataTable, saves it to sFileName, and then fills
        /// each sheet with the table's column names in row 1 and its rows as text from row 2.
        /// Sheets are matched to tables by position: table 0 goes to sheet 1, table 1 to sheet 2,
        /// and so on. Each sheet is renamed to its table's TableName. It returns 1 after the last
        /// sheet is saved and Excel is quit, otherwise -1 with rsErr.
        /// </summary>
        public static int CreateExcelFile(string sFileName, DataSet voDsExcelData, ref string rsErr)
        {
            WrenchExcelLink oExcel;
            string sErr = string.Empty;
            object oTemp1 = null;
            // 1-based sheet index, advanced once per table in the loop.
            int iSheet = 1;
            object[] oExcelRow=null;
            object[, ] oExcelValues=null;
           
            // Row index into oExcelValues; reset to 0 for each table.
            int iRow=0;
            // The outer try catches anything thrown while constructing the link object; the inner
            // try handles everything after it.
            try
            {
                oExcel = new WrenchExcelLink();
                sErr = string.Empty;
                oTemp1 = null;
                try
                {
                    // A null DataSet or one with no tables fails before Excel is started.
                    if (voDsExcelData == null || voDsExcelData.Tables.Count == 0)
                        throw new System.Exception("Invalid data supplied");
                    //Invoke excel application
                    if (oExcel.StartExcel(WrenchExcelLink.ShowMode.Visible, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                        throw new System.Exception("Failed to run Excel. ERROR : " + sErr);
                    //Add the workbook to the excel
                    if (oExcel.AddNewWorkBook(ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                        throw new System.Exception("Failed to add new  WorkBook. ERROR : " + sErr);

                    //Add no of sheets to the workbook
                    if (oExcel.AddNewWorkSheet(voDsExcelData.Tables.Count - 1, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                        throw new System.Exception("Failed to add new  WorkSheet. ERROR : " + sErr);
                    //Save Workbook              
                    if (oExcel.SaveWorkbook(sFileName, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                        throw new System.Exception("Failed to Save Excel. ERROR : " + sErr);
                    iSheet = 1;                    
                    oExcelRow = null;
                    oExcelValues = null;
                    //Loop through each table in the data to fill the designated sheets
                    foreach (DataTable oDt in voDsExcelData.Tables )              
                    {
                        //Set to the active sheet
                        if (oExcel.SetActiveSheet(iSheet, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                            throw new System.Exception("Failed to retrive the Sheet. ERROR : " + sErr);
                        //Assign Tablename to the excel sheet name
                        if (oExcel.SetSheetPropertyValue("Name", oDt.TableName.ToString  (), ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                            throw new System.Exception("Failed to Set Value. ERROR : " + sErr);
                        //increment sheet counter 
                        iSheet = iSheet + 1;
                        // oTemp1 receives the column count for A1:IV1, which sizes the header
                        // array. Each header is placed at its column's Ordinal, so a table with
                        // more columns than this count throws IndexOutOfRangeException, caught
                        // below as -1.
                        oExcelRow = null;
                        if (oExcel.GetColumnCount("A1", "IV1", ref oTemp1, ref sErr) == WrenchExcelLink.ReturnCodes.Failure )
                            throw new System.Exception("Failed to get the no of columns.ERROR :" + sErr);
                        oExcelRow = new object[Convert.ToInt32 (oTemp1.ToString())];
                        //Loop through the columns of the datatable to get the header information
                        foreach (DataColumn oDc in oDt.Columns )
                        {
                            oExcelRow[oDc.Ordinal] = oDc.ColumnName.ToString();
                        }
                        //Set the header information to the firest row
                        if (oExcel.SetRangeValue("A1", "IV1", oExcelRow, ref sErr) == WrenchExcelLink.ReturnCodes.Failure)
                            throw new System.Exception("Failed to set the values.ERROR :" + sErr);
                        //Get Column count into variable
                        if (oExcel.GetColumnCount("A2", "IV65536", ref oTemp1, ref sErr) == WrenchExcelLink.ReturnCodes.Failure)
                            MessageBox.Show("Failed to get the no of columns.ERROR :" + sErr);
                        else
                            oExcelValues = new object[Math.Max(oDt.Rows.Count, Convert.ToInt32(oTemp1.ToString())), Convert.ToInt32(oTemp1.ToString())];
                        // The array has one column per sheet column and a row for each table row.
                        iRow = 0;
                        //Loop through each row in the data table
                        foreach (DataRow oDr in oDt.Rows )
                        {                            
                            //Loop through the columns to get the cell values
                            foreach (DataColumn oDc in oDt.Columns )
                            {
                                // Every cell is stored as its ToString text, so numbers and dates
                                // reach Excel as strings, and DBNull becomes "".
                                oExcelValues[iRow, oDc.Ordinal] = oDr[oDc.Ordinal].ToString();
                            }
                            iRow = iRow + 1;
                        }
                        //Set the values to the excel sheets
                        if (oExcel.SetRangeValue("A2", "IV65536", oExcelValues, ref sErr) == WrenchExcelLink.ReturnCodes.Failure)
                            MessageBox.Show("Failed to set the values.ERROR :" + sErr);
                        // Saves after each sheet, so a failure on a later table leaves the earlier
                        // sheets already saved in the file.
                        if (oExcel.SaveWorkbook("", ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                            throw new System.Exception("Failed to Save Excel. ERROR : " + sErr);
                    }
                    //Quit Excel Application
                    if (oExcel.QuitApplication(ref sErr) == WrenchExcelLink.ReturnCodes.Failure)
                        MessageBox.Show("Failed to close the application. ERROR:" + sErr);
                }
                catch (System.Runtime.InteropServices.COMException e)
                {
                    // COM failures inside the work end here with -1; the Excel session opened
                    // above is not quit on this path.
                    rsErr = e.Message;
                    return -1;
                }
                catch (System.Exception e)
                {
                    rsErr = e.Message;
                    return -1;
                }
                finally
                {
                   
                }
            }
            catch (System.Exception e)
            {
                // Catches failures from building the link object, which happen outside the inner
                // try.
                rsErr = e.Message;
                return -1;
            }
            return 1;
        }
        /// <summary>
        /// Builds an import template in a new, invisible workbook and saves it where the user
        /// chooses. Row 1 gets headers: fixed task columns, then task custom captions, fixed
        /// document columns, then document custom captions. Master lists are written into columns
        /// from 250 leftwards at the bottom of the sheet. Each column then gets data validation
        /// from row 2 to row 65536. It returns 1, or -1 on any exception including a cancelled
        /// dialog; a StartExcel failure throws to the caller because it sits before the try.
        /// </summary>
        public int GenerateExcelTemplate(DataTable oDtTaskCustom, DataTable oDtDocCustom, DataSet oDMasters, ref string rsErr)
        {
            // Used here as the running 1-based column number for the headers. With no custom rows,
            // the 41 fixed task names fill columns 1 to 41 and the 9 document names fill 42 to 50.
            int iRetVal = 1;
            // This order fixes the column positions of the task headers, and the validation loop
            // below walks the same array in the same order. Renaming or reordering an entry
            // therefore changes both the header and which validation lands on it.
            string sCols = "Task Sl No,Task Genealogy,Task Name,Task Code,Task Characteristics Group,Task Revision No,Task Priority,Scheduled Start,Scheduled Finish,Actual Start,Internal Start,Internal Finish,Forecast Date,Meeting Date,Created By,Created On,Scheduled By,Scheduled On,Issued By,Issued On,Completed By,Completed On,Task Status,Percentage Completed,Customer Weightage Factor,Part Group,Part No,Is Document Task,Document Genealogy,Document Number,Document Origin Code,Document Origin Name,Approve Requirement Code,Approval Status Code,Received Back Date,Client Reference,Workspace User,Workflow Team Name,Is Milestone Task,Is Customer Schedule,Task Remarks";
            string[] arrTempCols = sCols.Split(',');
            // Document headers follow the task custom columns. The second validation loop walks
            // this array after skipping those custom columns.
            string sCols1 ="Document Genealogy,Document Number,Document Description,Document Revision Number,Sheet Number,Sheet Size,File Path,Spector File Path,Link Type";
            string[] arrTempCols1 = sCols1.Split(',');
            string sErr;
            string sColName;
            int iCount;
            // One style object is reused for all header cells. Each loop sets the colour fields,
            // and AssignBorder sets the border fields before every apply.
            WrenchExcelLink.BorderStyle oBS = new WrenchExcelLink.BorderStyle();
            string sMastersList;
            string sMastersList1;
            int iRowIndex;
            WrenchExcelLink.Validation oValidate;
            string sSaveFilePath;
            System.Windows.Forms.SaveFileDialog oSaveFileDialog;
            sErr = string.Empty;
            // Excel runs invisibly here; the user only sees the save dialog later.
            if (oExcel.StartExcel(WrenchExcelLink.ShowMode.Invisible, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                throw new System.Exception("Failed to run Excel. ERROR : " + sErr);
            try
            {
                if (oExcel.AddNewWorkBook(ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    throw new System.Exception("Failed to add new  WorkBook. ERROR : " + sErr);


                
                oBS = new WrenchExcelLink.BorderStyle();            
                // Fixed task headers are light blue with bold white text.
                foreach (string tCol in arrTempCols)
                {
                    sColName = tCol;
                    // Row 1, column iRetVal. Each header advances iRetVal by one, so the columns
                    // stay contiguous.
                    if (oExcel.SetCellValue(1, iRetVal, sColName, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                        throw new System.Exception("Failed to set Value. ERROR : " + sErr);
                    oBS.InteriorColourIndex = WrenchExcelLink.FontColorIndex.FtColorIndexLightBlue;
                    oBS.FontColorIndex = WrenchExcelLink.FontColorIndex.FtColorIndexWhite;
                    oBS.FontBold = true;

                    if (AssignBorder(1, iRetVal, oBS, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                        throw new System.Exception("Failed to assign border. ERROR: " + sErr);
                    iRetVal = iRetVal + 1;
                }
                // Custom captions come from the CAPTION column and are skipped entirely when the
                // table is null or empty; they are pale blue.
                if (oDtTaskCustom!=null && oDtTaskCustom.Rows.Count>0)
                {
                    foreach (DataRow odr in oDtTaskCustom.Rows )
                    {
                        if (oExcel.SetCellValue(1, iRetVal, odr["CAPTION"].ToString(), ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                            throw new System.Exception("Failed to set Value. ERROR : " + sErr);
                        oBS.InteriorColourIndex = WrenchExcelLink.FontColorIndex.FtColorIndexPaleBlue;
                        oBS.FontColorIndex = WrenchExcelLink.FontColorIndex.FtColorIndexWhite;
                        oBS.FontBold = true;
                        if (AssignBorder(1, iRetVal, oBS, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                            throw new System.Exception("Failed to assign border. ERROR: " + sErr);
                        iRetVal = iRetVal + 1;
                    }
                }


                // Fixed document headers are grey and continue from the column after the last task
                // custom caption.
                foreach (string tCol in arrTempCols1)
                {
                    sColName = tCol;
                    if (oExcel.SetCellValue(1, iRetVal, sColName, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                        throw new System.Exception("Failed to set Value. ERROR : " + sErr);
                    oBS.InteriorColourIndex = WrenchExcelLink.FontColorIndex.FtColorIndexGrey;
                    oBS.FontColorIndex = WrenchExcelLink.FontColorIndex.FtColorIndexWhite;
                    oBS.FontBold = true;

                    if (AssignBorder(1, iRetVal, oBS, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                        throw new System.Exception("Failed to assign border. ERROR: " + sErr);
                    iRetVal = iRetVal + 1;

                }
                // Document custom captions are also pale blue and come last in row 1.
                if (oDtDocCustom != null && oDtDocCustom.Rows.Count > 0)
                {
                    foreach (DataRow odr in oDtDocCustom.Rows)
                    {
                        if (oExcel.SetCellValue(1, iRetVal, odr["CAPTION"].ToString(), ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                            throw new System.Exception("Failed to set Value. ERROR : " + sErr);
                        oBS.InteriorColourIndex = WrenchExcelLink.FontColorIndex.FtColorIndexPaleBlue;
                        oBS.FontColorIndex = WrenchExcelLink.FontColorIndex.FtColorIndexWhite;
                        oBS.FontBold = true;
                        if (AssignBorder(1, iRetVal, oBS, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                            throw new System.Exception("Failed to assign border. ERROR: " + sErr);
                        iRetVal = iRetVal + 1;
                    }
                }

                // Only the header row is autofitted, so column widths follow the header text.
                if (oExcel.AutoFit("A1", "IV1", ref sErr) == WrenchExcelLink.ReturnCodes.Failure)
                    throw new System.Exception("Failed to Autofit the columns. ERROR : " + sErr);
                // Checked only after the headers are written. Failing here goes to the catch, and
                // the finally still tries to close and quit Excel.
                if (oDMasters == null || oDMasters.Tables.Count == 0)
                    throw new System.Exception("Master details are not available.");
                iCount = 0;
                // Master table 0 is written to column 250 and each further table one column to the
                // left: table 1 at 249, table 2 at 248, and so on.
                iRetVal = 250;
                // One entry per master table. The switches below read indexes 0 to 11, so
                // oDMasters needs at least twelve tables in that order; fewer throw
                // IndexOutOfRangeException and the method returns -1.
                string[] arrMastersList = new string[oDMasters.Tables.Count];
                foreach (DataTable oDT in oDMasters.Tables )
                {
                    arrMastersList[iCount] = "";
                    // Each list is written upward from row 65536, so the values sit at the very
                    // bottom of the sheet.
                    iRowIndex = 65536;
                    if (oDT.Rows.Count > 0)
                    {
      
                       
                        foreach (DataRow oDR1 in oDT.Rows)
                        {
                            // Only the first column of each master row is written.
                            if (oExcel.SetCellValue(iRowIndex, iRetVal, oDR1[0].ToString(), ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                                throw new System.Exception("Failed to set Value. ERROR : " + sErr);
                    
                            iRowIndex = iRowIndex - 1;
                        }
                        // After n rows iRowIndex is 65536 - n, so the range starts at iRowIndex +
                        // 1. For a table named "IP" with 3 rows, the formula is
                        // "=$IP$65534:$IP$65536". The table name sits in the column position of
                        // the reference.
                        arrMastersList[iCount] = "=$" + oDT.TableName  + "$" + Convert.ToInt32(iRowIndex + 1) + ":$" + oDT.TableName  + "$65536";
                    }
                    else
                    {
                        // "Empty" is a marker that the validation loop treats like a column with
                        // no list, so it gets plain-text formatting.
                        arrMastersList[iCount] = "Empty";
                    }
                    iRetVal = iRetVal - 1;
                    iCount = iCount + 1;
                }
                sMastersList = "";
                sMastersList1 = "";
                // Reset to 0 and incremented before each use, so the validation loop starts again
                // at column 1 and lines up with the headers.
                iRetVal = 0;


                // One validation object is shared by every column. Fields not reassigned for a
                // column keep the values set for an earlier one.
                oValidate = new WrenchExcelLink.Validation();
                foreach (string tCol in arrTempCols)
                {
                    sColName = tCol;                   
                    iRetVal = iRetVal + 1;
                    sMastersList = "";
                    sMastersList1 = "";                  

                    // Maps each fixed task column to its source: a master-table range by index (2
                    // serves all the user columns), a literal comma list, or the PC/CWF markers
                    // for whole-number ranges. Columns not named here get text-only formatting.
                    switch (sColName)
                    {
                        case "Task Genealogy":
                            sMastersList = arrMastersList[0];
                            break;
                        case "Task Characteristics Group":
                            sMastersList = arrMastersList[1];
                            break;
                        case "Part Group":
                            sMastersList = arrMastersList[3];
                            break;
                        case "Part No":
                            sMastersList = arrMastersList[4];
                            break;
                        case "Document Genealogy":
                            sMastersList = arrMastersList[5];
                            break;
                        case "Document Origin Code":
                            sMastersList = arrMastersList[6];
                            break;
                        case "Document Origin Name":
                            sMastersList = arrMastersList[7];
                            break;
                        case "Approve Requirement Code":
                            sMastersList = arrMastersList[8];
                            break;
                        case "Approval Status Code":
                            sMastersList = arrMastersList[9];
                            break;
                        case "Workflow Team Name":
                            sMastersList = arrMastersList[10];
                            break;
                        case "Created By":
                        case "Scheduled By":
                        case "Issued By":
                        case "Completed By":
                        case "Workspace User":
                            sMastersList = arrMastersList[2];
                            break;
                        case "Task Priority":
                            sMastersList = "Low,Medium,High";
                            break;
                        case "Task Status":
                            sMastersList = "Created,Scheduled,WIP,Issued,Completed";
                            break;
                        case "Is Document Task":
                            sMastersList = "Yes,No";
                            break;
                        case "Is Milestone Task":
                            sMastersList = "Yes,No";
                            break;
                        case "Is Customer Schedule":
                            sMastersList = "Yes,No";
                            break;
                        case "Percentage Completed":
                            sMastersList1 = "PC";
                            break;
                        case "Customer Weightage Factor":
                            sMastersList1 = "CWF";
                            break;

                        default:
                            break;
                    }

                    // Plain columns, including those whose master table was empty, get text format
                    // "@" and no list formula. The other fields still hold what an earlier column
                    // left in them.
                    if ((sMastersList == "" && sMastersList1 == "") || (sMastersList == "Empty"))
                    {
                        oValidate.NumberFormat = "@";
                        oValidate.Formula1 = "";

                        // Applies to rows 2 to 65536 of this single column, leaving the header row
                        // unvalidated.
                        if (oExcel.ValidateData(2, iRetVal, 65536, iRetVal, oValidate, ref sErr) == WrenchExcelLink.ReturnCodes.Failure)
                            MessageBox.Show("Failed to set validation.ERROR :" + sErr);
                        continue;
                    }


                    // List columns: Formula1 is either the range formula built above or a literal
                    // list such as "Low,Medium,High".
                    if (sMastersList != "")
                    {
                        oValidate.NumberFormat = "@";
                        oValidate.DataValidateType = WrenchExcelLink.XlDVType.xlValidateList;
                        oValidate.DataValidateAlertStyle = WrenchExcelLink.XlDVAlertStyle.xlValidAlertStop;
                        oValidate.FormatConditionOperator = WrenchExcelLink.XlFormatConditionOperator.xlBetween;
                        oValidate.Formula1 = sMastersList;
                        // A list validation uses only Formula1, so the second bound is passed as
                        // Type.Missing.
                        oValidate.Formula2 = System.Type.Missing;

                    }
                    else if (sMastersList1 == "PC")
                    {
                        // Percentage Completed accepts whole numbers from 0 to 100.
                        oValidate.NumberFormat = "General";
                        oValidate.DataValidateType = WrenchExcelLink.XlDVType.xlValidateWholeNumber;
                        oValidate.DataValidateAlertStyle = WrenchExcelLink.XlDVAlertStyle.xlValidAlertStop;
                        oValidate.FormatConditionOperator = WrenchExcelLink.XlFormatConditionOperator.xlBetween;
                        oValidate.Formula1 = "0";
                        oValidate.Formula2 = 100;
                    }
                    else if (sMastersList1 == "CWF")
                    {
                        // Customer Weightage Factor accepts whole numbers from 1 to 9999.
                        oValidate.NumberFormat = "General";
                        oValidate.DataValidateType = WrenchExcelLink.XlDVType.xlValidateWholeNumber;
                        oValidate.DataValidateAlertStyle = WrenchExcelLink.XlDVAlertStyle.xlValidAlertStop;
                        oValidate.FormatConditionOperator = WrenchExcelLink.XlFormatConditionOperator.xlBetween;
                        oValidate.Formula1 = "1";
                        oValidate.Formula2 = 9999;
                    }

                    // These settings are shared by the list and number validations; blanks are
                    // allowed and entry is stopped on invalid input.
                    oValidate.IgnoreBlank = true;
                    oValidate.InCellDropdown = true;
                    oValidate.InputTitle = "";
                    oValidate.InputMessage = "";
                    oValidate.ErrorTitle = "Wrench Enterprise";

                    // The error text is chosen by the same branch order as the validation type
                    // above.
                    if (sMastersList != "")
                    {
                        oValidate.ErrorMessage = "Invalid data specified, Please select an item from the list.";
                    }
                    else if (sMastersList1 == "PC")
                    {
                        oValidate.ErrorMessage = "Invalid data specified, Please specify value between 0 and 100.";
                    }
                    else if (sMastersList1 == "CWF")
                    {
                         oValidate.ErrorMessage = "Invalid data specified, Please specify value between 1 and 9999.";
                    }
                    oValidate.ShowError = true;
                    // A failed validation only shows a message box; the loop moves on to the next
                    // column.
                    if (oExcel.ValidateData(2, iRetVal, 65536, iRetVal, oValidate, ref sErr) == WrenchExcelLink.ReturnCodes.Failure)
                        MessageBox.Show("Failed to set validation.ERROR :" + sErr);

                }
                // Steps iRetVal past the task custom columns without validating them. For example,
                // after 41 fixed columns and 3 custom ones, iRetVal is 44, so the document loop
                // starts at column 45.
                if (oDtTaskCustom != null && oDtTaskCustom.Rows.Count > 0)
                {
                    foreach (DataRow odr in oDtTaskCustom.Rows)
                    {
                        iRetVal = iRetVal + 1;
                    }
                    
                }
                // Validation for the document columns: Document Genealogy uses master 5, Sheet
                // Size master 11, Link Type a literal list, and all others plain text.
                foreach (string tCol in arrTempCols1)
                {
                    sColName = tCol;
                    iRetVal = iRetVal + 1;
                    sMastersList = "";
                    switch (sColName)
                    {
                        case "Document Genealogy":
                            sMastersList = arrMastersList[5];
                            break;                        
                        case "Sheet Size":
                            sMastersList = arrMastersList[11];
                            break;
                        case "Link Type":
                            sMastersList = "Link,Refer";
                            break;                        
                        default:
                            break;
                    }

                    // Document columns without a list get text format "@".
                    if (sMastersList == "")
                    {
                        oValidate.NumberFormat = "@";
                        oValidate.Formula1 = "";

                        if (oExcel.ValidateData(2, iRetVal, 65536, iRetVal, oValidate, ref sErr) == WrenchExcelLink.ReturnCodes.Failure)
                            MessageBox.Show("Failed to set validation.ERROR :" + sErr);

                        continue;
                    }
                    // NumberFormat is not set on this path, so it keeps the value last assigned in
                    // an earlier iteration.
                    oValidate.DataValidateType = WrenchExcelLink.XlDVType.xlValidateList;
                    oValidate.DataValidateAlertStyle = WrenchExcelLink.XlDVAlertStyle.xlValidAlertStop;
                    oValidate.FormatConditionOperator = WrenchExcelLink.XlFormatConditionOperator.xlBetween;
                    oValidate.Formula1 = sMastersList;
                    oValidate.Formula2 = System.Type.Missing;
                    oValidate.IgnoreBlank = true;
                    oValidate.InCellDropdown = true;
                    oValidate.InputTitle = "";
                    oValidate.InputMessage = "";
                    oValidate.ErrorTitle = "Wrench Enterprise";
                    oValidate.ErrorMessage = "Invalid data specified, Please select an item from the list.";
                    oValidate.ShowError = true;
                    if (oExcel.ValidateData(2, iRetVal, 65536, iRetVal, oValidate, ref sErr) == WrenchExcelLink.ReturnCodes.Failure)
                        MessageBox.Show("Failed to set validation.ERROR :" + sErr);
                }
                sSaveFilePath = "";
                // The workbook is already built when the dialog opens. Cancelling throws
                // "Operation was canceled." and the method returns -1.
                oSaveFileDialog  = new System.Windows.Forms.SaveFileDialog();
                oSaveFileDialog.RestoreDirectory = true;
                oSaveFileDialog.Filter = "Excel files (*.xls)|*.xls";
                
                if (oSaveFileDialog.ShowDialog() == DialogResult.Cancel)
                    throw new System.Exception("Operation was canceled."); 

                sSaveFilePath = oSaveFileDialog.FileName.ToString().Trim();
                // EndsWith is case-sensitive, so "Book.XLS" becomes "Book.XLS.xls" while "Book"
                // becomes "Book.xls".
                if (!sSaveFilePath.EndsWith(".xls")) sSaveFilePath = sSaveFilePath + ".xls";
                // Any existing file at the chosen path is deleted before SaveWorkbook writes the
                // new workbook.
                if (System.IO.File.Exists(sSaveFilePath)) System.IO.File.Delete(sSaveFilePath);
                // A save failure only shows a message box; the method then closes, quits and still
                // returns 1.
                if (oExcel.SaveWorkbook(sSaveFilePath, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    MessageBox.Show("Failed to Save Excel. ERROR : " + sErr);
                // Closes with Abandon after the explicit save above.
                if (oExcel.CloseWorkbook(WrenchExcelLink.SaveMode.Abandon, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    throw new System.Exception("Failed to close Excel. ERROR : " + sErr);
                
                if (oExcel.QuitApplication(ref sErr) == WrenchExcelLink.ReturnCodes.Failure)
                    MessageBox.Show("Failed to close the application. ERROR:" + sErr);
          
            }
            catch (System.Exception ex)
            {
                rsErr =ex.Message ;
                return -1;
            }
            finally
            {
                // The finally runs after both the success path and the catch's return -1. It
                // closes with the Save mode and quits again, and any errors from these calls are
                // swallowed.
                try
                {
                    if (oExcel.CloseWorkbook(WrenchExcelLink.SaveMode.Save, ref sErr) != WrenchExcelLink.ReturnCodes.Success)					   
                     throw new System.Exception("Failed to close Excel. ERROR : " + sErr);
                    if (oExcel.QuitApplication(ref sErr) == WrenchExcelLink.ReturnCodes.Failure)
                        MessageBox.Show("Failed to close the application. ERROR:" + sErr);
                }
                catch
                {
                }
            }


            return 1;
        }

        /// <summary>
        /// Applies one fixed border look to a single cell: solid interior, thin continuous edges on
        /// all four sides, and no diagonals or inner vertical line. The caller's colour and font
        /// fields are kept. It returns Success or Failure and puts the message in sErr instead of
        /// throwing.
        /// </summary>
        private WrenchExcelLink.ReturnCodes AssignBorder(int iRowIndex, int iColIndex, WrenchExcelLink.BorderStyle oBS, ref string sErr)
        {
            // Starts as Failure, so any exception caught below returns Failure.
            WrenchExcelLink.ReturnCodes iRetVal = WrenchExcelLink.ReturnCodes.Failure;

            try
            {

            // These border fields are reassigned on every call, so the caller only needs to set
            // colours and bold.
            oBS.InteriorPattern = WrenchExcelLink.XlPattern.xlPatternSolid;			
		    oBS.BrdDiagonalDownLineStyle = WrenchExcelLink.XlLineStyle.xlLineStyleNone;
            oBS.BrdDiagonalUpLineStyle = WrenchExcelLink.XlLineStyle.xlLineStyleNone;            
            oBS.BrdEdgeLeftLineStyle = WrenchExcelLink.XlLineStyle.xlContinuous;
            oBS.BrdEdgeLeftWeight = WrenchExcelLink.XlBorderWeight.xlThin;                     
            oBS.BrdEdgeLeftColorIndex = WrenchExcelLink.XlColorIndex.xlColorIndexAutomatic;			
			oBS.BrdEdgeTopLineStyle = WrenchExcelLink.XlLineStyle.xlContinuous;
            oBS.BrdEdgeTopWeight = WrenchExcelLink.XlBorderWeight.xlThin;            
            oBS.BrdEdgeTopColorIndex = WrenchExcelLink.XlColorIndex.xlColorIndexAutomatic;			
			oBS.BrdEdgeBottomLineStyle = WrenchExcelLink.XlLineStyle.xlContinuous;
            oBS.BrdEdgeBottomWeight = WrenchExcelLink.XlBorderWeight.xlThin;                
            oBS.BrdEdgeBottomColorIndex = WrenchExcelLink.XlColorIndex.xlColorIndexAutomatic;								
			oBS.BrdEdgeRightLineStyle = WrenchExcelLink.XlLineStyle.xlContinuous;
            oBS.BrdEdgeRightWeight = WrenchExcelLink.XlBorderWeight.xlThin;                
            oBS.BrdEdgeRightColorIndex = WrenchExcelLink.XlColorIndex.xlColorIndexAutomatic;            			
			oBS.BrdInsideVerticalLineStyle = WrenchExcelLink.XlLineStyle.xlLineStyleNone;
			
            // Calls the link's own AssignBorder with the completed style; a non-success code is
            // turned into an exception and caught below.
            if (oExcel.AssignBorder(iRowIndex, iColIndex, oBS, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                throw new System.Exception("Failed to assign border. ERROR : " + sErr);

            // Reached only after the link call succeeded.
            iRetVal = WrenchExcelLink.ReturnCodes.Success;
            }
            catch (System.Exception  ex)
            {
                sErr = ex.Message;
            }

            return iRetVal;
           
        }
        /// <summary>
        /// Creates and saves an empty workbook in an invisible session, adding ".xls" when missing
        /// and deleting any existing file first. Link failures only show message boxes, so it
        /// returns 1 unless an exception is thrown, for example by File.Delete. The finally then
        /// closes with the Save mode and quits again, swallowing any errors.
        /// </summary>
        public int CreateExcelFile (string sFileName, ref string rsErr)
        {
            string sErr = string.Empty;

            try
            {
                //Invoke excel application
                if (oExcel.StartExcel(WrenchExcelLink.ShowMode.Invisible, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    MessageBox.Show("Failed to run Excel. ERROR : " + sErr);
                //Add new workbook
                if (oExcel.AddNewWorkBook(ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    MessageBox.Show("Failed to add new  WorkBook. ERROR : " + sErr);
                //Save Workbook              
                if (!sFileName.EndsWith(".xls")) sFileName = sFileName + ".xls";
                // The same case-sensitive suffix rule as the template save applies above, so
                // "a.XLS" gets ".xls" appended before this check.
                if (System.IO.File.Exists(sFileName))
                    System.IO.File.Delete(sFileName);
                // A failed save shows a message box, but the method still returns 1.
                if (oExcel.SaveWorkbook(sFileName, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    MessageBox.Show("Failed to Save Excel. ERROR : " + sErr);
                //Quit Excel Application
                if (oExcel.QuitApplication(ref sErr) == WrenchExcelLink.ReturnCodes.Failure)
                    MessageBox.Show("Failed to close the application. ERROR:" + sErr);

            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
            finally
            {
                try
                {
                    if (oExcel.CloseWorkbook(WrenchExcelLink.SaveMode.Save, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                        throw new System.Exception("Failed to close Excel. ERROR : " + sErr);
                    if (oExcel.QuitApplication(ref sErr) == WrenchExcelLink.ReturnCodes.Failure)
                        MessageBox.Show("Failed to close the application. ERROR:" + sErr);
                }
                catch
                {
                }
            }

            return 1;
        }
        /// <summary>
        /// Exports one DataTable to a new workbook in an invisible session. Column captions go in
        /// row 1, grey with bold white text; each DataRow goes in the rows below, with borders and
        /// a number format per cell. Date columns are written as formatted text. The user picks the
        /// target through a save dialog pre-filled with the table name. Link failures during start,
        /// add and save only show message boxes; cell-level failures and a cancelled dialog return
        /// -1.
        /// </summary>
        public int WriteToExcel(DataTable oDtSourceData, ref string rsErr)
        {
            string sErr = string.Empty;
            // One style object is shared by header and body cells. Each phase resets the colour
            // and bold fields before applying it.
            WrenchExcelLink.BorderStyle oBS = new WrenchExcelLink.BorderStyle();
            WrenchExcelLink.Validation oValidate = new WrenchExcelLink.Validation();
            try
            {
                //Invoke excel application
                if (oExcel.StartExcel(WrenchExcelLink.ShowMode.Invisible, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    MessageBox.Show("Failed to run Excel. ERROR : " + sErr);
                //Add new workbook
                if (oExcel.AddNewWorkBook(ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    MessageBox.Show("Failed to add new  WorkBook. ERROR : " + sErr);
                // 1-based row and column counters; headers go in row 1, starting at column 1.
                int iRowcnt = 1;
                int iColcnt = 1;
                foreach (DataColumn oDC in oDtSourceData.Columns )
                {
                    // Caption is written rather than ColumnName; an unset Caption returns the
                    // ColumnName.
                    if (oExcel.SetCellValue(iRowcnt, iColcnt, oDC.Caption.ToString (), ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                        throw new System.Exception("Failed to set Value. ERROR : " + sErr);
                    oBS.InteriorColourIndex = WrenchExcelLink.FontColorIndex.FtColorIndexGrey;
                    oBS.FontColorIndex = WrenchExcelLink.FontColorIndex.FtColorIndexWhite;
                    oBS.FontBold = true;
                    // Calls the link's AssignBorder directly rather than the private helper, so
                    // the border line fields are whatever this style object holds.
                    if (oExcel.AssignBorder(iRowcnt, iColcnt, oBS, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                        throw new System.Exception("Failed to assign border. ERROR : " + sErr);
                    oValidate.NumberFormat = "General";

                    // This overload formats a single cell; header cells get "General".
                    if (oExcel.ValidateData(iRowcnt, iColcnt, oValidate, ref sErr) == WrenchExcelLink.ReturnCodes.Failure)
                        MessageBox.Show("Failed to set validation.ERROR :" + sErr);

                    iColcnt = iColcnt + 1;


                }
                // Data starts on row 2, directly under the headers.
                iRowcnt = iRowcnt + 1;
                iColcnt = 1;
                System.DateTime dt ;
                foreach (DataRow odr in oDtSourceData.Rows )
                {
                    // Each row starts again at column 1, matching the header order.
                    iColcnt = 1;
                    foreach (DataColumn oDC in oDtSourceData.Columns)
                    {
                        // Dates are written as text in the form day-abbreviated month-year,
                        // followed by a 24-hour time. A DBNull date falls to the
                        // else branch and is written as "".
                        if (oDC.DataType == typeof(System.DateTime ) && odr[oDC.ColumnName] != System.DBNull.Value)
                        {
                            // Only non-null DateTime values reach this cast, because of the DBNull
                            // check.
                            dt = (DateTime)odr[oDC.ColumnName];
                            // The month abbreviation comes from DateTime.ToString with the current
                            // culture.
                            if (oExcel.SetCellValue(iRowcnt, iColcnt, dt.ToString ("dd-MMM-yyyy HH:mm"), ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                                throw new System.Exception("Failed to set Value. ERROR : " + sErr);
                        }
                        else
                        {
                            // Non-date values and null dates are written as their ToString text;
                            // DBNull becomes "".
                            if (oExcel.SetCellValue(iRowcnt, iColcnt, odr[oDC.ColumnName].ToString (), ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                                throw new System.Exception("Failed to set Value. ERROR : " + sErr);
                        }
                        // Body cells use the "None" colour indexes and are not bold, so only the
                        // header row stands out.
                        oBS.InteriorColourIndex = WrenchExcelLink.FontColorIndex.FtColorIndexNone ;
                        oBS.FontColorIndex = WrenchExcelLink.FontColorIndex.FtColorIndexNone ;
                        oBS.FontBold = false;
                        if (oExcel.AssignBorder(iRowcnt, iColcnt, oBS, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                            throw new System.Exception("Failed to assign border. ERROR : " + sErr);

                        // Date columns get an Excel date-time number format; Excel reads "mm"
                        // after "hh" as minutes. All other columns get "General".
                        oValidate.NumberFormat = oDC.DataType == typeof(System.DateTime) ? "dd-mmm-yyyy hh:mm" : "General";
                        if (oExcel.ValidateData(iRowcnt, iColcnt, oValidate, ref sErr) == WrenchExcelLink.ReturnCodes.Failure)
                            MessageBox.Show("Failed to set validation.ERROR :" + sErr);
                       
                        iColcnt = iColcnt + 1;
                    }

                    iRowcnt = iRowcnt + 1;
                }

                // Only the header row is autofitted, so column widths follow the captions.
                if (oExcel.AutoFit("A1", "IV1", ref sErr) == WrenchExcelLink.ReturnCodes.Failure)
                    throw new System.Exception("Failed to Autofit the columns. ERROR : " + sErr);
                string sSaveFilePath;
                sSaveFilePath = "";
                System.Windows.Forms.SaveFileDialog oSaveFileDialog;
                oSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
                oSaveFileDialog.RestoreDirectory = true;
                oSaveFileDialog.Filter = "Excel files (*.xls)|*.xls";                
                // The dialog starts with the table's name as the suggested file name.
                oSaveFileDialog.FileName = oDtSourceData.TableName;
                // Cancelling throws, so the method returns -1 and the finally still tries to close
                // and quit.
                if (oSaveFileDialog.ShowDialog () == DialogResult.Cancel )
                    throw new System.Exception("Operation was Cancelled.");            
                
                sSaveFilePath = oSaveFileDialog.FileName.ToString().Trim();
                // Case-sensitive suffix check, the same rule as in the template save: "Data"
                // becomes "Data.xls".
                if (!sSaveFilePath.EndsWith(".xls")) sSaveFilePath = sSaveFilePath + ".xls";
                // An existing file at the path is deleted first, so SaveWorkbook writes a new
                // file.
                if (System.IO.File.Exists(sSaveFilePath)) System.IO.File.Delete(sSaveFilePath);
                // A failed save only shows a message box, and the method still returns 1.
                if (oExcel.SaveWorkbook(sSaveFilePath, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                    MessageBox.Show("Failed to Save Excel. ERROR : " + sErr);
                //Quit Excel Application
                if (oExcel.QuitApplication(ref sErr) == WrenchExcelLink.ReturnCodes.Failure)
                    MessageBox.Show("Failed to close the application. ERROR:" + sErr);


            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
            finally
            {
                try
                {
                    // Runs on both the success and failure paths. It closes with the Save mode and
                    // quits; errors are swallowed and do not change the return value.
                    if (oExcel.CloseWorkbook(WrenchExcelLink.SaveMode.Save, ref sErr) != WrenchExcelLink.ReturnCodes.Success)
                        throw new System.Exception("Failed to close Excel. ERROR : " + sErr);
                    if (oExcel.QuitApplication(ref sErr) == WrenchExcelLink.ReturnCodes.Failure)
                        MessageBox.Show("Failed to close the application. ERROR:" + sErr);
                }
                catch
                {
                }
            }




            return 1;
        }

        #endregion

        #region Context Specific Public "const/enums" definitions

        /// <summary>
        /// Codes stored in a mapping row's CHAR_MODE: 0 targets a sheet range (LOCATION = sheet,
        /// CONTAINER = address), 1 a built-in document property named by CONTAINER, and 2 a custom
        /// document property. Being int constants, they match the int parsed from CHAR_MODE
        /// directly in the switch statements.
        /// </summary>
        public static class FieldType
        {
            public const int AttributeValue = 0;
            public const int FileProperties = 1;
            public const int CustomFileProperties = 2;
        }     

        #endregion

        #region Context Specific Private Data Members & Methods

        /// <summary>
        /// Created once per ExcelInterface and shared by every instance method. Each of those
        /// methods starts Excel on it and tries to quit at the end, so the same object is reused
        /// from call to call.
        /// </summary>
        WrenchExcelLink oExcel = new WrenchExcelLink();

        #endregion
    }
}
