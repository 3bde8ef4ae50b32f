/*
 * Builds the end-time text of a plan task from four bound values, in this order: plan type,
 * daily-cycle flag, end time and address info. Which of these values is used depends on the plan
 * type, and any type the switch does not handle yields an empty string.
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
    /// Class PlanTaskEndTimeConverter
    /// </summary>
    class PlanTaskEndTimeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var returnValue = "";

            ref var model = ref values[0];
            var planTaskModelType = (PlanTaskModelType)model;

            ref var isDailyCycle = ref values[1];
            var isDailyCycleChecked = (bool)isDailyCycle;

            // The unboxing cast requires values[2] to be a DateTime even for the address type,
            // which never uses it.
            DateTime endTime = (DateTime)values[2];
            var addressInfo = values[3] as AddressInfo;

            switch (planTaskModelType)
            {
                // 日计划
                case PlanTaskModelType.SelectedDays:

                    // 一天内有效
                    if (isDailyCycleChecked)
                    {
                        // Without the daily-cycle flag, a day plan shows no end time and the text
                        // stays empty.
                        returnValue = endTime.ToLongTimeString();
                    }
                    break;

                // 单次计划
                case PlanTaskModelType.AlternateDay:
                    returnValue = endTime.ToLongTimeString();
                    break;

                // 生产计划
                case PlanTaskModelType.Address:
                    // The end text is the register abbreviations for 5 and 7 joined by "-", in the
                    // same way that the start converter joins 1 and 3.
                    returnValue = addressInfo.GetRegAbbreviation(5);
                    returnValue += "-" + addressInfo.GetRegAbbreviation(7);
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
