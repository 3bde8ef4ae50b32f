using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.Common
{
  /// <summary>
  ///弹出对话框组件的通用(Common)选项定位节点表。
  /// </summary>
  public class PopupWindowCommonLocationTable
  {
    /// <summary>
    /// 表示“窗口编号(PopupWindowID)”定位节点。静态字段。
    /// </summary>
    [NotNull]
    public static IdentityLocationFrame PopupWindowID = new IdentityLocationFrame("PopupWindowID");

    /// <summary>
    /// 表示“触发位(TriggerBit)”定位节点。静态字段。
    /// </summary>
    [NotNull]
    public static IdentityLocationFrame TriggerBit = new IdentityLocationFrame("TriggerBit");

    /// <summary>
    /// 表示“窗口编号(VariableWindowID)”定位节点。静态字段。
    /// </summary>
    [NotNull]
    public static IdentityLocationFrame VariableWindowID = new IdentityLocationFrame("VariableWindowID");

    /// <summary>
    /// 表示“位置地址(PositionAddress)”定位节点。静态字段。
    /// </summary>
    [NotNull]
    public static IdentityLocationFrame PositionAddress = new IdentityLocationFrame("PositionAddress");

    /// <summary>
    /// 表示“大小地址(SizeAddress)”定位节点。静态字段。
    /// </summary>
    [NotNull]
    public static IdentityLocationFrame SizeAddress = new IdentityLocationFrame("SizeAddress");

    /// <summary>
    /// 表示“标题(Title)”定位节点。静态字段。
    /// </summary>
    [NotNull]
    public static IdentityLocationFrame Title = new IdentityLocationFrame("Title");

    /// <summary>
    /// 表示“窗口(Window)”定位节点。静态字段。
    /// </summary>
    [NotNull]
    public static IdentityLocationFrame Window = new IdentityLocationFrame("Window");
  }
}
