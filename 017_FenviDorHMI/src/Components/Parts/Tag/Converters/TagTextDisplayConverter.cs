/*
 * Chooses the text a tag shows, from either a text library item or the tag's own per-status
 * language list, depending on the TextUsingType in values[0]. The other inputs are: [1] is the
 * text library item Guid, [2] the text library base status id, [3] the status list, [4] the
 * display language id, [5] the current index, and [6] the status id. Unset inputs fall back to
 * LocalizedLanguageList or 0. Any miss along the lookup gives an empty string, except a missing
 * language text in the library path, which gives null.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.TextLibrary;
using TagStatusList = FenviDor.Hmi.Models.Components.Parts.Tag.TagStatusDataList;

namespace FenviDor.Hmi.Components.Parts.Tag.Converters
{
    public class TagTextDisplayConverter : IMultiValueConverter
    {
        private TagStatusList _statuses;
        private int _displayLanguageId;
        private int _statusId;

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // 0. 是否是TextLibType or LoaclType
            var type = values[0] != DependencyProperty.UnsetValue ? (TextUsingType)values[0] : TextUsingType.LocalizedLanguageList;
            // Unset values default to 0. For example, an unset language id means the lookup
            // matches only entries whose LanguageId is 0.
            _displayLanguageId = values[4] != DependencyProperty.UnsetValue ? (int)values[4] : 0;
            var currentIndex = values[5] != DependencyProperty.UnsetValue ? (int)values[5] : 0;
            _statusId = values[6] != DependencyProperty.UnsetValue ? (int)values[6] : 0;
            switch (type)
            {
                case TextUsingType.TextLib:
                    {
                        // The text library service is reached through the current project. With no
                        // project open, the text is empty.
                        var textManager = HmiServices.ProjectService.CurrentProject?.Services.TextLibService;
                        // A null or unset id becomes Guid.Empty, and TextItemExists then decides
                        // whether anything is shown.
                        var currentId = values[1] == null || values[1] == DependencyProperty.UnsetValue ? Guid.Empty : (Guid)values[1];
                        var textLibraryStatusId = values[2] != DependencyProperty.UnsetValue ? (int)values[2] : 0;
                        if (textManager == null || textManager.TextItemExists(currentId) == false) return string.Empty;
                        var textLibItem = textManager.GetTextLibItem(currentId);
                        // The library state id is the base id plus the current index. For example,
                        // a base of 10 and an index of 2 select the state with StateId 12.
                        var stateTextCollection = textLibItem.StateTextCollection.FirstOrDefault(t => t.StateId == textLibraryStatusId + currentIndex);
                        if (stateTextCollection == null) return string.Empty;
                        var text = stateTextCollection.Text.FirstOrDefault(t => t.LanguageId == _displayLanguageId);
                        return text?.Text;
                    }
                case TextUsingType.LocalizedLanguageList:
                    {
                        _statuses = values[3] as TagStatusList;
                        // The list is matched by Id against the current index, not against the
                        // status id. This guard keeps the First below from throwing when nothing
                        // matches.
                        if (_statuses != null && _statuses.All(t => t.Id != currentIndex))
                        {
                            return string.Empty;
                        }
                        // A null or non-list values[3] leaves status null, and the method returns
                        // an empty string.
                        var status = _statuses?.First(t => t.Id == currentIndex);
                        var statusLanguage = status?.Items.FirstOrDefault(t => t.LanguageId == _displayLanguageId);
                        return statusLanguage == null ? string.Empty : statusLanguage.Text;
                    }
            }
            // Reached only for a TextUsingType value not handled above.
            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
