using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.MovePart.Normal
{
  /// <summary>
  /// 移動部品(標準)の座標にアクセスするときの識別子を持つフィールドの宣言
  /// </summary>
  public class MovePartNormalLocationTable
  {
    /// <summary>
    /// X位置のアドレスの識別子
    /// </summary>
    public static IdentityLocationFrame XReadAddress = new IdentityLocationFrame("XReadAddress");

    /// <summary>
    /// X表示位置軸の上限値が可変値だったら、そのアドレスの識別子
    /// </summary>
    public static IdentityLocationFrame XAxisUpperVariablesValue = new IdentityLocationFrame("XAxisUpperVariablesValue");

    /// <summary>
    /// X表示位置軸の下限値が可変値だったら、そのアドレスの識別子
    /// </summary>
    public static IdentityLocationFrame XAxisLowerVariablesValue = new IdentityLocationFrame("XAxisLowerVariablesValue");

    /// <summary>
    /// X入力値の上限値が可変値だったら、そのアドレスの識別子
    /// </summary>
    public static IdentityLocationFrame XInputUpperVariablesValue = new IdentityLocationFrame("XInputUpperVariablesValue");

    /// <summary>
    /// X入力値の下限値が可変値だったら、そのアドレスの識別子
    /// </summary>
    public static IdentityLocationFrame XInputLowerVariablesValue = new IdentityLocationFrame("XInputLowerVariablesValue");

    /// <summary>
    /// Y位置のアドレスの識別子
    /// </summary>
    public static IdentityLocationFrame YReadAddress = new IdentityLocationFrame("YReadAddress");

    /// <summary>
    /// Y表示位置軸の上限値が可変値だったら、そのアドレスの識別子
    /// </summary>
    public static IdentityLocationFrame YAxisUpperVariablesValue = new IdentityLocationFrame("YAxisUpperVariablesValue");

    /// <summary>
    /// Y表示位置軸の下限値が可変値だったら、そのアドレスの識別子
    /// </summary>
    public static IdentityLocationFrame YAxisLowerVariablesValue = new IdentityLocationFrame("YAxisLowerVariablesValue");

    /// <summary>
    /// Y入力値の上限値が可変値だったら、そのアドレスの識別子
    /// </summary>
    public static IdentityLocationFrame YInputUpperVariablesValue = new IdentityLocationFrame("YInputUpperVariablesValue");

    /// <summary>
    /// Y入力値の下限値が可変値だったら、そのアドレスの識別子
    /// </summary>
    public static IdentityLocationFrame YInputLowerVariablesValue = new IdentityLocationFrame("YInputLowerVariablesValue");
  }
}
