/*
 * Collects query conditions in a dialog; the calling list form reads QueryCondition after the
 * dialog closes. OK first validates the year and period range, then builds the condition data, and
 * closes only if both steps succeed. Default restores the inputs, and switching the radio group
 * enables the period inputs for monthly mode and disables them otherwise.
 */
namespace ZENLEREX.Client.Cwfx
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using ZENLEREX.Win.Common;
	using ZENLEREX.Win.Frm;
	using ZENLEREX.Win.UserControl;

	/// <summary>
	/// Summary description for Cwfx_ReportDataAssOweCirQc.
	/// </summary>
	public class Cwfx_ReportDataAssOweCirQc : FrmQueryConditionInput
	{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
		public Cwfx_ReportDataAssOweCirQc()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
    }
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// 设计器支持所需的方法 - 不要使用代码编辑器 
    /// 修改此方法的内容。
    /// </summary>
    private void InitializeComponent()
    {
      // 
      // OkButton
      // 
      this.OkButton.Name = "OkButton";
      this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
      // 
      // DefaultButton
      // 
      this.DefaultButton.Name = "DefaultButton";
      this.DefaultButton.Click += new System.EventHandler(this.DefaultButton_Click);
      // 
      // Cwfx_ReportDataAssOweCirQc
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
      this.ClientSize = new System.Drawing.Size(346, 229);
      this.InputControlsStylesCode = "Cwfx_ReportDataAssOweCirQc";
      this.Name = "Cwfx_ReportDataAssOweCirQc";
      this.StateExplain = false;
      this.Text = "查询条件";
      this.RadioButtonCheckedChanged += new System.EventHandler(this.MyRadioButton_CheckedChanged);

    }

    private void DefaultButton_Click(object sender, System.EventArgs e) {
      InputControlResume();
    }

    /// <summary>
    /// OK 按钮事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OkButton_Click(object sender, System.EventArgs e) {
      // 条件判断
      if (!this.JudgeConditions()) {
        return;
      }
      // If building the condition string fails, the dialog stays open so the user can correct the
      // input.
      if (this.CreateQueryConditionString()) {
        this.Close();
      }
    }
    /// <summary>
    /// RadioButton事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void MyRadioButton_CheckedChanged(Object sender, System.EventArgs e) {
      // 对所有RadioButton的CheckedChanged事件进行截获，运行同一方法，注意接收对象是 MyRadioButton，不能直接使用RadioButton
      ZENLEREX.Win.UserControl.MyRadioButton rb = (ZENLEREX.Win.UserControl.MyRadioButton)sender;
      // This handler runs for every radio change, including the one being unchecked, and acts only
      // on the checked button. Switching from Month to another button therefore ends with the
      // period inputs disabled, and any button other than "Month" disables them.
      ZENLEREX.Win.UserControl.HNumericUpDown pb = (HNumericUpDown)CommonFunction.FindControl(this, "PeriodBegin");
      ZENLEREX.Win.UserControl.HNumericUpDown pe = (HNumericUpDown)CommonFunction.FindControl(this, "PeriodEnd");
      if (rb.Name == "Month") {
        if (rb.Checked) {
          pb.Enabled = true;
          pe.Enabled = true;
        }
      }
      else {
        if (rb.Checked) {
          pb.Enabled = false;
          pe.Enabled = false;
        }
      }
    }
    // 条件判断
    private bool JudgeConditions() {
      string KjYearBegin = string.Empty;
      string KjYearEnd = string.Empty;
      int iPeriodBegin = 0;
      int iPeriodEnd = 0;
      // Returns true when the range is acceptable; on failure it shows an error message and
      // returns false, which keeps the dialog open.
      GroupRadioButton YearMonth = (GroupRadioButton)FindControl("YearMonth");
      if (YearMonth.value == "1") {
        KjYearBegin = FindControl("KjYearBegin").Text.Trim();
        KjYearEnd = FindControl("KjYearEnd").Text.Trim();
        // Convert.ToInt16 throws a FormatException if the period text is not a number.
        iPeriodBegin = Convert.ToInt16(FindControl("PeriodBegin").Text.Trim());
        iPeriodEnd = Convert.ToInt16(FindControl("PeriodEnd").Text.Trim());


        // Years are compared as strings, which follows numeric order for equal-length digit
        // strings such as "2023" and "2024".
        if (KjYearBegin.CompareTo(KjYearEnd) > 0) {
          MessageWindow.Show("起始会计期间不能大于终止会计期间！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
          return false;
        }
        // Periods only matter within the same year: 2024 period 5 to 2024 period 3 is rejected,
        // while 2023 period 12 to 2024 period 1 passes.
        if (KjYearBegin.CompareTo(KjYearEnd) == 0) {
          if (iPeriodBegin > iPeriodEnd) {
            MessageWindow.Show("起始会计期间不能大于终止会计期间！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
          }
        }
      }
      else if (YearMonth.value == "2") {
        // Yearly mode checks only the years; the period inputs are ignored.
        KjYearBegin = FindControl("KjYearBegin").Text.Trim();
        KjYearEnd = FindControl("KjYearEnd").Text.Trim();
        if (KjYearBegin.CompareTo(KjYearEnd) > 0) {
          MessageWindow.Show("起始会计期间不能大于终止会计期间！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
          return false;
        }
      }

      // Any other YearMonth value passes without checks.
      return true;
    }
	}
}
