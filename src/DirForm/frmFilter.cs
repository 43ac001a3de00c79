/*
 * Collects filter conditions for a list of 'PD1' records and hands them back by appending SQL text
 * to the shared static DirForm.strWhere. On load, the unit code is set to the session's default
 * unit, and the status and transaction-code combos are filled from lookup tables using name
 * columns for the current language. On OK, each non-empty choice adds one " AND ..." condition,
 * and the form then closes. Text is only ever appended, so whatever strWhere already held stays in
 * front.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1Input;
using C1.Win.C1List;
using FA.Global;
using FA.Form;
using LookUplib;

namespace DirForm
{
    public class frmFilter : Form
    {
        private FA.Form.Control.FAButton btnOk;
        private FA.Form.Control.FATabControl tabMain;
        private System.Windows.Forms.TabPage tabFilter;
        private FA.Form.Control.FALabel faLabel1;
        private FA.Form.Control.FADateTime txtNgay_ct2;
        private FA.Form.Control.FADateTime txtNgay_ct1;
        private FA.Form.Control.FALabel faLabel4;
        public FA.Form.Control.FATextBox txtMa_dvcs;
        private FA.Form.Control.FALabel faLabel24;
        private FA.Form.Control.FALabel lblTen_dvcs;
        public FA.Form.Control.FACombo txtStatus;
        public FA.Form.Control.FACombo txtMa_gd;
        private FA.Form.Control.FALabel faLabel2;
        private IContainer components = null;
        public frmFilter()
        {
            InitializeComponent();
        }

        private void frmFilter_Load(object sender, EventArgs e)
        {
            txtMa_dvcs.Value = Session.DfUnit;
            LookUpLib nh_dvcs = new LookUpLib(txtMa_dvcs, lblTen_dvcs, false, true, "dmdvcs");

            // The {0} slot receives the language's name column below; rows with status '0' are
            // left out of both lists.
            string CmdStatus = "select status as id, {0} as name from dmttct where ma_ct = 'PD1' and status!='0' ORDER BY status";
            string CmdMa_gd = "select ma_gd::ud_ma as id, {0} as name from dmmagd where ma_ct = 'PD1' and status!='0' ORDER BY ma_gd";
            // Only "V" selects statusname/ten_gd; every other language value falls to the "2"
            // columns.
            switch (Public.M_LAN)
            {
                case "V":       //Tiếng việt
                    CmdStatus = string.Format(CmdStatus, "statusname");
                    CmdMa_gd = string.Format(CmdMa_gd, "ten_gd");
                    break;
                default:
                    CmdStatus = string.Format(CmdStatus, "statusname2");
                    CmdMa_gd = string.Format(CmdMa_gd, "ten_gd2");
                    break;
            }
            // A selected value of "*" is what btnOk_Click reads as "no filter" for both combos.
            SoreportLib.Control.Init_Combobox(txtStatus, Public.syscn, "dmttct", CmdStatus, "2");
            SoreportLib.Control.Init_Combobox(txtMa_gd, Public.syscn, "dmmagd", CmdMa_gd, "*");

        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (Public.Get_String(txtMa_dvcs.Value) != "")
            {
                // Single quotes are doubled to keep the code inside the SQL literal, e.g. A'B
                // becomes 'A''B'.
                DirForm.strWhere += " AND ma_dvcs = '" + Public.Get_String(txtMa_dvcs.Value).Replace("'", "''") + "'";
            }

            if (Public.Get_String(txtMa_gd.SelectedValue) != "*")
            {
                DirForm.strWhere += " AND ma_gd = '" + Public.Get_Int(txtMa_gd.SelectedValue) + "'";
            }

            if (Public.Get_String(txtStatus.SelectedValue) != "*")
            {
                DirForm.strWhere += " AND status = '" + Public.Get_Int(txtStatus.SelectedValue) + "'";
            }
            // The date boxes set EmptyAsNull, so a cleared box matches GetEmptyDate and adds no
            // bound; both bounds are inclusive.
            if (Public.Get_DateTime(txtNgay_ct1.Value) != Public.GetEmptyDate()) //Ngay_ct
            {
                DirForm.strWhere += " AND ngay_ct >= '" + Public.Convert_to_en_US(txtNgay_ct1.Value) + "'";
            }
            if (Public.Get_DateTime(txtNgay_ct2.Value) != Public.GetEmptyDate()) //Ngay_ct
            {
                DirForm.strWhere += " AND ngay_ct <= '" + Public.Convert_to_en_US(txtNgay_ct2.Value) + "'";
            }
            // btnOk has DialogResult.OK, so a modal caller sees OK after this close.
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Subscribes frmFilter_Load and btnOk_Click, so the combos only get filled once this has
        /// run.
        /// </summary>
        private void InitializeComponent()
        {
            C1.Win.C1List.Style style1 = new C1.Win.C1List.Style();
            C1.Win.C1List.Style style2 = new C1.Win.C1List.Style();
            C1.Win.C1List.Style style3 = new C1.Win.C1List.Style();
            C1.Win.C1List.Style style4 = new C1.Win.C1List.Style();
            C1.Win.C1List.Style style5 = new C1.Win.C1List.Style();
            FA.Form.Control.FAList faList1 = new FA.Form.Control.FAList();
            C1.Win.C1List.Style style6 = new C1.Win.C1List.Style();
            FA.Form.Control.FAList faList2 = new FA.Form.Control.FAList();
            C1.Win.C1List.Style style7 = new C1.Win.C1List.Style();
            C1.Win.C1List.Style style8 = new C1.Win.C1List.Style();
            C1.Win.C1List.Style style9 = new C1.Win.C1List.Style();
            C1.Win.C1List.Style style10 = new C1.Win.C1List.Style();
            C1.Win.C1List.Style style11 = new C1.Win.C1List.Style();
            C1.Win.C1List.Style style12 = new C1.Win.C1List.Style();
            C1.Win.C1List.Style style13 = new C1.Win.C1List.Style();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFilter));
            FA.Form.Control.FAList faList3 = new FA.Form.Control.FAList();
            C1.Win.C1List.Style style14 = new C1.Win.C1List.Style();
            FA.Form.Control.FAList faList4 = new FA.Form.Control.FAList();
            C1.Win.C1List.Style style15 = new C1.Win.C1List.Style();
            C1.Win.C1List.Style style16 = new C1.Win.C1List.Style();
            this.btnOk = new FA.Form.Control.FAButton();
            this.tabMain = new FA.Form.Control.FATabControl();
            this.tabFilter = new System.Windows.Forms.TabPage();
            this.txtStatus = new FA.Form.Control.FACombo();
            this.txtMa_dvcs = new FA.Form.Control.FATextBox();
            this.faLabel24 = new FA.Form.Control.FALabel();
            this.lblTen_dvcs = new FA.Form.Control.FALabel();
            this.faLabel4 = new FA.Form.Control.FALabel();
            this.faLabel1 = new FA.Form.Control.FALabel();
            this.txtNgay_ct2 = new FA.Form.Control.FADateTime();
            this.txtNgay_ct1 = new FA.Form.Control.FADateTime();
            this.txtMa_gd = new FA.Form.Control.FACombo();
            this.faLabel2 = new FA.Form.Control.FALabel();
            this.tabMain.SuspendLayout();
            this.tabFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMa_dvcs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel24)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTen_dvcs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNgay_ct2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNgay_ct1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMa_gd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel2)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(14, 148);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(88, 24);
            this.btnOk.TabIndex = 0;
            this.btnOk.Tag = "#L=005#";
            this.btnOk.Text = "&Nhan";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tabFilter);
            this.tabMain.Location = new System.Drawing.Point(0, 2);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(472, 140);
            this.tabMain.TabIndex = 0;
            this.tabMain.Tag = "#L=204#";
            // 
            // tabFilter
            // 
            this.tabFilter.BackColor = System.Drawing.SystemColors.Control;
            this.tabFilter.Controls.Add(this.faLabel2);
            this.tabFilter.Controls.Add(this.txtMa_gd);
            this.tabFilter.Controls.Add(this.txtStatus);
            this.tabFilter.Controls.Add(this.txtMa_dvcs);
            this.tabFilter.Controls.Add(this.faLabel24);
            this.tabFilter.Controls.Add(this.lblTen_dvcs);
            this.tabFilter.Controls.Add(this.faLabel4);
            this.tabFilter.Controls.Add(this.faLabel1);
            this.tabFilter.Controls.Add(this.txtNgay_ct2);
            this.tabFilter.Controls.Add(this.txtNgay_ct1);
            this.tabFilter.Location = new System.Drawing.Point(4, 22);
            this.tabFilter.Name = "tabFilter";
            this.tabFilter.Padding = new System.Windows.Forms.Padding(3);
            this.tabFilter.Size = new System.Drawing.Size(464, 114);
            this.tabFilter.TabIndex = 0;
            this.tabFilter.Tag = "#L=006#";
            this.tabFilter.Text = "Dieu kien loc";
            // 
            // txtStatus
            // 
            this.txtStatus.AddItemSeparator = ';';
            this.txtStatus.Caption = "";
            this.txtStatus.CaptionHeight = 17;
            this.txtStatus.CaptionStyle = style1;
            this.txtStatus.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtStatus.ColumnCaptionHeight = 17;
            this.txtStatus.ColumnFooterHeight = 17;
            this.txtStatus.ContentHeight = 18;
            this.txtStatus.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.txtStatus.EditorBackColor = System.Drawing.SystemColors.Window;
            this.txtStatus.EditorFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtStatus.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.txtStatus.EditorHeight = 18;
            this.txtStatus.EvenRowStyle = style2;
            this.txtStatus.FooterStyle = style3;
            this.txtStatus.HeadingStyle = style4;
            this.txtStatus.HighLightRowStyle = style5;
            this.txtStatus.Images.Add(((System.Drawing.Image)(resources.GetObject("txtStatus.Images"))));
            this.txtStatus.ItemHeight = 15;
            this.txtStatus.ItemsString = null;
            faList1.Display = "Mau chuan";
            faList1.Value = "001";
            this.txtStatus.List = new FA.Form.Control.FAList[] {
        faList1};
            this.txtStatus.Location = new System.Drawing.Point(89, 83);
            this.txtStatus.MatchEntryTimeout = ((long)(2000));
            this.txtStatus.MaxDropDownItems = ((short)(5));
            this.txtStatus.MaxLength = 32767;
            this.txtStatus.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.OddRowStyle = style6;
            this.txtStatus.OldValue = null;
            this.txtStatus.RowDivider.Color = System.Drawing.Color.DarkGray;
            this.txtStatus.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.txtStatus.RowSubDividerColor = System.Drawing.Color.DarkGray;
            faList2.Display = "Mau chuan";
            faList2.Value = "001";
            this.txtStatus.select = faList2;
            this.txtStatus.SelectedStyle = style7;
            this.txtStatus.Size = new System.Drawing.Size(203, 24);
            this.txtStatus.Style = style8;
            this.txtStatus.TabIndex = 5;
            this.txtStatus.Text = "txtStatus";
            this.txtStatus.PropBag = resources.GetString("txtStatus.PropBag");
            // 
            // txtMa_dvcs
            // 
            this.txtMa_dvcs.AttachInGrid = false;
            this.txtMa_dvcs.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.txtMa_dvcs.BorderColor = System.Drawing.Color.Gray;
            this.txtMa_dvcs.Items = null;
            this.txtMa_dvcs.Location = new System.Drawing.Point(89, 4);
            this.txtMa_dvcs.MaxLength = 0;
            this.txtMa_dvcs.Name = "txtMa_dvcs";
            this.txtMa_dvcs.OldValue = null;
            this.txtMa_dvcs.PostValidation.Validation = ((C1.Win.C1Input.PostValidationTypeEnum)(1));
            this.txtMa_dvcs.PreValidation.Inherit = ((C1.Win.C1Input.PreValidationInheritFlags)(224));
            this.txtMa_dvcs.PreValidation.Validation = ((C1.Win.C1Input.PreValidationTypeEnum)(1));
            this.txtMa_dvcs.Size = new System.Drawing.Size(85, 20);
            this.txtMa_dvcs.TabIndex = 0;
            this.txtMa_dvcs.Tag = null;
            // 
            // faLabel24
            // 
            this.faLabel24.AutoSize = true;
            this.faLabel24.Location = new System.Drawing.Point(8, 7);
            this.faLabel24.Name = "faLabel24";
            this.faLabel24.Size = new System.Drawing.Size(62, 15);
            this.faLabel24.TabIndex = 179;
            this.faLabel24.Tag = "#L=900#";
            this.faLabel24.Value = "Mã đvcs";
            // 
            // lblTen_dvcs
            // 
            this.lblTen_dvcs.AutoSize = true;
            this.lblTen_dvcs.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.lblTen_dvcs.Location = new System.Drawing.Point(186, 7);
            this.lblTen_dvcs.Name = "lblTen_dvcs";
            this.lblTen_dvcs.Size = new System.Drawing.Size(72, 15);
            this.lblTen_dvcs.TabIndex = 1;
            this.lblTen_dvcs.Tag = null;
            this.lblTen_dvcs.Value = "faLabel11";
            // 
            // faLabel4
            // 
            this.faLabel4.AutoSize = true;
            this.faLabel4.Location = new System.Drawing.Point(8, 89);
            this.faLabel4.Name = "faLabel4";
            this.faLabel4.Size = new System.Drawing.Size(55, 15);
            this.faLabel4.TabIndex = 25;
            this.faLabel4.Tag = "#L=003#";
            this.faLabel4.Value = "Loai nhom";
            // 
            // faLabel1
            // 
            this.faLabel1.AutoSize = true;
            this.faLabel1.Location = new System.Drawing.Point(8, 61);
            this.faLabel1.Name = "faLabel1";
            this.faLabel1.Size = new System.Drawing.Size(55, 15);
            this.faLabel1.TabIndex = 22;
            this.faLabel1.Tag = "#L=002#";
            this.faLabel1.Value = "Loai nhom";
            // 
            // txtNgay_ct2
            // 
            this.txtNgay_ct2.AttachInGrid = false;
            this.txtNgay_ct2.EmptyAsNull = true;
            this.txtNgay_ct2.FormatType = ((C1.Win.C1Input.FormatTypeEnum)(18));
            this.txtNgay_ct2.Location = new System.Drawing.Point(194, 57);
            this.txtNgay_ct2.Name = "txtNgay_ct2";
            this.txtNgay_ct2.OldValue = null;
            this.txtNgay_ct2.Size = new System.Drawing.Size(98, 20);
            this.txtNgay_ct2.TabIndex = 4;
            this.txtNgay_ct2.Tag = null;
            this.txtNgay_ct2.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            // 
            // txtNgay_ct1
            // 
            this.txtNgay_ct1.AttachInGrid = false;
            this.txtNgay_ct1.EmptyAsNull = true;
            this.txtNgay_ct1.FormatType = ((C1.Win.C1Input.FormatTypeEnum)(18));
            this.txtNgay_ct1.Location = new System.Drawing.Point(89, 57);
            this.txtNgay_ct1.Name = "txtNgay_ct1";
            this.txtNgay_ct1.OldValue = null;
            this.txtNgay_ct1.Size = new System.Drawing.Size(98, 20);
            this.txtNgay_ct1.TabIndex = 3;
            this.txtNgay_ct1.Tag = null;
            this.txtNgay_ct1.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            // 
            // txtMa_gd
            // 
            this.txtMa_gd.AddItemSeparator = ';';
            this.txtMa_gd.Caption = "";
            this.txtMa_gd.CaptionHeight = 17;
            this.txtMa_gd.CaptionStyle = style9;
            this.txtMa_gd.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMa_gd.ColumnCaptionHeight = 17;
            this.txtMa_gd.ColumnFooterHeight = 17;
            this.txtMa_gd.ContentHeight = 18;
            this.txtMa_gd.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.txtMa_gd.EditorBackColor = System.Drawing.SystemColors.Window;
            this.txtMa_gd.EditorFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMa_gd.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMa_gd.EditorHeight = 18;
            this.txtMa_gd.EvenRowStyle = style10;
            this.txtMa_gd.FooterStyle = style11;
            this.txtMa_gd.HeadingStyle = style12;
            this.txtMa_gd.HighLightRowStyle = style13;
            this.txtMa_gd.Images.Add(((System.Drawing.Image)(resources.GetObject("txtMa_gd.Images"))));
            this.txtMa_gd.ItemHeight = 15;
            this.txtMa_gd.ItemsString = null;
            faList3.Display = "Mau chuan";
            faList3.Value = "001";
            this.txtMa_gd.List = new FA.Form.Control.FAList[] {
        faList3};
            this.txtMa_gd.Location = new System.Drawing.Point(89, 28);
            this.txtMa_gd.MatchEntryTimeout = ((long)(2000));
            this.txtMa_gd.MaxDropDownItems = ((short)(5));
            this.txtMa_gd.MaxLength = 32767;
            this.txtMa_gd.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.txtMa_gd.Name = "txtMa_gd";
            this.txtMa_gd.OddRowStyle = style14;
            this.txtMa_gd.OldValue = null;
            this.txtMa_gd.RowDivider.Color = System.Drawing.Color.DarkGray;
            this.txtMa_gd.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.txtMa_gd.RowSubDividerColor = System.Drawing.Color.DarkGray;
            faList4.Display = "Mau chuan";
            faList4.Value = "001";
            this.txtMa_gd.select = faList4;
            this.txtMa_gd.SelectedStyle = style15;
            this.txtMa_gd.Size = new System.Drawing.Size(203, 24);
            this.txtMa_gd.Style = style16;
            this.txtMa_gd.TabIndex = 2;
            this.txtMa_gd.Text = "txtMa_gd";
            this.txtMa_gd.PropBag = resources.GetString("txtMa_gd.PropBag");
            // 
            // faLabel2
            // 
            this.faLabel2.AutoSize = true;
            this.faLabel2.Location = new System.Drawing.Point(8, 33);
            this.faLabel2.Name = "faLabel2";
            this.faLabel2.Size = new System.Drawing.Size(55, 15);
            this.faLabel2.TabIndex = 180;
            this.faLabel2.Tag = "#L=007#";
            this.faLabel2.Value = "Loai nhom";
            // 
            // frmFilter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(475, 182);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.btnOk);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmFilter";
            this.RightToLeftLayout = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmFilter";
            this.Load += new System.EventHandler(this.frmFilter_Load);
            this.tabMain.ResumeLayout(false);
            this.tabFilter.ResumeLayout(false);
            this.tabFilter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMa_dvcs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel24)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTen_dvcs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNgay_ct2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNgay_ct1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMa_gd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel2)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
