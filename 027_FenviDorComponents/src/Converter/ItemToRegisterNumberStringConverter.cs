/*
 * Shows the register number of a data-transmission entry as text, chosen by the entry's
 * RegisterNumberType: either the abbreviation of its variable address or its constant. Anything
 * that is not a DataTransmissionSetInfo gives an empty string.
 */
using System;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Components.Parts.DataTransmissionPart;

namespace FenviDor.Components.Converter
{
    public class ItemToRegisterNumberStringConverter : ValueConverter<ItemToRegisterNumberStringConverter>
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || !(value is DataTransmissionSetInfo))
            {
                return string.Empty;
            }
            var model = (DataTransmissionSetInfo)value;
            switch (model.RegisterNumberType)
            {
                case DataTransmissionRegisterNumberType.Variable:
                    // Only the abbreviation at index 0 of the variable address is shown.
                    return model.NumberVariableAddress.GetRegAbbreviation(0);
                case DataTransmissionRegisterNumberType.Constant:
                    return model.NumberConstant.ToString();
                default:
                    // Any other RegisterNumberType member also gives an empty string.
                    return string.Empty;
            }
        }
    }
}
