/*
 * Maps a device Guid to Visible when that device's PLC is known to the tag library or the variable
 * tag library of the current project. If there is no open project, no project services, no value
 * or no PLC for the device, it returns Collapsed. The project and its services are looked up again
 * on every conversion, so the result follows whichever project is currently open.
 */
#region

using System;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Services;

#endregion

namespace FenviDor.Hmi.SearchAndReplace.Address.Converters
{
    public class DeviceIdToTagNameVisibilityConverter : ValueConverter<DeviceIdToTagNameVisibilityConverter>
    {
        #region Overrides of IValueConverter

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var hmiProject = HmiServices.ProjectService.CurrentProject;
            if (hmiProject == null)
                return Visibility.Collapsed;

            var hmiProjectServices = hmiProject.Services;
            if (hmiProjectServices == null)
                return Visibility.Collapsed;

            if (value == null)
                return Visibility.Collapsed;

            // An unresolved binding passes UnsetValue, which would fail the Guid cast below.
            if (value == DependencyProperty.UnsetValue)
                return Visibility.Collapsed;

            // Any other non-Guid value throws here.
            var deviceId = (Guid)value;

            // A null result means the device has no PLC, so there is nothing to check in either
            // library.
            var plcId = hmiProjectServices.DeviceService.GetPLCIdByDeviceId(deviceId);
            if (plcId == null)
                return Visibility.Collapsed;

            var isTagDevice = hmiProjectServices.DeviceTagLibraryService.IsTagDevice(plcId.Value);
            var isVariableTagDevice = hmiProjectServices.VariableTagLibraryService.IsVariableTagDevice(plcId.Value);

            // Either library is enough for the element to show.
            if (isTagDevice || isVariableTagDevice)
                return Visibility.Visible;

            return Visibility.Collapsed;
        }

        #endregion
    }
}
