/*
 * Turns five bound values (a language id, a shared-font flag, two localized font lists and an
 * extensible flag) into a FontParameter for a WPF multi-binding. The converter parameter picks the
 * list: "Title" reads the first list only when fonts are shared, and any other parameter picks
 * between the two lists. The entry for the language is copied in through FontParameterBinder.Bind,
 * and an empty FontParameter is returned when nothing matches. Conversion works in one direction
 * only.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Models.Components.Common.LocalizedFont;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Services;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class LocalizedFontDataToFontParameterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var fontParameter = new FontParameter();

            // Any unset source returns the empty parameter before the casts below, which would
            // throw on UnsetValue.
            if (values.Count(x => x == DependencyProperty.UnsetValue) != 0) return fontParameter;

            var param = parameter.ToString();
            int currentLanguageId = HmiServices.ProjectService.CurrentProject.Services.LanguageService.CurrentLanguageId;
            int language = (int)values[0];

            // Language 0 falls back to the project's current language, so values[0]=0 with current
            // id 3 looks up entries for language 3.
            if (language == 0 && currentLanguageId != language)
            {
                language = currentLanguageId;
            }

            var sharedFont = ((bool)values[1]);
            var localizedFontList = ((LocalizedFontDataList)values[2]);
            var localizedExtField = ((LocalizedFontDataList)values[3]);
            var isExtensible = ((bool)values[4]);

            if (param == "Title")
            {
                // Unlike other cases, a non-shared Title yields null rather than an empty
                // parameter.
                if (!sharedFont) return null;

                var localizedStates = localizedFontList;

                if (localizedStates != null)
                {
                    var state = localizedStates.FirstOrDefault(t => t.LanguageId == language);
                    // The explicit cast throws InvalidCastException if Font holds another type.
                    var newFont = (NewFontData)state?.Font;

                    if (newFont != null)
                    {
                        FontParameterBinder.Bind(fontParameter, newFont);
                    }
                }
            }
            else
            {
                // Only extensible and shared together use the first list; for example, shared but
                // not extensible uses the second.
                var localizedFont = isExtensible && sharedFont ? localizedFontList : localizedExtField;

                if (localizedFont != null)
                {
                    var fontData = localizedFont.FirstOrDefault(t => t.LanguageId == language);
                    var newFont = (NewFontData)fontData?.Font;

                    if (newFont != null)
                    {
                        FontParameterBinder.Bind(fontParameter, newFont);
                    }
                }
            }

            return fontParameter;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
