/*
 * Builds a recipe display title for a WPF multi-binding from four bound values: a
 * localized-setting flag, a display language id, a per-language title list and a text library item
 * id. When the flag is set, the title comes from the list; otherwise it comes from the current
 * project's text library. Either way, the text is picked for the resolved language.
 */
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.TextLibrary;
using System;
using System.Linq;
using System.Windows.Data;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class RecipeDisplayLocalizedTitleConverter:IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns null while any source is still unset, before the casts below run.
            if (values.Any(t => t == System.Windows.DependencyProperty.UnsetValue))
            {
                return null;
            }

            bool isLocalizedSetting = (bool)values[0];
            var openProject = HmiServices.ProjectService.CurrentProject;
            var languageId = openProject == null ? 0 : openProject.Services.LanguageService.CurrentLanguageId;
            int displayLanguage = (int)values[1];
            // Language 0 means the project's current language. For example, values[1]=0 with
            // current language 3 looks up 3; with no project open it stays 0.
            if(displayLanguage == 0 && languageId != displayLanguage)
            {
                displayLanguage = languageId;
            }
            LocalizedLanguageDataList localizedLanguagesTitle = (LocalizedLanguageDataList)values[2];
            Guid recipeTitleId = (Guid)values[3];
            string title = string.Empty;
            if(isLocalizedSetting)
            {
                var localizedTitle = localizedLanguagesTitle.FirstOrDefault(t => t.LanguageId == displayLanguage);
                // A missing language entry yields null rather than an empty string.
                title = localizedTitle == null ? null : localizedTitle.Text;
            }
            else
            {
                var currentProject = HmiServices.ProjectService.CurrentProject;
                var recipeTitle = currentProject == null ? null : currentProject.Services.TextLibService.GetTextLibItem(recipeTitleId);
                // Reads only the first state text of the library item; a missing item or language
                // leaves the empty title.
                var localTitle = recipeTitle == null ? null : recipeTitle.StateTextCollection.ToList()[0].Text.ToList().FirstOrDefault(t => t.LanguageId == displayLanguage);
                if (localTitle != null)
                {
                    title = localTitle.Text;
                }
            }
            return title;
        }

        /// <summary>
        /// The binding is one-way; target edits are never written back to the sources.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
