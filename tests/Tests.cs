/*
 * Runs the whole program end to end against a live PostgreSQL database. Each test seeds orders
 * with Order and Db, then calls Run, which drives the login, filter and list windows from timers.
 * Afterwards it checks the messages collected and the rows left in the database. Dispose deletes
 * the rows the tests make both before each test (the constructor calls it) and after. The tests
 * run one at a time because they share the database, the static fields of DirForm and frmList, and
 * the screen.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DirForm;
using FA.Business;
using FA.Form;
using FA.Form.Control;
using FA.Global;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program as a user does (DirForm.Main) and answers its windows from a timer on the
// same thread: each login, the filter, one action on the list, then Exit. Message boxes are closed
// and their texts kept. Orders made here have stt_rec T1, T2, ... and unit TEST.
public class Tests : IDisposable
{
    /// <summary>
    /// Used to reach private and static members by reflection, since the tests call the program's
    /// event handlers and read its non-public fields directly.
    /// </summary>
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
    /// <summary>
    /// Texts of every box closed and every exception caught in a step, in order; tests compare the
    /// whole list.
    /// </summary>
    List<string> messages = new List<string>();
    /// <summary>
    /// Set once the list step has run, so the list actions happen only once in each Run.
    /// </summary>
    bool listShown;

    /// <summary>
    /// Clearing first lets a test start clean even after an earlier run that stopped before
    /// Dispose.
    /// </summary>
    public Tests() { Dispose(); }

    public void Dispose()
    {
        // Matches only ids that start with T, the ones Order makes, so other orders stay.
        Db("DELETE FROM ph87 WHERE stt_rec LIKE 'T%'; DELETE FROM ctpd1 WHERE stt_rec LIKE 'T%'; DELETE FROM nchistory WHERE stt_rec LIKE 'T%'");
        // Removes the D1 documents that ClosedOrOrderWithDocumentsStopsTheBatch links to an order.
        foreach (string doc in new[] { "84", "tksx", "74" })
            Db("DELETE FROM ph" + doc + " WHERE stt_rec = 'D1'; DELETE FROM ct" + doc + " WHERE stt_rec = 'D1'");
    }

    /// <summary>
    /// Opens its own connection on each call, apart from Public.cn, and returns the first column of
    /// the first row read, or null.
    /// </summary>
    static object Db(string sql)
    {
        using (NpgsqlConnection cn = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["cn"].ConnectionString))
        {
            cn.Open();
            return new NpgsqlCommand(sql, cn).ExecuteScalar();
        }
    }

    // An order of unit TEST with one line of SP01 (two BOM rows) per quantity given.
    static void Order(string id, string date, string status, int ecn, int app_ecn, params int[] lines)
    {
        Db(string.Format("INSERT INTO ph87 (stt_rec, ma_dvcs, ma_gd, so_ct, ngay_ct, ma_kh, ma_vt, dvt, ma_bp, status, app_yn, lenh_sx_ecn_yn, app_ecn_yn)"
            + " VALUES ('{0}', 'TEST', '1', '{0}', '{1}', 'KH01', 'SP01', 'CAI', 'BP01', '{2}', 1, {3}, {4}); INSERT INTO nchistory (stt_rec) VALUES ('{0}')", id, date, status, ecn, app_ecn));
        // Line numbers start at 1, and the quantity fills both of the last two columns.
        for (int i = 0; i < lines.Length; i++)
            Db(string.Format("INSERT INTO ct87sp VALUES ('{0}', {1}, 'SP01', 'CAI', {2}, {2})", id, i + 1, lines[i]));
    }

    /// <summary>
    /// Xlib calls used only by Activate.
    /// </summary>
    [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
    [DllImport("libX11.so.6")] static extern IntPtr XDefaultRootWindow(IntPtr display);
    [DllImport("libX11.so.6")] static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
    [DllImport("libX11.so.6")] static extern int XChangeProperty(IntPtr display, IntPtr w, IntPtr property, IntPtr type, int format, int mode, ref IntPtr data, int n);
    [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);

    // No window manager runs under Xvfb to say which window is active (Form.ActiveForm): say it
    // as one does, in the root window's _NET_ACTIVE_WINDOW.
    static void Activate(IntPtr window)
    {
        // A null name opens the display named by DISPLAY; it is closed again after the one change.
        IntPtr display = XOpenDisplay(IntPtr.Zero);
        // Type 33 is the XA_WINDOW atom; format 32 and mode 0 (replace) write the single window
        // id.
        XChangeProperty(display, XDefaultRootWindow(display), XInternAtom(display, "_NET_ACTIVE_WINDOW", false), (IntPtr)33, 32, 0, ref window, 1);
        XCloseDisplay(display);
    }

    /// <summary>
    /// Reads a field of any visibility; a missing name gives a NullReferenceException, which Act
    /// then records.
    /// </summary>
    static object Field(object o, string name) { return o.GetType().GetField(name, Any).GetValue(o); }

    /// <summary>
    /// Calls a static DirForm method by name; an error inside it arrives wrapped in a
    /// TargetInvocationException.
    /// </summary>
    static void Call(string name, params object[] args) { typeof(DirForm.DirForm).GetMethod(name, Any).Invoke(null, args); }

    /// <summary>
    /// The index counts separators too, and the handler is called directly rather than through a
    /// click.
    /// </summary>
    static void Menu(int index) { Call("Main_mnuItems_Click", frmList.FormList.Menu.MenuItems[index], EventArgs.Empty); }

    /// <summary>
    /// Goes through ToolBar's protected OnButtonClick, so the ButtonClick handler that frmList
    /// attached runs as it would for a real click.
    /// </summary>
    static void Toolbar(int index)
    {
        ToolBar bar = frmList.FormList.Controls.OfType<ToolBar>().First();
        typeof(ToolBar).GetMethod("OnButtonClick", Any).Invoke(bar, new object[] { new ToolBarButtonClickEventArgs(bar.Buttons[index]) });
    }

    /// <summary>
    /// Sends the keys straight to DirForm's grdKeyup handler, with the grid as sender.
    /// </summary>
    static void Key(Keys keys) { Call("grdKeyup", frmList.FormList.grdLookUp, new KeyEventArgs(keys)); }

    /// <summary>
    /// app_yn of each row in view order: "1,0" means only the first listed order is ticked.
    /// </summary>
    static string Ticks() { return string.Join(",", frmList.dv.Cast<DataRowView>().Select(r => r["app_yn"])); }

    /// <summary>
    /// Filter step of most tests: it limits the list to the orders made here.
    /// </summary>
    static void Unit(frmFilter f) { f.txtMa_dvcs.Value = "TEST"; }

    // An error in a step is kept as a message, so that the test sees it.
    void Act(Action step)
    {
        // A failing step still returns, so the timers keep running and Exit can still end the
        // program.
        try { step(); }
        catch (Exception e) { messages.Add(e.ToString()); }
    }

    // passwords: one login attempt each, as user admin; when none is left the login is cancelled.
    // Message boxes are closed by a timer of their own, since a timer's Tick is not entered again
    // while a box that it opened is shown.
    void Run(Action<frmFilter> filter, Action list, params string[] passwords)
    {
        // One password is used for each login dialog shown; the wrong-then-right case needs two.
        Queue<string> logins = new Queue<string>(passwords);
        // Counts box-timer ticks: 600 ticks of 50 ms is about 30 seconds.
        int ticks = 0;
        // Reset because DirForm keeps it in a static field and the filter appends its conditions
        // to it.
        DirForm.DirForm.strWhere = "1 = 1";
        // These are Windows Forms timers, so their ticks run on the UI thread, inside the modal
        // loops of the program's dialogs too.
        Timer boxes = new Timer { Interval = 50 }, steps = new Timer { Interval = 50 };
        boxes.Tick += delegate
        {
            // After 600 ticks every visible window is closed and noted as timed out, so a stuck
            // run ends and fails its test.
            bool late = ++ticks > 600;
            // The text comes from the box form's private field msgbox_text; ToList copies the
            // forms before Close changes the collection.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && (late || f.GetType().Name == "MessageBoxForm")).ToList())
            {
                messages.Add(late ? "timed out" : (string)Field(f, "msgbox_text"));
                f.Close();
            }
        };
        steps.Tick += delegate
        {
            // Each tick answers every visible window it recognises; other windows are left alone.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
            {
                if (f.Name == "frmLogin")
                {
                    // With no password left, Cancel makes isLogin return false and the program
                    // ends without a list.
                    if (logins.Count == 0)
                    {
                        f.CancelButton.PerformClick();
                        continue;
                    }
                    f.Controls["txtUser"].Text = "admin";
                    f.Controls["txtPass"].Text = logins.Dequeue();
                    ((Button)f.Controls["btnOk"]).PerformClick();
                }
                else if (f is frmFilter)
                    Act(() =>
                    {
                        if (filter != null) filter((frmFilter)f);
                        ((Button)Field(f, "btnOk")).PerformClick();
                    });
                else if (f == frmList.FormList && !listShown)
                    Act(() =>
                    {
                        // Set first, so a step that fails is not tried again on the next tick.
                        listShown = true;
                        if (list != null) list();
                        Activate(f.Handle);
                        // Menu item 5 is Exit, which ends the program so Main returns.
                        Menu(5);
                    });
            }
        };
        boxes.Start();
        steps.Start();
        // Blocks until the program quits; the timers drive everything in the meantime.
        typeof(DirForm.DirForm).GetMethod("Main", Any).Invoke(null, null);
        // Disposed so that no tick reaches the next test's windows.
        boxes.Dispose();
        steps.Dispose();
    }

        [Fact]
    public void LoginChecksUserinfo()
    {
        // No passwords: the login is cancelled, the list never opens and no box appears.
        Run(null, null);
        Assert.False(listShown);
        // A wrong password and then the right one: one alert, and then the filter opens with the
        // user's default unit and its name.
        Run(f => Assert.Equal("Lọc lệnh sản xuất CTY1 Công ty 1", f.Text + " " + f.txtMa_dvcs.Value + " " + ((FALabel)Field(f, "lblTen_dvcs")).Value), null, "wrong", "admin");
        Assert.Equal(new[] { "Sai tên đăng nhập hoặc mật khẩu!" }, messages);
        Assert.True(listShown);
        Assert.Equal(Db("SELECT user_id FROM userinfo WHERE user_name = 'admin'"), Session.CurrUserId);
    }

    [Fact]
    public void FilterAppendsItsConditions()
    {
        Order("T1", "2026-11-10", "2", 0, 0, 5);
        Order("T2", "2026-11-10", "2", 0, 0, 5);
        Order("T3", "2026-12-01", "2", 0, 0, 5);
        // T2 is excluded by its transaction type and T3 by the date range, so only T1 is left.
        Db("UPDATE ph87 SET ma_gd = '2' WHERE stt_rec = 'T2'");
        string ids = null;
        Run(f =>
        {
            Unit(f);
            f.txtMa_gd.SelectedValue = "1";
            ((FADateTime)Field(f, "txtNgay_ct1")).Value = new DateTime(2026, 11, 1);
            ((FADateTime)Field(f, "txtNgay_ct2")).Value = new DateTime(2026, 11, 30);
        }, () => ids = string.Join(",", frmList.dt.Rows.Cast<DataRow>().Select(r => r["stt_rec"])), "admin");
        // Dates go in as MM/dd/yyyy text; status = '2' appears without the step setting it, from
        // the filter's default.
        Assert.Equal("1 = 1 AND ma_dvcs = 'TEST' AND ma_gd = '1' AND status = '2' AND ngay_ct >= '11/01/2026' AND ngay_ct <= '11/30/2026'", DirForm.DirForm.strWhere);
        Assert.Equal("T1", ids);
        Assert.Empty(messages);
    }

    [Fact]
    public void FilterAllAndEmptyDatesAddNoConditionQuoteStaysInLiteralUnknownUnitIsSaid()
    {
        Run(f =>
        {
            // The quote checks the doubling in the condition; leaving the box runs the look-up,
            // which finds no such unit and alerts.
            f.txtMa_dvcs.Value = "TE'ST";
            // OnLeave is protected, so it is raised by reflection to fire the Leave handler.
            typeof(Control).GetMethod("OnLeave", Any).Invoke(f.txtMa_dvcs, new object[] { EventArgs.Empty });
        }, null, "admin");
        Assert.Equal("1 = 1 AND ma_dvcs = 'TE''ST' AND status = '2'", DirForm.DirForm.strWhere);
        Assert.Equal(new[] { "Không có mã TE'ST" }, messages);
    }

    [Fact]
    public void ReadDataReadsOrdersTheirLinesAndNames()
    {
        Order("T1", "2026-11-01", "2", 0, 0, 5, 7);
        Order("T2", "2026-11-02", "2", 1, 0, 3);
        Order("T3", "2026-11-03", "2", 1, 1, 4);
        // ReadData runs here without the program, so the connections are opened by hand.
        Public.CreateConnetion();
        DirForm.DirForm.strWhere = "1 = 1 AND ma_dvcs = 'TEST'";
        Mfctpd1 bo = new Mfctpd1();
        DataSet ds = bo.ReadData();
        Assert.Null(bo.Exception);
        // T2, marked lenh_sx_ecn_yn without app_ecn_yn, is not read; the count covers header rows
        // only.
        Assert.Equal(2, bo.AffectedRecords);
        // Headers come newest first, with app_yn 0 as read, although Order stored 1.
        Assert.Equal(new[] { "T3 0", "T1 0" }, ds.Tables["ph87"].Rows.Cast<DataRow>().Select(r => r["stt_rec"] + " " + r["app_yn"]));
        DataRow h = ds.Tables["ph87"].Rows[1];
        Assert.Equal("Khách hàng An Phát,Bàn gỗ,Cái,Phân xưởng 1,Sản xuất theo đơn hàng", string.Join(",", h["ten_kh"], h["ten_vt"], h["ten_dvt"], h["ten_bp"], h["ten_gd"]));
        Assert.Equal(new[] { "T1 5 1", "T1 7 1", "T3 4 1" }, ds.Tables["ct87sp"].Rows.Cast<DataRow>().Select(r => r["stt_rec"] + " " + r["so_luong"] + " " + r["sl_sp"]));

        // A limited read takes the lines of the headers read only.
        bo.First = 1;
        ds = bo.ReadData();
        // With First at 1 only the newest order, T3, is read, and only its line with it.
        Assert.Equal(new[] { "T3", "T3" }, new[] { "ph87", "ct87sp" }.Select(t => string.Join(",", ds.Tables[t].Rows.Cast<DataRow>().Select(r => r["stt_rec"]).Distinct())));

        // An unknown column makes the read fail; the error is left in Exception and the count is
        // 0.
        DirForm.DirForm.strWhere = "1 = 1 AND no_such_column = 1";
        bo.ReadData();
        Assert.NotNull(bo.Exception);
        Assert.Equal(0, bo.AffectedRecords);
        Public.CloseConnection();
    }

    [Fact]
    public void KeysAndClickTickOrders()
    {
        Order("T1", "2026-11-01", "2", 0, 0, 5);
        Order("T2", "2026-11-02", "2", 0, 0, 5);
        List<string> seen = new List<string>();
        Run(Unit, () =>
        {
            Key(Keys.Space);
            seen.Add(Ticks());
            Key(Keys.Control | Keys.A);
            seen.Add(Ticks());
            Key(Keys.Control | Keys.U);
            seen.Add(Ticks());
            frmList.FormList.grdLookUp.CurrentCell = frmList.FormList.grdLookUp["app_yn", 1];
            Call("grdMouseClick", frmList.FormList.grdLookUp, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            seen.Add(Ticks());
        }, "admin");
        // Space ticks the current row, Ctrl+A ticks all, Ctrl+U clears all, and a left click on an
        // app_yn cell ticks one row: one snapshot after each.
        Assert.Equal(new[] { "1,0", "1,1", "0,0", "0,1" }, seen);
        Assert.Empty(messages);
    }

    [Fact]
    public void LinesFollowTheCurrentOrder()
    {
        Order("T1", "2026-11-01", "2", 0, 0, 5, 7);
        Order("T2", "2026-11-02", "2", 0, 0, 3);
        List<string> seen = new List<string>();
        Run(Unit, () =>
        {
            for (int i = 0; i < 2; i++)
            {
                // Moving the CurrencyManager raises PositionChanged, which sets frmList.drv;
                // DirForm's line view follows it.
                frmList.FormList.cm.Position = i;
                seen.Add(frmList.drv["stt_rec"] + " " + string.Join(",", DirForm.DirForm.dvCt.Cast<DataRowView>().Select(r => r["so_luong"])));
            }
            // so_ct takes its Vietnamese caption from sysgrid, and stt_rec is hidden.
            seen.Add(frmList.FormList.grdLookUp.Cols["so_ct"].Caption + " " + frmList.FormList.grdLookUp.Cols["stt_rec"].Visible);
        }, "admin");
        Assert.Equal(new[] { "T2 3", "T1 5,7", "Số LSX False" }, seen);
        Assert.Empty(messages);
    }

    [Fact]
    public void ApproveApprovesTickedOrders()
    {
        Order("T1", "2026-11-01", "2", 0, 0, 5, 7);
        Order("T2", "2026-11-02", "2", 0, 0, 3);
        Run(Unit, () =>
        {
            // Position 1 is T1, since the list is newest first; only that row is ticked.
            frmList.FormList.cm.Position = 1;
            Key(Keys.Space);
            Menu(0);
        }, "admin");
        Assert.Equal(new[] { "Đã thực hiện xong!" }, messages);
        // Ticked T1 becomes status 3 with its approver and today's date, its lines are copied to
        // ctpd1 and its nchistory flag is set; unticked T2 stays at 2.
        Assert.Equal("3 admin true", Db("SELECT status || ' ' || nguoi_duyet || ' ' || (ngay_duyet = current_date) FROM ph87 WHERE stt_rec = 'T1'"));
        Assert.Equal("2", Db("SELECT status FROM ph87 WHERE stt_rec = 'T2'"));
        Assert.Equal("T1 1 5,T1 2 7", Db("SELECT string_agg(stt_rec || ' ' || ln || ' ' || so_luong, ',' ORDER BY ln) FROM ctpd1 WHERE stt_rec LIKE 'T%'"));
        Assert.Equal("T1 1,T2 0", Db("SELECT string_agg(stt_rec || ' ' || read_y_n, ',' ORDER BY stt_rec) FROM nchistory WHERE stt_rec LIKE 'T%'"));
    }

    [Fact]
    public void WithdrawReturnsOrdersToWaiting()
    {
        Order("T1", "2026-11-01", "3", 0, 0, 5);
        Db("SELECT postpd('T1')");
        Run(f =>
        {
            Unit(f);
            f.txtStatus.SelectedValue = "3";
        }, () =>
        {
            Key(Keys.Space);
            // Toolbar button 1 withdraws: status goes back to 2, app_yn to 0, and T1 has no ctpd1
            // rows left.
            Toolbar(1);
        }, "admin");
        Assert.Equal(new[] { "Đã thực hiện xong!" }, messages);
        Assert.Equal("2 0 admin", Db("SELECT status || ' ' || app_yn || ' ' || nguoi_duyet FROM ph87 WHERE stt_rec = 'T1'"));
        Assert.Equal(0L, Db("SELECT count(*) FROM ctpd1 WHERE stt_rec = 'T1'"));
    }

    [Theory]
    [InlineData("6", null, "LSX đã đóng. Không thực hiện được!")]
    [InlineData("2", "84", "LSX đã xuất kho.  Không thực hiện được!")]
    [InlineData("2", "tksx", "LSX đã làm TK SX.  Không thực hiện được!")]
    [InlineData("2", "74", "LSX đã làm phiếu nhập kho.  Không thực hiện được!")]
    public void ClosedOrOrderWithDocumentsStopsTheBatch(string status, string doc, string message)
    {
        Order("T1", "2026-11-02", status, 0, 0, 5);
        // T1 is newer, so it is listed first; its check stops the batch before T2 is touched.
        Order("T2", "2026-11-01", "2", 0, 0, 5);
        if (doc != null)
            Db("INSERT INTO ph" + doc + " VALUES ('D1', '1'); INSERT INTO ct" + doc + " VALUES ('D1', 'T1')");
        Run(f =>
        {
            Unit(f);
            // * lists orders of every status, so a closed order (status 6) shows as well.
            f.txtStatus.SelectedValue = "*";
        }, () =>
        {
            Key(Keys.Control | Keys.A);
            Menu(0);
        }, "admin");
        Assert.Equal(new[] { message }, messages);
        Assert.Equal("2", Db("SELECT status FROM ph87 WHERE stt_rec = 'T2'"));
    }

    [Fact]
    public void DetailStartsTheDetailProgram()
    {
        Order("T1", "2026-11-01", "2", 0, 0, 5);
        string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mfctpd1.log");
        File.Delete(log);
        Run(Unit, () => Menu(2), "admin");
        // The detail program runs as a separate process, and its log is polled for up to 20
        // seconds.
        for (int i = 0; i < 100 && !File.Exists(log); i++)
            System.Threading.Thread.Sleep(200);
        // Ends the detail program, which would otherwise stay open on its message box.
        System.Diagnostics.Process.Start("pkill", "-f mfctpd1.exe").WaitForExit();
        // The detail program logs its arguments: PD1 and the current order's id.
        Assert.Equal("PD1 T1", File.ReadAllText(log).Trim());
        Assert.Empty(messages);
    }

    [Fact]
    public void RefreshRereadsOrders()
    {
        Order("T1", "2026-11-01", "2", 0, 0, 5);
        string seen = null;
        Run(Unit, () =>
        {
            // Changed outside the program; menu item 3 must reread both the header and the lines.
            Db("UPDATE ph87 SET so_luong = 9 WHERE stt_rec = 'T1'; UPDATE ct87sp SET sl_duyet = 4 WHERE stt_rec = 'T1'");
            Menu(3);
            seen = frmList.dt.Rows[0]["so_luong"] + " " + DirForm.DirForm.dvCt[0]["sl_duyet"];
        }, "admin");
        Assert.Equal("9 4", seen);
        Assert.Empty(messages);
    }
}
