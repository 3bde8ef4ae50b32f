/*
 * Returns the Name of the first entry in HMIConfigCollection.Instance whose ID equals the bound
 * value. If nothing matches, it returns null.
 */
namespace FenviDor.HMI.HMISetting.Converter
{
    using Torvoto.Obdetor.Commons.Windows.Converters;
    using FenviDor.HMIWizard.Configurations;
    using System;
    using System.Globalization;
    using System.Linq;

    public class GetHmiNameFromIdConverter : ValueConverter<GetHmiNameFromIdConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // If IDs repeat, the first match in collection order wins.
            var hmi = HMIConfigCollection.Instance.FirstOrDefault(x => x.ID.Equals(value));
            return hmi == null ? null : hmi.Name;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
