// Stand-in for the C1FlexGrid grid control, which no registry here serves: a DataGridView with
// only the members this program calls.
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public class C1FlexGrid : DataGridView
    {
        public bool AutoResize { get; set; }
        public bool AllowEditing { get { return !ReadOnly; } set { ReadOnly = !value; } }
        /// <summary>
        /// Cols[0] here is the first data column, unlike C1FlexGrid, where by default Cols[0] is
        /// one fixed header column and data starts at 1.
        /// </summary>
        public ColumnCollection Cols { get { return new ColumnCollection(this); } }
        // Index of the current column.
        public int Col { get { return CurrentCell == null ? 0 : CurrentCell.ColumnIndex; } }

        public C1FlexGrid()
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
        }

        public void SetDataBinding(object source, string member)
        {
            DataSource = source;
            DataMember = member ?? "";
            if (AutoResize) AutoResizeColumns();
        }

        // Makes the cell current, or the first visible cell right of it when it is hidden.
        public void Select(int row, int col)
        {
            for (; row < Rows.Count && col < Columns.Count; col++)
                if (Columns[col].Visible)
                {
                    CurrentCell = Rows[row].Cells[col];
                    return;
                }
        }
    }

    public class Column
    {
        private DataGridViewColumn c;
        public Column(DataGridViewColumn c) { this.c = c; }
        public string Name { get { return c.Name; } }
        public string Caption { get { return c.HeaderText; } set { c.HeaderText = value; } }
        public int Width { get { return c.Width; } set { c.Width = value; } }
        public bool Visible { get { return c.Visible; } set { c.Visible = value; } }
        public bool AllowEditing { get { return !c.ReadOnly; } set { c.ReadOnly = !value; } }
    }

    public class ColumnCollection
    {
        private DataGridView g;
        public ColumnCollection(DataGridView g) { this.g = g; }
        public int Count { get { return g.Columns.Count; } }
        public Column this[int i] { get { return new Column(g.Columns[i]); } }
        public Column this[string name] { get { return new Column(g.Columns[name]); } }
    }

    public class RowColEventArgs : System.EventArgs
    {
        public int Row, Col;
    }
}
