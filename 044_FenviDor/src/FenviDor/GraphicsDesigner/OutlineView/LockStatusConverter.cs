/*
 * Turns a lock state into the label of the action that would flip it. A locked state gives the
 * localized unlock-all text, and anything else gives the lock-all text. Resource keys are resolved
 * through StringParser, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.OutlineView
{
    internal class LockStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null, a non-bool value or a nullable bool without a value all fall through as
            // unlocked, so they show the lock-all text.
            bool isLocked = false;
            if (value is bool)
                isLocked = (bool)value;
            else if (value is bool?)
            {
                if (((bool?)value).HasValue)
                    isLocked = ((bool?)value).Value;
            }

            if (isLocked)
                return StringParser.Parse("${res:Outline.UnlockAll}");
            return StringParser.Parse("${res:Outline.LockAll}");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
