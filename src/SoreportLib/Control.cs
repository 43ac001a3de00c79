using System.Data;
using C1.Win.C1List;
using FA.Global;
using Npgsql;

namespace SoreportLib
{
    public class Control
    {
        // Fills the combo from the query's id/name rows after a leading * (all) row and selects
        // defaultValue.
        public static void Init_Combobox(C1Combo combo, NpgsqlConnection cn, string table, string sql, string defaultValue)
        {
            DataTable dt = Sql.SQLExecute(cn, sql);
            dt.TableName = table;
            DataRow dr = dt.NewRow();
            dr["id"] = "*";
            dr["name"] = Public.M_LAN == "V" ? "Tất cả" : "All";
            dt.Rows.InsertAt(dr, 0);
            combo.DisplayMember = "name";
            combo.ValueMember = "id";
            combo.DataSource = dt;
            combo.SelectedValue = defaultValue;
        }
    }
}
