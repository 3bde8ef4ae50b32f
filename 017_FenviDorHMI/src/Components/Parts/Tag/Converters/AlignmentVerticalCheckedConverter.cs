/*
 * Decides whether a vertical-alignment toggle, identified by the VerticalAlignment passed as
 * ConverterParameter, is checked, and writes that alignment back when it is checked. The inputs
 * are: values[0] is the allow-different-position flag, [1] the status list, [2] the display
 * language id, [3] the status id, and [4] the shared vertical alignment. With the flag false,
 * values[4] is compared and set. With it true, the entry for the current status and language is
 * read and changed in place. ConvertBack uses the fields Convert cached, so it relies on a prior
 * Convert on the same instance.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using TagStatusList = FenviDor.Hmi.Models.Components.Parts.Tag.TagStatusDataList;

namespace FenviDor.Hmi.Components.Parts.Tag.Converters
{
    public class AlignmentVerticalCheckedConverter : IMultiValueConverter
    {

        /// <summary>
        /// This state is shared between Convert and ConvertBack and is overwritten by every Convert
        /// call.
        /// </summary>
        private bool _isAllowSettingDifferentPosition;
        private TagStatusList _statuses;
        private int _displayLanguageId;
        private int _statusId;
        private VerticalAlignment _verticalAlignment;
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // 是否允许设置不同位置
            _isAllowSettingDifferentPosition = (bool)values[0];
            _statuses = (TagStatusList)values[1];
            _displayLanguageId = (int)values[2];
            _statusId = (int)values[3];
            var verticalAlignment = (VerticalAlignment)parameter;
            if (!_isAllowSettingDifferentPosition)
            {
                _verticalAlignment = (VerticalAlignment)values[4];
                // For example, a parameter of Top with values[4] set to Top gives true, so that
                // toggle shows checked.
                return _verticalAlignment == verticalAlignment;
            }
            else
            {
                // First throws if the cached status id matches no status in the list.
                var currentStatusItem = _statuses.First(t => t.Id == _statusId);
                var currentLanguageInfo = currentStatusItem.Items.FirstOrDefault(t => t.LanguageId == _displayLanguageId);
                if (currentLanguageInfo == null) return false;
                _verticalAlignment = currentLanguageInfo.VerticalAlignment;
                return _verticalAlignment == verticalAlignment;
            }
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // There are six slots in the same order as the bound values. Slots left as DoNothing
            // do not touch their sources.
            object[] values = { Binding.DoNothing, Binding.DoNothing, Binding.DoNothing, Binding.DoNothing, Binding.DoNothing, Binding.DoNothing };
            // A null or false value, as when a toggle is unchecked, returns all DoNothing. Only
            // the newly checked toggle writes.
            if (value != null && (bool)value)
            {
                var verticalAlignment = (VerticalAlignment)parameter;
                if (!_isAllowSettingDifferentPosition)
                {
                    values[4] = verticalAlignment;
                }
                else
                {
                    var currentStatusItem = _statuses.First(t => t.Id == _statusId);
                    // A missing language entry, shown unchecked by Convert, leaves every slot as DoNothing.
                    var currentLanguageInfo = currentStatusItem.Items.FirstOrDefault(t => t.LanguageId == _displayLanguageId);
                    if (currentLanguageInfo == null) return values;
                    currentLanguageInfo.VerticalAlignment = verticalAlignment;
                    // The same list instance goes back in slot 1 after its entry was changed, so
                    // the status list source is updated.
                    values[1] = _statuses;
                }
            }
            return values;
        }
    }
}
