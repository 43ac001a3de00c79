using System;
using FA.Form.Control;
using FA.Global;
using Npgsql;

namespace LookUplib
{
    // Shows beside a code box the name of its code from a list table dmXXX (code ma_XXX, name
    // ten_XXX), at once and whenever the box is left; an unknown code is said.
    public class LookUpLib
    {
        private FATextBox textBox;
        private FALabel nameLabel;
        private string table, key;

        public LookUpLib(FATextBox textBox, FALabel nameLabel, bool required, bool showName, string table)
        {
            this.textBox = textBox;
            this.nameLabel = showName ? nameLabel : null;
            this.table = table;
            key = table.Substring(2);
            textBox.Leave += delegate { LookUp(true); };
            LookUp(false);
        }

        private void LookUp(bool say)
        {
            string code = Public.Get_String(textBox.Value).Trim();
            object name = null;
            if (code != "")
                using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT ten_" + key + " FROM " + table + " WHERE ma_" + key + " = @code", Public.syscn))
                {
                    cmd.Parameters.AddWithValue("code", code);
                    name = cmd.ExecuteScalar();
                }
            if (nameLabel != null) nameLabel.Value = Public.Get_String(name);
            if (say && name == null && code != "")
                Msg.Alert((Public.M_LAN == "V" ? "Không có mã " : "Unknown code ") + code);
        }
    }
}
