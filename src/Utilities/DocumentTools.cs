/*
 * Stores, copies, deletes and opens whole files in the FILE_STORE table, keyed by FILE_ID. Each
 * public method wraps the private Run helper, which opens its own connection per statement, runs
 * one parameterized statement and returns its first value. Every public method returns 1 or -1 and
 * puts the exception text in rsErr. View_File builds on Copy_File, passing a temporary path so
 * that no save dialog appears.
 */
using System;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using SqlServer;

namespace Utilities
{
    /// <summary>The program's file store: files kept in the database's FILE_STORE by FILE_ID.</summary>
    public class DocumentTools
    {
        private Shared.Tools oTools;

        public DocumentTools(ref Shared.Tools roTools)
        {
            oTools = roTools;
        }

        /// <summary>Stores the file and hands back its new FILE_ID.</summary>
        public int Add_File(ref int riFileId, string vsSourcePath, ref string rsErr)
        {
            try
            {
                // Only the file name is stored, not its folder, and the whole file is read into
                // memory first. A missing source file throws, so -1 comes back and riFileId is
                // left unchanged.
                object oId = Run("INSERT INTO FILE_STORE (FILE_NAME, FILE_DATA) VALUES (@name, @data) RETURNING FILE_ID",
                    "name", Path.GetFileName(vsSourcePath), "data", File.ReadAllBytes(vsSourcePath));
                riFileId = Convert.ToInt32(oId);
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// Writes the stored file to rsDestFileName, over any file there. With an empty name the user
        /// chooses where to save it; choosing nothing writes nothing.
        /// </summary>
        public int Copy_File(int viFileId, ref string rsDestFileName, ref string rsErr)
        {
            try
            {
                // Run turns DBNull into null, so an unknown id and a stored NULL name both give
                // the not-in-store error.
                string sName = (string)Run("SELECT FILE_NAME FROM FILE_STORE WHERE FILE_ID = @id", "id", viFileId);
                if (sName == null)
                {
                    rsErr = "The file " + viFileId + " is not in the file store.";
                    return -1;
                }
                // Only an exactly empty name opens the dialog. A null name skips it,
                // File.WriteAllBytes then throws, and the call returns -1.
                if (rsDestFileName == "")
                {
                    using (SaveFileDialog oDlg = new SaveFileDialog { FileName = sName })
                    {
                        // A cancelled dialog still returns 1, with rsDestFileName left as "", so a
                        // caller tells a cancel from a save by the name.
                        if (oDlg.ShowDialog() != DialogResult.OK) return 1;
                        rsDestFileName = oDlg.FileName;
                    }
                }
                // The data is fetched in a second statement, on a new connection, after the name
                // has been checked.
                File.WriteAllBytes(rsDestFileName, (byte[])Run("SELECT FILE_DATA FROM FILE_STORE WHERE FILE_ID = @id", "id", viFileId));
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// An id that is not stored deletes no row and still returns 1.
        /// </summary>
        public int Remove_File(int viFileId, ref string rsErr)
        {
            try
            {
                Run("DELETE FROM FILE_STORE WHERE FILE_ID = @id", "id", viFileId);
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        /// <summary>Writes the stored file to a temporary file and opens it with the system's viewer.</summary>
        public int View_File(int viFileId, ref string rsErr)
        {
            try
            {
                // For id 42 named report.pdf this gives "<temp>\42 report.pdf". The id prefix
                // keeps files of the same name apart, and each view overwrites that id's earlier
                // copy.
                string sName = Path.Combine(Path.GetTempPath(), viFileId + " " +
                    Run("SELECT FILE_NAME FROM FILE_STORE WHERE FILE_ID = @id", "id", viFileId));
                // The path is not empty, so Copy_File opens no dialog, and a missing id fails
                // there with its not-in-store message.
                if (Copy_File(viFileId, ref sName, ref rsErr) != 1) return -1;
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    Process.Start("xdg-open", "\"" + sName + "\"");
                else
                    Process.Start(sName);
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        /// <summary>Runs one statement with its named values and returns the first value it gives.</summary>
        private object Run(string vsSql, params object[] vaNamesAndValues)
        {
            using (DbConnection oCon = SqlServerStandIn.Open(oTools.Native))
            using (DbCommand oCmd = oCon.CreateCommand())
            {
                oCmd.CommandText = vsSql;
                // Names and values alternate, so ("id", 42) becomes one parameter named id with
                // the value 42. An odd count fails on index i + 1.
                for (int i = 0; i < vaNamesAndValues.Length; i += 2)
                {
                    DbParameter oParam = oCmd.CreateParameter();
                    oParam.ParameterName = (string)vaNamesAndValues[i];
                    oParam.Value = vaNamesAndValues[i + 1];
                    oCmd.Parameters.Add(oParam);
                }
                object oValue = oCmd.ExecuteScalar();
                // Mapping DBNull to null lets callers treat a missing row and a NULL column alike.
                return oValue is DBNull ? null : oValue;
            }
        }
    }
}
