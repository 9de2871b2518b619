/*
 * Inputs built from style rows: a radio button carrying the value it stands for, a 1–12 period
 * spinner, and a panel read and set through those values.
 */
namespace ZENLEREX.Win.UserControl
{
  using System.Linq;
  using System.Windows.Forms;

  /// <summary>
  /// 单选按钮，value 为选中时的取值
  /// </summary>
  public class MyRadioButton : RadioButton
  {
    public string value;
  }

  /// <summary>
  /// 会计期间输入框 (1-12)
  /// </summary>
  public class HNumericUpDown : NumericUpDown
  {
    public HNumericUpDown() {
      this.Minimum = 1;
      this.Maximum = 12;
    }
  }

  /// <summary>
  /// 一组单选按钮，value 为选中按钮的取值
  /// </summary>
  public class GroupRadioButton : Panel
  {
    public MyRadioButton Checked {
      get { return this.Controls.OfType<MyRadioButton>().FirstOrDefault(rb => rb.Checked); }
    }

    public string value {
      get { return this.Checked == null ? "" : this.Checked.value; }
      set {
        // Every child is cast, so the panel may hold only MyRadioButton controls.
        foreach (MyRadioButton rb in this.Controls) rb.Checked = rb.value == value;
      }
    }
  }
}
