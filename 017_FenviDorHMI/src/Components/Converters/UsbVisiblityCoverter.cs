/*
 * Shows an element only when the current project's HMI model has at least as many USB host ports
 * as the number given as the converter parameter; the bound value itself is ignored.
 */
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.Hmi.Components.Converters
{
    public class UsbVisiblityCoverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Stays 0 when no configuration matches the project's HMI ID, so any parameter of 1 or
            // more collapses the element.
            var id = 0;
            foreach (var hmiConfig in HMIConfigCollection.Instance)
            {
                if (hmiConfig.ID == FsProjectService.CurrentProject.HMIInfo.ID)
                {
                    id = hmiConfig.USBHostCount;
                    break;
                }
            }
            // The parameter must parse as an integer. For example, a parameter of "2" with one USB
            // host gives Collapsed, and "1" gives Visible.
            if (int.Parse(parameter.ToString()) <= id)
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
