/*
 * Runs DbTools against a live database: a full create, insert, read and drop cycle, a failed
 * login, and a query that fails. Connection details come from environment variables, and only the
 * password varies between tests.
 */
using System;
using DataTransfer;
using Oracle.DataAccess.Client;
using Xunit;

namespace FileToOracle.Tests
{
    /// <summary>
    /// DbTools against the server that tests/run.sh starts, with the connection string built the
    /// way ConnectionTestWorker_DoWork builds it
    /// </summary>
    public class DbToolsTests
    {
        /// <summary>
        /// A failed connect does not throw here. The second test shows the failure is left in
        /// IsConnected and ConnectionLastError instead.
        /// </summary>
        private static DbTools Connect(string password)
        {
            DbTools dbTools = new DbTools();
            dbTools.ConnectionStr = "Data Source=" + Environment.GetEnvironmentVariable("FTO_TEST_DATASOURCE") + ";" +
                                "User Id=" + Environment.GetEnvironmentVariable("FTO_TEST_USER") + ";" +
                                "Password=" + password + ";" +
                                "Max Pool Size=600;" +
                                "Connection Timeout=5";
            dbTools.Connect();
            return dbTools;
        }

        [Fact]
        public void CreatesInsertsReadsBackAndCloses()
        {
            DbTools dbTools = Connect(Environment.GetEnvironmentVariable("FTO_TEST_PASSWORD"));
            Assert.True(dbTools.IsConnected, dbTools.ConnectionLastError);
            Assert.True(dbTools.CheckIsConnected());

            // The GUID in N format is 32 hex digits with no hyphens, so each run gets its own
            // valid table name and runs cannot collide.
            string table = "fto_" + Guid.NewGuid().ToString("N");
            dbTools.ExecuteSQL("create table " + table + " (name varchar(250))", 4000, null);
            OracleParameter name = new OracleParameter();
            name.ParameterName = "p0";
            name.Value = "O'Brien";
            // The value is bound as the named parameter p0, so its apostrophe reaches the table
            // intact with no manual quoting.
            dbTools.ExecuteSQL("insert into " + table + " (name) values (:p0)", 4000, new[] { name });
            dbTools.RunQuery("select name from " + table, 4000);
            Assert.Equal("O'Brien", dbTools.m_objResultSet.Tables[0].Rows[0]["name"]);

            // A statement that returns no rows leaves the result set with no tables, as the next
            // assertion expects.
            dbTools.RunQuery("drop table " + table, 4000);
            Assert.Empty(dbTools.m_objResultSet.Tables);

            dbTools.CloseConnection();
            Assert.False(dbTools.IsConnected);
            Assert.False(dbTools.CheckIsConnected());
        }

        [Fact]
        public void WrongPasswordLeavesItDisconnectedWithTheServersMessage()
        {
            DbTools dbTools = Connect("not-the-password");
            Assert.False(dbTools.IsConnected);
            Assert.False(dbTools.CheckIsConnected());
            // The server's own login error must reach ConnectionLastError.
            Assert.Contains("password authentication failed", dbTools.ConnectionLastError);
        }

        [Fact]
        public void QueryOnAMissingTableThrows()
        {
            DbTools dbTools = Connect(Environment.GetEnvironmentVariable("FTO_TEST_PASSWORD"));
            // Unlike a failed connect, a failing query comes back as an exception from RunQuery.
            Assert.ThrowsAny<Exception>(() => dbTools.RunQuery("select * from fto_no_such_table", 4000));
            dbTools.CloseConnection();
        }
    }
}
