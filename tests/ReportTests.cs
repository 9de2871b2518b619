/*
 * xUnit tests that drive the report window and its condition dialog through the real message loop.
 * Modal dialogs and message boxes block the test's call, so WhenOpen arms a timer first and acts
 * on the window from inside that modal loop. Click raises the toolbar's protected click handler by
 * reflection, finding the button by Tag. Parallel runs are disabled because every test shares
 * Application.OpenForms and the one UI thread. Expected figures follow from the ledger data
 * embedded with the server code.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZedGraph;
using ZENLEREX.Client.Cwfx;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Frm;
using Timer = System.Windows.Forms.Timer;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ReportTests
{
  // Runs act on the first open form that matches, from inside the modal loop that shows it.
  static void WhenOpen(Func<Form, bool> match, Action<Form> act) {
    // Timer ticks are dispatched by whichever message loop is running, including a modal one, so
    // act runs while the test's call is still blocked.
    Timer timer = new Timer { Interval = 100 };
    timer.Tick += delegate {
      Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(match);
      if (form == null) return;
      // Stopping before act keeps a tick during act's own modal work from running it twice.
      timer.Stop();
      act(form);
    };
    timer.Start();
  }

  static bool IsMessage(Form form) {
    // Message boxes are recognised by the shared caption that MessageWindow calls here use.
    return form.Text == StaticVariable.MessageBoxTitle;
  }

  static void Pump() {
    // About one second of message processing, twenty rounds of 50 ms, so asynchronously posted
    // messages are handled before the assertions.
    for (int i = 0; i < 20; i++) {
      Application.DoEvents();
      Thread.Sleep(50);
    }
  }

  static void Click(FrmList form, string tag) {
    ToolBarButton button = form.toolBarBase.Buttons.Cast<ToolBarButton>().First(b => tag.Equals(b.Tag));
    // OnButtonClick is protected, so reflection is used to raise ButtonClick as a real click
    // would.
    typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance)
      .Invoke(form.toolBarBase, new object[] { new ToolBarButtonClickEventArgs(button) });
  }

  // A caller's preset condition: the dialog's defaults, 按月 2023/1 to 2023/3.
  static Cwfx_ReportDataAssOweCirList PresetByMonth() {
    Cwfx_ReportDataAssOweCirQc dialog = new Cwfx_ReportDataAssOweCirQc();
    dialog.CreateQueryConditionString();
    // With a condition already set, the tests expect Show to query at once without opening the
    // dialog.
    Cwfx_ReportDataAssOweCirList list = new Cwfx_ReportDataAssOweCirList { QueryCondition = dialog.QueryCondition, ShowFormQuery = true };
    list.Show();
    return list;
  }

  static object[] Row(Cwfx_ReportDataAssOweCirList list, int row) {
    // Going through the grid indexer, row 0 returns the column captions.
    return Enumerable.Range(0, list.gridQuery1.Columns.Count).Select(col => list.gridQuery1[row, col]).ToArray();
  }

  [Fact]
  public void StartOpensTheConditionDialogAndExitClosesTheWindow() {
    Cwfx_ReportDataAssOweCirList list = new Cwfx_ReportDataAssOweCirList();
    Form dialog = null;
    // Closing without confirming should leave the list with no condition.
    WhenOpen(form => form is Cwfx_ReportDataAssOweCirQc, form => { dialog = form; form.Close(); });
    list.Show();
    Assert.NotNull(dialog);
    Assert.Null(list.QueryCondition);
    Click(list, "ExitButton");
    Assert.True(list.IsDisposed);
  }

  [Fact]
  public void DialogSwitchesModeRestoresDefaultsAndBuildsTheCondition() {
    Cwfx_ReportDataAssOweCirQc dialog = new Cwfx_ReportDataAssOweCirQc();
    dialog.Show();
    ((RadioButton)dialog.FindControl("Year")).Checked = true;
    Assert.False(dialog.FindControl("PeriodBegin").Enabled || dialog.FindControl("PeriodEnd").Enabled);
    dialog.FindControl("KjYearEnd").Text = "2024";
    dialog.DefaultButton.PerformClick();
    Assert.True(dialog.FindControl("PeriodBegin").Enabled && dialog.FindControl("PeriodEnd").Enabled);
    Assert.Equal("2023", dialog.FindControl("KjYearEnd").Text);
    dialog.OkButton.PerformClick();
    Assert.True(dialog.IsDisposed);
    // Values are strings because the condition columns are untyped: mode "1" (by month), then
    // 2023/1 to 2023/3.
    Assert.Equal(new object[] { "1", "2023", "1", "2023", "3" }, dialog.QueryCondition.Tables["QueryCondition"].Rows.Cast<DataRow>().Select(r => r["Value"]));
    Assert.Equal("按月", dialog.TitleCondition.Tables["QueryCondition"].Rows[0]["Value"]);
  }

  [Fact]
  public void DialogRejectsABackwardRangeAndAnEmptyYearAndStaysOpen() {
    Cwfx_ReportDataAssOweCirQc dialog = new Cwfx_ReportDataAssOweCirQc();
    dialog.Show();
    int messages = 0;
    ((NumericUpDown)dialog.FindControl("PeriodBegin")).Value = 5;
    WhenOpen(IsMessage, form => { messages++; form.Close(); });
    dialog.OkButton.PerformClick();
    Assert.Equal(1, messages);
    ((NumericUpDown)dialog.FindControl("PeriodBegin")).Value = 1;
    dialog.FindControl("KjYearBegin").Text = "";
    WhenOpen(IsMessage, form => { messages++; form.Close(); });
    dialog.OkButton.PerformClick();
    Assert.Equal(2, messages);
    Assert.False(dialog.IsDisposed);
    // Neither attempt completed, so no condition was ever assigned.
    Assert.Null(dialog.QueryCondition);
    dialog.Close();
  }

  [Fact]
  public void PresetConditionQueriesByMonthAndRefreshRerunsIt() {
    Cwfx_ReportDataAssOweCirList list = PresetByMonth();
    Assert.Equal(new object[] { "项目", "2023.01", "2023.02", "2023.03" }, Row(list, 0));
    Assert.Equal(new object[] { "货币资金", 68000m, 62000m, 67000m }, Row(list, 1));
    // February's change is (62000 − 68000) / 68000 × 100 = −8.82; January's 13.33 uses the
    // December 2022 balance of 60000 from the extra preceding period.
    Assert.Equal(new object[] { "货币资金环比(%)", 13.33m, -8.82m, 8.06m }, Row(list, 2));
    Assert.Equal(new object[] { "短期借款", 40000m, 32000m, 32000m }, Row(list, 5));
    // One fixed caption row plus two rows, balance and change, for each of three items.
    Assert.Equal(7, list.gridQuery1.Rows.Count);
    // Row 4 is PeriodEnd; editing it in place and refreshing should drop the March column.
    list.QueryCondition.Tables["QueryCondition"].Rows[4]["Value"] = "2";
    Click(list, "RefreshButton");
    Assert.Equal(new object[] { "项目", "2023.01", "2023.02" }, Row(list, 0));
    list.Close();
  }

  [Fact]
  public void QueryByYearRetitlesHidesPeriodLabelsAndACancelKeepsTheGrid() {
    Cwfx_ReportDataAssOweCirList list = new Cwfx_ReportDataAssOweCirList();
    WhenOpen(form => form is Cwfx_ReportDataAssOweCirQc, form => {
      Cwfx_ReportDataAssOweCirQc dialog = (Cwfx_ReportDataAssOweCirQc)form;
      ((RadioButton)dialog.FindControl("Year")).Checked = true;
      dialog.FindControl("KjYearBegin").Text = "2022";
      dialog.OkButton.PerformClick();
    });
    list.Show();
    Assert.Equal("资产负债表环比分析(按年)", list.Text);
    Assert.Equal("按年", CommonFunction.FindControl(list, "YearMonth").Text);
    Assert.True(CommonFunction.FindControl(list, "KjYearBegin").Visible);
    Assert.False(CommonFunction.FindControl(list, "PeriodBegin").Visible || CommonFunction.FindControl(list, "KjPeriodEndPotLabel").Visible);
    Assert.Equal(new object[] { "项目", "2022", "2023" }, Row(list, 0));
    Assert.Equal(new object[] { "货币资金", 60000m, 67000m }, Row(list, 1));
    // 2022 has no earlier balance, so its change stays DBNull; 2023 gives (67000 − 60000) / 60000
    // × 100 = 11.67.
    Assert.Equal(new object[] { "货币资金环比(%)", DBNull.Value, 11.67m }, Row(list, 2));
    object shown = list.gridQuery1.DataSource;
    // Cancelling the requery dialog should leave the same bound table in place.
    WhenOpen(form => form is Cwfx_ReportDataAssOweCirQc, form => form.Close());
    Click(list, "QueryButton");
    Assert.Same(shown, list.gridQuery1.DataSource);
    list.Close();
  }

  [Fact]
  public void GraphChartsTheSelectedRowAndNothingWithoutOne() {
    Cwfx_ReportDataAssOweCirList list = PresetByMonth();
    // Cell row 0 of the underlying view is grid row 1, the first balance row, once the fixed row
    // is counted.
    list.gridQuery1.CurrentCell = ((DataGridView)list.gridQuery1)[1, 0];
    Click(list, "GraphButton");
    Form chart = Application.OpenForms.Cast<Form>().Single(form => form.Text == "资产负债表环比分析");
    GraphPane pane = chart.Controls.OfType<ZedGraphControl>().Single().GraphPane;
    Assert.Equal(new[] { "2023.01", "2023.02", "2023.03" }, pane.XAxis.Scale.TextLabels);
    IPointList points = pane.CurveList[0].Points;
    Assert.Equal(new[] { 68000.0, 62000.0, 67000.0 }, Enumerable.Range(0, points.Count).Select(i => points[i].Y));
    chart.Close();
    // With no current cell Row is −1, and no chart window is expected.
    list.gridQuery1.CurrentCell = null;
    Click(list, "GraphButton");
    Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), form => form.Text == "资产负债表环比分析");
    list.Close();
  }

  [Fact]
  public void HelpButtonShowsTheHelpThroughF1() {
    Cwfx_ReportDataAssOweCirList list = new Cwfx_ReportDataAssOweCirList { ShowFormQuery = true };
    list.Show();
    // Pumping before and after lets the window finish showing and the F1 help message get
    // processed.
    Pump();
    int messages = 0;
    WhenOpen(IsMessage, form => { messages++; form.Close(); });
    Click(list, "SysHelpButton");
    Pump();
    Assert.Equal(1, messages);
    list.Close();
  }
}
