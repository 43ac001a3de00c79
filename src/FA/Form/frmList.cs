using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FA.Business;
using FA.Form.Control;
using FA.Global;

namespace FA.Form
{
    // The list window: a menu and a toolbar built from MenuItemsTexts, and a grid of the header
    // rows that boObject reads.
    public class frmList : System.Windows.Forms.Form
    {
        public static EventHandler menuEventHandler;
        public static ToolBarButtonClickEventHandler toolbarButtonClickEventHandler;
        public static BusinessTier boObject;
        public static frmList FormList;
        public static DataSet ds;
        public static DataTable dt;
        public static DataView dv;
        public static DataRowView drv;

        public string MenuItemsTexts = "";
        public string MenuItemsShortCuts = "";
        public string MenuItemsPics = "";
        public bool SetSecurity;
        public FAGrid grdLookUp = new FAGrid();
        public CurrencyManager cm;

        public frmList()
        {
            grdLookUp.Dock = DockStyle.Fill;
            Controls.Add(grdLookUp);
        }

        // Menu items and toolbar buttons follow MenuItemsTexts one to one ("-" is a separator),
        // so a menu item's Index and a button's ImageIndex are its position there. The data is
        // read before the Load handlers run.
        protected override void OnLoad(EventArgs e)
        {
            string[] texts = MenuItemsTexts.Split(','), keys = MenuItemsShortCuts.Split(','), pics = MenuItemsPics.Split(',');
            MainMenu menu = new MainMenu();
            ToolBar toolBar = new ToolBar();
            toolBar.ImageList = new ImageList();
            for (int i = 0; i < texts.Length; i++)
            {
                MenuItem item = texts[i] == "-" ? new MenuItem("-") : new MenuItem(texts[i], menuEventHandler, (Shortcut)Public.Get_Int(keys[i]));
                menu.MenuItems.Add(item);
                toolBar.ImageList.Images.Add(new Bitmap(Public.AppPath + pics[i]));
                ToolBarButton button = new ToolBarButton();
                button.ImageIndex = i;
                button.ToolTipText = texts[i].Replace("&", "");
                if (texts[i] == "-") button.Style = ToolBarButtonStyle.Separator;
                toolBar.Buttons.Add(button);
            }
            toolBar.ButtonClick += toolbarButtonClickEventHandler;
            Menu = menu;
            Controls.Add(toolBar);
            Refresh();
            base.OnLoad(e);
        }

        // Reads boObject again and binds the grid to a new view of the header table.
        public static new void Refresh()
        {
            ds = boObject.ReadData();
            if (boObject.Exception != null)
                Public.PrintError(boObject.Exception);
            dt = ds.Relations.Count > 0 ? ds.Relations[0].ParentTable : new DataTable();
            dv = new DataView(dt);
            FormList.grdLookUp.SetDataBinding(dv, null);
            FormList.grdLookUp.SetGridDefine(Public.SysID);
            FormList.cm = (CurrencyManager)FormList.BindingContext[dv];
            FormList.cm.PositionChanged += FormList.cm_PositionChanged;
            FormList.cm_PositionChanged(null, null);
        }

        public void cm_PositionChanged(object sender, EventArgs e)
        {
            drv = cm.Position >= 0 && cm.Position < cm.Count ? (DataRowView)cm.Current : null;
        }
    }
}
