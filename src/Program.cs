/*
 * Runs the message loop with the report list window as its main form.
 */
namespace ZENLEREX.Client.Cwfx
{
  using System.Windows.Forms;

  static class Program
  {
    static void Main() {
      Application.Run(new Cwfx_ReportDataAssOweCirList());
    }
  }
}
