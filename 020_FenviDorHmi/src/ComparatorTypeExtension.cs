/*
 * Converts comparison operators between ComparatorType and ComparatorTypeDto, and renders a
 * ComparatorType as text. ToDto and FromDto are inverse switches that pair members by name, so the
 * numeric values of the two enums need not agree. Any value outside the six named members makes
 * either direction throw InvalidCastException. ToSymbol takes only the non-DTO enum, so a DTO
 * value must go through FromDto first.
 */
using System;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi
{
    public static class ComparatorTypeExtension
    {
        /// <summary>
        /// A new ComparatorType member needs a case here and in FromDto. Without one, the value
        /// reaches the default branch and throws at run time; the build does not fail.
        /// </summary>
        public static ComparatorTypeDto ToDto(this ComparatorType comparatorType)
        {
            switch (comparatorType)
            {
                case ComparatorType.Less: return ComparatorTypeDto.Less;
                case ComparatorType.Greater: return ComparatorTypeDto.Greater;
                case ComparatorType.LessOrEqual: return ComparatorTypeDto.LessOrEqual;
                case ComparatorType.GreaterOrEqual: return ComparatorTypeDto.GreaterOrEqual;
                case ComparatorType.Equal: return ComparatorTypeDto.Equal;
                case ComparatorType.NotEqual: return ComparatorTypeDto.NotEqual;
                // Also reached by an integer cast to the enum that matches no member; the message
                // joins the full type name and the value's ToString.
                default: throw new System.InvalidCastException("unknown type:" + comparatorType.GetType()?.ToString() + "." + comparatorType.ToString());
            }
        }

        public static ComparatorType FromDto(this ComparatorTypeDto comparatorTypeDto)
        {
            switch (comparatorTypeDto)
            {
                case ComparatorTypeDto.Less: return ComparatorType.Less;
                case ComparatorTypeDto.Greater: return ComparatorType.Greater;
                case ComparatorTypeDto.LessOrEqual: return ComparatorType.LessOrEqual;
                case ComparatorTypeDto.GreaterOrEqual: return ComparatorType.GreaterOrEqual;
                case ComparatorTypeDto.Equal: return ComparatorType.Equal;
                case ComparatorTypeDto.NotEqual: return ComparatorType.NotEqual;
                default: throw new System.InvalidCastException("unknown type:" + comparatorTypeDto.GetType()?.ToString() + "." + comparatorTypeDto.ToString());
            }
        }


        /// <summary>
        /// Unlike the two conversions, an unmatched value does not throw here: it falls through
        /// every test and yields an empty string.
        /// </summary>
        public static string ToSymbol(this ComparatorType comparatorType)
        {
            if (ComparatorType.Equal == comparatorType)
                return "==";
            else if (ComparatorType.Greater == comparatorType)
                return ">";
            else if (ComparatorType.GreaterOrEqual == comparatorType)
                return ">=";
            else if (ComparatorType.Less == comparatorType)
                return "<";
            else if (ComparatorType.LessOrEqual == comparatorType)
                return "=<";
            else if (ComparatorType.NotEqual == comparatorType)
                return "!=";

            return string.Empty;
        }
    }
}
