/*
 * Shared state and helpers: two open PostgreSQL connections, cn for business tables and syscn for
 * system tables. It also holds the language and culture from the app settings and the program's
 * folder, plus conversions that turn null, DBNull or unconvertible values into "", 0 or
 * DateTime.MinValue. CreatePublic sets M_LAN, which the other classes read for every text they
 * choose. Session keeps what the login found.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Npgsql;

namespace FA.Global
{
    public class Public
    {
        public static NpgsqlConnection cn;
        public static NpgsqlConnection syscn;
        public static CultureInfo ci;
        /// <summary>
        /// Title of every box shown by Msg and PrintError; empty until the program sets it.
        /// </summary>
        public static string SysID = "";
        /// <summary>
        /// V picks Vietnamese texts and the first text column elsewhere; any other value picks the
        /// second column and en-US here.
        /// </summary>
        public static string M_LAN = "V";
        public static string AppPath = "";

        public static void CreateConnetion()
        {
            // A missing cn or syscn entry in the config file makes ConnectionStrings give null, so
            // this line throws.
            cn = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["cn"].ConnectionString);
            cn.Open();
            syscn = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["syscn"].ConnectionString);
            syscn.Open();
        }

        public static void CreatePublic()
        {
            // An absent M_LAN setting falls back to V.
            M_LAN = ConfigurationManager.AppSettings["M_LAN"] ?? "V";
            ci = new CultureInfo(M_LAN == "V" ? "vi-VN" : "en-US");
            // Ends with exactly one separator, so a file name can be appended directly, as frmList
            // does with its icon names.
            AppPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        public static void CloseConnection()
        {
            if (cn != null) cn.Close();
            if (syscn != null) syscn.Close();
        }

        public static void PrintError(Exception e)
        {
            MessageBox.Show(e.Message, SysID, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public static string Get_String(object o)
        {
            return o == null || o == DBNull.Value ? "" : o.ToString();
        }

        public static int Get_Int(object o)
        {
            try
            {
                // A fractional number is rounded to the nearest even integer (2.5 gives 2). Null
                // gives 0, and DBNull, text that is not a whole number or an out-of-range value
                // also gives 0 through the catch.
                return Convert.ToInt32(o);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static DateTime Get_DateTime(object o)
        {
            // Only a boxed DateTime is taken; a date held as text, or DBNull, gives MinValue.
            return o is DateTime ? (DateTime)o : GetEmptyDate();
        }

        public static DateTime GetEmptyDate()
        {
            return DateTime.MinValue;
        }

        public static string Convert_to_en_US(object o)
        {
            // A date as en-US text (MM/dd/yyyy) that the database reads whatever the UI culture.
            return Get_DateTime(o).ToString("MM/dd/yyyy", CultureInfo.GetCultureInfo("en-US"));
        }
    }

    public class Session
    {
        /// <summary>
        /// Set by Security.isLogin from userinfo.user_id; DfUnit comes from ma_dvcs of the same
        /// row.
        /// </summary>
        public static int CurrUserId;
        public static string DfUnit = "";
    }
}

namespace FA.Global.BaseLib
{
    public class Strings
    {
        public static string Trim(string s)
        {
            return s == null ? "" : s.Trim();
        }
    }
}
