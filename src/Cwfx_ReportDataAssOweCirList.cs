/*
 * Shows a list form whose grid holds the result of a server query, with toolbar buttons dispatched
 * by their Tag string. The query button opens the condition dialog, keeps its conditions, switches
 * labels between yearly and monthly mode, writes the title conditions and then runs the query.
 * Refresh reruns the kept conditions. The graph button charts the grid, and loading either runs
 * straight away or opens the dialog, depending on ShowFormQuery.
 */
namespace ZENLEREX.Client.Cwfx
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;

	using C1.Win.C1FlexGrid;
  using ZENLEREX.Win.Common;
  using ZENLEREX.Win.Frm;
  using ZENLEREX.Win.UserControl;

	/// <summary>
	/// Summary description for Cwfx_ReportDataAssOweCirList.
	/// </summary>
	public class Cwfx_ReportDataAssOweCirList : ZENLEREX.Win.Frm.FrmList
	{
    private System.Windows.Forms.ToolBarButton RefreshButton;
    private System.Windows.Forms.ToolBarButton toolBarButton4;
    private System.Windows.Forms.ToolBarButton SysHelpButton;
    private System.Windows.Forms.ToolBarButton ExitButton;
    private System.Windows.Forms.ToolBarButton QueryButton;
    private System.Windows.Forms.ToolBarButton GraphButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
    private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.ComponentModel.IContainer components = null;

		public Cwfx_ReportDataAssOweCirList()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
    }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
    }
    /// <summary>
    /// 设计器支持所需的方法 - 不要使用代码编辑器 
    /// 修改此方法的内容。
    /// </summary>
    private void InitializeComponent() {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Cwfx_ReportDataAssOweCirList));
      this.RefreshButton = new System.Windows.Forms.ToolBarButton();
      this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
      this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
      this.ExitButton = new System.Windows.Forms.ToolBarButton();
      this.QueryButton = new System.Windows.Forms.ToolBarButton();
      this.GraphButton = new System.Windows.Forms.ToolBarButton();
      this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
      ((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).BeginInit();
      // 
      // gridQuery1
      // 
      this.gridQuery1.Name = "gridQuery1";
      this.gridQuery1.Rows.Count = 2;
      // 
      // toolBarBase
      // 
      this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                    this.QueryButton,
                                                                                    this.RefreshButton,
                                                                                    this.toolBarButton1,
                                                                                    this.GraphButton,
                                                                                    this.toolBarButton4,
                                                                                    this.SysHelpButton,
                                                                                    this.ExitButton});
      this.toolBarBase.Name = "toolBarBase";
      this.toolBarBase.Size = new System.Drawing.Size(1152, 43);
      this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.BaseSettoolBar_ButtonClick);
      // 
      // imageListBase
      // 
      this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
      // 
      // TitleBar
      // 
      this.TitleBar.Name = "TitleBar";
      // 
      // RefreshButton
      // 
      this.RefreshButton.ImageIndex = 8;
      this.RefreshButton.Tag = "RefreshButton";
      this.RefreshButton.Text = "刷新";
      // 
      // toolBarButton4
      // 
      this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
      // 
      // SysHelpButton
      // 
      this.SysHelpButton.ImageIndex = 9;
      this.SysHelpButton.Tag = "SysHelpButton";
      this.SysHelpButton.Text = "帮助";
      this.SysHelpButton.ToolTipText = "系统帮助信息(F1)";
      // 
      // ExitButton
      // 
      this.ExitButton.ImageIndex = 10;
      this.ExitButton.Tag = "ExitButton";
      this.ExitButton.Text = "退出";
      // 
      // QueryButton
      // 
      this.QueryButton.ImageIndex = 11;
      this.QueryButton.Tag = "QueryButton";
      this.QueryButton.Text = "查询";
      this.QueryButton.ToolTipText = "录入查询条件";
      // 
      // GraphButton
      // 
      this.GraphButton.ImageIndex = 12;
      this.GraphButton.Tag = "GraphButton";
      this.GraphButton.Text = "图形";
      // 
      // toolBarButton1
      // 
      this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
      // 
      // Cwfx_ReportDataAssOweCirList
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
      this.ClientSize = new System.Drawing.Size(592, 323);
      this.InputControlsStylesCode = "Cwfx_ReportDataAssOweCirList";
      this.Name = "Cwfx_ReportDataAssOweCirList";
      this.QueryReturnTableName = "ReturnTable";
      this.ServerQueryOperationObjectCode = "Cwfx_ReportDataAssOweCir_Query";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
      this.Load += new System.EventHandler(this.Cwfx_ReportDataAssOweCirList_Load);
      ((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();

    }


    /// <summary>
    /// With bShowDialog true, the condition dialog runs modally and its QueryCondition is read
    /// afterwards. A null result returns at once and leaves the earlier conditions in place. With
    /// false, the dialog is skipped.
    /// </summary>
    private void QueryButtonOperation(bool bShowDialog) {
      if (bShowDialog) {
        Cwfx_ReportDataAssOweCirQc queryForm = new Cwfx_ReportDataAssOweCirQc();
        queryForm.ShowDialog();
        queryForm.Dispose();
        if (queryForm.QueryCondition != null) {
          this.QueryCondition = queryForm.QueryCondition;
          this.KjqjLabelState();
          CommonProcess commonProcess = new CommonProcess();
          commonProcess.BrowseRowData(this.TitleBar, "QueryCondition", queryForm.TitleCondition);
        }
        else return;
      }
      // The query only runs once some condition exists, so a refresh before any query does
      // nothing.
      if (QueryCondition != null) {
        QueryOperation();
      }
    }
    #region 按钮按下
    /// <summary>
    /// base 工具条的按钮被选中时性行的处理过程
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BaseSettoolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e) {
      // Separator buttons (toolBarButton1, toolBarButton4) have no Tag and are ignored here;
      // without this check, ToString would throw on them.
      if (e.Button.Tag == null) return;

      // These case strings must match the Tag values set in InitializeComponent, or the button
      // silently does nothing.
      switch (e.Button.Tag.ToString()) {
          #region 刷新按钮
        case "QueryButton": QueryButtonOperation(true); break;
        case "RefreshButton": QueryButtonOperation(false); break;
          #endregion
          #region 帮助
        // Help is raised by sending an F1 keystroke, so whatever F1 handling the form has applies.
        case "SysHelpButton": SendKeys.Send("{F1}"); break;
          #endregion
          #region 退出按钮
        case "ExitButton": this.Close(); break;
        #endregion

          #region 图形按钮
        case "GraphButton": GraphButtonOperation(); break;
          #endregion

      }
    }
    #endregion

    private void Cwfx_ReportDataAssOweCirList_Load(object sender, System.EventArgs e) {
      // Exactly one branch runs: true reruns existing conditions without a dialog, false opens the
      // dialog first.
      if (this.ShowFormQuery) QueryButtonOperation(false);
      if (this.ShowFormQuery == false) QueryButtonOperation(true);
    }
    // 图形
    private void GraphButtonOperation() {
      int iRow = gridQuery1.Row;
      // A Row below Rows.Fixed means a header row or no selection (for example -1), so no chart is
      // drawn.
      if (iRow < gridQuery1.Rows.Fixed) return;
      CommonProcess commonProcess = new CommonProcess();
      string strTitle = "资产负债表环比分析";
      int nPara = 1;
      commonProcess.ShowChart(gridQuery1, strTitle, nPara);
    }

    /// <summary>
    /// 根据查询条件不同更改标签
    /// </summary>
    private void KjqjLabelState() {
      // The mode comes from the "YearMonth" row of the QueryCondition table. "2" gives the yearly
      // title and hides the period labels and inputs, and "1" gives the monthly title and shows
      // them. Any other value, or zero or several matching rows, leaves the title and visibility
      // unchanged.
      DataRow[] dr = QueryCondition.Tables["QueryCondition"].Select("Name='YearMonth'");
      if (dr.Length == 1 && dr[0]["Value"].ToString().Trim() == "2") {
        this.Text = "资产负债表环比分析(按年)";
        CommonFunction.FindControl(this, "KjPeriodBeginPotLabel").Visible = false;
        CommonFunction.FindControl(this, "KjPeriodEndPotLabel").Visible = false;
        CommonFunction.FindControl(this, "PeriodBegin").Visible = false;
        CommonFunction.FindControl(this, "PeriodEnd").Visible = false;
      }
      else if (dr.Length == 1 && dr[0]["Value"].ToString().Trim() == "1") {
        this.Text = "资产负债表环比分析(按月)";
        CommonFunction.FindControl(this, "KjPeriodBeginPotLabel").Visible = true;
        CommonFunction.FindControl(this, "KjPeriodEndPotLabel").Visible = true;
        CommonFunction.FindControl(this, "PeriodBegin").Visible = true;
        CommonFunction.FindControl(this, "PeriodEnd").Visible = true;
      }
    }
	}
}
