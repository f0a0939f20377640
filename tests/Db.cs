using System;
using System.Data;
using Xunit;

namespace CustomReportsInt.Tests
{
    /// <summary>The Tools a host would build, against the PostgreSQL that .ci/run started.</summary>
    static class Db
    {
        public static readonly string Connection = Environment.GetEnvironmentVariable("CR_CONNECTION")
            ?? "Host=127.0.0.1;Port=5433;Username=postgres;Database=customreports";

        /// <summary>The host's Tools; the application folder is the tests' own, which holds the report files.</summary>
        public static Shared.Tools Tools(string login = "admin", string folder = null)
        {
            return new Shared.Tools(Connection, login, "Custom Reports", folder ?? AppDomain.CurrentDomain.BaseDirectory);
        }

        public static void Exec(params string[] sql)
        {
            string[] results = null; string err = "";
            Assert.True(Tools().ExecuteSQL(Connection, sql, ref results, ref err) == 1, err);
        }

        public static DataTable Query(string sql)
        {
            DataSet ds = null; string err = "";
            Assert.True(Tools().GetData(Connection, new[] { "*," + sql }, ref ds, ref err) == 1, err);
            return ds.Tables[0];
        }
    }
}
