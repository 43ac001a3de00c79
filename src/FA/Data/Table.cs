using System;
using System.Data;
using FA.Global;
using Npgsql;

namespace FA.Data
{
    public class Table
    {
        private string name;
        private string lookups = "";
        public string Where, Order, Group;
        public int First = -1;
        public int AffectedRecords;

        public Table(string name)
        {
            this.name = name;
        }

        // Adds a looked-up column for each field: the value from table (as alias) whose keys equal
        // baseTable's baseKeys pairwise, and where when given. Only the first match is taken, so a
        // lookup never multiplies the rows read; a row without a match keeps an empty value, so every
        // lookup is outer.
        public void SetDataRelation(string fields, string asFields, string table, string keys, string alias, string baseKeys, string baseTable, string where, string order, bool outer)
        {
            string[] f = fields.Split(','), a = asFields.Split(','), k = keys.Split(','), b = baseKeys.Split(',');
            string cond = "";
            for (int i = 0; i < k.Length; i++)
                cond += (i > 0 ? " AND " : "") + alias + "." + k[i].Trim() + " = " + baseTable + "." + b[i].Trim();
            if (!String.IsNullOrEmpty(where))
                cond += " AND " + where;
            for (int i = 0; i < f.Length; i++)
                lookups += ", (SELECT " + alias + "." + f[i].Trim() + " FROM " + table + " " + alias + " WHERE " + cond + " LIMIT 1) AS " + a[i].Trim();
        }

        public DataTable ReadData()
        {
            string sql = "SELECT " + name + ".*" + lookups + " FROM " + name;
            if (!String.IsNullOrEmpty(Where)) sql += " WHERE " + Where;
            if (!String.IsNullOrEmpty(Group)) sql += " GROUP BY " + Group;
            if (!String.IsNullOrEmpty(Order)) sql += " ORDER BY " + Order;
            if (First >= 0) sql += " LIMIT " + First;
            DataTable dt = new DataTable(name);
            using (NpgsqlDataAdapter da = new NpgsqlDataAdapter(sql, Public.cn))
                AffectedRecords = da.Fill(dt);
            return dt;
        }
    }
}
