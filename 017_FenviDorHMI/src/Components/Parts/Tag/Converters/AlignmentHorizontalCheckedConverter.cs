/*
 * Decides whether a horizontal-alignment toggle, identified by the alignment passed as
 * ConverterParameter, is checked, and writes that alignment back when it is checked. The inputs
 * are: values[0] is the allow-different-position flag, [1] the status list, [2] the display
 * language id, [3] the status id, and [4] the shared alignment. When the flag is false, the shared
 * alignment is compared and set. When it is true, the entry for the current status and language is
 * used instead. Convert caches its inputs in fields that ConvertBack reads, so ConvertBack depends
 * on an earlier Convert on the same instance.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using TagStatusList = FenviDor.Hmi.Models.Components.Parts.Tag.TagStatusDataList;

namespace FenviDor.Hmi.Components.Parts.Tag.Converters
{
    public class AlignmentHorizontalCheckedConverter : IMultiValueConverter
    {
        /// <summary>
        /// Written by each Convert call and reused by the next ConvertBack, so one converter
        /// instance should serve one binding.
        /// </summary>
        private bool _isAllowSettingDifferentPosition;
        private TagStatusList _statuses;
        private int _displayLanguageId;
        private int _statusId;
        private HorizontalAlignment _horizontalAlignment;
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // 是否允许设置不同位置
            _isAllowSettingDifferentPosition = (bool)values[0];
            _statuses = (TagStatusList)values[1];
            _displayLanguageId = (int)values[2];
            _statusId = (int)values[3];
            var horizontalAlignment = (HorizontalAlignment)parameter;
            if (!_isAllowSettingDifferentPosition)
            {
                _horizontalAlignment = (HorizontalAlignment)values[4];
                // For example, a parameter of Left with values[4] set to Right gives false, so
                // that toggle shows unchecked.
                return _horizontalAlignment == horizontalAlignment;
            }
            else
            {
                // First throws if no status in the list has the cached status id.
                var currentStatusItem = _statuses.First(t => t.Id == _statusId);
                var currentLanguageInfo = currentStatusItem.Items.FirstOrDefault(t => t.LanguageId == _displayLanguageId);
                if (currentLanguageInfo == null) return false;
                _horizontalAlignment = currentLanguageInfo.HorizontalAlignment;
                return _horizontalAlignment == horizontalAlignment;
            }
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // There is one slot per bound source, matching the values order in Convert. A
            // DoNothing slot leaves its source unchanged.
            object[] values = { Binding.DoNothing, Binding.DoNothing, Binding.DoNothing, Binding.DoNothing, Binding.DoNothing, Binding.DoNothing };
            // Unchecking writes nothing. Only the toggle that becomes checked pushes its
            // alignment, so sibling toggles do not overwrite it.
            if (value is bool isChecked && isChecked)
            {
                var horizontalAlignment = (HorizontalAlignment)parameter;
                if (!_isAllowSettingDifferentPosition)
                {
                    values[4] = horizontalAlignment;
                }
                else
                {
                    var currentStatusItem = _statuses.First(t => t.Id == _statusId);
                    // A missing language entry, shown unchecked by Convert, leaves every slot as DoNothing.
                    var currentLanguageInfo = currentStatusItem.Items.FirstOrDefault(t => t.LanguageId == _displayLanguageId);
                    if (currentLanguageInfo == null) return values;
                    currentLanguageInfo.HorizontalAlignment = horizontalAlignment;
                    // The language entry was changed in place. The same list instance is returned
                    // in slot 1 so the status list source is pushed again.
                    values[1] = _statuses;
                }
            }
            return values;
        }
    }
}
