/*
 * Shows one field of a data-sample channel in a multi-binding. values[0] is the data sample's
 * Guid, values[1] the channel number, and the converter parameter names the field: Address, Type,
 * WordCount or Comment. Samples using serial addresses look the channel up by ChannelId, while
 * others treat the number as a 1-based position in NonSerialInfo.ChannelInfos. A missing input,
 * unknown sample, absent channel or unrecognized field name yields an empty string, and converting
 * back is not supported.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Components.Parts.SamplingChannel.Converters
{
    public class ChannelInfoConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var configurationService = HmiServices.ProjectService.CurrentProject?.Services;
            // UnsetValue appears while a source binding has not resolved yet, so the converter
            // shows empty text until both values and an open project exist.
            if (values.Length != 2 || values.Any(t => t == DependencyProperty.UnsetValue) || configurationService == null)
                return String.Empty;
            if (!(values[0] is Guid dataSampleId))
                return String.Empty;

            var dataSampleInfo = configurationService.DataSampleService.GetDataSampleInfoByDataSampleId(dataSampleId);
            if (dataSampleInfo == null)
                return String.Empty;
            // A direct cast, so values[1] must be a boxed int.
            var channelId = (int)values[1];
            // The parameter must be set on the binding, since it is read with ToString.
            var returnField = parameter.ToString();
            if (dataSampleInfo.PropertyInfo.UseSerialAddress)
            {
                var channel = dataSampleInfo?.ChannelConfigInfo.ChannelInfos.FirstOrDefault(p => p.ChannelId == channelId);
                if (channel == null)
                {
                    return String.Empty;
                }
                switch (returnField)
                {
                    case "Address":
                        return channel.Address;
                    case "Type":
                        return DataTypeCollection.GetDataTypeName(channel.ChannelType);
                    case "WordCount":
                        return channel.WordCount.ToString();
                    case "Comment":
                        return channel.Comment;
                }
                return string.Empty;
            }
            // Example: with 3 channels, channel 4 returns empty, while channel 3 reads array index
            // 2.
            if (dataSampleInfo?.NonSerialInfo.ChannelInfos.ToList().Count < channelId)
            {
                return string.Empty;
            }
            var channelItem = dataSampleInfo?.NonSerialInfo.ChannelInfos.ToArray()[channelId - 1];
            
            if (channelItem == null)
            {
                return String.Empty;
            }
            switch (returnField)
            {
                case "Address":
                    // Non-serial channels hold an address object and show its Abbreviation,
                    // whereas serial channels return Address directly.
                    return channelItem.Address.Abbreviation;
                case "Type":
                    return DataTypeCollection.GetDataTypeName(channelItem.ChannelType);
                case "WordCount":
                    return channelItem.WordCount.ToString();
                case "Comment":
                    return channelItem.Comment;
            }
            return string.Empty;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
