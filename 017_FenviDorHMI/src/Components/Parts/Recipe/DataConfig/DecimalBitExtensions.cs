using System;

namespace FenviDor.Hmi.Components.Parts.Recipe.DataConfig
{
    /// <summary>
    /// A recipe limit written as text with implied decimal places, as RecipeSettingInfo stores
    /// InputMaxValue/InputMinValue (the rule 041's recipe data view applies to its limits).
    /// </summary>
    public static class DecimalBitExtensions
    {
        /// <summary>
        /// Real and LReal are formatted with the places; integer digits are split, so 1234 with 2
        /// places gives "12.34" and -5 gives "-0.05".
        /// </summary>
        public static string SetDecimalBit(this object limitValue, int decimalPlace, DataType dataType)
        {
            string result = Convert.ToDecimal(limitValue).ToString();
            if (decimalPlace <= 0)
            {
                return result;
            }

            if (dataType == DataType.LReal || dataType == DataType.Real)
            {
                return Convert.ToDecimal(limitValue).ToString("F" + decimalPlace);
            }

            bool negative = result.StartsWith("-");
            result = result.TrimStart('-');
            if (result.Length <= decimalPlace)
            {
                result = result.PadLeft(decimalPlace + 1, '0');
            }
            result = result.Insert(result.Length - decimalPlace, ".");
            return negative ? "-" + result : result;
        }
    }
}
