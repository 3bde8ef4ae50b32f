/*
 * Builds sample number strings from a digit count and a zero-fill flag, in binary, hexadecimal,
 * unsigned decimal and signed decimal forms. Each method appends characters to a StringBuilder in
 * one pass. The last integer digit is kept nonzero even when the other digits are zero-filled.
 */
using System.Globalization;
using System.Text;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    ///     数据显示文本辅助.
    /// </summary>
    public static class NumericTextHelper
    {
        /// <summary>
        ///     获取二进制数字文本.
        /// </summary>
        /// <param name="hasZero">If set to <c>true</c> [has zero].</param>
        /// <param name="bits">位数量.</param>
        /// <returns>生成的数字文本.</returns>
        public static string GetNumericBinText(bool hasZero, int bits)
        {
            // bits=4 gives "0001" with hasZero and "1111" without. A bits value of 0 or less gives
            // an empty string.
            StringBuilder binBuild = new StringBuilder();
            for (int index = 0; index < bits; index++)
            {
                if (index + 1 == bits)
                {
                    binBuild.Append("1");
                    break;
                }

                binBuild.Append(hasZero ? "0" : "1");
            }

            return binBuild.ToString();
        }

        /// <summary>
        ///     获取十六进制数字文本.
        /// </summary>
        /// <param name="hasZero">If set to <c>true</c> [has zero].</param>
        /// <param name="bits">位数量.</param>
        /// <returns>生成的数字文本.</returns>
        public static string GetNumericHexText(bool hasZero, int bits)
        {
            // bits=4 gives "000F" with hasZero and "FFFF" without; 0 or fewer bits gives an empty
            // string.
            StringBuilder hexBuild = new StringBuilder();
            for (int index = 0; index < bits; index++)
            {
                if (index + 1 == bits)
                {
                    hexBuild.Append("F");
                    break;
                }

                hexBuild.Append(hasZero ? "0" : "F");
            }

            return hexBuild.ToString();
        }

        /// <summary>
        ///     获取无符号的数字文本.
        /// </summary>
        /// <param name="hasZero">是否有0.</param>
        /// <param name="isPlus">是否有正符号.</param>
        /// <param name="intergerValue">整数位数.</param>
        /// <param name="decimalValue">小数位数.</param>
        /// <returns>生成的数字文本.</returns>
        public static string GetNumericUnsignedText(bool hasZero, bool isPlus, int intergerValue, int decimalValue)
        {
            StringBuilder unsignedBuild = new StringBuilder();
            // index is the next digit to write, taken modulo 10. It advances only on digits that
            // are not zero-filled and on the last integer digit.
            int index = 1;
            // With no integer digits but some decimals, one integer digit is added and numbering
            // starts at 0, which gives a leading "0" as in "0.12".
            if (intergerValue == 0)
            {
                if (decimalValue > 0)
                {
                    intergerValue++;
                    index = 0;
                }
            }

            if (isPlus)
            {
                unsignedBuild.Append("+");
            }

            // For example, hasZero false, isPlus true, 3 integer and 2 decimal digits gives
            // "+123.45". With hasZero true it gives "+001.23", because zero-filled digits do not
            // advance index.
            for (int intIndex = 0; intIndex < intergerValue; intIndex++)
            {
                if (intIndex + 1 == intergerValue)
                {
                    unsignedBuild.Append(index % 10);
                    index++;
                    break;
                }

                unsignedBuild.Append(hasZero ? "0" : (index++ % 10).ToString(CultureInfo.InvariantCulture));
            }

            if (decimalValue > 0)
            {
                unsignedBuild.Append(".");
            }

            // Decimal digits continue the same running sequence and wrap from 9 back to 0.
            for (int decIndex = 0; decIndex < decimalValue; decIndex++)
            {
                unsignedBuild.Append(index % 10);
                index++;
            }

            return unsignedBuild.ToString();
        }

        /// <summary>
        /// Works like GetNumericUnsignedText, but always starts with "-" and has no plus option.
        /// With 0 integer and 0 decimal digits the result is just "-".
        /// </summary>
        public static string GetNumericSignedText(bool hasZero, int intergerValue, int decimalValue)
        {
            StringBuilder signedBuild = new StringBuilder();
            int index = 1;
            if (intergerValue == 0)
            {
                if (decimalValue > 0)
                {
                    intergerValue++;
                    index = 0;
                }
            }

            signedBuild.Append("-");

            for (int intIndex = 0; intIndex < intergerValue; intIndex++)
            {
                if (intIndex + 1 == intergerValue)
                {
                    signedBuild.Append(index % 10);
                    index++;
                    break;
                }

                signedBuild.Append(hasZero ? "0" : (index++ % 10).ToString(CultureInfo.InvariantCulture));
            }

            if (decimalValue > 0)
            {
                signedBuild.Append(".");
            }

            for (int decIndex = 0; decIndex < decimalValue; decIndex++)
            {
                signedBuild.Append(index % 10);
                index++;
            }

            return signedBuild.ToString();
        }
    }
}
