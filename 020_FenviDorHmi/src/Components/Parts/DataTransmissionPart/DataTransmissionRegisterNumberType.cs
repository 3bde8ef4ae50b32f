/*
 * Variable is 0 and so is the default; Constant is 1.
 */
namespace FenviDor.Hmi.Components.Parts.DataTransmissionPart
{
    /// <summary>
    ///     表示寄存器个数的类型的枚举。
    /// </summary>
    public enum DataTransmissionRegisterNumberType
    {
        Variable = 0,
        Constant = 1
    }
}
