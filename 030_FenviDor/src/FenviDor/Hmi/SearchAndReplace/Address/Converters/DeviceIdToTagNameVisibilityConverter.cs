/*
 * Converts a device id into Visible when that device's PLC id belongs to either the tag library or
 * the variable tag library of the current project, and into Collapsed otherwise.
 */
using System;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Services;

namespace FenviDor.Hmi.SearchAndReplace.Address.Converters
{
    public class DeviceIdToTagNameVisibilityConverter : ValueConverter<DeviceIdToTagNameVisibilityConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            FsServiceContainer services = HmiServices.ProjectService.CurrentProject?.Services;
            // Without an open project, or with a null or unset binding value, the element stays
            // hidden.
            if (services == null || value == null || value == DependencyProperty.UnsetValue) return Visibility.Collapsed;
            // A non-null value that is not a Guid throws here.
            Guid deviceId = (Guid)value;

            int? plcId = services.DeviceService.GetPLCIdByDeviceId(deviceId);
            if (!plcId.HasValue) return Visibility.Collapsed;

            bool isTagDevice = services.DeviceTagLibraryService.IsTagDevice(plcId.Value);
            bool isVariableTagDevice = services.VariableTagLibraryService.IsVariableTagDevice(plcId.Value);

            return isTagDevice || isVariableTagDevice ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
