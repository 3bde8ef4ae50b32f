/*
 * Shows a control only for the pulse notify actions. A BitNotifyActionType of OnPulse or OffPulse
 * gives Visible, and every other value gives Collapsed.
 */
namespace FenviDor.Hmi.Components.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;

    using Torvoto.Obdetor.Commons.Windows.Converters;

    using ICSharpCode.Core;

    using FenviDor.Hmi.Components.Parts;
    using FenviDor.Hmi.Services;
    using FenviDor.Services.Fs;

    public class PulseVisibilityConverter : ValueConverter<PulseVisibilityConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed without a null or unset check, so the binding must always
            // supply the enum.
            var notifyType = (BitNotifyActionType)value;
            return notifyType == BitNotifyActionType.OnPulse
                || notifyType == BitNotifyActionType.OffPulse
                ? Visibility.Visible
                : Visibility.Collapsed;
        }
    }
}
