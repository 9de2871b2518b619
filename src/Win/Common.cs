/*
 * Shared helpers for the report windows. They find a control by name anywhere below a parent and
 * read text resources embedded in the assembly. They turn an embedded XML resource into one table
 * of input-control rows per style code, copy Name/Value rows onto matching controls, and chart one
 * grid row in its own window. The shared caption and message-box wrapper give the prompts raised
 * here one title.
 */
namespace ZENLEREX.Win.Common
{
  using System;
  using System.Data;
  using System.Drawing;
  using System.IO;
  using System.Windows.Forms;

  using C1.Win.C1FlexGrid;
  using ZedGraph;

  public class StaticVariable
  {
    public static string MessageBoxTitle = "系统提示";
  }

  public class MessageWindow
  {
    public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) {
      return MessageBox.Show(text, caption, buttons, icon);
    }
  }

  public class CommonFunction
  {
    /// <summary>
    /// 在 parent 的全部子控件中按名称查找，找不到时返回 null
    /// </summary>
    public static Control FindControl(Control parent, string name) {
      // Passing true searches nested containers as well; when names repeat, the first match wins.
      Control[] found = parent.Controls.Find(name, true);
      return found.Length > 0 ? found[0] : null;
    }

    /// <summary>
    /// 随程序发布的文件 (InputStyles.xml, Help.txt) 的内容
    /// </summary>
    public static string ReadData(string name) {
      // An unknown name gives a null stream, and the StreamReader constructor throws on it.
      return new StreamReader(typeof(CommonFunction).Assembly.GetManifestResourceStream(name)).ReadToEnd();
    }

    /// <summary>
    /// 输入控件样式：InputStyles.xml 中以样式代码为名的表，每个控件一行
    /// </summary>
    public static DataTable InputStyles(string stylesCode) {
      DataSet styles = new DataSet();
      // The XML is parsed again on every call; an unknown style code makes the indexer return
      // null.
      styles.ReadXml(new StringReader(ReadData("InputStyles.xml")));
      return styles.Tables[stylesCode];
    }
  }

  public class CommonProcess
  {
    /// <summary>
    /// 把 dataSet 中 tableName 表的每一行 (Name, Value) 显示在 parent 中同名的控件上
    /// </summary>
    public void BrowseRowData(Control parent, string tableName, DataSet dataSet) {
      foreach (DataRow row in dataSet.Tables[tableName].Rows) {
        Control control = CommonFunction.FindControl(parent, row["Name"].ToString());
        // Rows whose Name matches no control are skipped silently.
        if (control != null) control.Text = row["Value"].ToString();
      }
    }

    /// <summary>
    /// 以图形显示 grid 的当前行：第 nPara 列起的数值，横轴为列标题
    /// </summary>
    public void ShowChart(C1FlexGrid grid, string title, int nPara) {
      // Column nPara onward are data, and column 0 labels the curve; four columns with nPara 1
      // give three points.
      int count = grid.Columns.Count - nPara;
      string[] captions = new string[count];
      double[] values = new double[count];
      for (int i = 0; i < count; i++) {
        // Grid row 0 is the fixed caption row, so this reads the column titles.
        captions[i] = grid[0, nPara + i].ToString();
        double value;
        // An empty or DBNull cell converts to "" and fails to parse, so the curve gets a gap
        // instead of an exception.
        values[i] = double.TryParse(Convert.ToString(grid[grid.Row, nPara + i]), out value) ? value : PointPair.Missing;
      }
      ZedGraphControl chart = new ZedGraphControl();
      chart.Dock = DockStyle.Fill;
      chart.GraphPane.Title.Text = title;
      chart.GraphPane.XAxis.Title.Text = chart.GraphPane.YAxis.Title.Text = "";
      // A text axis places the points on the caption labels, which is why AddCurve gets null x
      // values.
      chart.GraphPane.XAxis.Type = AxisType.Text;
      chart.GraphPane.XAxis.Scale.TextLabels = captions;
      chart.GraphPane.AddCurve(Convert.ToString(grid[grid.Row, 0]), null, values, Color.Blue);
      // Recomputes the axis ranges from the added data; without it the scales keep their defaults.
      chart.AxisChange();
      Form form = new Form();
      form.Text = title;
      form.Size = new Size(640, 480);
      form.Controls.Add(chart);
      form.Show();
    }
  }
}
