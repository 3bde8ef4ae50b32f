/*
 * Turns three data-transmission enums (trigger type, direction and data type) into localized
 * display text for one-way bindings. Each enum has its own static table, filled from resource keys
 * through StringParser.Parse. Convert picks the table by the value's exact runtime type, and a
 * value of any other type yields an empty string.
 */
using FenviDor.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using System;
using System.Collections.Generic;
using System.Globalization;
using Torvoto.Obdetor.Commons.Windows.Converters;
using ICSharpCode.Core;

namespace FenviDor.Components.Converter
{
    public class DataTransmissionEnumToStringConverter : ValueConverter<DataTransmissionEnumToStringConverter>
    {
        /// <summary>
        /// Filled once, when the class is first used, so the texts are resolved at that moment and
        /// are not read again. The full type name selects the enum from
        /// FenviDor.Components.Parts.DataTransmissionPart, although the Hmi namespace of the same
        /// part is imported as well.
        /// </summary>
        private static Dictionary<FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionTriggerType, string>
    DataTransmissionTriggerTypeDictionary =
    new Dictionary<FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionTriggerType, string>
    {
        { FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionTriggerType.ByCondition, StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.List.TriggerType.ByCondition}") },
        { FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionTriggerType.WindowOpen, StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.List.TriggerType.WindowOpen}") },
        { FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionTriggerType.WindowClose, StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.List.TriggerType.WindowClose}") }
    };

        /// <summary>
        /// Each table holds one resource key per member. A member left out of its table cannot be
        /// displayed.
        /// </summary>
        private static Dictionary<DataTransmissionDirectionType, string>
            DataTransmissionDirectionTypeDictionary =
            new Dictionary<DataTransmissionDirectionType, string>
            {
                { DataTransmissionDirectionType.OneWay, StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.List.DirectionType.OneWay}") },
                { DataTransmissionDirectionType.TwoWay, StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.List.DirectionType.TwoWay}") }
            };
        private static Dictionary<DataTransmissionDataType, string>
            DataTransmissionDataTypeDictionary =
            new Dictionary<DataTransmissionDataType, string>
            {
                { DataTransmissionDataType.Word, StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.List.DataType.Word}") },
                {  DataTransmissionDataType.Bit, StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.List.DataType.Bit}") }
            };
     
        /// <summary>
        /// Hands XAML the base class's Instance as the converter when the class is used as a markup
        /// extension.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            // Comparing GetType with typeof matches only that exact enum, so the three checks
            // cannot overlap. A member missing from its table makes the indexer throw
            // KeyNotFoundException.
            if (value.GetType() == typeof(FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionTriggerType))
            {
                return DataTransmissionTriggerTypeDictionary[(FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionTriggerType)value];
            }
            if (value.GetType() == typeof(DataTransmissionDirectionType))
            {
                return DataTransmissionDirectionTypeDictionary[(DataTransmissionDirectionType)value];
            }
            if (value.GetType() == typeof(DataTransmissionDataType))
            {
                return DataTransmissionDataTypeDictionary[(DataTransmissionDataType)value];
            }
            return string.Empty;
        }
    }
}
