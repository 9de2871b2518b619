/*
 * Base classes for a report window and its query-condition dialog, both laid out from the style
 * rows returned by CommonFunction.InputStyles. The dialog builds one input per style row and
 * restores each row's Default. On confirmation it packs the inputs into two Name/Value tables:
 * QueryCondition with raw values and TitleCondition with the text the user saw. The list window
 * sends QueryCondition and an operation code to ApplicationServer and binds the returned table
 * named by QueryReturnTableName to its grid. In the dialog, setting InputControlsStylesCode loads
 * the styles, so it must precede InputControlResume and CreateQueryConditionString.
 */
namespace ZENLEREX.Win.Frm
{
  using System;
  using System.Data;
  using System.Drawing;
  using System.Reflection;
  using System.Windows.Forms;

  using C1.Win.C1FlexGrid;
  using ZENLEREX.Server;
  using ZENLEREX.Win.Common;
  using ZENLEREX.Win.UserControl;

  /// <summary>
  /// 报表窗口的基类：工具条、标题栏 (查询条件) 和查询结果表格
  /// </summary>
  public class FrmList : Form
  {
    public ToolBar toolBarBase = new ToolBar();
    public ImageList imageListBase = new ImageList();
    public FlowLayoutPanel TitleBar = new FlowLayoutPanel();
    public C1FlexGrid gridQuery1 = new C1FlexGrid();
    public DataSet BrowseRowQueryCondition = new DataSet();
    private string inputControlsStylesCode;

    public string QueryReturnTableName { get; set; }
    public string ServerQueryOperationObjectCode { get; set; }
    public bool ShowFormQuery { get; set; }
    public DataSet QueryCondition { get; set; }

    static FrmList() {
      // Mono's X11 key table has no entry for F1, so its SendKeys sends {F1} as the key P: give it XK_F1.
      Type keyboard = typeof(Control).Assembly.GetType("System.Windows.Forms.X11Keyboard");
      // The type lookup returns null where that internal class does not exist, leaving other
      // runtimes untouched.
      if (keyboard != null)
        ((int[])keyboard.GetField("nonchar_vkey_key", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))[(int)Keys.F1] = 0xFFBE;
    }

    public FrmList() {
      this.toolBarBase.ImageList = this.imageListBase;
      this.TitleBar.Dock = DockStyle.Top;
      this.TitleBar.Height = 24;
      this.gridQuery1.Dock = DockStyle.Fill;
      // Docking is applied from the back of the z-order, so the toolbar and TitleBar take the top
      // first and the grid, added first, fills what remains; reversing the order would let the
      // grid cover them.
      this.Controls.AddRange(new Control[] { this.gridQuery1, this.TitleBar, this.toolBarBase });
      // Lets this form's OnKeyDown see F1 even while the grid has focus.
      this.KeyPreview = true;
    }

    /// <summary>
    /// 设置时按样式建立标题栏的标签
    /// </summary>
    public string InputControlsStylesCode {
      get { return inputControlsStylesCode; }
      set {
        inputControlsStylesCode = value;
        foreach (DataRow row in CommonFunction.InputStyles(value).Rows) {
          // Each label takes the style row's Name, so BrowseRowData can later write condition text
          // into it by that name.
          this.TitleBar.Controls.Add(new Label { Name = row["Name"].ToString(), Text = row["Caption"].ToString(), AutoSize = true });
        }
      }
    }

    /// <summary>
    /// 按查询条件向服务器查询，结果表显示在 gridQuery1 中
    /// </summary>
    public void QueryOperation() {
      DataSet result = new ApplicationServer().Execute(this.ServerQueryOperationObjectCode, this.QueryCondition);
      // Binding rebuilds the grid's columns from the returned table, so three periods give four
      // columns including the item column.
      this.gridQuery1.DataSource = result.Tables[this.QueryReturnTableName];
    }

    protected override void OnKeyDown(KeyEventArgs e) {
      if (e.KeyCode == Keys.F1)
        MessageWindow.Show(CommonFunction.ReadData("Help.txt"), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
      base.OnKeyDown(e);
    }
  }

  /// <summary>
  /// 查询条件输入窗口：输入控件按样式建立，确定后生成 QueryCondition
  /// </summary>
  public class FrmQueryConditionInput : Form
  {
    public Button OkButton = new Button();
    public Button DefaultButton = new Button();
    private DataTable styles;
    private string inputControlsStylesCode;

    /// <summary>
    /// Forwards CheckedChanged from every radio button built from the styles, so one handler can
    /// react to any mode switch.
    /// </summary>
    public event EventHandler RadioButtonCheckedChanged;
    public bool StateExplain { get; set; }
    /// <summary>
    /// 查询条件：表 QueryCondition (Name, Value)，确定之前为 null
    /// </summary>
    public DataSet QueryCondition { get; set; }
    /// <summary>
    /// 同 QueryCondition，Value 为用户看到的文字
    /// </summary>
    public DataSet TitleCondition { get; set; }

    public FrmQueryConditionInput() {
      this.OkButton.Text = "确定";
      this.DefaultButton.Text = "默认";
      this.Controls.AddRange(new Control[] { this.OkButton, this.DefaultButton });
    }

    /// <summary>
    /// 设置时按样式建立输入控件，每行一个标题和一个输入控件，单选按钮放入所属的组
    /// </summary>
    public string InputControlsStylesCode {
      get { return inputControlsStylesCode; }
      set {
        inputControlsStylesCode = value;
        styles = CommonFunction.InputStyles(value);
        // y is the top of the next caption and input pair; each non-radio row adds 32, so three
        // rows place the buttons at 12 + 96 + 8 = 116.
        int y = 12;
        foreach (DataRow row in styles.Rows) {
          string type = row["Type"].ToString();
          // The Type column picks the control, and any unrecognised type falls back to a TextBox.
          Control control = type == "MyRadioButton" ? new MyRadioButton { value = row["Default"].ToString(), Text = row["Caption"].ToString() }
            : type == "GroupRadioButton" ? new GroupRadioButton()
            : type == "HNumericUpDown" ? (Control)new HNumericUpDown() : new TextBox();
          control.Name = row["Name"].ToString();
          if (control is MyRadioButton) {
            // The group is looked up among controls already added, so its style row must come
            // earlier; the nth button in a group sits at x = 80 × (n − 1).
            Control group = FindControl(row["Group"].ToString());
            control.SetBounds(80 * group.Controls.Count, 0, 80, 24);
            ((MyRadioButton)control).CheckedChanged += delegate(object sender, EventArgs e) {
              if (RadioButtonCheckedChanged != null) RadioButtonCheckedChanged(sender, e);
            };
            group.Controls.Add(control);
            // Radio rows get no caption label and do not advance y.
            continue;
          }
          this.Controls.Add(new Label { Text = row["Caption"].ToString(), Location = new Point(12, y + 3), AutoSize = true });
          control.SetBounds(100, y, 200, 24);
          this.Controls.Add(control);
          y += 32;
        }
        this.DefaultButton.Location = new Point(110, y + 8);
        this.OkButton.Location = new Point(200, y + 8);
        // Applying defaults here means a newly styled dialog already shows every Default value.
        InputControlResume();
      }
    }

    public Control FindControl(string name) {
      return CommonFunction.FindControl(this, name);
    }

    /// <summary>
    /// 输入控件恢复为默认值
    /// </summary>
    public void InputControlResume() {
      foreach (DataRow row in styles.Rows) {
        Control control = FindControl(row["Name"].ToString());
        string value = row["Default"].ToString();
        // Only the button whose value equals the default ends up checked, and none does when
        // nothing matches.
        if (control is GroupRadioButton) ((GroupRadioButton)control).value = value;
        else if (control is NumericUpDown) ((NumericUpDown)control).Value = Convert.ToDecimal(value);
        else if (control is TextBox) control.Text = value;
      }
    }

    /// <summary>
    /// 由输入生成 QueryCondition 和 TitleCondition；有输入为空时提示并返回 false
    /// </summary>
    public bool CreateQueryConditionString() {
      // Results are built in fresh sets and assigned only after every row passes, so a rejected
      // attempt leaves the previous conditions as they were.
      DataSet query = NewCondition(), title = NewCondition();
      foreach (DataRow row in styles.Rows) {
        Control control = FindControl(row["Name"].ToString());
        GroupRadioButton group = control as GroupRadioButton;
        // A radio row's choice is carried by its group's row, so the buttons themselves are
        // skipped.
        if (control is MyRadioButton) continue;
        // Trimming makes whitespace-only input count as empty; a group with no checked button
        // yields "" and is rejected too.
        string value = group != null ? group.value : control.Text.Trim();
        if (value == "") {
          MessageWindow.Show(row["Caption"] + "不能为空！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
          return false;
        }
        query.Tables[0].Rows.Add(row["Name"], value);
        // Checked is non-null here because an unchecked group was rejected above; the title keeps
        // its caption, e.g. 按月 for value "1".
        title.Tables[0].Rows.Add(row["Name"], group != null ? group.Checked.Text : value);
      }
      this.QueryCondition = query;
      this.TitleCondition = title;
      return true;
    }

    private static DataSet NewCondition() {
      DataSet condition = new DataSet();
      // Both columns are untyped and so hold strings; the server side reads this table by the name
      // QueryCondition.
      condition.Tables.Add("QueryCondition").Columns.AddRange(new[] { new DataColumn("Name"), new DataColumn("Value") });
      return condition;
    }
  }
}
