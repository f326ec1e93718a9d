/*
 * Holds one Oracle connection, built from ConnectionStr when Connect opens it. Connect records
 * success in IsConnected, and on failure it stores the exception message in ConnectionLastError
 * instead of throwing. RunQuery fills the public result set with a query's rows, and ExecuteSQL
 * runs a statement with optional parameters. Both use the connection Connect last created, and
 * CloseConnection closes it.
 */
using System;
using System.Data;
using Oracle.DataAccess.Client;

namespace DataTransfer
{
    /// <summary>
    /// One connection to the database engine, with the queries that the sessions run on it
    /// </summary>
    public class DbTools
    {
        #region PRIVATE VARIABLES
        private string m_connectionStr = "";
        private string m_connectionLastError = "";
        private bool m_isConnected = false;
        private OracleConnection m_connection = null;
        #endregion

        public DataSet m_objResultSet = null;

        public string ConnectionStr
        {
            get { return m_connectionStr; }
            set { m_connectionStr = value; }
        }

        public string ConnectionLastError
        {
            get { return m_connectionLastError; }
        }

        public bool IsConnected
        {
            get { return m_isConnected; }
        }

        public void Connect()
        {
            try
            {
                m_connection = new OracleConnection(m_connectionStr);
                m_connection.Open();
                m_isConnected = true;
            }
            catch (Exception ex)
            {
                m_isConnected = false;
                m_connectionLastError = ex.Message;
            }
        }

        /// <summary>
        /// IsConnected only changes in Connect and CloseConnection, but this reads the live
        /// connection state, so it also reports a connection that has dropped since.
        /// </summary>
        public bool CheckIsConnected()
        {
            return m_connection != null && m_connection.State == ConnectionState.Open;
        }

        public void RunQuery(string sql, int timeoutSeconds)
        {
            using (OracleCommand command = new OracleCommand(sql, m_connection))
            using (OracleDataAdapter adapter = new OracleDataAdapter(command))
            {
                command.CommandTimeout = timeoutSeconds;
                // Each call replaces the previous result, so m_objResultSet holds only the latest
                // query; if Fill throws, the set left there is this new one.
                m_objResultSet = new DataSet();
                adapter.Fill(m_objResultSet);
            }
        }

        public void ExecuteSQL(string sql, int timeoutSeconds, OracleParameter[] parameters)
        {
            using (OracleCommand command = new OracleCommand(sql, m_connection))
            {
                command.CommandTimeout = timeoutSeconds;
                if (parameters != null)
                {
                    command.Parameters.AddRange(parameters);
                }
                command.ExecuteNonQuery();
            }
        }

        public void CloseConnection()
        {
            if (m_connection != null)
            {
                m_connection.Close();
            }
            m_isConnected = false;
        }
    }
}
