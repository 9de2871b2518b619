// Stand-in for the application server, which cannot be had: it answers the report's query from
// the small ledger in Ledger.csv (item, year, period, amount). A period's closing balance is the
// sum of the item's amounts up to it.
namespace ZENLEREX.Server
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.IO;

  public class ApplicationServer
  {
    public DataSet Execute(string operationCode, DataSet queryCondition) {
      if (operationCode != "Cwfx_ReportDataAssOweCir_Query") throw new ArgumentException("未知的操作代码: " + operationCode);
      Dictionary<string, int> condition = new Dictionary<string, int>();
      foreach (DataRow row in queryCondition.Tables["QueryCondition"].Rows)
        condition[row["Name"].ToString()] = Convert.ToInt32(row["Value"]);
      bool byYear = condition["YearMonth"] == 2;
      // Periods as year * 100 + period; the first one is the period before the range, for the first 环比.
      List<int> periods = new List<int>();
      if (byYear)
        for (int year = condition["KjYearBegin"] - 1; year <= condition["KjYearEnd"]; year++) periods.Add(year * 100 + 12);
      else
        for (int month = condition["KjYearBegin"] * 12 + condition["PeriodBegin"] - 2; month < condition["KjYearEnd"] * 12 + condition["PeriodEnd"]; month++)
          periods.Add(month / 12 * 100 + month % 12 + 1);

      List<string> items = new List<string>();
      Dictionary<string, decimal[]> balances = new Dictionary<string, decimal[]>();
      string[] lines = new StreamReader(GetType().Assembly.GetManifestResourceStream("Ledger.csv")).ReadToEnd().Trim().Split('\n');
      for (int i = 1; i < lines.Length; i++) {
        string[] field = lines[i].Trim().Split(',');
        if (!balances.ContainsKey(field[0])) {
          items.Add(field[0]);
          balances[field[0]] = new decimal[periods.Count];
        }
        int period = int.Parse(field[1]) * 100 + int.Parse(field[2]);
        for (int p = 0; p < periods.Count; p++)
          if (period <= periods[p]) balances[field[0]][p] += decimal.Parse(field[3]);
      }

      DataTable table = new DataTable("ReturnTable");
      table.Columns.Add("项目");
      for (int p = 1; p < periods.Count; p++)
        table.Columns.Add(byYear ? (periods[p] / 100).ToString() : (periods[p] / 100) + "." + (periods[p] % 100).ToString("00"), typeof(decimal));
      foreach (string item in items) {
        decimal[] balance = balances[item];
        DataRow balanceRow = table.Rows.Add(item), changeRow = table.Rows.Add(item + "环比(%)");
        for (int p = 1; p < periods.Count; p++) {
          balanceRow[p] = balance[p];
          if (balance[p - 1] != 0) changeRow[p] = Math.Round((balance[p] - balance[p - 1]) / balance[p - 1] * 100, 2);
        }
      }
      DataSet result = new DataSet();
      result.Tables.Add(table);
      return result;
    }
  }
}
