/*
 * Looks up the display text of a text-library item for a WPF multi-binding. The first bound value
 * identifies the item by Guid and the second selects the language. The item is fetched from the
 * current project's text-library service, and its state entry with StateId 0 is taken. The text
 * whose LanguageId equals the language is returned. Every path that cannot find a value returns an
 * empty string rather than null.
 */
namespace FenviDor.Hmi.Components.Converters
{
    using System;
    using System.Windows.Data;
    using System.Windows;
    using System.Linq;
    using FenviDor.Hmi.Services;

    public class DefaultTextLibStatusConverter : IMultiValueConverter
    {
        // value:ComponentLibID            value2:DisplayLanguage
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Exactly two bound values are expected, in the order item id then language.
            if (values.Length != 2)
            {
                return string.Empty;
            }

            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
            {
                return string.Empty;
            }

            Guid libId = new Guid();
            if (System.Guid.TryParse(values[0].ToString(), out libId))
            {
                // The parsed id is used, so a boxed Guid and a string that parses as one both
                // work here.
                Guid? id = libId;
                if (id == null || id == Guid.Empty)
                {
                    return string.Empty;
                }

                // The language value is unboxed directly to int, so the binding must supply a
                // boxed int here.
                var displayLanguage = (int)values[1];
                var lib = HmiServices.ProjectService.CurrentProject?.Services.TextLibService?.GetTextLibItem(id.Value);
                if (lib == null) { return string.Empty; }

                // Only the state with id 0 is read, and any other state entries of the item are
                // ignored.
                var info = lib.StateTextCollection.FirstOrDefault(t => t.StateId == 0);
                if (info == null) { return string.Empty; }

                // There is no fallback language, so when no text matches displayLanguage the
                // result is empty.
                var text = info.Text.FirstOrDefault(t => t.LanguageId == displayLanguage);
                return text?.Text ?? string.Empty;
            }

            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
