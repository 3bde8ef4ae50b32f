/*
 * Maps an int Ethernet PLC ID to that configuration's Name. It flattens each entry's Value in
 * PLCConfigManager.EthernetMasterPLCConfigs into one ID-keyed dictionary. The conversion is
 * one-way.
 */
namespace FenviDor.HMI.HMISetting.Converter
{
    using Torvoto.Obdetor.Commons.Windows.Converters;
    using FenviDor.HMIWizard.Configurations;
    using System;
    using System.Globalization;
    using System.Linq;

    public class InternetPLCID2NameConverter : ValueConverter<InternetPLCID2NameConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            // Null and non-int values, including a boxed long, yield UnsetValue.
            if (!(value is int))
            {
                return global::System.Windows.DependencyProperty.UnsetValue;
            }
            int id = (int)value;
            EthernetPLCConfig config;
            // The dictionary is rebuilt on every call, and ToDictionary throws ArgumentException
            // if two configurations share an ID across groups.
            if (PLCConfigManager.EthernetMasterPLCConfigs.SelectMany(o => o.Value).ToDictionary(o => o.ID, o => o).TryGetValue(id, out config))
            {
                return config.Name;
            }
            // An unknown ID yields UnsetValue, so the binding shows its fallback value.
            return global::System.Windows.DependencyProperty.UnsetValue;
        }
        
        public override object ConvertBack(object value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public override object ProvideValue(global::System.IServiceProvider serviceProvider)
        {
            return Instance;
        }

    }
}
