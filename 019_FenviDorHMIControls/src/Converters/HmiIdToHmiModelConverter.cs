/*
 * Shows the name of the HMI configuration whose ID equals the bound integer.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.HMIWizard.Configurations;

namespace FenviDor.HMI.Controls.Converters
{
    public class HmiIdToHmiModelConverter : ValueConverter<HmiIdToHmiModelConverter>
    {
        public override object Convert(object value, System.Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // A missing value gives an empty string.
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return string.Empty;
            }

            int id = (int)value;
            // When no configuration has this ID, the null-conditional makes the result null
            // instead of throwing.
            return HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == id)?.Name;
        }
    }
}
