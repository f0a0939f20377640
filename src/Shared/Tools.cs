using System;
using System.Data;
using System.Data.Common;
using SqlServer;

namespace Shared
{
    /// <summary>
    /// The host's shared tools: database access, login, application folder and status text.
    /// The host creates one and hands it by ref to the screens and print classes.
    /// </summary>
    public class Tools
    {
        /// <summary>Connection string of the program's database.</summary>
        public string Native { get; }
        public string ApplicationName { get; }
        /// <summary>The application folder, no trailing backslash.</summary>
        public string ApplicationPath { get; }
        public string LoginName { get; }
        /// <summary>Full path of the last saved transmittal workbook, for the caller.</summary>
        public string sTemplateSavedPath;
        /// <summary>FILE_ID of the template of the last transmittal workbook.</summary>
        public int iTmplFileId;
        /// <summary>The status text the host shows; empty when cleared.</summary>
        public string StatusText { get; private set; } = "";
        public event EventHandler StatusChanged;

        public Tools(string native, string loginName, string applicationName, string applicationPath)
        {
            Native = native;
            LoginName = loginName;
            ApplicationName = applicationName;
            ApplicationPath = applicationPath.TrimEnd('\\', '/');
        }

        /// <summary>
        /// Runs each "*,&lt;SQL&gt;" query and hands back one table per entry, in order; a null entry
        /// keeps its slot as an empty table. Returns 1, or -1 with the reason in rsErr.
        /// </summary>
        public int GetData(string vsConnection, string[] vsaSQL, ref DataSet roDs, ref string rsErr)
        {
            if (roDs == null) roDs = new DataSet();
            roDs.Reset();
            try
            {
                using (DbConnection oCon = SqlServerStandIn.Open(vsConnection))
                {
                    for (int i = 0; i < vsaSQL.Length; i++)
                    {
                        DataTable oTable = roDs.Tables.Add("Table" + (i == 0 ? "" : i.ToString()));
                        if (vsaSQL[i] == null) continue;
                        string sSql = vsaSQL[i].Substring(vsaSQL[i].IndexOf(',') + 1);
                        using (DbCommand oCmd = oCon.CreateCommand())
                        {
                            oCmd.CommandText = SqlServerStandIn.Rewrite(sSql);
                            SqlServerStandIn.CreateAdapter(oCmd).Fill(oTable);
                        }
                    }
                }
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// Runs the statements in order, in one transaction, and puts each one's rows-affected count,
        /// as text, into rsaResults. Returns 1, or -1 with the reason in rsErr.
        /// </summary>
        public int ExecuteSQL(string vsConnection, string[] vsaSQL, ref string[] rsaResults, ref string rsErr)
        {
            try
            {
                using (DbConnection oCon = SqlServerStandIn.Open(vsConnection))
                using (DbTransaction oTrans = oCon.BeginTransaction())
                {
                    if (rsaResults == null || rsaResults.Length < vsaSQL.Length) rsaResults = new string[vsaSQL.Length];
                    for (int i = 0; i < vsaSQL.Length; i++)
                    {
                        if (vsaSQL[i] == null) continue;
                        using (DbCommand oCmd = oCon.CreateCommand())
                        {
                            oCmd.Transaction = oTrans;
                            oCmd.CommandText = SqlServerStandIn.Rewrite(vsaSQL[i]);
                            rsaResults[i] = oCmd.ExecuteNonQuery().ToString();
                        }
                    }
                    oTrans.Commit();
                }
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        /// <summary>Text made safe inside a '...' literal.</summary>
        public string CompileSQL(string vsText)
        {
            return (vsText ?? "").Replace("'", "''");
        }

        /// <summary>Shows vsText as the host's status text; Msg() clears it.</summary>
        public void Msg(string vsText = "")
        {
            StatusText = vsText;
            StatusChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The database's current date and time as yyyy-MM-dd HH:mm:ss.</summary>
        public int GetDate(ref string rsDate, ref string rsErr)
        {
            DataSet oDs = null;
            if (GetData(Native, new[] { "*,SELECT getdate()" }, ref oDs, ref rsErr) != 1) return -1;
            rsDate = ((DateTime)oDs.Tables[0].Rows[0][0]).ToString("yyyy-MM-dd HH:mm:ss");
            return 1;
        }

        /// <summary>The text the user reads for a message; this program keeps no catalogue of message ids.</summary>
        public string GetMessage(string vsText, int viMessageId, bool vbFlag)
        {
            return vsText;
        }
    }
}
