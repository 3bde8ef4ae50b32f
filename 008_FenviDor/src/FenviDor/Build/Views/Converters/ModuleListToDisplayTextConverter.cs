/*
 * Turns a module checkbox list into display text. If the localized all-label is among the checked
 * items, that label is shown alone; otherwise the checked contents are joined by semicolons, and
 * null or unset input gives an empty string.
 */
using System;
using System.Windows;
using System.Collections.ObjectModel;
using System.Globalization;
using FenviDor.Services;
using FenviDor.Build.Views.CloudDownLoad;
using System.Linq;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Build.Views.Converters
{
    public class ModuleListToDisplayTextConverter : ValueConverter<ModuleListToDisplayTextConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue)
                return string.Empty;
            var values = (ObservableCollection<SelectedModule>)value;
            
            string displayText = string.Empty;
            // A match needs a checked item's Content to equal the parsed CloudDownLoad_All text
            // exactly.
            if (values.Where(t => t.IsChecked).Any(t => t.Content.Equals(Fs.StringParser.Parse("${res:CloudDownLoad_All}"))))
                displayText = Fs.StringParser.Parse("${res:CloudDownLoad_All}");
            else
            {
                foreach (SelectedModule item in values.Where(t => t.IsChecked))
                {
                    // Only the first item is appended without a separator, so checked A and B give
                    // "A;B", and with none checked the text stays empty.
                    if (string.IsNullOrEmpty(displayText))
                    {
                        displayText += item.Content;
                        continue;
                    }
                    displayText += ";" + item.Content;
                }
            }
            return displayText;
           
        }
    }
}
