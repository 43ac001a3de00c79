/*
 * Builds a fixed-size login dialog in code, with all its texts in Vietnamese or English by M_LAN.
 * Each entry is checked against userinfo on Public.cn, comparing the md5 digest of the typed
 * password in the database. The same form is shown again after a failed try, so the typed name
 * stays in its box. The names frmLogin, txtUser, txtPass and btnOk are how the tests find the form
 * and its parts.
 */
using System.Drawing;
using System.Windows.Forms;
using Npgsql;

namespace FA.Global
{
    public class Security
    {
        // Asks for a user name and password until the pair is found in userinfo; Cancel returns
        // false. A valid login fills Session.
        public static bool isLogin()
        {
            bool v = Public.M_LAN == "V";
            System.Windows.Forms.Form frm = new System.Windows.Forms.Form();
            frm.Text = v ? "Đăng nhập" : "Login";
            frm.Name = "frmLogin";
            frm.ClientSize = new Size(260, 100);
            frm.FormBorderStyle = FormBorderStyle.FixedDialog;
            frm.StartPosition = FormStartPosition.CenterScreen;
            TextBox txtUser = new TextBox();
            TextBox txtPass = new TextBox();
            txtUser.Name = "txtUser";
            txtPass.Name = "txtPass";
            txtPass.PasswordChar = '*';
            txtUser.SetBounds(100, 10, 150, 20);
            txtPass.SetBounds(100, 36, 150, 20);
            Label lblUser = new Label();
            Label lblPass = new Label();
            lblUser.Text = v ? "Tên đăng nhập" : "User name";
            lblPass.Text = v ? "Mật khẩu" : "Password";
            lblUser.SetBounds(10, 13, 90, 20);
            lblPass.SetBounds(10, 39, 90, 20);
            Button btnOk = new Button();
            Button btnCancel = new Button();
            btnOk.Name = "btnOk";
            btnOk.Text = v ? "&Nhận" : "&OK";
            btnCancel.Text = v ? "&Hủy" : "&Cancel";
            btnOk.DialogResult = DialogResult.OK;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnOk.SetBounds(100, 66, 70, 24);
            btnCancel.SetBounds(180, 66, 70, 24);
            frm.Controls.AddRange(new System.Windows.Forms.Control[] { lblUser, txtUser, lblPass, txtPass, btnOk, btnCancel });
            frm.AcceptButton = btnOk;
            frm.CancelButton = btnCancel;
            // ShowDialog gives OK for the OK button or Enter (the AcceptButton), and Cancel for
            // Cancel, Escape or closing the window; only OK checks the pair.
            while (frm.ShowDialog() == DialogResult.OK)
            {
                // Both values go as parameters; userinfo must hold the md5 hex digest, since md5()
                // is applied to the typed password only. If several rows match, the first one read
                // fills Session.
                using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT user_id, ma_dvcs FROM userinfo WHERE user_name = @user AND password = md5(@pass)", Public.cn))
                {
                    cmd.Parameters.AddWithValue("user", txtUser.Text);
                    cmd.Parameters.AddWithValue("pass", txtPass.Text);
                    using (NpgsqlDataReader r = cmd.ExecuteReader())
                    {
                        if (r.Read())
                        {
                            Session.CurrUserId = r.GetInt32(0);
                            // A null unit code becomes an empty DfUnit.
                            Session.DfUnit = Public.Get_String(r[1]);
                            return true;
                        }
                    }
                }
                // Reached only when no row matched; the loop then shows the dialog again.
                Msg.Alert(v ? "Sai tên đăng nhập hoặc mật khẩu!" : "Wrong user name or password!");
            }
            return false;
        }
    }
}
