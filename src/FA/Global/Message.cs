/*
 * Reads texts from the system database keyed by id. Message caches one program's messages, and
 * Options reads one option afresh on every call. Both go through Read, which takes the first or
 * second text column by M_LAN. Msg shows a text in a box titled with SysID.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Npgsql;

namespace FA.Global
{
    public class Message
    {
        /// <summary>
        /// Empty until InitMessage runs, so Str gives an empty text for any id before then.
        /// </summary>
        private static Dictionary<string, string> texts = new Dictionary<string, string>();

        // Loads the texts of one program from sysmessage, in the language of M_LAN.
        public static void InitMessage(string sysId)
        {
            texts = Read("SELECT id, msg, msg2 FROM sysmessage WHERE sysid = @key", sysId);
        }

        public static string Str(string id)
        {
            string s;
            return texts.TryGetValue(id, out s) ? s : "";
        }

        internal static Dictionary<string, string> Read(string sql, string key)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, Public.syscn))
            {
                cmd.Parameters.AddWithValue("key", key);
                // A later row with the same id overwrites an earlier one, and a null text is kept
                // as an empty one.
                using (IDataReader r = cmd.ExecuteReader())
                    while (r.Read())
                        d[r.GetString(0)] = Public.Get_String(r[Public.M_LAN == "V" ? 1 : 2]);
            }
            return d;
        }
    }

    public class Options
    {
        public static string Str(string name)
        {
            string s;
            // The option name is both the query key and the lookup key, so a missing option gives
            // an empty text, as Message.Str does.
            return Message.Read("SELECT name, val, val2 FROM sysoptions WHERE name = @key", name).TryGetValue(name, out s) ? s : "";
        }
    }

    public class Msg
    {
        public static void Alert(string text)
        {
            Alert(text, 0);
        }

        // type 1: information; any other type: a warning.
        public static void Alert(string text, int type)
        {
            MessageBox.Show(text, Public.SysID, MessageBoxButtons.OK, type == 1 ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
        }
    }
}
