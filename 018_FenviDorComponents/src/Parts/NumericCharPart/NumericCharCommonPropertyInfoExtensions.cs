using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    ///     数据显示部件通用属性信息扩展.
    /// </summary>
    public static class NumericCharCommonPropertyInfoExtensions
    {
        /// <summary>
        ///     判定显示类型是否为字符.
        /// </summary>
        /// <param name="info"> <see cref="NumericCharCommonPropertyInfo" />. </param>
        /// <returns> <c> True </c> 是字符类型. </returns>
        public static bool IsChar([NotNull] this NumericCharCommonPropertyInfo info)
        {
            // Throws rather than returning false so a missing info is not silently read as "not a
            // character type".
            if (info == null)
            {
                throw new System.ArgumentNullException(nameof(info));
            }

            // Only the two character modes count. Any other OperationAttrib value returns false
            // here, even when IsNumeric is also false.
            return info.OPAttrib is OperationAttrib.CharDisplay or OperationAttrib.CharInput;
        }

        /// <summary>
        ///     判定显示类型是否为数字.
        /// </summary>
        /// <param name="info"> <see cref="NumericCharCommonPropertyInfo" />. </param>
        /// <returns> <c> True </c> 是数字类型. </returns>
        public static bool IsNumeric([NotNull] this NumericCharCommonPropertyInfo info)
        {
            if (info == null)
            {
                throw new System.ArgumentNullException(nameof(info));
            }

            // Mirrors IsChar for the two numeric modes. The two checks never both return true for
            // one value.
            return info.OPAttrib is OperationAttrib.NumericDisplay or OperationAttrib.NumericInput;
        }
    }
}
