/*
 * Gives the display text for a plan task's type from two bound values, the type and an
 * AddressInfo. The two day-based types map to localized resource strings through StringParser, the
 * address type shows the address abbreviation, and any other type gives an empty string.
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
    /// Class PlanTaskModelConverter
    /// </summary>
    class PlanTaskModelConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var returnValue = "";

            ref var model = ref values[0];
            var planTaskModelType = (PlanTaskModelType)model;

            // The AddressInfo is read only for the address type; the other types never touch it,
            // so it may be null for them.
            var addressInfo = values[1] as AddressInfo;
            switch (planTaskModelType)
            {
                // 日计划
                case PlanTaskModelType.SelectedDays:
                    returnValue = StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskPropertyView_SelectedDays}");
                    break;

                // 单次计划
                case PlanTaskModelType.AlternateDay:
                    returnValue = StringParser.Parse("${res:FenviDor.HMIConfiguration.PlanTaskPropertyView_AlternateDay}");
                    break;

                // 生产计划
                case PlanTaskModelType.Address:
                    returnValue = addressInfo.Abbreviation;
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
