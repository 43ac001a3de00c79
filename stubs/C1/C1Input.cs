// Stand-ins for the C1Input controls, which no registry here serves: a TextBox, a
// DateTimePicker that can be empty and a Label, with only the members this program sets or calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Input
{
    public enum PostValidationTypeEnum { }
    public enum PreValidationTypeEnum { }
    public enum PreValidationInheritFlags { }
    public enum FormatTypeEnum { }
    public enum DropDownControlButtonFlags { None, DropDown }

    public class PreValidation
    {
        public PreValidationTypeEnum Validation { get; set; }
        public PreValidationInheritFlags Inherit { get; set; }
    }

    public class PostValidation
    {
        public PostValidationTypeEnum Validation { get; set; }
    }

    public class C1TextBox : TextBox, ISupportInitialize
    {
        public Color BorderColor { get; set; }
        public PreValidation PreValidation { get; } = new PreValidation();
        public PostValidation PostValidation { get; } = new PostValidation();
        public object Value { get { return Text; } set { Text = value == null ? "" : value.ToString(); } }
        public void BeginInit() { }
        public void EndInit() { }
    }

    // Unticking the box empties the date; Value is then null when EmptyAsNull is set.
    public class C1DateEdit : DateTimePicker, ISupportInitialize
    {
        public bool EmptyAsNull { get; set; }
        public FormatTypeEnum FormatType { get; set; }
        public DropDownControlButtonFlags VisibleButtons { get; set; }

        public C1DateEdit()
        {
            Format = DateTimePickerFormat.Short;
            ShowCheckBox = true;
            Checked = false;
        }

        public new object Value
        {
            get { return Checked || !EmptyAsNull ? (object)base.Value : null; }
            set
            {
                if (value is DateTime) base.Value = (DateTime)value;
                Checked = value is DateTime;
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class C1Label : Label, ISupportInitialize
    {
        public object Value { get { return Text; } set { Text = value == null ? "" : value.ToString(); } }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
