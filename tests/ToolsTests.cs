/*
 * Tests the shared Tools data access against the test database. GetData turns each query entry
 * into one table, and ExecuteSQL reports the rows affected by each statement. On failure both
 * return -1 with the database message, and the T-SQL forms the code writes must run there. Each
 * test seeds its own rows with Db.Exec, so no test relies on another's data.
 */
using System.Data;
using Xunit;

namespace CustomReportsInt.Tests
{
    public class ToolsTests
    {
        [Fact]
        public void GetDataGivesOneTablePerEntryAndKeepsEmptyAndNullSlots()
        {
            // Ids 901 and 902 are deleted first so the inserts also succeed on a rerun.
            Db.Exec("DELETE FROM TEMPLATE_MST WHERE TEMPLATE_ID IN (901,902)",
                    "INSERT INTO TEMPLATE_MST (TEMPLATE_ID, FILE_ID, TEMPLATE_NAME) VALUES (901, 0, 'a'), (902, 0, 'b')");
            var tools = Db.Tools();
            DataSet ds = new DataSet();
            // This earlier table must not survive: four entries yield exactly four tables, not
            // five.
            ds.Tables.Add("earlier");
            string err = "";
            // Only the first comma splits the prefix from the query, so 'a,b' stays inside the
            // SQL, and spaces around the prefix are allowed. The null entry and the no-row query
            // each still get a table, which keeps table positions aligned with the entries.
            int result = tools.GetData(tools.Native, new[] {
                "*, SELECT TEMPLATE_ID FROM TEMPLATE_MST WHERE TEMPLATE_ID IN (901,902) ORDER BY TEMPLATE_ID",
                "*,SELECT TEMPLATE_ID FROM TEMPLATE_MST WHERE TEMPLATE_ID = -1",
                null,
                " *,SELECT COUNT(*) FROM TEMPLATE_MST WHERE TEMPLATE_NAME = 'a,b'" }, ref ds, ref err);
            Assert.Equal(1, result);
            Assert.Equal(4, ds.Tables.Count);
            Assert.Equal(902, ds.Tables[0].Rows[1]["TEMPLATE_ID"]);
            Assert.Equal(0, ds.Tables[1].Rows.Count);
            Assert.Equal(0, ds.Tables[2].Rows.Count);
            // No template is named 'a,b', so COUNT(*) returns 0, read here as text.
            Assert.Equal("0", ds.Tables[3].Rows[0][0].ToString());
        }

        [Fact]
        public void ExecuteSqlReportsRowsAffectedOfTheConditionalLock()
        {
            Db.Exec("DELETE FROM RPT_TEMPLATE_MAP WHERE RPT_TEMPLATE_ID = 903",
                    "INSERT INTO RPT_TEMPLATE_MAP (RPT_TEMPLATE_ID, REPORT_ID, TEMPLATE_ID, RPT_TEMP_DESCR) VALUES (903, 1, 1, 'x')");
            var tools = Db.Tools();
            string date = "", err = "";
            Assert.Equal(1, tools.GetDate(ref date, ref err));
            // The update only applies while LOCKED_BY is null. The first run changes one row, and
            // the second finds it locked and changes none. results[0] carries that count as a
            // string.
            string[] sql = { " UPDATE RPT_TEMPLATE_MAP SET LOCKED_BY='admin', LOCKED_ON='" + date + "' WHERE RPT_TEMPLATE_ID=903 AND LOCKED_BY IS NULL" };
            string[] results = new string[1];
            Assert.Equal(1, tools.ExecuteSQL(tools.Native, sql, ref results, ref err));
            Assert.Equal("1", results[0]);
            Assert.Equal(1, tools.ExecuteSQL(tools.Native, sql, ref results, ref err));
            Assert.Equal("0", results[0]);
        }

        [Fact]
        public void AFailingStatementReturnsMinusOneWithTheMessage()
        {
            var tools = Db.Tools();
            DataSet ds = null; string err = ""; string[] results = new string[1];
            Assert.Equal(-1, tools.GetData(tools.Native, new[] { "*,SELECT * FROM NO_SUCH_TABLE" }, ref ds, ref err));
            // The check expects the table name in lower case inside the error text.
            Assert.Contains("no_such_table", err);
            err = "";
            Assert.Equal(-1, tools.ExecuteSQL(tools.Native, new[] { "DELETE FROM NO_SUCH_TABLE" }, ref results, ref err));
            Assert.Contains("no_such_table", err);
        }

        [Fact]
        public void TheCodesTSqlFormsRunOnTheDatabase()
        {
            Db.Exec("DELETE FROM TRANSMITTAL_MST WHERE TRANS_ID = 904", "DELETE FROM ORDER_MASTER WHERE ORDER_ID = 904",
                    "INSERT INTO ORDER_MASTER (ORDER_ID, PM_NAME) VALUES (904, 'pm')",
                    "INSERT INTO TRANSMITTAL_MST (TRANS_ID, ORDER_ID, CREATED_ON) VALUES (904, 904, '2024-01-05 09:07:00')",
                    "TP_SET 'tsql',904");
            // For 2024-01-05 09:07, style 113 cut to 11 chars is '05 Jan 2024', giving
            // '05/Jan/2024'. Style 100 starts 'Jan  5 2024' with two spaces, so it gives
            // 'Jan//5/2024', and varchar(20) keeps all of 'Jan  5 2024  9:07AM'. A null
            // TRANS_REF_NO plus '-' stays null because no isnull wraps it.
            DataTable t = Db.Query("SELECT TOP 1 isnull(replace(convert(varchar(11),TM.CREATED_ON,113),' ','/'),'') DMY, " +
                "isnull(replace(convert(varchar(11),TM.CREATED_ON,100),' ','/'),'') MDY, " +
                "isnull(convert(varchar(20),TM.CREATED_ON,100),'') LONGMDY, isnull(TM.RELEASED_ON, getdate()) NOW, " +
                "TM.TRANS_REF_NO + '-' AS NOREF, 'a' + '-' + P.PM_LOGIN_NAME AS JOINED " +
                "FROM TRANSMITTAL_MST TM, TP_PROJECT_DET P WHERE TM.TRANS_ID = 904 AND P.LOGIN_NAME = 'tsql'");
            Assert.Equal("05/Jan/2024", t.Rows[0]["DMY"]);
            Assert.Equal("Jan//5/2024", t.Rows[0]["MDY"]);
            Assert.Equal("Jan  5 2024  9:07AM", t.Rows[0]["LONGMDY"]);
            Assert.IsType<System.DateTime>(t.Rows[0]["NOW"]);
            Assert.Equal(System.DBNull.Value, t.Rows[0]["NOREF"]);
            // The TP_PROJECT_DET row left by TP_SET 'tsql',904 must carry pm, the PM_NAME of order
            // 904.
            Assert.Equal("a-pm", t.Rows[0]["JOINED"]);
        }
    }
}
