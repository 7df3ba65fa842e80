using System;
using System.Data;
using Mono.Data.Sqlite;

namespace ELLATRO.DatabaseLib
{
    /// <summary>
    /// Runs queries on the tool's database. The Access (Jet/ACE) engine runs on Windows only, so the
    /// database is a SQLite file opened with Mono.Data.Sqlite; the SQL of the callers runs unchanged.
    /// </summary>
    public class AccessHelper
    {
        string m_ConnectionString;

        public AccessHelper(string connectionString)
        {
            m_ConnectionString = connectionString;
        }

        /// <summary>
        /// Fills a DataSet with the query. On failure the exception's message goes into error and
        /// null is returned.
        /// </summary>
        public DataSet GetDataSet(string sql, ref string error)
        {
            try
            {
                using (SqliteConnection connection = new SqliteConnection(m_ConnectionString))
                {
                    connection.Open();
                    DataSet dataSet = new DataSet();
                    new SqliteDataAdapter(sql, connection).Fill(dataSet);
                    return dataSet;
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return null;
            }
        }
    }
}
