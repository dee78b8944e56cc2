/*
 * Each call opens a new connection, binds its values as parameters, runs one statement and closes
 * the connection before returning.
 */
using System.Data;
using Npgsql;

namespace CalmeVik.GBMMS.Common
{
    /// <summary>
    /// The one class that talks to the database (PostgreSQL, connection string from SettingsXml).
    /// Values are bound in order to @p0, @p1, ... in the SQL text; null is sent as DBNull.
    /// </summary>
    public class AccessDataBase
    {
        public DataTable GetDataTable(string sql, params object[] values)
        {
            DataTable dt = new DataTable();
            // The adapter fills dt fully before the using blocks close the connection, so the
            // returned table needs no open connection.
            using (NpgsqlConnection conn = Open())
            using (NpgsqlDataAdapter da = new NpgsqlDataAdapter(Command(conn, sql, values)))
            {
                da.Fill(dt);
            }
            return dt;
        }

        public int ExecuteSql(string sql, params object[] values)
        {
            using (NpgsqlConnection conn = Open())
            {
                return Command(conn, sql, values).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the first column of the first row: null when there are no rows, DBNull when that
        /// value is null.
        /// </summary>
        public object GetScalar(string sql, params object[] values)
        {
            using (NpgsqlConnection conn = Open())
            {
                return Command(conn, sql, values).ExecuteScalar();
            }
        }

        public bool IsExistTable(string tableName)
        {
            // to_regclass gives NULL for an unknown name, which arrives as DBNull and fails the
            // string test; lower lets "UserInfo" find the table userinfo.
            return GetScalar("select to_regclass(lower(@p0))::text", tableName) is string;
        }

        private static NpgsqlConnection Open()
        {
            NpgsqlConnection conn = new NpgsqlConnection(SettingsXml.ConnectionString);
            conn.Open();
            return conn;
        }

        private static NpgsqlCommand Command(NpgsqlConnection conn, string sql, object[] values)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
            // Parameter names p0, p1, ... line up by index with @p0, @p1, ... in the SQL.
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("p" + i, values[i] ?? System.DBNull.Value);
            return cmd;
        }
    }
}
