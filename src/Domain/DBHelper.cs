/*
 * Opens a new Npgsql connection for each call from the ConsolidateBill connection string and
 * builds a command that binds values by position as p0, p1 and so on. It then either fills a
 * DataTable or runs a non-query that returns the number of rows affected. CodeList turns a page's
 * comma list into a string array, which the queries pass as one parameter to = ANY(...).
 */
using System.Configuration;
using System.Data;
using System.Linq;
using Npgsql;

namespace Cylaza.Mediware.CAS.Domain
{
    /// <summary>Runs SQL against the database named by the "ConsolidateBill" connection string; values go in as @p0, @p1, ...</summary>
    internal static class DBHelper
    {
        private static NpgsqlConnection Connect()
        {
            return new NpgsqlConnection(ConfigurationManager.ConnectionStrings["ConsolidateBill"].ConnectionString);
        }

        private static NpgsqlCommand Command(NpgsqlConnection con, string sql, object[] values)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(sql, con);
            for (int i = 0; i < values.Length; i++)
            {
                // The value at index i binds to @p<i>, so the values must come in the order their
                // placeholders are numbered in the SQL.
                cmd.Parameters.AddWithValue("p" + i, values[i]);
            }
            return cmd;
        }

        public static DataTable GetTable(string sql, params object[] values)
        {
            DataTable dt = new DataTable();
            using (NpgsqlConnection con = Connect())
            using (NpgsqlDataAdapter da = new NpgsqlDataAdapter(Command(con, sql, values)))
            {
                // Fill opens a closed connection itself and closes it again afterwards, which is
                // why GetTable never calls Open while Execute does.
                da.Fill(dt);
            }
            return dt;
        }

        public static int Execute(string sql, params object[] values)
        {
            using (NpgsqlConnection con = Connect())
            {
                con.Open();
                // Returns the number of rows changed. Callers compare it with 1 to tell whether a
                // still-pending row was found.
                return Command(con, sql, values).ExecuteNonQuery();
            }
        }

        /// <summary>The page's comma list of doctor codes, quoted or not, as a list of codes.</summary>
        public static string[] CodeList(string codes)
        {
            // Example: "'A1', 'X'" becomes ["A1", "X"]. Null or "" gives [""]. A lone "'" stays as
            // it is, because it is shorter than two characters.
            return (codes ?? "").Split(',').Select(c => c.Trim()).Select(c => c.Length >= 2 && c.StartsWith("'") && c.EndsWith("'") ? c.Substring(1, c.Length - 2) : c).ToArray();
        }
    }
}
