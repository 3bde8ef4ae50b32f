/*
 * Builds a semicolon-separated list of the modules marked for export, using the part of each
 * DisplayName before its first dot; anything other than the module collection gives null, and
 * ConvertBack throws.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Windows.Data;
using FenviDor.HMI.ImportExport;
using System.Windows;

namespace FenviDor.HMI.Converters
{
    public class AlertAndEventSelectedModulesToString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var modules = value as AlertAndEventExportModuleCollection;

            if (modules == null)
            {
                return null;
            }

            // A DisplayName "Alarm.Main" contributes "Alarm"; one without a dot is used whole.
            var selectedModules = from p in modules where p.IsExport == true select p.DisplayName.Split('.')[0];


            return string.Join(";", selectedModules);
        }    
    
        public object ConvertBack(object value, Type targetType, object parameter,CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
