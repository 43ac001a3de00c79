// Stand-in for the C1Combo list control, which no registry here serves: a ComboBox with only
// the members this program sets or calls; the style members are kept and not drawn.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1List
{
    public enum LineStyleEnum { None, Single }

    public class Style { }

    public class RowDivider
    {
        public Color Color { get; set; }
        public LineStyleEnum Style { get; set; }
    }

    /// <summary>
    /// As a plain ComboBox this class drops down one column, the DisplayMember, while the real
    /// C1Combo shows a multi-column list.
    /// </summary>
    public class C1Combo : ComboBox, ISupportInitialize
    {
        public char AddItemSeparator { get; set; }
        public string Caption { get; set; }
        public int CaptionHeight { get; set; }
        public int ColumnCaptionHeight { get; set; }
        public int ColumnFooterHeight { get; set; }
        public int ContentHeight { get; set; }
        public int EditorHeight { get; set; }
        public long MatchEntryTimeout { get; set; }
        public CharacterCasing CharacterCasing { get; set; }
        public Color DeadAreaBackColor { get; set; }
        public Color EditorBackColor { get; set; }
        public Color EditorForeColor { get; set; }
        public Color RowSubDividerColor { get; set; }
        public Font EditorFont { get; set; }
        public Cursor MouseCursor { get; set; }
        public Style CaptionStyle { get; set; }
        public Style EvenRowStyle { get; set; }
        public Style OddRowStyle { get; set; }
        public Style FooterStyle { get; set; }
        public Style HeadingStyle { get; set; }
        public Style HighLightRowStyle { get; set; }
        public Style SelectedStyle { get; set; }
        public Style Style { get; set; }
        public string PropBag { get; set; }
        public List<Image> Images { get; } = new List<Image>();
        public RowDivider RowDivider { get; } = new RowDivider();

        public C1Combo()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
