/*
 * Maps a box state to a pack URI of its status image for binding. The value must be a boxed
 * BoxState, and any state without a case yields null.
 */
using System;
using System.Globalization;
using Torvoto.Obdetor.Commons.Windows.Converters;
using BoxState = FenviDor.Hmi.FBox.BoxState;

namespace FenviDor.Build.Views.Converters
{
    public class BoxStatusToStatusImageConverter : ValueConverter<BoxStatusToStatusImageConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing to BoxState requires the bound value to be exactly that enum type, so any
            // other value fails the cast before a case is chosen.
            switch ((BoxState)value)
            {
                // Each known state maps to its own image in the FenviDor assembly.
                case BoxState.UnusageOnline:
                    return new Uri("pack://application:,,,/FenviDor;component/Views/Images/online.png");
                case BoxState.UseageOnline:
                    return new Uri("pack://application:,,,/FenviDor;component/Views/Images/UseageOnline.png");
                case BoxState.UnKnown:
                    return new Uri("pack://application:,,,/FenviDor;component/Views/Images/UnKnown.png");
                case BoxState.Offline:
                    return new Uri("pack://application:,,,/FenviDor;component/Views/Images/offline.png");
                default:
                    return null;
            }  
        }
    }
}
