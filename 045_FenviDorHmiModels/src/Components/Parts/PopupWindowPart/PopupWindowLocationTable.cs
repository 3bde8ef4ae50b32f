using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.PopupWindowPart
{
  /// <summary>
  /// 弹出对话框组件的定位节点表。
  /// </summary>
  public class PopupWindowLocationTable
  {
    /// <summary>
    /// 初始化一个新的 <see cref="PopupWindowLocationTable"/> 对象。
    /// </summary>
    public PopupWindowLocationTable()
    {
    }

    /// <summary>
    /// 表示“通用(Common)”选项定位节点。静态字段。
    /// </summary>
    [NotNull]
    public static TabItemLocationFrame CommonInfo = new TabItemLocationFrame("CommonInfo");

    /// <summary>
    /// 表示“显示(Display)”选项定位节点。静态字段。
    /// </summary>
    [NotNull]
    public static TabItemLocationFrame DisplaySettings = new TabItemLocationFrame("DisplaySettings");//显示
  }
}
