// Stand-in for SQL Server: the program's T-SQL runs on PostgreSQL. This class opens the connection
// through Npgsql and rewrites only the forms PostgreSQL cannot parse; tsql.sql gives PostgreSQL the
// T-SQL functions and the text '+' the code calls.
using System.Data.Common;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServer
{
    public static class SqlServerStandIn
    {
        static readonly string[] Keywords = { "SELECT", "INSERT", "UPDATE", "DELETE", "WITH", "CALL", "CREATE", "DROP", "ALTER", "TRUNCATE", "BEGIN", "COMMIT", "ROLLBACK", "SET", "VALUES" };

        public static DbConnection Open(string connectionString)
        {
            var connection = new NpgsqlConnection(connectionString);
            connection.Open();
            return connection;
        }

        public static DbDataAdapter CreateAdapter(DbCommand command)
        {
            return new NpgsqlDataAdapter((NpgsqlCommand)command);
        }

        public static string Rewrite(string sql)
        {
            // A procedure called by bare name: TP_SET 'x',1 -> CALL TP_SET('x',1)
            Match call = Regex.Match(sql, @"^\s*([A-Za-z_][\w.]*)\s+(.*?)\s*;?\s*$", RegexOptions.Singleline);
            if (call.Success && System.Array.IndexOf(Keywords, call.Groups[1].Value.ToUpperInvariant()) < 0)
                return "CALL " + call.Groups[1].Value + "(" + call.Groups[2].Value + ")";

            // SELECT TOP n ... -> SELECT ... LIMIT n
            Match top = Regex.Match(sql, @"\bTOP\s+(\d+)\s+", RegexOptions.IgnoreCase);
            if (top.Success)
                sql = sql.Remove(top.Index, top.Length).TrimEnd() + " LIMIT " + top.Groups[1].Value;

            // CONVERT(varchar(n), expr, 113|100): SQL Server's date styles, cut to n characters
            return Regex.Replace(sql, @"\bCONVERT\s*\(\s*varchar\s*\(\s*(\d+)\s*\)\s*,\s*([^,()]+?)\s*,\s*(100|113)\s*\)",
                m => "left(" + (m.Groups[3].Value == "113"
                    ? "to_char(" + m.Groups[2].Value + ",'DD Mon YYYY HH24:MI:SS:MS')"
                    : "to_char(" + m.Groups[2].Value + ",'Mon ')||lpad(to_char(" + m.Groups[2].Value + ",'FMDD'),2)||to_char("
                      + m.Groups[2].Value + ",' YYYY ')||lpad(to_char(" + m.Groups[2].Value + ",'FMHH12:MI'),5)||to_char("
                      + m.Groups[2].Value + ",'AM')")
                    + "," + m.Groups[1].Value + ")", RegexOptions.IgnoreCase);
        }
    }
}
