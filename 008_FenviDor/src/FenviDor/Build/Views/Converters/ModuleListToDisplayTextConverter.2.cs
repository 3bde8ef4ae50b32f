/*
 * Turns a bound collection of SelectedModule items into one display string built from the Content
 * of the checked items. If the localized "all" entry is among the checked items, only that text is
 * returned. Otherwise the checked contents are joined in collection order with semicolons, and a
 * null or unset binding gives an empty string.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;

using Torvoto.Obdetor.Commons.Windows.Converters;
using Torvoto.Services;
using FenviDor.Build.Views.CloudDownLoad;

namespace FenviDor.Build.Views.Converters
{
    public class ModuleListToDisplayTextConverter: ValueConverter<ModuleListToDisplayTextConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value == null || value == DependencyProperty.UnsetValue)
                return string.Empty;

            ObservableCollection<SelectedModule> packageList = (ObservableCollection<SelectedModule>)value;
            string moduleToDisplay = "";
            // The "all" label is resolved through the string parser each time and compared with
            // Content, so a checked "all" entry wins over any other checked items.
            if(packageList.Where(t=>t.IsChecked).Any(t=>t.Content.Equals(Services.Fs.StringParser.Parse("${res:CloudDownLoad_All}"))))
                return Services.Fs.StringParser.Parse("${res:CloudDownLoad_All}");
            foreach(SelectedModule package in packageList.Where(t=>t.IsChecked))
            {
                // Only the first item is added without a separator; for checked items "A", "B" and
                // "C" the result is "A;B;C", and with nothing checked it stays "".
                if(string.IsNullOrEmpty(moduleToDisplay))
                {
                    moduleToDisplay += (string)package.Content;
                }
                else
                    moduleToDisplay = $"{moduleToDisplay};{package.Content}";
            }
            return moduleToDisplay;
        }
    }
}
