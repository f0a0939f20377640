/*
 * Reads one login's IS_ADMIN flag from USER_MSTR, using the connection string of the Shared.Tools
 * handed in at construction, and turns it into 1, 0 or -1. Each call opens and disposes its own
 * connection and command.
 */
using System;
using System.Data.Common;
using SqlServer;

namespace Security
{
    /// <summary>Access rights of the program's logins.</summary>
    public class Tools
    {
        private Shared.Tools oTools;

        public Tools(ref Shared.Tools roTools)
        {
            oTools = roTools;
        }

        /// <summary>1 when the login is an administrator (USER_MSTR.IS_ADMIN = 1), 0 when not, -1 on error.</summary>
        public int GetAdminAccess(string vsLoginName, ref string rsErr)
        {
            try
            {
                using (DbConnection oCon = SqlServerStandIn.Open(oTools.Native))
                using (DbCommand oCmd = oCon.CreateCommand())
                {
                    oCmd.CommandText = "SELECT IS_ADMIN FROM USER_MSTR WHERE LOGIN_NAME = @login";
                    DbParameter oLogin = oCmd.CreateParameter();
                    oLogin.ParameterName = "login";
                    oLogin.Value = vsLoginName ?? "";
                    oCmd.Parameters.Add(oLogin);
                    object oFlag = oCmd.ExecuteScalar();
                    // No matching row gives null and so 0, and any flag other than 1 also gives 0.
                    // A NULL flag comes back as DBNull, which Convert.ToInt32 cannot convert, so
                    // the catch returns -1.
                    return oFlag != null && Convert.ToInt32(oFlag) == 1 ? 1 : 0;
                }
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }
    }
}
