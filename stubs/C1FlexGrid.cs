// Stand-in for ComponentOne's C1FlexGrid, which no package registry serves: a DataGridView with
// the C1 members this program calls. As in C1, grid rows count the fixed rows (row 0 holds the
// column captions) and Rows.Count includes them.
namespace C1.Win.C1FlexGrid
{
  using System.Windows.Forms;

  public class C1FlexGrid : DataGridView
  {
    public C1FlexGrid() {
      this.Rows = new RowCollection(this);
      this.AllowUserToAddRows = false;
      this.ReadOnly = true;
    }

    public new RowCollection Rows { get; private set; }

    /// <summary>Binding replaces the grid's columns, as in C1.</summary>
    public new object DataSource {
      get { return base.DataSource; }
      set {
        this.Columns.Clear();
        base.DataSource = value;
      }
    }

    /// <summary>The current grid row, -1 for none.</summary>
    public int Row {
      get { return this.CurrentCell == null ? -1 : this.CurrentCell.RowIndex + this.Rows.Fixed; }
    }

    public new object this[int row, int col] {
      get { return row < this.Rows.Fixed ? this.Columns[col].HeaderText : base.Rows[row - this.Rows.Fixed].Cells[col].Value; }
    }

    public class RowCollection
    {
      private readonly C1FlexGrid grid;
      public int Fixed = 1;

      public RowCollection(C1FlexGrid grid) {
        this.grid = grid;
      }

      public int Count {
        get { return this.grid.RowCount + this.Fixed; }
        set { this.grid.RowCount = value - this.Fixed; }
      }
    }
  }
}
