/*
 * Turns an integer Ethernet PLC ID into its configured name by searching every Ethernet PLC config
 * grouped under PLCConfigManager.EthernetMasterPLCConfigs; a non-int value or an unknown ID yields
 * DependencyProperty.UnsetValue, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;

using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.HMIWizard.Configurations;
using System.Windows.Markup;

namespace FenviDor.HMIWizard.Converter
{
    public class InternetPLCID2NameConverter : ValueConverter<InternetPLCID2NameConverter>
    {
		#region Public Methods

		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!(value is int))
			{
				return DependencyProperty.UnsetValue;
			}
			int id = (int)value;
			EthernetPLCConfig config;
			// All groups are flattened into a dictionary keyed by ID on each call, and
			// ToDictionary throws if two configs share an ID.
			if (PLCConfigManager.EthernetMasterPLCConfigs
				.SelectMany(o => o.Value)
				.ToDictionary(o => o.ID, o => o)
				.TryGetValue(id, out config))
			{
				return config.Name;
			}
			return DependencyProperty.UnsetValue;
		}

		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return Instance;
		}

		#endregion Public Methods
	}
}
