/*
 * Builds the start-time text of a plan task from three bound values, in this order: plan type,
 * start time and address info. Both day-based types show the start time in the current culture's
 * long time format, the address type shows two register abbreviations, and any other type gives an
 * empty string.
 */
using ICSharpCode.Core;
using FenviDor.Hmi.Configurations;
using FenviDor.Models.HMI;
using System;
using System.Globalization;
using System.Windows.Data;

namespace FenviDor.HMI.Converters
{
    /// <summary>
    /// Class PlanTaskStartTimeConverter
    /// </summary>
    class PlanTaskStartTimeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var returnValue = "";

            ref var model = ref values[0];
            var planTaskModelType = (PlanTaskModelType)model;

            // The unboxing cast requires values[1] to be a DateTime even for the address type,
            // which never uses it.
            DateTime startTime = (DateTime)values[1];
            var addressInfo = values[2] as AddressInfo;

            switch (planTaskModelType)
            {
                // 日计划
                case PlanTaskModelType.SelectedDays:
                // 单次计划
                case PlanTaskModelType.AlternateDay:
                    returnValue = startTime.ToLongTimeString();
                    break;

                // 生产计划 显示的是生产时间 实际上为 开始小时-开始分钟
                case PlanTaskModelType.Address:
                    returnValue = addressInfo.GetRegAbbreviation(1);
                    returnValue += "-" + addressInfo.GetRegAbbreviation(3);
                    break;
            }

            return returnValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
