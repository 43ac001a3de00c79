/*
 * Controls of the forms. FAGrid shows, hides and captions its columns from the sysgrid table on
 * the system connection. The text box, date, combo and list classes only add plain properties to
 * the controls they extend, for forms to keep old values, items and choices in.
 */
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;
using C1.Win.C1List;
using FA.Global;
using Npgsql;

namespace FA.Form.Control
{
    public class FAGrid : C1FlexGrid
    {
        // Shows the columns that sysgrid lists for the program, with their caption in the
        // language of M_LAN and their width; every other column is hidden.
        public void SetGridDefine(string sysId)
        {
            DataTable dt = new DataTable();
            // Runs on Public.syscn, so Public.CreateConnetion must have opened it before a grid is
            // defined.
            using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT field, caption, caption2, width FROM sysgrid WHERE sysid = @sysid", Public.syscn))
            {
                cmd.Parameters.AddWithValue("sysid", sysId);
                new NpgsqlDataAdapter(cmd).Fill(dt);
            }
            for (int i = 0; i < Cols.Count; i++)
            {
                // The column name goes into a DataTable.Select filter literal, so each quote is
                // doubled: a column O'K is looked for as 'O''K'.
                DataRow[] r = dt.Select("field = '" + Cols[i].Name.Replace("'", "''") + "'");
                // When sysgrid holds several rows for one field, only the first one found sets
                // caption and width.
                Cols[i].Visible = r.Length > 0;
                if (r.Length == 0) continue;
                // A null or DBNull caption shows as an empty header.
                Cols[i].Caption = Public.Get_String(r[0][Public.M_LAN == "V" ? "caption" : "caption2"]);
                // A DBNull or unconvertible width becomes 0 through Get_Int.
                Cols[i].Width = Public.Get_Int(r[0]["width"]);
            }
        }
    }

    public class FATextBox : C1TextBox
    {
        public bool AttachInGrid { get; set; }
        public object OldValue { get; set; }
        public object Items { get; set; }
    }

    public class FADateTime : C1DateEdit
    {
        public bool AttachInGrid { get; set; }
        public object OldValue { get; set; }
    }

    public class FACombo : C1Combo
    {
        public object OldValue { get; set; }
        public string ItemsString { get; set; }
        public FAList[] List { get; set; }
        public FAList select { get; set; }
    }

    public class FALabel : C1Label { }

    public class FAButton : Button { }

    public class FATabControl : TabControl { }

    public class FAList
    {
        public string Display { get; set; }
        public string Value { get; set; }
    }
}
