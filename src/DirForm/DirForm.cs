/*
 * Runs a list screen for approving and un-approving production orders. After login and a filter
 * dialog, Main passes a business object and the menu and toolbar handlers to frmList, then runs
 * the list form. On load, a second, editable grid is added under the order grid and bound to a
 * view of the "ct87sp" table, whose row filter follows the current order's stt_rec. Rows are
 * checked by setting app_yn with clicks and keys. Duyet and Huy_duyet then walk the checked rows,
 * stop at the first order that is closed or used in ct84, cttksx or ct74 documents, and otherwise
 * update ph87 and call postpd.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FA.Global;
using FA.Form;
using FA.Business;
using System.Diagnostics;
using FA.Form.Control;
using LookUplib;
using C1.Win.C1FlexGrid;
using FA.Global.BaseLib;

namespace DirForm
{
	/// <summary>
	/// Summary description for DirForm.
	/// </summary>
	/// 

	public class DirForm
	{
		#region Declare variables
		/// <summary>
		/// Created only in FormList_Load; the key, mouse and refresh handlers call Refresh on it,
		/// so they rely on Load having run first.
		/// </summary>
		public static FAGrid grdLookUp2;
        public static FA.Form.Control.FATextBox textbox1;
        /// <summary>
        /// View of the ct87sp detail rows. Its row filter is rebuilt whenever the current order
        /// changes, and set to "1 = 0" to show nothing when the list is empty. RefreshData replaces
        /// both this view and dtCt after each reload.
        /// </summary>
        public static DataView dvCt;
        public static DataTable dtCt;
		public string M_Mode = "";
        public static int _current_user_id=0;
        public static string _xstatus = "";
        public static string strWhere = "1 = 1";
		#endregion

		#region Main entry point

		/// <summary>
		/// The main entry point for the application.
		/// </summary>

		[STAThread]
		static void Main() 
		{
            // The connection and shared settings are created before the culture is read from
            // Public.ci and before the login check. The connection is closed after Application.Run
            // returns, or in the catch on any exception.
            Public.CreateConnetion();
            Public.CreatePublic();
            Application.CurrentCulture = Public.ci;
			try
			{
				if (Security.isLogin())	
				{	// check login
                    // The same string is passed to InitMessage and used as the grid definition key
                    // in FormList_Load and RefreshData.
                    Public.SysID = "Mfctpd1app";
                    FA.Global.Message.InitMessage(Public.SysID);
                        frmFilter frm = new frmFilter();
                        frm.Text = FA.Global.Message.Str("001");
                        // Cancelling the filter dialog skips the list entirely and goes straight
                        // to closing the connection.
                        if (frm.ShowDialog() == DialogResult.OK)
                        {
                            Mfctpd1 bo = new Mfctpd1();
                            
                            FA.Form.frmList frmList1 = new FA.Form.frmList();

                            // The handlers and the business object are set on frmList itself, not
                            // on the instance frmList1.
                            frmList.menuEventHandler = new EventHandler(Main_mnuItems_Click);

                            frmList.toolbarButtonClickEventHandler = new ToolBarButtonClickEventHandler(Main_tbFile_ButtonClick);
                            // Six comma-separated entries, with "-" as a separator at index 4.
                            // Main_mnuItems_Click switches on indexes 0, 1, 2, 3 and 5, so the
                            // order here must stay aligned with that switch.
                            frmList1.MenuItemsTexts =  Public.M_LAN == "V" ? "&Duyệt,&Bỏ duyệt,&Chi &tiết,&Làm mới,-,Thoát &ra" : "&Approve,&Un Approve,&Detail,&Refresh,-,&Exit";

                            // The shortcut and picture lists hold six entries each, matching the
                            // menu texts position by position.
                            frmList1.MenuItemsShortCuts = "121,131193,114,116,0,131187";

                            frmList1.MenuItemsPics = "program.bmp,delete.bmp,detail.bmp,Refresh.bmp,print.bmp,close.bmp";
                            frmList1.SetSecurity = false;

                            frmList.boObject = bo;
                            frmList.FormList = frmList1;
                            frmList.FormList.Load += new EventHandler(FormList_Load);
                            frmList.FormList.grdLookUp.KeyUp+= new KeyEventHandler(grdKeyup);
                            frmList.FormList.grdLookUp.MouseClick += new MouseEventHandler(grdMouseClick);
                            // Read once before the form runs, then written into nguoi_duyet by
                            // both approve and un-approve.
                            _username = Public.Get_String(Sql.GetValue(Public.cn, "userinfo", "user_name", "user_id = " + Session.CurrUserId)); 
                            Application.Run(frmList1);
                        }
                        
                    // Thoat ket noi
                    Public.CloseConnection();	// end connection
				}	

			} 
			catch(Exception e)
			{
				Public.PrintError(e);
                Public.CloseConnection();	// end connection
			}
		}
		#endregion

        /// <summary>
        /// Doubles single quotes for the SQL and row-filter literals built below, so A'B becomes
        /// A''B and stays inside its quotes. Null is returned as is and concatenates as an empty
        /// string.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        #region FormList Event
        private static void FormList_Load(object sender, EventArgs e)
        {
            frmList.FormList.Size = new Size(800, 600);
            //Lấy thông tin trong DataTable gán vào dvCt
            dvCt = new DataView(frmList.ds.Tables["ct87sp"]);
            dtCt = frmList.ds.Tables["ct87sp"];
            //Khóa không cho sửa trên grdLookup1
            frmList.FormList.grdLookUp.AllowEditing = false;
            frmList.FormList.WindowState = FormWindowState.Maximized;
            frmList.FormList.StartPosition = FormStartPosition.CenterParent;
            //Thuộc tính của grdLookUp = thuộc tính của FAGrid
            frmList.FormList.grdLookUp.Dock = DockStyle.None;
            frmList.FormList.grdLookUp.Location = new Point(0, 25);
            // The grid takes the form width less 8 and half of the height less 100. For an 800 by
            // 600 form that is 792 by 250, so grdLookUp2 below starts at y 275 with the same size.
            frmList.FormList.grdLookUp.Size = new Size(frmList.FormList.Size.Width - 8, (frmList.FormList.Size.Height-100)/2);
            frmList.FormList.grdLookUp.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            //Thêm grdLookUp2 = Sản phẩm
            grdLookUp2 = new FAGrid();
            grdLookUp2.Location = new Point(0, frmList.FormList.grdLookUp.Size.Height + 25);
            grdLookUp2.Size = frmList.FormList.grdLookUp.Size;
            grdLookUp2.AutoResize = false;
            grdLookUp2.AllowEditing = true;
            frmList.FormList.Controls.Add(grdLookUp2);
            //Load dvCt vào grdLookUp2
            grdLookUp2.SetDataBinding(dvCt, null);
            grdLookUp2.SetGridDefine("Mfctpd1app");

            // Starting at index 2 leaves the first two columns as defined. From there, every
            // column except SL_DUYET becomes read-only; ToUpper makes that name match
            // case-insensitive.
            for (int i = 2; i <= grdLookUp2.Cols.Count - 1; i++)
            {
                if (String.Compare(grdLookUp2.Cols[i].Name.ToUpper(), "SL_DUYET") != 0)
                    grdLookUp2.Cols[i].AllowEditing = false;
            }
            // Setting Position to 0 raises PositionChanged only if the position actually changes.
            // For that reason the filter is also set directly below.
            frmList.FormList.cm.PositionChanged += new EventHandler(cm_PositionChanged);
            if (frmList.FormList.cm.Count > 0)
                frmList.FormList.cm.Position = 0;
            frmList.FormList.grdLookUp.Select(0, 0);

            if (frmList.drv != null)
            {
                // For a current stt_rec of A1, the filter reads stt_rec = 'A1', so the lower grid
                // shows only that order's lines.
                dvCt.RowFilter = "stt_rec = '" + SqlQuote(Public.Get_String(frmList.drv["stt_rec"])) + "'";
            }
        }
        private static void grdLookup_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            frmList.FormList.grdLookUp.Cols["status"].AllowEditing = false;
        }
        /// <summary>
        /// Runs on each move of the order grid's CurrencyManager. When there is no current row, the
        /// previous filter is kept.
        /// </summary>
        public static void cm_PositionChanged(Object sender, EventArgs e)
        {
            if (frmList.drv != null)
                dvCt.RowFilter = "stt_rec = '" + SqlQuote(Public.Get_String(frmList.drv["stt_rec"])) + "'";
        }

        #endregion FormList Event

		#region Menu Event
        public static int nam = DateTime.Now.Year;
        private static void Main_mnuItems_Click(object sender, EventArgs e)
        {
            MenuItem mnuItem = sender as MenuItem;
            // Index 4 is the separator and has no case; any other unmatched index does nothing.
            // Approve and un-approve reload both grids afterwards through RefreshData.
            switch (mnuItem.Index)
            {
                case 0:
                    Duyet();
                    RefreshData();
                    break;
               case 1:
                    Huy_duyet();
                    RefreshData();
                    break;
               case 2:
                   ShowDetail();
                    break;
                case 3:
                    frmList.Refresh();
                    RefreshData();
                    break;
                case 5:
                    // Closes whichever form has focus at that moment.
                    Form.ActiveForm.Close();
                    break;
            }
        }

        private static void Main_tbFile_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Keyed by ImageIndex, which follows the picture list order. Index 4 (print.bmp) has
            // no case, so that button does nothing here.
            switch (e.Button.ImageIndex)
            {

                case 0:
                    Duyet();
                    RefreshData();
                    break;
                case 1:
                    Huy_duyet();
                    RefreshData();
                    break;
                case 2:
                    ShowDetail();
                    break;
                case 3:
                    frmList.Refresh();
                    RefreshData();
                    break;
                case 5:
                    Form.ActiveForm.Close();
                    break;
            }
        }
        /// <summary>
        /// The detail grid is rebound to a new view on the reloaded ct87sp table, and the grid
        /// definition is applied again after each bind.
        /// </summary>
        private static void RefreshData()
        {
            frmList.Refresh();
            dvCt = new DataView(frmList.ds.Tables["ct87sp"]);
            dtCt = frmList.ds.Tables["ct87sp"];
            grdLookUp2.SetDataBinding(dvCt, null);
            grdLookUp2.SetGridDefine("Mfctpd1app");
            // frmList.Refresh binds a new view with a new CurrencyManager, so the handler is
            // attached once to each.
            frmList.FormList.cm.PositionChanged += new EventHandler(cm_PositionChanged);
            if (frmList.FormList.cm.Count > 0)
                frmList.FormList.cm.Position = 0;
            frmList.FormList.grdLookUp.Select(0, 0);

            if (frmList.drv != null)
            {
                dvCt.RowFilter = "stt_rec = '" + SqlQuote(Public.Get_String(frmList.drv["stt_rec"])) + "'";
            }

        }
        #region Duyet_detail
        private static string _username = String.Empty;
        private static void Duyet()
        {
            // The filter is set on the list's view, so the loop walks only orders checked with
            // app_yn = 1.
            DataView dv = frmList.dv;
            dv.RowFilter = "app_yn = 1";
            if (dv.Count > 0)
            {
                foreach (DataRowView drvp87 in dv)
                {
                    string stt_rec = Public.Get_String(drvp87["stt_rec"]);
                    string status = Public.Get_String(drvp87["status"]);
                    // Checks run per row. The first blocked row shows an alert and ends the
                    // method, so orders already processed stay approved, later ones are untouched,
                    // and the closing message and refresh are skipped.
                    if (status == "6")
                    {
                        Msg.Alert("LSX đã đóng. Không thực hiện được!");
                        return;
                    }

                    // Each count covers lines linked to this order by stt_rec_pd1 whose header
                    // status is not '0'. Any nonzero count blocks the order; for example, an
                    // issueCount of 2 alerts and returns before any update.
                    string sql = "SELECT COUNT(1) FROM ct84 WHERE stt_rec_pd1 = '" + SqlQuote(stt_rec) + "' AND stt_rec IN(SELECT stt_rec FROM ph84 WHERE status <> '0')";
                    int issueCount = Public.Get_Int(Sql.SQLExecuteScalar(Public.cn, sql));

                    sql = "SELECT COUNT(1) FROM cttksx WHERE stt_rec_pd1 = '" + SqlQuote(stt_rec) + "' AND stt_rec IN(SELECT stt_rec FROM phtksx WHERE status <> '0')";
                    int reportCount = Public.Get_Int(Sql.SQLExecuteScalar(Public.cn, sql));

                    sql = "SELECT COUNT(1) FROM ct74 WHERE stt_rec_pd1 = '" + SqlQuote(stt_rec) + "' AND stt_rec IN(SELECT stt_rec FROM ph74 WHERE status <> '0')";
                    int receiptCount = Public.Get_Int(Sql.SQLExecuteScalar(Public.cn, sql));

                    if (issueCount > 0)
                    {
                        Msg.Alert("LSX đã xuất kho.  Không thực hiện được!");
                        return;
                    }
                    if (reportCount > 0)
                    {
                        Msg.Alert("LSX đã làm TK SX.  Không thực hiện được!");
                        return;
                    }
                    if (receiptCount > 0)
                    {
                        Msg.Alert("LSX đã làm phiếu nhập kho.  Không thực hiện được!");
                        return;
                    }
                    // app_yn is taken from the row, and the filter makes it 1. The date goes
                    // through Convert_to_en_US and the time is the short time string. postpd is
                    // then called for the same stt_rec, after the update.
                    string update_ph87 = "UPDATE ph87 SET app_yn = " + Public.Get_Int(drvp87["app_yn"]) + ", status = '3', nguoi_duyet = '" + SqlQuote(_username) + "', ngay_duyet = '" + Public.Convert_to_en_US(DateTime.Now) + "', gio_duyet  = '" + DateTime.Now.ToShortTimeString() + "'";
                    update_ph87 += " WHERE stt_rec = '" + SqlQuote(stt_rec) + "'";
                    Sql.SQLExecuteNonQuery(Public.cn, update_ph87);
                    Sql.SQLExecute(Public.cn, String.Format("SELECT postpd('{0}')", SqlQuote(stt_rec)));

                    // Only approval marks this order's nchistory rows as read; un-approval leaves
                    // them as they are.
                    string update_nchistory = "UPDATE nchistory a SET read_y_n = 1";
                    update_nchistory += " WHERE stt_rec = '" + SqlQuote(stt_rec) + "'";
                    Sql.SQLExecuteNonQuery(Public.cn, update_nchistory);
                }
            }
            // Reached only when no row was blocked. If the reloaded list is empty, the detail
            // filter "1 = 0" matches no row and the lower grid is cleared.
            Msg.Alert(Options.Str("M_END_PROC"), 1);
            frmList.Refresh();
            if (frmList.dv.Count > 0)
            {
                frmList.FormList.grdLookUp.Select(0, 0);
            }
            else
            {
                dvCt.RowFilter = "1 = 0";
                grdLookUp2.Refresh();
            }
        }
        private static void Huy_duyet()
        {
            DataView dv = frmList.dv;
            dv.RowFilter = "app_yn = 1";
            if (dv.Count > 0)
            {
                foreach (DataRowView drvp87 in dv)
                {
                    // Each row runs inside its own try. An exception from the SQL calls is printed
                    // and the loop moves on to the next row, but the blocking checks still return
                    // from the whole method.
                    try
                    {
                        string stt_rec = Public.Get_String(drvp87["stt_rec"]);
                        string status = Public.Get_String(drvp87["status"]);
                        if (status == "6")
                        {
                            Msg.Alert("LSX đã đóng. Không thực hiện được!");
                            return;
                        }

                        string sql = "SELECT COUNT(1) FROM ct84 WHERE stt_rec_pd1 = '" + SqlQuote(stt_rec) + "' AND stt_rec IN(SELECT stt_rec FROM ph84 WHERE status <> '0')";
                        int issueCount = Public.Get_Int(Sql.SQLExecuteScalar(Public.cn, sql));

                        sql = "SELECT COUNT(1) FROM cttksx WHERE stt_rec_pd1 = '" + SqlQuote(stt_rec) + "' AND stt_rec IN(SELECT stt_rec FROM phtksx WHERE status <> '0')";
                        int reportCount = Public.Get_Int(Sql.SQLExecuteScalar(Public.cn, sql));

                        sql = "SELECT COUNT(1) FROM ct74 WHERE stt_rec_pd1 = '" + SqlQuote(stt_rec) + "' AND stt_rec IN(SELECT stt_rec FROM ph74 WHERE status <> '0')";
                        int receiptCount = Public.Get_Int(Sql.SQLExecuteScalar(Public.cn, sql));

                        if (issueCount > 0)
                        {
                            Msg.Alert("LSX đã xuất kho.  Không thực hiện được!");
                            return;
                        }
                        if (reportCount > 0)
                        {
                            Msg.Alert("LSX đã làm TK SX.  Không thực hiện được!");
                            return;
                        }
                        if (receiptCount > 0)
                        {
                            Msg.Alert("LSX đã làm phiếu nhập kho.  Không thực hiện được!");
                            return;
                        }
                        // Sets app_yn to 0 and status to '2'. The approver name, date and time are
                        // overwritten with the current user and time, not cleared.
                        string update_ph87 = "UPDATE ph87 SET app_yn = 0, status = '2', nguoi_duyet = '" + SqlQuote(_username) + "', ngay_duyet = '" + Public.Convert_to_en_US(DateTime.Now) + "', gio_duyet  = '" + DateTime.Now.ToShortTimeString() + "'";
                        update_ph87 += " WHERE stt_rec = '" + SqlQuote(stt_rec) + "'";

                        Sql.SQLExecuteNonQuery(Public.cn, update_ph87);
                        Sql.SQLExecute(Public.cn, String.Format("SELECT postpd('{0}')", SqlQuote(stt_rec)));
                    }
                    catch (Exception ex)
                    {
                        Public.PrintError(ex);
                    }
                }
            }
            Msg.Alert(Options.Str("M_END_PROC"), 1);
            frmList.Refresh();
            if (frmList.dv.Count > 0)
            {
                frmList.FormList.grdLookUp.Select(0, 0);
            }
            else
            {
                dvCt.RowFilter = "1=0";
                grdLookUp2.Refresh();
            }
        }
        #endregion

        #region Xem chi tiết
        private static void ShowDetail()
        {
            string AppID = "", strArguments;

            // The detail program gets the arguments "PD1 <stt_rec>" and runs only if there is a
            // current order and mfctpd1.exe is in the application folder; otherwise nothing happens.
            if (frmList.drv == null || Public.Get_String(frmList.drv["stt_rec"]) == "") return;
            else
            {
                AppID = "mfctpd1.exe";
                strArguments = string.Format("PD1 {0}", Public.Get_String(frmList.drv["stt_rec"]));
                if (Public.FileExists(Public.AppPath + AppID))
                {
                    Process detailProcess = new Process();
                    detailProcess.StartInfo.FileName = Public.AppPath + AppID;
                    detailProcess.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    detailProcess.StartInfo.Arguments = strArguments;
                    // The detail program is started and not waited for, so the list stays usable
                    // while it runs.
                    detailProcess.Start();
                }
            }
        }
        #endregion

        #region SelectAll_DisSelectAll
        private static void SelectAll()
        {
            foreach (DataRow dr in frmList.dt.Rows)
            {
                
                try
                {
                    dr["tag"] = 1;
                }
                catch (Exception) { }
            }
            frmList.FormList.grdLookUp.Refresh();
        }
        private static void DisSelectAll()
        {
            foreach (DataRow dr in frmList.dt.Rows)
            {
                
                try
                {
                    dr["tag"] = 0;
                }
                catch (Exception) { }
            }
            frmList.FormList.grdLookUp.Refresh();
        }
        #endregion
        private static void grdKeyup(object sender, KeyEventArgs e)
        {
            // Ctrl+A checks every row in the list view, Space without Ctrl toggles the current
            // row, and Ctrl+U unchecks every row. Both grids are repainted after any key, handled
            // or not.
            if (e.Control & e.KeyCode == Keys.A) //Ctrl+A
            {
                SelectRows(1);
            }
            if ((!e.Control) & e.KeyCode == Keys.Space) //Space
            {
                SelectRow();
            }
            if (e.Control & e.KeyCode == Keys.U) //Ctrl+U
            {
                SelectRows(0);
            }
            frmList.FormList.grdLookUp.Refresh();
            grdLookUp2.Refresh();
        }
        private static void grdMouseClick(object sender, MouseEventArgs e)
        {
            // The list form's own position handler is called with null arguments first. Only a
            // single click in the APP_YN column, compared trimmed and upper-cased, toggles the
            // row.
            frmList.FormList.cm_PositionChanged(null, null);
            if (e.Clicks == 1 & Strings.Trim(frmList.FormList.grdLookUp.Cols[frmList.FormList.grdLookUp.Col].Name.ToUpper()) == "APP_YN")
            {
                SelectRow();
            }

            frmList.FormList.grdLookUp.Refresh();
            grdLookUp2.Refresh();
        }
        /// <summary>
        /// Writes lType, 1 or 0, to app_yn of every row visible through frmList.dv under its
        /// current filter. BeginEdit and EndEdit wrap only the current row. Nothing changes when
        /// there is no current row, even if other rows exist.
        /// </summary>
        private static void SelectRows(int lType)
        {
            if (frmList.drv == null) return;
            frmList.drv.BeginEdit();
            int m = frmList.dv.Count - 1;
            for (int i = 0; i <= m; i++)
            {
                frmList.dv[i]["app_yn"] = lType;
            }
            frmList.drv.EndEdit();
        }
        private static void SelectRow()
        {
            if (frmList.drv == null) return;
            frmList.drv.BeginEdit();

            // Toggles app_yn: a value of 1 becomes 0, and anything else, including 0 or an empty
            // value, becomes 1.
            if (Public.Get_Int(frmList.drv["app_yn"]) == 1)
            {
                frmList.drv["app_yn"] = 0;
            }
            else
            {
                frmList.drv["app_yn"] = 1;
            }
            frmList.drv.EndEdit();
        }
        #endregion
    }
}
