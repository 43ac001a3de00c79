/*
 * Runs SQL text on a given connection and returns one value, the count from ExecuteNonQuery, or a
 * filled DataTable. GetValue builds a SELECT for one field of the first matching row from its
 * parts.
 */
using System.Data;
using Npgsql;

namespace FA.Global
{
    public class Sql
    {
        // The given SQL text runs as it is on the connection given.
        public static object GetValue(NpgsqlConnection cn, string table, string field, string where)
        {
            // With no matching row ExecuteScalar gives null, while a NULL field gives DBNull.
            return SQLExecuteScalar(cn, "SELECT " + field + " FROM " + table + " WHERE " + where + " LIMIT 1");
        }

        public static object SQLExecuteScalar(NpgsqlConnection cn, string sql)
        {
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, cn))
                return cmd.ExecuteScalar();
        }

        public static int SQLExecuteNonQuery(NpgsqlConnection cn, string sql)
        {
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, cn))
                return cmd.ExecuteNonQuery();
        }

        public static DataTable SQLExecute(NpgsqlConnection cn, string sql)
        {
            DataTable dt = new DataTable();
            // The adapter opens and closes a closed connection itself, and leaves an open one
            // open.
            using (NpgsqlDataAdapter da = new NpgsqlDataAdapter(sql, cn))
                da.Fill(dt);
            return dt;
        }
    }
}
