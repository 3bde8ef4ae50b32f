/*
 * Constant is value 0, so an unset field reads as Constant.
 */
namespace FenviDor.Hmi.Components.Parts.NumericCharPart {
    /// <summary>
    /// 数值型+读写权限用到的值的类型
    /// </summary>
    public enum NumericCharValueType {
        Constant,
        Variable
    }
}
