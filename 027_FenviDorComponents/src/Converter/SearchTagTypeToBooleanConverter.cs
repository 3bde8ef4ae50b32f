/*
 * Makes each radio-style control true when the bound OperateLogQueryType equals the one in its
 * ConverterParameter. When a control is set to true, that query type is written back.
 */
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.OperateLogPart;

namespace FenviDor.Components.Converter
{
    public class SearchTagTypeToBooleanConverter : IValueConverter
    {
        #region Converter Convert 规则
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // Both value and parameter must be actual OperateLogQueryType instances. A parameter
            // given as plain text fails this test and always yields false.
            if (value is OperateLogQueryType && (parameter is OperateLogQueryType))
            {
                OperateLogQueryType Type = (OperateLogQueryType)value;
                OperateLogQueryType Filter = (OperateLogQueryType)parameter;
                return Type == Filter;
            }

            return false;

        }
        #endregion

        #region ConvertBack 規則
        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a true value with a typed parameter writes back. False or mismatched input
            // returns UnsetValue, so the source is left unchanged.
            if (value is Boolean && (parameter is OperateLogQueryType) && ((Boolean)value))
            {
                return parameter;
            }

            return DependencyProperty.UnsetValue;
        }
        #endregion
    }
}
