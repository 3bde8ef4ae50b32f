/*
 * Shows and edits the vertical margin on the side a tag's text is aligned to. The inputs are:
 * values[0] is the shared NewThicknessInfo, [1] the shared vertical alignment, [2] the
 * allow-different-position flag, [3] the status list, [4] the display language id, and [5] the
 * status id. Convert returns the Top or Bottom margin and caches its inputs. ConvertBack edits the
 * cached thickness and returns it in slot 0, or edits the status language entry and returns the
 * list in slot 3. ConvertBack assumes Convert ran first on the same instance.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using TagStatusList = FenviDor.Hmi.Models.Components.Parts.Tag.TagStatusDataList;

namespace FenviDor.Hmi.Components.Parts.Tag.Converters
{
    public class TagTextVerticalMarginConverter : IMultiValueConverter
    {
        private bool _isAllowSettingDifferentPosition;
        private VerticalAlignment _vertical;
        private TagStatusList _statuses;
        private int _displayLanguage;
        /// <summary>
        /// Cached shared margin object. ConvertBack mutates it and hands it back as the source
        /// value.
        /// </summary>
        private NewThicknessInfo _thickness;
        private int _statusId;
        /// <summary>
        /// Cached margin of the current status and language entry, edited in ConvertBack and
        /// reassigned to that entry.
        /// </summary>
        private FenviDor.Hmi.Models.Components.Parts.Tag.NewThicknessData _languageStatusThickness;

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            _isAllowSettingDifferentPosition = (bool)values[2];
            if (_isAllowSettingDifferentPosition == false)
            {
                _thickness = (NewThicknessInfo)values[0];
                _vertical = (VerticalAlignment)values[1];
                // For example, with alignment Top and thickness Top of 5, Convert shows 5. Center
                // and Stretch show 0.
                switch (_vertical)
                {
                    case VerticalAlignment.Top:
                        return _thickness.Top;
                    case VerticalAlignment.Bottom:
                        return _thickness.Bottom;
                    default:
                        return 0;
                }
            }
            else
            {
                _statuses = (TagStatusList)values[3];
                _displayLanguage = (int)values[4];
                // A status id of -1 maps to 0.
                _statusId = (int)values[5] == -1 ? 0 : (int)values[5];
                // If no status has Id 0, the result is 0.
                if (_statuses.All(t => t.Id != 0)) return 0;
                // This is a positional index into the list, so the status id must also be in range
                // as an index.
                var currentStatus = _statuses[_statusId];
                var languageStatus = currentStatus.Items.FirstOrDefault(t => t.LanguageId == _displayLanguage);
                // A missing language entry shows 0 and leaves the cached margin from an earlier
                // call.
                if (languageStatus == null) return 0;
                _languageStatusThickness = languageStatus.Margin;
                switch (languageStatus.VerticalAlignment)
                {
                    case VerticalAlignment.Top:
                        return languageStatus.Margin.Top;
                    case VerticalAlignment.Bottom:
                        return languageStatus.Margin.Bottom;
                    default:
                        return 0;
                }
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            object[] values = { Binding.DoNothing, Binding.DoNothing, Binding.DoNothing, Binding.DoNothing, Binding.DoNothing, Binding.DoNothing };
            if (value != null)
            {
                // The edited value must unbox as a double.
                var currentValue = (double)value;
                if (_isAllowSettingDifferentPosition == false)
                {
                    switch (_vertical)
                    {
                        // Continuing the example, typing 9 while aligned Top sets Top to 9 and
                        // returns the thickness in slot 0.
                        case VerticalAlignment.Top:
                            _thickness.Top = currentValue;
                            values[0] = _thickness;
                            break;
                        case VerticalAlignment.Bottom:
                            _thickness.Bottom = currentValue;
                            values[0] = _thickness;
                            break;
                        // Center and Stretch both clear Top and Bottom.
                        default:
                            _thickness.Top = 0;
                            _thickness.Bottom = 0;
                            values[0] = _thickness;
                            break;
                    }
                }
                else
                {
                    _statusId = _statusId == -1 ? 0 : _statusId;
                    // The entry is found again, and First throws if the display language has no
                    // entry.
                    var languageStatus = _statuses[_statusId].Items.First(t => t.LanguageId == _displayLanguage);
                    switch (languageStatus.VerticalAlignment)
                    {
                        case VerticalAlignment.Top:
                            _languageStatusThickness.Top = currentValue;
                            values[3] = _statuses;
                            break;
                        case VerticalAlignment.Bottom:
                            _languageStatusThickness.Bottom = currentValue;
                            values[3] = _statuses;
                            break;
                        // Any alignment other than Top or Bottom clears both vertical sides.
                        default:
                            _languageStatusThickness.Top = 0;
                            _languageStatusThickness.Bottom = 0;
                            values[3] = _statuses;
                            break;
                    }
                    // The edited margin is reassigned to the entry, and the list is returned in
                    // slot 3 so the source sees the change.
                    languageStatus.Margin = _languageStatusThickness;
                }
            }
            return values;
        }
    }
}
