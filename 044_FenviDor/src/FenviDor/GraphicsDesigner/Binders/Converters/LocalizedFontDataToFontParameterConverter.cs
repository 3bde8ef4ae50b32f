/*
 * Picks the font for one language out of localized font lists and copies it into a FontParameter.
 * Five bound values are expected in order: language id, auto-font flag, localized font list,
 * localizedFontAtIsAutoDataList, and an all-language flag. The converter parameter chooses between
 * the Title path and the general path.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class LocalizedFontDataToFontParameterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            FontParameter xResult = new FontParameter();

            // Returns default settings while any binding is still unresolved, before the casts
            // below would fail on UnsetValue.
            if (values.Count(t => t == DependencyProperty.UnsetValue) != 0)
            {
                return xResult;
            }

            // The converter parameter must be set; only the exact text "Title" selects the title
            // branch.
            String parameterString = parameter.ToString();
            int currentLanguageId = Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.LanguageService.CurrentLanguageId;
            int language = (int)values[0];
            // Language 0 stands for the project's current language; for example, values[0] = 0
            // with current id 3 searches for LanguageId 3.
            if (language == 0 && currentLanguageId != language)
            {
                language = currentLanguageId;
            }

            Boolean isAutoFontService = (Boolean)values[1];
            Hmi.Models.Components.Common.LocalizedFont.LocalizedFontDataList localizedFontDataList = (Hmi.Models.Components.Common.LocalizedFont.LocalizedFontDataList)values[2];
            Hmi.Models.Components.Common.LocalizedFont.LocalizedFontDataList localizedFontAtIsAutoDataList = (Hmi.Models.Components.Common.LocalizedFont.LocalizedFontDataList)values[3];
            Boolean isAllLanguage = (Boolean)values[4];
            if (parameterString == "Title")
            {
                // For Title, null is returned when the auto-font service is off, and only
                // localizedFontDataList is searched.
                if (!isAutoFontService)
                {
                    return null;
                }

                var xInfo = localizedFontDataList?.FirstOrDefault(t => t.LanguageId == language)?.Font;
                if (xInfo != null)
                {
                    FontParameterBinder.Bind(xResult, xInfo);
                }
                return xResult;
            }

            // Other parameters use localizedFontDataList only when both flags are true. A missing
            // list or language leaves xResult at its defaults.
            var fontDataList = isAutoFontService && isAllLanguage ? localizedFontDataList : localizedFontAtIsAutoDataList;
            var fontInfo = fontDataList?.FirstOrDefault(t => t.LanguageId == language)?.Font;
            if (fontInfo != null)
            {
                FontParameterBinder.Bind(xResult, fontInfo);
            }

            return xResult;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
