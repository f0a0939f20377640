/*
 * Builds the printable data for one transmittal and renders it through RDLC reports in a WinForms
 * ReportViewer. GetTransData runs two batches of SQL through oTools.GetData: the first reads the
 * custom properties configured for the report type and, optionally, the releasing user; the second
 * reads the transmittal, order, recipients, documents and one table per custom property. It then
 * merges the property columns into the document and order tables and builds an index from column
 * name to table position. MapXSDfields reads the report's field mappings and RDLC/XSD list, loads
 * up to five XSD schemas, and fills each through PrintDataSet. ShowTransPrintReport then opens the
 * viewer dialog, or loads the main RDLC directly and supplies subreport data through
 * DemoSubreportProcessingEventHandler. Every step returns 1 on success or -1 with a message in its
 * ref error string, and stops at the first failure.
 */
using System;
using System.IO;
using System . Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Collections;
using Win = System.Windows.Forms;
using Microsoft . Reporting . WinForms;
using System.Collections . ObjectModel;


namespace CustomReportsInt
{
    #region Get Transmittal Data

    /// <summary>
    /// Holds the report type, tools and viewer for one print job. The subreport fields are written
    /// by ShowTransPrintReport and read later by the subreport event, so one instance should render
    /// one report at a time; GetTransData is the public entry point that drives the rest.
    /// </summary>
    public class cGetPrintData
    {

        /// <summary>
        /// Subreport datasets parked here because SubreportProcessing callbacks receive no other
        /// route to them; they are assigned only on the no-dialog path of ShowTransPrintReport, and
        /// a null entry means that subreport slot has no schema.
        /// </summary>
        DataSet moDs2 = null;
        DataSet moDs3 = null;
        DataSet moDs4 = null;
        DataSet moDs5 = null;

        /// <summary>
        /// Cast to int and used as REPORT_ID in every configuration query, so the enum values have
        /// to match REPORT_ID rows in RPT_TEMPLATE_MAP; the subreport handler also adds data only
        /// when this equals Transmittals.
        /// </summary>
        Shared.Enumerators.ReportType eRptType;
        /// <summary>
        /// Receives the report on the no-dialog path and is passed to the dialog otherwise; the
        /// first constructor keeps this new instance, while the second replaces it with the
        /// caller's viewer.
        /// </summary>
        ReportViewer oRep = new Microsoft.Reporting.WinForms.ReportViewer();
        /// <summary>
        /// Shared helper that supplies the database access (GetData with Native), ApplicationPath
        /// for locating XSD and RDLC files, and CompileSQL for the login name placed in a query.
        /// </summary>
        Shared.Tools oTools ;
       
        int iRptTempId = 0;

        /// <summary>
        /// Uses the viewer created by the field initializer; only the tools reference and the
        /// report type are stored.
        /// </summary>
        public cGetPrintData(Shared.Enumerators.ReportType eRptType, ref Shared.Tools roTools)
        {
            this.oTools = roTools;
            this.eRptType = eRptType;
        }

        /// <summary>
        /// Same as the first constructor but renders into the caller's viewer, so a report loaded
        /// on the no-dialog path ends up in a control the caller already owns.
        /// </summary>
        public cGetPrintData(Shared.Enumerators.ReportType eRptType, ref Shared.Tools roTools, ref ReportViewer roRptViewer)
        {
            this.oTools = roTools;
            this.eRptType = eRptType;
            this.oRep = roRptViewer;
        }

        /// <summary>
        /// Takes the transmittal tables from GetTransData (oDsTransDet) and the FIELD_NAME to
        /// TABLE_INDEX lookup (oDsFldTblIndex), reads the report's mapping configuration, builds
        /// one empty DataSet per XSD of the report, fills each with PrintDataSet and hands them to
        /// ShowTransPrintReport. Returns 1 on success; any other value comes with a message in
        /// rsErr.
        /// </summary>
        private int MapXSDfields(bool bHideGui, ref DataSet oDsTransDet, ref DataSet oDsFldTblIndex, ref string rsErr)
        {
            int iStatus = 1;
            int iNoRdlc = 0;
            int iReportId = 0;
            string[] sSQL = new string[4];
            DataSet oDsXSDdet = new DataSet();

            try
            {
                // The enum's integer value is the REPORT_ID filter in all four queries below.
                iReportId = (int)this.eRptType;

                // Direct mappings: one row per XSD field tied to a listed field (FIELD_ID > 0);
                // FIELD_NAME names the column in the transmittal data that fills it.
                sSQL[0] = @"*," +
                @"SELECT RFM.RPT_TEMPLATE_ID, RFM.XSD_FIELD_ID, RXM.RDLC_FILE_ID, RXM.XSD_NAME, " +
                @" RXM.XSD_FIELD_NAME, RFM.FIELD_ID, RAFL.REPORT_ID, RAFL.FIELD_NAME " +
                @" FROM RPT_FIELD_MAP RFM INNER JOIN " +
                @" RPT_XSD_MST RXM ON RFM.XSD_FIELD_ID = RXM.XSD_FIELD_ID INNER JOIN " +
                @" RPT_ALL_FIELDS_LIST RAFL ON RFM.FIELD_ID = RAFL.FIELD_ID INNER JOIN " +
                @" RPT_TEMPLATE_MAP RTM ON RFM.RPT_TEMPLATE_ID = RTM.RPT_TEMPLATE_ID " +
                @" WHERE RFM.FIELD_ID > 0 AND RTM.REPORT_ID = " + iReportId;

                // Distinct XSD names reached by either kind of mapping, direct or custom property;
                // UNION removes names that appear in both halves.
                sSQL[1] = @"*," +
                "select distinct XSD_NAME FROM ( " + 
                @" select RXM.XSD_NAME FROM " +
                @" RPT_FIELD_MAP RFM INNER JOIN " +
                @" RPT_XSD_MST RXM ON RFM.XSD_FIELD_ID = RXM.XSD_FIELD_ID INNER JOIN " +
                @" RPT_ALL_FIELDS_LIST RAFL ON RFM.FIELD_ID = RAFL.FIELD_ID INNER JOIN " +
                @" RPT_TEMPLATE_MAP RTM ON RFM.RPT_TEMPLATE_ID = RTM.RPT_TEMPLATE_ID " +
                @" WHERE RTM.REPORT_ID = " + iReportId +

                " union " +
                @" SELECT " +
                @" RXM.XSD_NAME " +
                @" FROM RPT_FIELD_MAP RFM INNER JOIN " +
                @" RPT_XSD_MST RXM ON RFM.XSD_FIELD_ID = RXM.XSD_FIELD_ID INNER JOIN " +
                @" RPT_TEMPLATE_MAP RTM ON RFM.RPT_TEMPLATE_ID = RTM.RPT_TEMPLATE_ID " +
                @" WHERE RFM.CL_ID IS NOT NULL AND RTM.REPORT_ID = " + iReportId + " ) B ";
                

                // RDLC files of the report's template with the XSD that describes each; ORDER BY
                // MAIN_RDLC DESC puts the main report first, so row 0 supplies the main schema and
                // the RDLC path, and later rows become subreport slots 2 to 5.
                sSQL[2] = @"*," +
                @"SELECT RTD.RDLC_FILE_ID,RTD.MAIN_RDLC,RDLC_FILE_NAME,B.XSD_NAME FROM RPT_TEMPLATE_MAP RTM INNER JOIN " +
                @" RPT_TEMPLATE_DET RTD ON RTM.TEMPLATE_ID = RTD.TEMPLATE_ID INNER JOIN " +
                @" (SELECT DISTINCT RDLC_FILE_ID,XSD_NAME FROM RPT_XSD_MST ) B " +
                @" ON B.RDLC_FILE_ID = RTD.RDLC_FILE_ID WHERE RTM.REPORT_ID = " + iReportId +
                " ORDER BY RTD.MAIN_RDLC DESC";

                // Custom property mappings: XSD fields tied to a CL_ID/CH_ID pair rather than a
                // listed field; DOCUMENT, CL_ID and CH_ID are later combined into a CUST_ column
                // name.
                sSQL[3] = @"*," +
                @"SELECT RFM.RPT_TEMPLATE_ID, RFM.XSD_FIELD_ID, RFM.CL_ID,RFM.CH_ID,RFM.DOCUMENT, " +
                @" RXM.RDLC_FILE_ID, RXM.XSD_NAME,  " +
                @" RXM.XSD_FIELD_NAME, RFM.FIELD_ID, RTM.REPORT_ID " +
                @" FROM RPT_FIELD_MAP RFM INNER JOIN " +
                @" RPT_XSD_MST RXM ON RFM.XSD_FIELD_ID = RXM.XSD_FIELD_ID INNER JOIN " +
                @" RPT_TEMPLATE_MAP RTM ON RFM.RPT_TEMPLATE_ID = RTM.RPT_TEMPLATE_ID " +
                @" WHERE RFM.CL_ID IS NOT NULL AND RTM.REPORT_ID = " + iReportId;


                // The code below reads the result tables by position, relying on table i holding
                // the rows of sSQL[i]; a non-1 status is returned unchanged with GetData's
                // message.
                iStatus = oTools.GetData(oTools .Native, sSQL, ref oDsXSDdet, ref rsErr);

                if (iStatus != 1)
                {
                    goto Cleanup;
                }
                else
                {
                    // All four tables are needed because tables 0, 2 and 3 are indexed directly
                    // below.
                    if (oDsXSDdet == null || oDsXSDdet.Tables.Count != 4)
                    {
                        iStatus = -1;
                        rsErr = "Unable to get custom property details";
                        goto Cleanup;
                    }
                    
                    // Keys let PrintDataSet call Rows.Find with an XSD column name; setting a key
                    // throws if an XSD_FIELD_NAME repeats within a table, and the catch turns that
                    // into -1.
                    oDsXSDdet.Tables[0].PrimaryKey = new DataColumn[] { oDsXSDdet.Tables[0].Columns["XSD_FIELD_NAME"] };
                    oDsXSDdet.Tables[3].PrimaryKey = new DataColumn[] { oDsXSDdet.Tables[3].Columns["XSD_FIELD_NAME"] };
                    oDsXSDdet.AcceptChanges();

                     if (oDsXSDdet.Tables[2].Rows.Count < 1)
                     {
                         iStatus = -1;
                         rsErr = "No RDLC's found";
                         goto Cleanup;
                     }

                    // At least one mapping of either kind must exist, otherwise every printed
                    // column would be blank.
                    if ((oDsXSDdet.Tables[0].Rows.Count + oDsXSDdet.Tables[3].Rows.Count) < 1)
                    {
                        iStatus = -1;
                        rsErr = "Fields not mapped.";
                        goto Cleanup;
                    }
                    DataSet oDs = new DataSet();
                    DataSet oDs2 = new DataSet();
                    DataSet oDs3 = new DataSet();
                    DataSet oDs4 = new DataSet();
                    DataSet oDs5 = new DataSet();


                    if (oDsXSDdet.Tables[2].Rows.Count < 1)
                    {
                        iStatus = -1;
                        rsErr = "XSD not found";
                        goto Cleanup;
                    }

                    // One XSD per RDLC row: row 0 fills oDs (main report) and rows 1 to 4 fill
                    // oDs2 to oDs5, so the count picks how many slots get a schema.
                    iNoRdlc = oDsXSDdet.Tables[2].Rows.Count;
                    switch (iNoRdlc)
                    {
                        case 1:
                            // The file is read from ApplicationPath plus XSD_NAME; ReadXmlSchema
                            // creates the tables and columns with no rows, and a missing file
                            // throws into the catch below.
                            StreamReader oSw = new StreamReader(oTools.ApplicationPath + "\\" + oDsXSDdet.Tables[2].Rows[0]["XSD_NAME"].ToString());
                            oDs.ReadXmlSchema(oSw);
                            // Unused slots are set to null so the PrintDataSet calls, the report
                            // loading and the subreport handler all skip them.
                            oDs2 = null;
                            oDs3 = null;
                            oDs4 = null;
                            oDs5 = null;
                            break;
                        case 2:
                            StreamReader oSw1 = new StreamReader(oTools.ApplicationPath + "\\" + oDsXSDdet.Tables[2].Rows[0]["XSD_NAME"].ToString());
                            oDs.ReadXmlSchema(oSw1);
                            StreamReader oSw2 = new StreamReader(oTools.ApplicationPath + "\\" + oDsXSDdet.Tables[2].Rows[1]["XSD_NAME"].ToString());
                            oDs2.ReadXmlSchema(oSw2);
                            oDs3 = null;
                            oDs4 = null;
                            oDs5 = null;
                            break;
                        case 3:
                            StreamReader oSw3 = new StreamReader(oTools.ApplicationPath + "\\" + oDsXSDdet.Tables[2].Rows[0]["XSD_NAME"].ToString());
                            oDs.ReadXmlSchema(oSw3);
                            StreamReader oSw4 = new StreamReader(oTools.ApplicationPath + "\\" + oDsXSDdet.Tables[2].Rows[1]["XSD_NAME"].ToString());
                            oDs2.ReadXmlSchema(oSw4);
                            StreamReader oSw5 = new StreamReader(oTools.ApplicationPath + "\\" + oDsXSDdet.Tables[2].Rows[2]["XSD_NAME"].ToString());
                            oDs3.ReadXmlSchema(oSw5);
                            oDs4 = null;
                            oDs5 = null;
                            break;
                        case 4:
                            StreamReader oSw6 = new StreamReader(oTools.ApplicationPath + "\\" + oDsXSDdet.Tables[2].Rows[0]["XSD_NAME"].ToString());
                            oDs.ReadXmlSchema(oSw6);
                            StreamReader oSw7 = new StreamReader(oTools.ApplicationPath + "\\" + oDsXSDdet.Tables[2].Rows[1]["XSD_NAME"].ToString());
                            oDs2.ReadXmlSchema(oSw7);
                            StreamReader oSw8 = new StreamReader(oTools.ApplicationPath + "\\" + oDsXSDdet.Tables[2].Rows[2]["XSD_NAME"].ToString());
                            oDs3.ReadXmlSchema(oSw8);
                            StreamReader oSw9 = new StreamReader(oTools.ApplicationPath + "\\" + oDsXSDdet.Tables[2].Rows[3]["XSD_NAME"].ToString());
                            oDs4.ReadXmlSchema(oSw9);
                            oDs5 = null;
                            break;
                        case 5:
                            StreamReader oSw10 = new StreamReader(oTools.ApplicationPath + "\\" + oDsXSDdet.Tables[2].Rows[0]["XSD_NAME"].ToString());
                            oDs.ReadXmlSchema(oSw10);
                            StreamReader oSw11 = new StreamReader(oTools.ApplicationPath + "\\" + oDsXSDdet.Tables[2].Rows[1]["XSD_NAME"].ToString());
                            oDs2.ReadXmlSchema(oSw11);
                            StreamReader oSw12 = new StreamReader(oTools.ApplicationPath + "\\" + oDsXSDdet.Tables[2].Rows[2]["XSD_NAME"].ToString());
                            oDs3.ReadXmlSchema(oSw12);
                            StreamReader oSw13 = new StreamReader(oTools.ApplicationPath + "\\" + oDsXSDdet.Tables[2].Rows[3]["XSD_NAME"].ToString());
                            oDs4.ReadXmlSchema(oSw13);
                            StreamReader oSw14 = new StreamReader(oTools.ApplicationPath + "\\" + oDsXSDdet.Tables[2].Rows[4]["XSD_NAME"].ToString());
                            oDs5.ReadXmlSchema(oSw14);
                            break;
                        // More than five RDLC rows; zero rows were rejected earlier.
                        default:
                            iStatus = -1;
                            rsErr = "This module can support only upto 5 subreports";
                            goto Cleanup;
                    }

                   
                    // Fills the main dataset first, then each subreport dataset in slot order,
                    // stopping at the first failure with PrintDataSet's message left in rsErr.
                    if (oDs != null)
                    {
                        iStatus = PrintDataSet(ref oDs, ref oDsTransDet, ref oDsXSDdet, ref oDsFldTblIndex, ref rsErr);
                        if (iStatus != 1)
                            goto Cleanup ;
                        
                    }

                    if (oDs2 != null)
                    {
                        iStatus = PrintDataSet(ref oDs2, ref oDsTransDet, ref oDsXSDdet, ref oDsFldTblIndex, ref rsErr);
                        if (iStatus != 1)
                            goto Cleanup;
                    }

                    if (oDs3 != null)
                    {
                        iStatus = PrintDataSet(ref oDs3, ref oDsTransDet, ref oDsXSDdet, ref oDsFldTblIndex, ref rsErr);
                        if (iStatus != 1)
                            goto Cleanup;
                    }
                    if (oDs4 != null)
                    {
                        iStatus = PrintDataSet(ref oDs4, ref oDsTransDet, ref oDsXSDdet, ref oDsFldTblIndex, ref rsErr);
                        if (iStatus != 1)
                            goto Cleanup;
                    }

                    if (oDs5 != null)
                    {
                        iStatus = PrintDataSet(ref oDs5, ref oDsTransDet, ref oDsXSDdet, ref oDsFldTblIndex, ref rsErr);
                        if (iStatus != 1)
                            goto Cleanup;
                    }

                    // Only reached when every present dataset was filled; its status becomes this
                    // method's result.
                    iStatus = ShowTransPrintReport(bHideGui,ref oDsXSDdet, ref oDs, ref oDs2, ref oDs3, ref oDs4, ref oDs5, ref rsErr);

                }

            }

            catch(Exception exc)
            {
            
                // Any exception, such as a missing XSD file or a duplicate key, becomes -1 with
                // the exception text.
                iStatus = -1;
                rsErr = exc.Message;
            }
        Cleanup:
            return iStatus;
        }

        /// <summary>
        /// Renders the filled datasets: with bHideGui false it opens frmRptViewer modally with
        /// everything passed in, otherwise it loads the main RDLC into oRep here. oDsXSDdet must
        /// still hold the RDLC list as table 2 with the main report in row 0.
        /// </summary>
        private int ShowTransPrintReport(bool bHideGui, ref  DataSet oDsXSDdet, ref DataSet oDs1, ref DataSet oDs2, ref  DataSet oDs3, ref  DataSet oDs4, ref  DataSet oDs5, ref string rsErr)
        {
            int iStatus = 1;

            try
            {
                // The dialog path receives the viewer and all datasets and returns only when the
                // dialog closes.
                if (!bHideGui)
                {
                    frmRptViewer ofrmRptViewer = new frmRptViewer("Transmittal Print", ref oRep, bHideGui, ref oDsXSDdet, ref oDs1, ref oDs2, ref oDs3, ref oDs4, ref  oDs5, ref oTools, ref rsErr);
                    ofrmRptViewer.ShowDialog();
                }
                else
                {
                    // Copied to fields before the handler is attached, because the handler reads
                    // them when the report processes its subreports.
                    moDs2 = oDs2;
                    moDs3 = oDs3;
                    moDs4 = oDs4;
                    moDs5 = oDs5;
                    try
                    {
                        // Detaching first keeps a repeated call on the same instance from
                        // registering the handler twice, which would add every subreport data
                        // source twice.
                        oRep.LocalReport.SubreportProcessing -= new SubreportProcessingEventHandler(DemoSubreportProcessingEventHandler);
                    }
                    catch 
                    { }
                    // Clears sources left by an earlier render so only the current main table is
                    // bound.
                    oRep.LocalReport.DataSources.Clear();
                    oRep.LocalReport.SubreportProcessing += new SubreportProcessingEventHandler(DemoSubreportProcessingEventHandler);

                    if (oDs1 != null)
                    {
                        // The source name is DataSetName plus "_" plus the first table's name; for
                        // a schema whose DataSet is named A with a first table B it is "A_B",
                        // which has to match the dataset name used inside the RDLC.
                        oRep.LocalReport.DataSources.Add(new ReportDataSource(oDs1.DataSetName + "_" + oDs1.Tables[0].TableName, oDs1.Tables[0]));
                        // Row 0 of the RDLC list is the main report because of the MAIN_RDLC DESC
                        // ordering; the path is ApplicationPath plus RDLC_FILE_NAME.
                        oRep.LocalReport.ReportPath = this.oTools.ApplicationPath + "\\" + oDsXSDdet.Tables[2].Rows[0]["RDLC_FILE_NAME"].ToString();
                        oRep.RefreshReport();
                    }

                }
            }

            catch (Exception exc)
            {
                iStatus = -1;
                rsErr = "Unable to print Report\n" + exc.Message;
            }
        
            return iStatus;
        }
        
       
        /// <summary>
        /// Called by LocalReport each time a subreport needs data. For Transmittals reports it adds
        /// the first table of every non-null subreport dataset, so each subreport receives all of
        /// them and picks its own by the "DataSetName_TableName" name; for any other report type
        /// nothing is added.
        /// </summary>
        void DemoSubreportProcessingEventHandler(object sender, SubreportProcessingEventArgs e)
        {
            if (eRptType == Shared.Enumerators.ReportType.Transmittals)
            {

                if (moDs2 != null)
                {

                    e.DataSources.Add(new ReportDataSource(moDs2.DataSetName + "_" + moDs2.Tables[0].TableName, moDs2.Tables[0]));
                }
                if (moDs3 != null)
                {
                    e.DataSources.Add(new ReportDataSource(moDs3.DataSetName + "_" + moDs3.Tables[0].TableName, moDs3.Tables[0]));
                }

                if (moDs4 != null)
                {
                    e.DataSources.Add(new ReportDataSource(moDs4.DataSetName + "_" + moDs4.Tables[0].TableName, moDs4.Tables[0]));
                }

                if (moDs5 != null)
                {
                    e.DataSources.Add(new ReportDataSource(moDs5.DataSetName + "_" + moDs5.Tables[0].TableName, moDs5.Tables[0]));
                }
            }

        } 
       
       
        /// <summary>
        /// Fills the first table of a schema-only dataset from the transmittal tables. Each schema
        /// column is matched to a transmittal field, either directly through table 0 of oDsXSDdet
        /// or as a custom property through table 3, and then to a table position through
        /// oDsFldTblIndex. A single multi-row source table yields one print row per source row;
        /// otherwise one print row is built from row 0 of each source table. Returns 1, or -1 with
        /// a message.
        /// </summary>
        private int PrintDataSet(ref DataSet oDs1, ref DataSet oDsTransDet, ref DataSet oDsXSDdet, ref DataSet oDsFldTblIndex, ref string rsErr)
        {
            int iStatus = 1;
            object oTmpObj = new object();
            DataRow oDrCust, oDrFldTblIndex, oDrPrint;
            int iRows = 0, iTblIndex = 0;
            bool bMultiRowTbl = false, bSingleRowTbl = false, bNullTbl = false;
            int iCntr = 0;
            ArrayList oAlTblFldIndex = new ArrayList();
            ArrayList oAlFldNames = new ArrayList();
            ArrayList oAlTblIndex = new ArrayList();

            // Placeholders; they are replaced by arrays sized to the mapped columns once the
            // column loop has run.
            int[] iFldTblIndex = new int[9];
            int[] iTableIndexes = new int[9];
            string[] sFldNames = new string[9];
            try
            {

                if (oDs1 != null)
                {

                    // Builds three lists: per column, its source table index and field name (kept
                    // aligned with the column order), and the distinct table indexes used.
                    foreach (DataColumn oDc in oDs1.Tables[0].Columns)
                    {
                        // Entry count before this column, compared afterwards to tell whether the
                        // column was mapped.
                        int iEntries = oAlTblFldIndex.Count;
                        oTmpObj = oDc.ColumnName.ToUpper();
                        // Lookup by XSD field name against the direct mappings keyed in
                        // MapXSDfields.
                        oDrCust = oDsXSDdet.Tables[0].Rows.Find(oTmpObj);
                        if (oDrCust != null)
                        {
                            // The mapped FIELD_NAME is then looked up in the field index, which
                            // gives the transmittal table that holds that column.
                            oTmpObj = oDrCust["FIELD_NAME"].ToString().ToUpper();
                            oDrFldTblIndex = oDsFldTblIndex.Tables[0].Rows.Find(oTmpObj);
                            if (oDrFldTblIndex != null)
                            {
                                oAlTblFldIndex.Add(Convert.ToInt32(oDrFldTblIndex["TABLE_INDEX"].ToString()));
                                oAlFldNames.Add(oDrFldTblIndex["FIELD_NAME"].ToString());
                                oAlTblIndex.Sort();
                                // oAlTblIndex keeps each table index once so the row-count checks
                                // below run once per source table.
                                if (!oAlTblIndex.Contains(Convert.ToInt32(oDrFldTblIndex["TABLE_INDEX"].ToString())))
                                    oAlTblIndex.Add(Convert.ToInt32(oDrFldTblIndex["TABLE_INDEX"].ToString()));
                            }
                        }
                        // Falls back to the custom property mappings; oTmpObj still holds the
                        // upper-cased column name here, because it is replaced only when the
                        // direct lookup succeeds.
                        if (oDrCust == null)
                        {
                            oDrCust = oDsXSDdet.Tables[3].Rows.Find(oTmpObj);
                            if (oDrCust != null)
                            {
                                // Rebuilds the column alias GetTransData gives to property values:
                                // DOCUMENT "0", CL_ID 12 and CH_ID 3 give CUST_DOC_12_3; any other
                                // DOCUMENT value gives CUST_ORD_12_3.
                                oTmpObj = "CUST_"
                                          + (oDrCust["DOCUMENT"].ToString().Trim() == "0" ? "DOC_" : "ORD_")
                                          + oDrCust["CL_ID"].ToString().Trim() + "_"
                                          + oDrCust["CH_ID"].ToString().Trim();

                                oDrFldTblIndex = oDsFldTblIndex.Tables[0].Rows.Find(oTmpObj);
                                if (oDrFldTblIndex != null)
                                {
                                    oAlTblFldIndex.Add(Convert.ToInt32(oDrFldTblIndex["TABLE_INDEX"].ToString()));
                                    oAlFldNames.Add(oDrFldTblIndex["FIELD_NAME"].ToString());
                                    oAlTblIndex.Sort();
                                    if (!oAlTblIndex.Contains(Convert.ToInt32(oDrFldTblIndex["TABLE_INDEX"].ToString())))
                                        oAlTblIndex.Add(Convert.ToInt32(oDrFldTblIndex["TABLE_INDEX"].ToString()));
                                }
                            }
                        }
                        // A column that is unmapped, or whose field the transmittal data lacks,
                        // gets -1 and an empty name, so the lists stay aligned with the columns.
                        // The column then prints as an empty string.
                        if (oAlTblFldIndex.Count == iEntries)
                        {
                            oAlTblFldIndex.Add(-1);
                            oAlFldNames.Add("");
                        }                       

                    }

                    // From here on the arrays hold one entry per schema column in column order,
                    // and iTableIndexes lists each source table once.
                    if (oAlTblFldIndex.Count > 0)
                    {

                        iFldTblIndex = new int[oAlTblFldIndex.Count];
                        sFldNames = new string[oAlFldNames.Count];

                        iTableIndexes = new int[oAlTblIndex.Count];
                        oAlTblFldIndex.CopyTo(iFldTblIndex);
                        oAlFldNames.CopyTo(sFldNames);
                        oAlTblIndex.CopyTo(iTableIndexes);

                        bMultiRowTbl = false;
                        bSingleRowTbl = false;
                        bNullTbl = false;
                        // Classifies every source table by its row count: more than one is
                        // multi-row, exactly one is single-row, none is empty.
                        for (iCntr = 0; iCntr < iTableIndexes.Length; iCntr++)
                        {
                            if (oDsTransDet.Tables[iTableIndexes[iCntr]].Rows.Count > 1)
                            {
                                if (iRows == 0)
                                {
                                    // iTblIndex stores the position within iTableIndexes, not the
                                    // table number, which is why it is read back as
                                    // iTableIndexes[iTblIndex].
                                    iRows = oDsTransDet.Tables[iTableIndexes[iCntr]].Rows.Count;
                                    iTblIndex = iCntr;
                                }
                                else
                                {
                                    iStatus = -1;
                                    rsErr = "You cannot have a two multi row tables";
                                    goto Cleanup;
                                }
                                bMultiRowTbl = true;
                            }
                            else if (oDsTransDet.Tables[iTableIndexes[iCntr]].Rows.Count == 1)
                            {
                                bSingleRowTbl = true;
                            }
                            else if (oDsTransDet.Tables[iTableIndexes[iCntr]].Rows.Count < 1)
                            {
                                bNullTbl = true;
                            }


                            // The flags accumulate, so order does not matter: a 1-row table
                            // followed by a 12-row table fails here on the second pass. A
                            // multi-row source therefore has to be the only table the schema draws
                            // from.
                            if ((bMultiRowTbl && bSingleRowTbl) || (bMultiRowTbl && bNullTbl))
                            {
                                iStatus = -1;
                                rsErr = "You cannot a have a single row table and multi row table together";
                                goto Cleanup;
                            }

                        }


                    }
                    iCntr = 0;
                    // Because every other source table would have failed the checks above, all
                    // mapped columns come from the one multi-row table, and each field is read by
                    // name from the current source row.
                    if (bMultiRowTbl)
                    {
                        foreach (DataRow oDrTd in oDsTransDet.Tables[iTableIndexes[iTblIndex]].Rows)
                        {
                            iCntr = 0;
                            oDrPrint = oDs1.Tables[0].NewRow();
                            foreach (DataColumn oDc in oDs1.Tables[0].Columns)
                            {
                                if (iFldTblIndex[iCntr] > -1)
                                {
                                    // Values are stored as strings whatever the source type.
                                    oDrPrint[oDc.ColumnName] = oDrTd[sFldNames[iCntr]].ToString();
                                }
                                else
                                {
                                    oDrPrint[oDc.ColumnName] = "";
                                }

                                // Keeps iCntr inside the array; with one entry per column the
                                // guard only stops the increment after the last column.
                                if (iCntr < iFldTblIndex.Length - 1)
                                    iCntr++;
                            }
                            oDs1.Tables[0].Rows.Add(oDrPrint);
                            // AcceptChanges after each row leaves the rows Unchanged; nothing
                            // reads their change state afterwards.
                            oDs1.AcceptChanges();
                        }
                    }
                    else
                    {
                        // Single-row or empty sources: one print row, where each column takes row
                        // 0 of its own table, or an empty string when the column is unmapped or
                        // its table has no rows.
                        iCntr = 0;
                        oDrPrint = oDs1.Tables[0].NewRow();
                        foreach (DataColumn oDc in oDs1.Tables[0].Columns)
                        {
                            if (iFldTblIndex[iCntr] > -1 && oDsTransDet.Tables[iFldTblIndex[iCntr]].Rows.Count > 0)
                                oDrPrint[oDc.ColumnName] = oDsTransDet.Tables[iFldTblIndex[iCntr]].Rows[0][sFldNames[iCntr]].ToString();
                            else
                                oDrPrint[oDc.ColumnName] = "";

                            if (iCntr < iFldTblIndex.Length -1)
                                iCntr++;
                        }
                        oDs1.Tables[0].Rows.Add(oDrPrint);
                        oDs1.AcceptChanges();
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception, such as a field name missing from a source row, fails the whole
                // dataset with -1.
                iStatus = -1;
                rsErr = "Error creating print dataset\n" + exc.Message;
            }
        Cleanup:
            return iStatus;
        }

        private int GetXSDcols(ref DataSet oDs, ref DataSet oDsCols)
        {
            int iStatus = 1;
            return iStatus;
        }
        
        
        /// <summary>
        /// Loads everything printed for transmittal iTransId and passes it to MapXSDfields. iStatus
        /// chooses which document table is indexed (0 uses table 8, above 0 uses table 7); a
        /// non-blank sReleaseUserLoginName together with sReleaseDate overrides the release details
        /// and makes the report render without the dialog. Returns 1 on success, -1 or GetData's
        /// status on failure, with the message in sErr.
        /// </summary>
        public int GetTransData(int iTransId ,int iStatus, string sReleaseUserLoginName, string sReleaseDate, ref string sErr)
        {
            int i = 1;;
            int iReportId = 0;
            int iNoPropI = 0 ;
            int iNoPropS = 0 ;
            int iTPropCount = 0 ;
            int iTablesEnd = 0 ;
            int iTablesStart = 0;
            int iBaseIndex = 0;
            string sOrdTransTo = "";
            string sSysGrp = "";
            string sPrjTyp = "" ;
            string sDocTo = "";
            string sDocDl = "" ;
            string sCustCont = "" ;
            string sCustAdd = "";
            bool bRelDetails = false;
            DateTime dtNow=DateTime.Now;
            string sDMY = "";
            string sMDY = "";

            // The first batch has three queries: document-level property pairs (DOCUMENT = 0),
            // order-level pairs (DOCUMENT = 1) and a third whose table is read only when release
            // details are requested.
            string[] sSQL = new string[3]; ;
            DataSet oDs = new DataSet("TRANS_DET") ;
            DataSet oDsXSDdet = new DataSet("CUST_PROP");
            DataSet oDsOut = new DataSet("FIELD_TBL_INDEX");
            DataTable oDt = new DataTable("oDtFieldTableIndex");


            try
            {
                oDt.Columns.Add("FIELD_NAME");
                oDt.Columns.Add("TABLE_INDEX", Type.GetType("System.Int32"));
                oDt.AcceptChanges();

                iReportId = (int)this.eRptType;

                sSQL[0] = @"*, " +
                @"SELECT RFM.CL_ID, RFM.CH_ID, RFM.DOCUMENT, RTM.RPT_TEMPLATE_ID  " +
                @" FROM RPT_TEMPLATE_MAP RTM INNER JOIN " +
                @" RPT_FIELD_MAP RFM ON RTM.RPT_TEMPLATE_ID = RFM.RPT_TEMPLATE_ID " +
                @" WHERE RFM.CL_ID IS NOT NULL AND RFM.CH_ID IS NOT NULL AND RFM.DOCUMENT = 0 AND " +
                @" RTM.REPORT_ID = " + iReportId;

                sSQL[1] = @"*, " +
                @"SELECT RFM.CL_ID, RFM.CH_ID, RFM.DOCUMENT, RTM.RPT_TEMPLATE_ID  " +
                @" FROM RPT_TEMPLATE_MAP RTM INNER JOIN " +
                @" RPT_FIELD_MAP RFM ON RTM.RPT_TEMPLATE_ID = RFM.RPT_TEMPLATE_ID " +
                @" WHERE RFM.CL_ID IS NOT NULL AND RFM.CH_ID IS NOT NULL AND RFM.DOCUMENT = 1 AND " +
                @" RTM.REPORT_ID = " + iReportId;

                // Placeholder third query, replaced below when a release login is given, so the
                // batch always yields three tables.
                sSQL[2] = @"*,Select Getdate()";


                //Query to add issue From Person details
                if (sReleaseUserLoginName.Trim() != "")
                {
                    // Convert.ToDateTime parses with the current culture and throws on an
                    // unparsable date, which reaches the catch; the two strings give
                    // day/month-name/year and month-name/day/year renderings to match the
                    // RELEASED_ON_DMY and RELEASED_ON_MDY columns of table 4.
                    dtNow = Convert.ToDateTime(sReleaseDate);
                    sDMY = dtNow.ToString("dd/MMM/yyyy");
                    sMDY = dtNow.ToString("MMM/dd/yyyy");
                    bRelDetails = true;
                    sSQL[2] = "*," +
                    @" SELECT UM1.LOGIN_NAME REL_LOGIN_NAME, UM1.USER_NAME REL_USER_NAME, " +
                    @" UM1.EXT_MAIL_ID REL_MAIL_ID, UM1.STAFF_CODE REL_STAFF_CODE, UM1.DISPLN_CODE " +
                    @" REL_DISPLN_CODE, UM1.ADD1 REL_ADD1, UM1.ADD2 REL_ADD2, UM1.ADD3 REL_ADD3, " +
                    @" UM1.ADD4 REL_ADD4,  UM1.CITY REL_CITY, UM1.PIN REL_PIN, UM1.PHONE REL_PHONE, " +
                    @" UM1.MOBILE REL_MOBILE, UM1.FAX REL_FAX, UM1.DESIGNATION REL_DESIG, " +
                    @" UM1.ORIGIN_CODE REL_ORG_CODE, DM1.DISPLN_NAME REL_DISPLN_NAME " +
                    @" FROM USER_MSTR UM1 LEFT OUTER JOIN " +
                    @" DISCIPLINE_MSTR DM1 ON UM1.DISPLN_CODE = DM1.DISPLN_CODE " +
                    @" WHERE LOGIN_NAME = '" + this.oTools.CompileSQL(sReleaseUserLoginName) + "'";
                }


                // Result tables are read by position: 0 document properties, 1 order properties, 2
                // release user or the date query.
                i = oTools.GetData(oTools .Native, sSQL, ref oDsXSDdet, ref sErr);

                if (i != 1)
                {
                    goto Cleanup;
                }
                else
                {
                    if (oDsXSDdet == null || oDsXSDdet.Tables.Count != 3)
                    {
                        i = -1;
                        sErr = "Unable to get custome property details";
                        goto Cleanup;
                    }
                    
                    // One extra query per property pair. For example 2 document pairs and 3 order
                    // pairs give 14 queries: fixed tables 0 to 8, document properties at 9 and 10,
                    // order properties at 11 to 13.
                    iNoPropI = oDsXSDdet.Tables[0].Rows.Count;
                    iNoPropS = oDsXSDdet.Tables[1].Rows.Count;
                    iTPropCount = iNoPropI + iNoPropS;
                    sSQL = new string[9 + iTPropCount];

                    
                    // Table 0: system groups of the order, later joined into SYSTEM_TOGETHER.
                    sSQL[0] = "*," +
                        @"SELECT DISTINCT OS.ORDER_ID OS_ORDER_ID , OS.SI_NO OS_SI_NO, " +
                        @" OS.GROUP_CODE OS_GROUP_CODE , PGM.GROUP_DESC PGM_GROUP_DESC " +
                        @" FROM ORDER_STRUCTURE OS INNER JOIN " +
                        @" PART_GROUP_MSTR PGM " +
                        @" ON  OS.GROUP_CODE = PGM.GROUP_CODE INNER JOIN " +
                        @" TRANSMITTAL_MST TM ON " +
                        @" OS.ORDER_ID = TM.ORDER_ID " +
                        @" WHERE (TM.TRANS_ID = " + iTransId + ")";

                    // Table 1: order type descriptions, later joined into PRJ_TYP_TOGETHER.
                    sSQL[1] = "*," +
                    @"SELECT OTM.ORDER_TYPE_DESC PRJ_TYP_ORD_TYP_DESC, OM.ORDER_ID PRJ_TYP_ORD_ID " +
                    @" FROM ORDER_TYPE_MSTR OTM INNER JOIN " +
                    @" ORDER_LINE_DET OLDET ON OTM.ORDER_TYPE_ID = OLDET.ORDER_TYPE_ID INNER JOIN " +
                    @" ORDER_MASTER OM ON OLDET.ORDER_ID = OM.ORDER_ID INNER JOIN " +
                    @" TRANSMITTAL_MST TM ON " +
                    @" OM.ORDER_ID = TM.ORDER_ID " +
                    @" WHERE (TM.TRANS_ID = " + iTransId + ")";

                    // Table 2: order, project manager and customer header. Its column ORDER_ID
                    // becomes the merge key for order-level properties and the target of the
                    // joined lists and the composite address.
                    sSQL[2] = "*," +
                    @"SELECT TM.TRANS_ID ORD_TRANS_ID, OM.ORDER_ID, OM.ORDER_NO ORD_ORDER_NO, OM.ORDER_NAME ORD_ORDER_NAME, OM.ORDER_DESC ORD_ORDER_DESC, OM.PM_NAME, OM.PM_DESIGNATION, UM.USER_NAME PM_USER_NAME, " +
                    @" UM.STAFF_CODE PM_STAFF_CODE, UM.DISPLN_CODE PM_DISPLN_CODE, UM.ADD1 PM_ADD1, " +
                    @" UM.ADD2 PM_ADD2, UM.ADD3 PM_ADD3, " +
                    @" UM.ADD4 PM_ADD4, UM.CITY PM_CITY, UM.PIN PM_PIN, UM.PHONE PM_PHONE, " +
                    @" UM.MOBILE PM_MOBILE, UM.FAX PM_FAX, " +
                    @" UM.DESIGNATION PM_UM_DESIGNATION, UM.ORIGIN_CODE PM_ORIGIN_CODE, " +
                    @" DOM.DESCR PM_ORIGIN_CODE_DESC, " +
                    @" DM.DISPLN_NAME PM_DISPLN_NAME, OM.CUSTOMER_CODE, CM.NAME CUST_NAME, " +
                    @" CM.ADDR1 CUST_ADDR1, CM.ADDR2 CUST_ADDR2, CM.ADDR3 CUST_ADDR3, CM.CITY CUST_CITY, " +
                    @" CM.PHONE CUST_PHONE, CM.MOBILE CUST_MOBILE, CM.FAX CUST_FAX, CM.EMAIL CUST_EMAIL " +
                    @" FROM ORDER_MASTER OM INNER JOIN " +
                    @" USER_MSTR UM ON OM.PM_NAME = UM.LOGIN_NAME INNER JOIN " +
                    @" DOC_ORG_MSTR DOM ON UM.ORIGIN_CODE = DOM.CODE INNER JOIN " +
                    @" DISCIPLINE_MSTR DM ON UM.DISPLN_CODE = DM.DISPLN_CODE INNER JOIN " +
                    @" CUSTOMER_MSTR CM ON OM.CUSTOMER_CODE = CM.CUSTOMER_CODE INNER JOIN " +
                    @" TRANSMITTAL_MST TM ON " +
                    @" OM.ORDER_ID = TM.ORDER_ID " +
                    @" WHERE (TM.TRANS_ID = " + iTransId + ")";
                    

                    // Table 3: customer contacts, users with ORIGIN_CODE 'C' whose DISPLN_CODE
                    // equals the order's customer code; later joined into CUST_CONT_TOGETHER.
                    sSQL[3] = "*," +
                    @"SELECT UM.ORIGIN_CODE CUST_CONT_ORG_CODE, UM.LOGIN_NAME CUST_CONT_LOGIN_NAME, " +
                    @" UM.USER_NAME CUST_CONT_USER_NAME, " +
                    @" UM.EXT_MAIL_ID CUST_CONT_MAIL_ID, UM.STAFF_CODE CUST_CONT_STAFF_CODE, " +
                    @" UM.DISPLN_CODE CUST_CONT_DISPLN_CODE, " +
                    @" UM.ADD1 CUST_CONT_ADD1, UM.ADD2 CUST_CONT_ADD2, UM.ADD3 CUST_CONT_ADD3, " +
                    @" UM.ADD4 CUST_CONT_ADD4, UM.CITY CUST_CONT_CITY, UM.PIN CUST_CONT_PIN, " +
                    @" UM.PHONE CUST_CONT_PHONE, UM.MOBILE CUST_CONT_MOBILE, UM.FAX CUST_CONT_FAX, " +
                    @" UM.DESIGNATION CUST_CONT_DESIG, 'Customer' AS CUST_CONT_ORIGIN_DESC " +
                    @" FROM CUSTOMER_MSTR CM INNER JOIN " +
                    @" USER_MSTR UM ON CM.CUSTOMER_CODE = UM.DISPLN_CODE INNER JOIN ORDER_MASTER OM ON " +
                    @" CM.CUSTOMER_CODE = OM.CUSTOMER_CODE INNER JOIN " +
                    @" TRANSMITTAL_MST TM ON " +
                    @" OM.ORDER_ID = TM.ORDER_ID " +
                    @" WHERE (UM.ORIGIN_CODE = 'C'AND TM.TRANS_ID = " + iTransId + ")";


                    // Table 4: transmittal header with creator, releaser and acknowledger details;
                    // style 113 gives day-month-year and style 100 month-day-year, with spaces
                    // replaced by "/" and NULL dates turned into empty strings.
                    sSQL[4] = "*," +
                    @"SELECT TM.TRANS_ID TM_TRANS_ID, TM.TRANS_REF_NO, TM.TRANS_CATEGORY, TCM.TC_DESC, TM.TRANS_TYPE_CODE, TTM.TRANS_DESC TRANS_TYPE_DESC, " +
                    @" TM.TRANS_SERIES, " +
                    @" TM.ORDER_ID TM_ORDER_ID, TM.TRANS_DESC, TM.TRANS_STATUS, TM.CREATED_BY, TM.CREATED_ON, " +
                    @" isnull(replace(convert(varchar(11),TM.CREATED_ON,113),' ','/'),'') CREATED_ON_DMY, " +
                    @" isnull(replace(convert(varchar(11),TM.CREATED_ON,100),' ','/'),'') CREATED_ON_MDY, " +
                    @" TM.RELEASED_BY, " +
                    @" TM.RELEASED_ON, " +
                    @" isnull(replace(convert(varchar(11),TM.RELEASED_ON,113),' ','/'),'') RELEASED_ON_DMY, " +
                    @" isnull(replace(convert(varchar(11),TM.RELEASED_ON,100),' ','/'),'') RELEASED_ON_MDY, " +
                    @" TM.ACKNOWLEDGE_BY, " +
                    @" TM.ACKNOWLEDGE_ON, " +
                    @" isnull(replace(convert(varchar(11),TM.ACKNOWLEDGE_ON,113),' ','/'),'') ACKNOWLEDGE_ON_DMY, " +
                    @" isnull(replace(convert(varchar(11),TM.ACKNOWLEDGE_ON,100),' ','/'),'') ACKNOWLEDGE_ON_MDY, " +
                    @" TM.ACK_REMARKS, TM.ACK_REF, " +
                    @" TM.INT_ACK_BY, " +
                    @" TM.INT_ACK_ON, " +
                    @" isnull(replace(convert(varchar(11),TM.INT_ACK_ON,113),' ','/'),'') INT_ACK_ON_DMY, " +
                    @" isnull(replace(convert(varchar(11),TM.INT_ACK_ON,100),' ','/'),'') INT_ACK_ON_MDY, " +
                    @" TM.TRANS_REMARKS, UM.USER_NAME CRE_USER_NAME, UM.EXT_MAIL_ID CRE_MAIL_ID, UM.STAFF_CODE CRE_STAFF_CODE, UM.DISPLN_CODE CRE_DISPLN_CODE, UM.ADD1 CRE_ADD1, UM.ADD2 CRE_ADD2, UM.ADD3 CRE_ADD3, UM.ADD4 CRE_ADD4, UM.CITY CRE_CITY, UM.PIN CRE_PIN, UM.PHONE CRE_PHONE, UM.MOBILE CRE_MOBILE, UM.FAX CRE_FAX, " +
                    @" UM.DESIGNATION CRE_DESIG, UM.ORIGIN_CODE CRE_ORG_CODE, UM1.USER_NAME REL_USER_NAME, UM1.EXT_MAIL_ID REL_MAIL_ID, " +
                    @" UM1.STAFF_CODE REL_STAFF_CODE, UM1.DISPLN_CODE REL_DISPLN_CODE, UM1.ADD1 REL_ADD1, " +
                    @" UM1.ADD2 REL_ADD2, UM1.ADD3 REL_ADD3, UM1.ADD4 REL_ADD4, UM1.CITY REL_CITY, UM1.PIN REL_PIN, UM1.PHONE REL_PHONE, UM1.MOBILE REL_MOBILE, UM1.FAX REL_FAX, UM1.DESIGNATION REL_DESIG, " +
                    @" UM1.ORIGIN_CODE REL_ORG_CODE, UM2.USER_NAME ACK_USER_NAME, UM2.EXT_MAIL_ID ACK_MAIL_ID, " +
                    @" UM2.STAFF_CODE ACK_STAFF_CODE, UM2.DISPLN_CODE ACK_DISPLN_CODE, UM2.ADD1 ACK_ADD1, " +
                    @" UM2.ADD2 ACK_ADD2, UM2.ADD3 ACK_ADD3, UM2.ADD4 ACK_ADD4, UM2.CITY ACK_CITY, " +
                    @" UM2.PIN ACK_PIN, UM2.PHONE ACK_PHONE, UM2.MOBILE ACK_MOBILE, UM2.FAX ACK_FAX, " +
                    @" UM2.DESIGNATION ACK_DESIG, UM2.ORIGIN_CODE ACK_ORG_CODE, " +
                    @" DM.DISPLN_NAME CRE_DISPLN_NAME, DM2.DISPLN_NAME REL_DISPLN_NAME, DM1.DISPLN_NAME ACK_DISPLN_NAME " +
                    @" FROM TRANSMITTAL_MST TM INNER JOIN TRANSMITTAL_CATEGORY_MSTR TCM ON TM.TRANS_CATEGORY = TCM.TC_ID INNER JOIN TRANSMITTAL_TYPE_MSTR TTM ON TM.TRANS_TYPE_CODE = TTM.TRANS_CODE INNER JOIN USER_MSTR UM ON TM.CREATED_BY = UM.LOGIN_NAME LEFT OUTER JOIN DISCIPLINE_MSTR DM ON UM.DISPLN_CODE = DM.DISPLN_CODE LEFT OUTER JOIN DISCIPLINE_MSTR DM2 RIGHT OUTER JOIN USER_MSTR UM1 ON DM2.DISPLN_CODE = UM1.DISPLN_CODE ON TM.RELEASED_BY = UM1.LOGIN_NAME LEFT OUTER JOIN DISCIPLINE_MSTR DM1 RIGHT OUTER JOIN USER_MSTR UM2 ON DM1.DISPLN_CODE = UM2.DISPLN_CODE ON TM.INT_ACK_BY = UM2.LOGIN_NAME " +
                    @" WHERE TM.TRANS_ID = " + iTransId;



                    // Table 5: distribution list entries (TO_CC_DL = 1); the right outer joins
                    // keep entries with no matching user, so names fall back to the login in the
                    // joins below.
                    sSQL[5] = "*," +
                    @"SELECT TD.TRANS_ID TRANS_DL_TRANS_ID, TD.USER_ID TRANS_DL_LOGIN_NAME, " +
                    @" UM.USER_NAME TRANS_DL_USER_NAME, " +
                    @" UM.EXT_MAIL_ID TRANS_DL_MAIL_ID, UM.STAFF_CODE TRANS_DL_STAFF_CODE, UM.DISPLN_CODE " +
                    @" TRANS_DL_DISPLN_CODE, UM.ADD1 TRANS_DL_ADD1, UM.ADD2 TRANS_DL_ADD2, UM.ADD3 TRANS_DL_ADD3, " +
                    @" UM.ADD4 TRANS_DL_ADD4, UM.CITY TRANS_DL_CITY, UM.PIN TRANS_DL_PIN, " +
                    @" UM.PHONE TRANS_DL_PHONE, UM.MOBILE TRANS_DL_MOBILE, UM.FAX TRANS_DL_FAX, " +
                    @" UM.DESIGNATION TRANS_DL_DESIG, UM.ORIGIN_CODE TRANS_DL_ORG_CODE, " +
                    @" DM.DISPLN_NAME TRANS_DL_DISPLN_NAME, DOM.DESCR TRANS_DL_ORG_DESC " +
                    @" FROM DOC_ORG_MSTR DOM RIGHT OUTER JOIN " +
                    @" USER_MSTR UM ON DOM.CODE = UM.ORIGIN_CODE LEFT OUTER JOIN " +
                    @" DISCIPLINE_MSTR DM ON UM.DISPLN_CODE = DM.DISPLN_CODE RIGHT OUTER JOIN " +
                    @" TRANS_TO_CC_DL_DET TD ON UM.LOGIN_NAME = TD.USER_ID " +
                    @" WHERE TD.TO_CC_DL = 1 AND TD.TRANS_ID = " + iTransId;

                    // Table 6: "To" recipients (TO_CC_DL = 0), ordered by login; the first one
                    // also becomes ORD_TRANS_TO_USER_NAME.
                    sSQL[6] = "*," +
                    @"SELECT TT.TRANS_ID TRANS_TO_TRANS_ID, TT.USER_ID TRANS_TO_LOGIN_NAME, UM.USER_NAME " +
                    @" TRANS_TO_USER_NAME, UM.EXT_MAIL_ID TRANS_TO_MAIL_ID, " +
                    @" UM.STAFF_CODE TRANS_TO_STAFF_CODE, UM.DISPLN_CODE TRANS_TO_DISPLN_CODE, " +
                    @" UM.ADD1 TRANS_TO_ADD1, UM.ADD2 TRANS_TO_ADD2, UM.ADD3 TRANS_TO_ADD3, UM.ADD4 TRANS_TO_ADD4, UM.CITY TRANS_TO_CITY, UM.PIN TRANS_TO_PIN, UM.PHONE TRANS_TO_PHONE, " +
                    @" UM.MOBILE TRANS_TO_MOBILE, UM.FAX TRANS_TO_FAX, UM.DESIGNATION TRANS_TO_DESIG, " +
                    @" UM.ORIGIN_CODE TRANS_TO_ORG_CODE, DM.DISPLN_NAME TRANS_TO_DISPLN_NAME, " +
                    @" DOM.DESCR TRANS_TO_ORG_DESC FROM DOC_ORG_MSTR DOM RIGHT OUTER JOIN " +
                    @" USER_MSTR UM ON DOM.CODE = UM.ORIGIN_CODE LEFT OUTER JOIN " +
                    @" DISCIPLINE_MSTR DM ON UM.DISPLN_CODE = DM.DISPLN_CODE RIGHT OUTER JOIN " +
                    @" TRANS_TO_CC_DL_DET TT ON UM.LOGIN_NAME = TT.USER_ID " +
                    @" WHERE TT.TO_CC_DL = 0 " +
                    @" AND TT.TRANS_ID = " + iTransId + " ORDER BY TT.USER_ID ";


                    // Table 7: documents of the transmittal with codes taken from TRANS_DOC_DET
                    // and descriptions from DOC_INFO; UNION drops duplicate rows.
                    sSQL[7] = "*," +
                    @"SELECT  TDD.TRANS_ID TD_TRANS_ID, TDD.IDOC_ID, TDD.DOC_REV_NO, TDD.COPIES, " +
                    @" TDD.REMARKS TRANS_DOC_REMARKS, TDD.INTERNAL_STATUS_CODE, TDD.APR_REQ_CODE, " +
                    @" TDD.DOC_NO, TDD.DOC_DESCRIPTION, TDD.USER_REV_NO, DI.DOC_CATE_CODE, " +
                    @" DI.DOC_TYPE_CODE, DI.SHEET_NO, DI.NO_OF_SHEETS, DI.APP_STAT_CODE, " +
                    @" DCM.CATE_DESC, DCM.DOC_ORGIN_CODE, DOM.DESCR DOC_ORG_DESC, " +
                    @" DCTM.DESCR DOC_TYPE_DESC, DARCM.APR_REQ_DESC, ASCV.DESCRIPTION APP_STAT_DESC, " +
                    @" ISM.INTR_STAT_DESC " +
                    @" FROM TRANS_DOC_DET TDD INNER JOIN " +
                    @" DOC_INFO DI ON TDD.IDOC_ID = DI.IDOC_ID AND " +
                    @" TDD.DOC_REV_NO = DI.REVISION_NO LEFT OUTER JOIN " +
                    @" INT_STAT_MSTR ISM ON TDD.INTERNAL_STATUS_CODE = ISM.INTR_STAT_CODE LEFT OUTER JOIN " +
                    @" ORDER_APPR_MAP ASCV ON DI.APP_STAT_CODE = ASCV.APP_STAT_CODE AND " +
                    @" DI.ORDER_ID = ASCV.ORDER_ID LEFT OUTER JOIN " +
                    @" DOC_APR_REQ_CODES_MSTR DARCM ON " +
                    @" TDD.APR_REQ_CODE = DARCM.APR_REQ_CODE LEFT OUTER JOIN " +
                    @" DOC_CATE_TYPE_MSTR DCTM ON DI.DOC_CATE_CODE = DCTM.CATE_CODE AND " +
                    @" DI.DOC_TYPE_CODE = DCTM.DOC_TYPE_CODE LEFT OUTER JOIN " +
                    @" DOC_CATE_MSTR DCM ON DI.DOC_CATE_CODE = DCM.CATE_CODE LEFT OUTER JOIN " +
                    @" DOC_ORG_MSTR DOM ON DCM.DOC_ORGIN_CODE = DOM.CODE " +
                    @" WHERE TDD.TRANS_ID = " + iTransId +
                    @" UNION " + 
                    @" SELECT  TDD.TRANS_ID TD_TRANS_ID, TDD.IDOC_ID, TDD.DOC_REV_NO, TDD.COPIES, " +
                    @" TDD.REMARKS TRANS_DOC_REMARKS, TDD.INTERNAL_STATUS_CODE, TDD.APR_REQ_CODE, " +
                    @" TDD.DOC_NO, TDD.DOC_DESCRIPTION, TDD.USER_REV_NO, DI.DOC_CATE_CODE, " +
                    @" DI.DOC_TYPE_CODE, DI.SHEET_NO, DI.NO_OF_SHEETS, DI.APP_STAT_CODE, " +
                    @" DCM.CATE_DESC, DCM.DOC_ORGIN_CODE, DOM.DESCR DOC_ORG_DESC, " +
                    @" DCTM.DESCR DOC_TYPE_DESC, DARCM.APR_REQ_DESC, ASCV.DESCRIPTION APP_STAT_DESC, " +
                    @" ISM.INTR_STAT_DESC " +
                    @" FROM TRANS_DOC_DET TDD INNER JOIN " +
                    @" DOC_INFO DI ON TDD.IDOC_ID = DI.IDOC_ID AND " +
                    @" TDD.DOC_REV_NO = DI.REVISION_NO LEFT OUTER JOIN " +
                    @" INT_STAT_MSTR ISM ON TDD.INTERNAL_STATUS_CODE = ISM.INTR_STAT_CODE LEFT OUTER JOIN " +
                    @" ORDER_APPR_MAP ASCV ON DI.APP_STAT_CODE = ASCV.APP_STAT_CODE AND " +
                    @" DI.ORDER_ID = ASCV.ORDER_ID LEFT OUTER JOIN " +
                    @" DOC_APR_REQ_CODES_MSTR DARCM ON " +
                    @" TDD.APR_REQ_CODE = DARCM.APR_REQ_CODE LEFT OUTER JOIN " +
                    @" DOC_CATE_TYPE_MSTR DCTM ON DI.DOC_CATE_CODE = DCTM.CATE_CODE AND " +
                    @" DI.DOC_TYPE_CODE = DCTM.DOC_TYPE_CODE LEFT OUTER JOIN " +
                    @" DOC_CATE_MSTR DCM ON DI.DOC_CATE_CODE = DCM.CATE_CODE LEFT OUTER JOIN " +
                    @" DOC_ORG_MSTR DOM ON DCM.DOC_ORGIN_CODE = DOM.CODE " +
                    @" WHERE TDD.TRANS_ID = " + iTransId;



                    // Table 8: the same document columns, but with codes read from the document
                    // record and rows drawn from both DOC_INFO and DOC_INFO_REV.
                    sSQL[8] = "*," +
                    @" SELECT TDD.TRANS_ID TD_TRANS_ID, TDD.IDOC_ID, TDD.DOC_REV_NO, TDD.COPIES, " +
                    @" TDD.REMARKS TRANS_DOC_REMARKS, TDD.INTERNAL_STATUS_CODE, DI.APR_REQ_CODE, " +
                    @" DI.DOC_NO, DI.DOC_DESCRIPTION, DI.USER_REV_NO, DI.DOC_CATE_CODE, " +
                    @" DI.DOC_TYPE_CODE, DI.SHEET_NO, DI.NO_OF_SHEETS, DI.APP_STAT_CODE, " +
                    @" DCM.CATE_DESC, DCM.DOC_ORGIN_CODE, DOM.DESCR DOC_ORG_DESC, " +
                    @" DCTM.DESCR DOC_TYPE_DESC, DARCM.APR_REQ_DESC, ASCV.DESCRIPTION AS APP_STAT_DESC, " +
                    @" ISM.INTR_STAT_DESC " +
                    @" FROM TRANS_DOC_DET TDD INNER JOIN " +
                    @" DOC_INFO DI ON TDD.IDOC_ID = DI.IDOC_ID AND TDD.DOC_REV_NO = DI.REVISION_NO " +
                    @" LEFT OUTER JOIN DOC_APR_REQ_CODES_MSTR DARCM ON " +
                    @" DI.APR_REQ_CODE = DARCM.APR_REQ_CODE LEFT OUTER JOIN " +
                    @" INT_STAT_MSTR ISM ON TDD.INTERNAL_STATUS_CODE = ISM.INTR_STAT_CODE LEFT OUTER JOIN " +
                    @" ORDER_APPR_MAP ASCV ON DI.APP_STAT_CODE = ASCV.APP_STAT_CODE AND " +
                    @" DI.ORDER_ID = ASCV.ORDER_ID LEFT OUTER JOIN " +
                    @" DOC_CATE_TYPE_MSTR DCTM ON DI.DOC_CATE_CODE = DCTM.CATE_CODE " +
                    @" AND DI.DOC_TYPE_CODE = DCTM.DOC_TYPE_CODE LEFT OUTER JOIN " +
                    @" DOC_CATE_MSTR DCM ON DI.DOC_CATE_CODE = DCM.CATE_CODE LEFT OUTER JOIN " +
                    @" DOC_ORG_MSTR DOM ON DCM.DOC_ORGIN_CODE = DOM.CODE WHERE TDD.TRANS_ID = " + iTransId +
                    @" UNION " +
                    @"SELECT TDD.TRANS_ID TD_TRANS_ID, TDD.IDOC_ID, TDD.DOC_REV_NO, TDD.COPIES, " +
                    @" TDD.REMARKS TRANS_DOC_REMARKS, TDD.INTERNAL_STATUS_CODE, DI.APR_REQ_CODE, " +
                    @" DI.DOC_NO, DI.DOC_DESCRIPTION, DI.USER_REV_NO, DI.DOC_CATE_CODE, " +
                    @" DI.DOC_TYPE_CODE, DI.SHEET_NO, DI.NO_OF_SHEETS, DI.APP_STAT_CODE, " +
                    @" DCM.CATE_DESC, DCM.DOC_ORGIN_CODE, DOM.DESCR DOC_ORG_DESC, " +
                    @" DCTM.DESCR DOC_TYPE_DESC, DARCM.APR_REQ_DESC, ASCV.DESCRIPTION AS APP_STAT_DESC, " +
                    @" ISM.INTR_STAT_DESC FROM TRANS_DOC_DET TDD INNER JOIN " +
                    @" DOC_INFO_REV DI ON TDD.IDOC_ID = DI.IDOC_ID AND TDD.DOC_REV_NO = DI.REVISION_NO LEFT " +
                    @" OUTER JOIN DOC_APR_REQ_CODES_MSTR DARCM ON DI.APR_REQ_CODE = DARCM.APR_REQ_CODE " +
                    @" LEFT OUTER JOIN INT_STAT_MSTR ISM ON TDD.INTERNAL_STATUS_CODE = ISM.INTR_STAT_CODE " +
                    @" LEFT OUTER JOIN ORDER_APPR_MAP ASCV ON DI.APP_STAT_CODE = ASCV.APP_STAT_CODE AND " +
                    @" DI.ORDER_ID = ASCV.ORDER_ID LEFT OUTER JOIN DOC_CATE_TYPE_MSTR DCTM ON DI.DOC_CATE_CODE = DCTM.CATE_CODE AND " +
                    @" DI.DOC_TYPE_CODE = DCTM.DOC_TYPE_CODE LEFT OUTER JOIN " +
                    @" DOC_CATE_MSTR DCM ON DI.DOC_CATE_CODE = DCM.CATE_CODE LEFT OUTER JOIN " +
                    @" DOC_ORG_MSTR DOM ON DCM.DOC_ORGIN_CODE = DOM.CODE WHERE TDD.TRANS_ID = " + iTransId;
                    

                    // Document property queries fill tables 9 up to 9 + iNoPropI - 1, one per
                    // CL_ID/CH_ID pair from first-batch table 0.
                    iTablesEnd = 9 + iNoPropI;
                    iTablesStart = 9;
                        
                    for (iBaseIndex = iTablesStart; iBaseIndex < iTablesEnd; iBaseIndex++)
                    { 
                        // The value column is aliased CUST_DOC_<CL_ID>_<CH_ID>, the same name
                        // PrintDataSet builds for a DOCUMENT "0" mapping, and IDOC_ID is kept as
                        // the merge key.
                        sSQL[iBaseIndex] = "*,SELECT TDD.IDOC_ID, CVD.CH_VALUE CUST_DOC_"
                            + oDsXSDdet.Tables[0].Rows[iBaseIndex - iTablesStart]["CL_ID"].ToString()
                            +"_"
                            + oDsXSDdet.Tables[0].Rows[iBaseIndex - iTablesStart]["CH_ID"].ToString()
                            +" from TRANS_DOC_DET TDD INNER JOIN CHR_VALUES_DOC "
                            +" CVD ON TDD.IDOC_ID = CVD.IDOC_ID WHERE TDD.TRANS_ID = " + iTransId
                            + " AND CVD.CL_ID = " + oDsXSDdet.Tables[0].Rows[iBaseIndex - 9]["CL_ID"].ToString()
                            +" AND CVD.CH_ID = " + oDsXSDdet.Tables[0].Rows[iBaseIndex - 9]["CH_ID"].ToString();
                        
                    }

                    // Order property queries follow directly after the document ones, each keyed
                    // by ORDER_ID and aliased CUST_ORD_<CL_ID>_<CH_ID>.
                    iTablesStart = 9 + iNoPropI;
                    iTablesEnd = 9 + iNoPropI + iNoPropS;
                    iBaseIndex = iTablesStart;
                    for (iBaseIndex = iTablesStart; iBaseIndex < iTablesEnd; iBaseIndex++)
                    {
                        sSQL[iBaseIndex] = "*,SELECT TM.ORDER_ID, CVP.CH_VALUE CUST_ORD_"
                            + oDsXSDdet.Tables[1].Rows[iBaseIndex - iTablesStart]["CL_ID"].ToString()
                            + "_"
                            + oDsXSDdet.Tables[1].Rows[iBaseIndex - iTablesStart]["CH_ID"].ToString()
                            + @" from TRANSMITTAL_MST TM INNER JOIN CHR_VALUES_PROJECT CVP  ON TM.ORDER_ID = CVP.ORDER_ID WHERE TM.TRANS_ID = " + iTransId
                            + " AND CVP.CL_ID = " + oDsXSDdet.Tables[1].Rows[iBaseIndex - iTablesStart]["CL_ID"].ToString()
                            + " AND CVP.CH_ID = " + oDsXSDdet.Tables[1].Rows[iBaseIndex - iTablesStart]["CH_ID"].ToString();
                    }

                    // The second batch's status replaces i and is checked below.
                    i = oTools .GetData(oTools .Native, sSQL, ref oDs, ref sErr);
                }

                if (i != 1)
                {
                    goto Cleanup;
                }
                else
                {
                    // Every fixed table and every property table must be present because all of
                    // them are indexed by position below.
                    if (oDs == null || oDs.Tables.Count < (9 + iTPropCount))
                    {
                        i = -1;
                        sErr = "Unable to get custome property details";
                        goto Cleanup;
                    }

                    // Primary keys make Merge match rows by document id; setting a key throws if a
                    // table holds two rows with the same IDOC_ID, which ends in the catch with -1.
                    oDs.Tables[7].PrimaryKey = new DataColumn[] { oDs.Tables[7].Columns["IDOC_ID"] };
                    oDs.Tables[8].PrimaryKey = new DataColumn[] { oDs.Tables[8].Columns["IDOC_ID"] };
                    
                    iTablesEnd = 9 + iNoPropI;
                    iTablesStart = 9;

                    for (iBaseIndex = iTablesStart; iBaseIndex < iTablesEnd; iBaseIndex++)
                    {
                        oDs.Tables[iBaseIndex].PrimaryKey = new DataColumn[] { oDs.Tables[iBaseIndex].Columns["IDOC_ID"] };
                    }

                    // Order-level property rows are matched to the header on ORDER_ID in the same
                    // way.
                    oDs.Tables[2].PrimaryKey = new DataColumn[] { oDs.Tables[2].Columns["ORDER_ID"] };

                    iTablesStart = 9 + iNoPropI;
                    iTablesEnd = 9 + iNoPropI + iNoPropS;
                    iBaseIndex = iTablesStart;
                    for (iBaseIndex = iTablesStart; iBaseIndex < iTablesEnd; iBaseIndex++)
                    {
                        oDs.Tables[iBaseIndex].PrimaryKey = new DataColumn[] { oDs.Tables[iBaseIndex].Columns["ORDER_ID"] };
                    }

                    oDs.AcceptChanges();
                    //Merge all custom property values for document to one table
                    iTablesEnd = 9 + iNoPropI;
                    // Folds document property tables 10 and up into table 9, so table 9 carries
                    // one CUST_DOC_ column per pair; with one pair the loop does not run, and with
                    // none table 9 is not touched.
                    for (iBaseIndex = 10; iBaseIndex < iTablesEnd; iBaseIndex++)
                    {
                        oDs.Tables[9].Merge(oDs.Tables[iBaseIndex], false, MissingSchemaAction.Add);
                    }

                    // Merging adds the property columns to both document tables
                    // (MissingSchemaAction.Add) and fills them on rows with a matching IDOC_ID,
                    // whichever of the two tables is indexed later.
                    if (iNoPropI > 0)
                    {
                        oDs.Tables[7].Merge(oDs.Tables[9], false, MissingSchemaAction.Add);
                        oDs.Tables[8].Merge(oDs.Tables[9], false, MissingSchemaAction.Add);
                    }
                    oDs.AcceptChanges();


                    //Merge all custom property values for Project to one table
                    iTablesStart = 9 + iNoPropI;
                    iTablesEnd = 9 + iNoPropI + iNoPropS;
                    // Same folding for order properties into the first order property table, which
                    // is then merged into table 2.
                    for (iBaseIndex = (iTablesStart + 1); iBaseIndex < iTablesEnd; iBaseIndex++)
                    {
                        oDs.Tables[iTablesStart].Merge(oDs.Tables[iBaseIndex], false, MissingSchemaAction.Add);
                    }

                    if (iNoPropS > 0)
                    {
                        oDs.Tables[2].Merge(oDs.Tables[iTablesStart], false, MissingSchemaAction.Add);
                    }

                    oDs.AcceptChanges();

                    // The loops below join a column over all rows into one comma-separated string;
                    // an empty table leaves an empty string.
                    foreach (DataRow oDr in oDs.Tables[0].Rows)
                    {
                        if (sSysGrp == "")
                        {
                            sSysGrp = oDr["PGM_GROUP_DESC"].ToString();
                        }
                        else
                        {
                            sSysGrp += "," +  oDr["PGM_GROUP_DESC"].ToString();
                        }
                    }

                    foreach (DataRow oDr in oDs.Tables[1].Rows)
                    {
                        if (sPrjTyp == "")
                        {
                            sPrjTyp = oDr["PRJ_TYP_ORD_TYP_DESC"].ToString();
                        }
                        else
                        {
                            sPrjTyp +=  "," + oDr["PRJ_TYP_ORD_TYP_DESC"].ToString();
                        }
                    }

                    // Contacts, distribution and "To" lists show the user name and fall back to
                    // the login name when the name is blank.
                    foreach (DataRow oDr in oDs.Tables[3].Rows)
                    {
                        if (sCustCont == "")
                        {
                            sCustCont = oDr["CUST_CONT_USER_NAME"].ToString().Trim() != "" ? oDr["CUST_CONT_USER_NAME"].ToString().Trim() : oDr["CUST_CONT_LOGIN_NAME"].ToString().Trim();
                        }
                        else
                        {
                            sCustCont += "," + (oDr["CUST_CONT_USER_NAME"].ToString().Trim() != "" ? oDr["CUST_CONT_USER_NAME"].ToString().Trim():oDr["CUST_CONT_LOGIN_NAME"].ToString().Trim());
                        }
                    }


                    foreach (DataRow oDr in oDs.Tables[5].Rows)
                    {
                        if (sDocDl == "")
                        {
                            sDocDl = oDr["TRANS_DL_USER_NAME"].ToString().Trim() != "" ? oDr["TRANS_DL_USER_NAME"].ToString().Trim() : oDr["TRANS_DL_LOGIN_NAME"].ToString().Trim();
                        }
                        else
                        {
                            sDocDl += "," +(oDr["TRANS_DL_USER_NAME"].ToString().Trim() != "" ? oDr["TRANS_DL_USER_NAME"].ToString().Trim() : oDr["TRANS_DL_LOGIN_NAME"].ToString().Trim());
                        }
                    }

                    foreach (DataRow oDr in oDs.Tables[6].Rows)
                    {
                        if (sDocTo == "")
                        {
                            // The first "To" recipient on its own is kept for
                            // ORD_TRANS_TO_USER_NAME on the order header.
                            sOrdTransTo = oDr["TRANS_TO_USER_NAME"].ToString().Trim() != "" ? oDr["TRANS_TO_USER_NAME"].ToString().Trim() : oDr["TRANS_TO_LOGIN_NAME"].ToString().Trim();
                            sDocTo = oDr["TRANS_TO_USER_NAME"].ToString().Trim() != "" ? oDr["TRANS_TO_USER_NAME"].ToString().Trim() : oDr["TRANS_TO_LOGIN_NAME"].ToString().Trim();
                        }
                        else
                        {
                            sDocTo += "," + (oDr["TRANS_TO_USER_NAME"].ToString().Trim() != "" ? oDr["TRANS_TO_USER_NAME"].ToString().Trim() : oDr["TRANS_TO_LOGIN_NAME"].ToString().Trim());
                        }
                    }


                    //Set Transmittal To list and Distribution list together 
                    oDs.Tables[4].Columns.Add("TO_LIST_TOGETHER");
                    oDs.Tables[4].Columns.Add("DIST_LIST_TOGETHER");
                    // Added as string columns so the reports can bind the joined lists; only row 0
                    // of tables 4 and 2 receives values.
                    oDs.Tables[2].Columns.Add("CUST_CONT_TOGETHER");
                    oDs.Tables[2].Columns.Add("SYSTEM_TOGETHER");
                    oDs.Tables[2].Columns.Add("PRJ_TYP_TOGETHER");
                    oDs.Tables[2].Columns.Add("CUST_ADD_TOGETHER");
                    oDs.Tables[2].Columns.Add("ORD_TRANS_TO_USER_NAME");
                    oDs.AcceptChanges();

                    // Skipped when the transmittal or order query returned no rows, leaving the
                    // new columns without values.
                    if (oDs.Tables[4].Rows.Count > 0)
                    {
                        oDs.Tables[4].Rows[0]["TO_LIST_TOGETHER"] = sDocTo;
                        oDs.Tables[4].Rows[0]["DIST_LIST_TOGETHER"] = sDocDl;
                    }

                    if (oDs.Tables[2].Rows.Count > 0)
                    {
                        oDs.Tables[2].Rows[0]["ORD_TRANS_TO_USER_NAME"] = sOrdTransTo;
                        oDs.Tables[2].Rows[0]["CUST_CONT_TOGETHER"] = sCustCont;
                        oDs.Tables[2].Rows[0]["SYSTEM_TOGETHER"] = sSysGrp;
                        oDs.Tables[2].Rows[0]["PRJ_TYP_TOGETHER"] = sPrjTyp;

                    }

                    // Replaces the stored release details in the header with the given releasing
                    // user and date; it needs the user query to have returned a row.
                    if (bRelDetails)
                    {
                        if (oDs.Tables[4].Rows.Count > 0 && oDsXSDdet.Tables[2].Rows.Count > 0)
                        {
                            oDs.Tables[4].Rows[0]["RELEASED_BY"] = oDsXSDdet.Tables[2].Rows[0]["REL_LOGIN_NAME"];
                            oDs.Tables[4].Rows[0]["REL_USER_NAME"] = oDsXSDdet.Tables[2].Rows[0]["REL_USER_NAME"];
                            oDs.Tables[4].Rows[0]["REL_MAIL_ID"] = oDsXSDdet.Tables[2].Rows[0]["REL_MAIL_ID"];
                            oDs.Tables[4].Rows[0]["REL_STAFF_CODE"] = oDsXSDdet.Tables[2].Rows[0]["REL_STAFF_CODE"];
                            oDs.Tables[4].Rows[0]["REL_DISPLN_CODE"] = oDsXSDdet.Tables[2].Rows[0]["REL_DISPLN_CODE"];
                            oDs.Tables[4].Rows[0]["REL_ADD1"] = oDsXSDdet.Tables[2].Rows[0]["REL_ADD1"];
                            oDs.Tables[4].Rows[0]["REL_ADD2"] = oDsXSDdet.Tables[2].Rows[0]["REL_ADD2"];
                            oDs.Tables[4].Rows[0]["REL_ADD3"] = oDsXSDdet.Tables[2].Rows[0]["REL_ADD3"];
                            oDs.Tables[4].Rows[0]["REL_ADD4"] = oDsXSDdet.Tables[2].Rows[0]["REL_ADD4"];
                            oDs.Tables[4].Rows[0]["REL_CITY"] = oDsXSDdet.Tables[2].Rows[0]["REL_CITY"];
                            oDs.Tables[4].Rows[0]["REL_PIN"] = oDsXSDdet.Tables[2].Rows[0]["REL_PIN"];
                            oDs.Tables[4].Rows[0]["REL_PHONE"] = oDsXSDdet.Tables[2].Rows[0]["REL_PHONE"];
                            oDs.Tables[4].Rows[0]["REL_MOBILE"] = oDsXSDdet.Tables[2].Rows[0]["REL_MOBILE"];
                            oDs.Tables[4].Rows[0]["REL_FAX"] = oDsXSDdet.Tables[2].Rows[0]["REL_FAX"];
                            oDs.Tables[4].Rows[0]["REL_DESIG"] = oDsXSDdet.Tables[2].Rows[0]["REL_DESIG"];
                            oDs.Tables[4].Rows[0]["REL_ORG_CODE"] = oDsXSDdet.Tables[2].Rows[0]["REL_ORG_CODE"];
                            oDs.Tables[4].Rows[0]["REL_DISPLN_NAME"] = oDsXSDdet.Tables[2].Rows[0]["REL_DISPLN_NAME"];
                            // The parsed sReleaseDate and its two preformatted strings stand in
                            // for the stored release date.
                            oDs.Tables[4].Rows[0]["RELEASED_ON"] = dtNow;
                            oDs.Tables[4].Rows[0]["RELEASED_ON_DMY"] = sDMY;
                            oDs.Tables[4].Rows[0]["RELEASED_ON_MDY"] = sMDY;
                            // The header's status is set to 1 for the printout.
                            oDs.Tables[4].Rows[0]["TRANS_STATUS"] =  1 ;
                        }
                    }


                    //Set composite address for customers
                    if (oDs.Tables[2].Rows.Count > 0)
                    {
                        // Name first, then each non-blank address part, city and "PH: " phone,
                        // each preceded by a comma and a new line; a name X with ADDR1 Y and city
                        // Z gives "X," newline "Y," newline "Z".
                        sCustAdd += oDs.Tables[2].Rows[0]["CUST_NAME"].ToString();
                        if (oDs.Tables[2].Rows[0]["CUST_ADDR1"].ToString().Trim() != "")
                        {
                            sCustAdd += "," + Environment.NewLine + oDs.Tables[2].Rows[0]["CUST_ADDR1"].ToString().Trim();
                        }
                        if (oDs.Tables[2].Rows[0]["CUST_ADDR2"].ToString().Trim() != "")
                        {
                            sCustAdd += "," + Environment.NewLine + oDs.Tables[2].Rows[0]["CUST_ADDR2"].ToString().Trim();
                        }
                        if (oDs.Tables[2].Rows[0]["CUST_ADDR3"].ToString().Trim() != "")
                        {
                            sCustAdd += "," + Environment.NewLine + oDs.Tables[2].Rows[0]["CUST_ADDR3"].ToString().Trim();
                        }
                        if (oDs.Tables[2].Rows[0]["CUST_CITY"].ToString().Trim() != "")
                        {
                            sCustAdd += "," + Environment.NewLine + oDs.Tables[2].Rows[0]["CUST_CITY"].ToString().Trim();
                        }
                        if (oDs.Tables[2].Rows[0]["CUST_PHONE"].ToString().Trim() != "")
                        {
                            sCustAdd += "," + Environment.NewLine + "PH: " + oDs.Tables[2].Rows[0]["CUST_PHONE"].ToString().Trim();
                        }

                        oDs.Tables[2].Rows[0]["CUST_ADD_TOGETHER"] = sCustAdd;
                    }
                    
                    // Indexes each column of fixed tables 0 to 8 by name with its table position;
                    // only one of tables 7 and 8 is included (7 when iStatus is above 0, 8 when it
                    // is 0), and tables 9 onward are reached through the columns merged into 7, 8
                    // and 2.
                    for (iBaseIndex = 0; iBaseIndex < 9; iBaseIndex++)
                    {
                        if (iBaseIndex == 7)
                        {
                            if (iStatus == 0)
                                continue;
                        }
                        else if (iBaseIndex == 8)
                        {
                            if (iStatus > 0)
                                continue;
                        }

                        foreach (DataColumn oDc in oDs.Tables[iBaseIndex].Columns)
                        {
                            DataRow dr = oDt.NewRow();
                            dr["FIELD_NAME"] = oDc.ColumnName.ToString();
                            dr["TABLE_INDEX"] = iBaseIndex;
                            oDt.Rows.Add(dr);
                        }
                    }
                    // oDsOut becomes the lookup PrintDataSet uses: FIELD_NAME gives the table
                    // index of the column in oDs.
                    oDsOut.Tables.Add(oDt);
                    oDsOut.AcceptChanges();

                    // Keying on FIELD_NAME needs every indexed column name to be unique across the
                    // included tables, which the distinct aliases in the queries provide; a
                    // repeated name makes this line throw. bRelDetails is then passed to
                    // MapXSDfields as its hide flag.
                    oDsOut.Tables[0].PrimaryKey = new DataColumn[] { oDsOut.Tables[0].Columns["FIELD_NAME"] };
                    oDsOut.AcceptChanges();
                    //Map XSD fields
                    i = this.MapXSDfields(bRelDetails,ref oDs, ref oDsOut, ref sErr);
                    // MapXSDfields' status and message are returned as they are.
                    if (i != 1)
                        goto Cleanup;

                }
            }
            catch (Exception exc)
            {
                // Any exception from parsing, keys, merges or the mapping step ends here with -1
                // and the exception text.
                i = -1;
                sErr = "Unable to get Transmittal print data\n" + exc.Message;
            }
        Cleanup:
            return i;
        }
       
    }
    
    #endregion
}
