// Stand-in for Oracle's ODP.NET client (Oracle.DataAccess.Client), which no registry here serves,
// and for the Oracle server behind it: these classes hand every call on to Npgsql and a PostgreSQL
// server. The connection string is translated (Data Source host[:port][/database] -> Host, Port and
// Database; User Id -> Username; Password; Connection Timeout -> Timeout; Max Pool Size -> Maximum
// Pool Size; Integrated Security -> Npgsql's own integrated security, which it uses whenever no
// user and password are given). The SQL is passed through unchanged, so Oracle-only SQL
// (SYS.ALL_USERS, dba_tables, PL/SQL blocks, NUMBER identity columns) needs a real Oracle.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Oracle.DataAccess.Client
{
    public class OracleConnection
    {
        internal readonly NpgsqlConnection Connection;

        public OracleConnection(string connectionString)
        {
            DbConnectionStringBuilder oracle = new DbConnectionStringBuilder();
            oracle.ConnectionString = connectionString;
            NpgsqlConnectionStringBuilder postgres = new NpgsqlConnectionStringBuilder();
            object value;
            if (oracle.TryGetValue("Data Source", out value))
            {
                string dataSource = value.ToString();
                int slash = dataSource.IndexOf('/');
                if (slash >= 0)
                {
                    postgres.Database = dataSource.Substring(slash + 1);
                    dataSource = dataSource.Substring(0, slash);
                }
                int colon = dataSource.IndexOf(':');
                if (colon >= 0)
                {
                    postgres.Port = Convert.ToInt32(dataSource.Substring(colon + 1));
                    dataSource = dataSource.Substring(0, colon);
                }
                postgres.Host = dataSource;
            }
            if (oracle.TryGetValue("User Id", out value))
            {
                postgres.Username = value.ToString();
            }
            if (oracle.TryGetValue("Password", out value))
            {
                postgres.Password = value.ToString();
            }
            if (oracle.TryGetValue("Connection Timeout", out value))
            {
                postgres.Timeout = Convert.ToInt32(value);
            }
            if (oracle.TryGetValue("Max Pool Size", out value))
            {
                postgres.MaxPoolSize = Convert.ToInt32(value);
            }
            Connection = new NpgsqlConnection(postgres.ConnectionString);
        }

        public ConnectionState State
        {
            get { return Connection.State; }
        }

        public void Open()
        {
            Connection.Open();
        }

        public void Close()
        {
            Connection.Close();
        }
    }

    public class OracleCommand : NpgsqlCommand
    {
        public OracleCommand(string commandText, OracleConnection connection)
            : base(commandText, connection.Connection)
        {
        }
    }

    public class OracleDataAdapter : DbDataAdapter
    {
        public OracleDataAdapter(OracleCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }
    }

    public class OracleParameter : NpgsqlParameter
    {
    }
}
