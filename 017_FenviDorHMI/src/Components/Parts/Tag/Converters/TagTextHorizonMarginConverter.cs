/*
 * Shows and edits the horizontal margin on the side a tag's text is aligned to. The inputs are:
 * values[0] is the shared NewThicknessInfo, [1] the shared horizontal alignment, [2] the
 * allow-different-position flag, [3] the status list, [4] the display language id, and [5] the
 * status id. Convert reads the margin and caches the inputs in fields. ConvertBack writes the
 * edited number into the cached thickness and returns it in slot 0, or returns the list in slot 3
 * for per-status data. ConvertBack therefore needs a prior Convert on the same instance.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using TagStatusList = FenviDor.Hmi.Models.Components.Parts.Tag.TagStatusDataList;

namespace FenviDor.Hmi.Components.Parts.Tag.Converters
{
    public class TagTextHorizonMarginConverter : IMultiValueConverter
    {
        private bool _isAllowSettingDifferentPosition;
        private HorizontalAlignment _horizontal;
        private TagStatusList _statuses;
        private int _displayLanguage;
        /// <summary>
        /// Cached shared margin object. ConvertBack changes it and returns it as the new source
        /// value.
        /// </summary>
        private NewThicknessInfo _thickness;
        private int _statusId;
        /// <summary>
        /// Cached margin of the current status and language entry. ConvertBack edits it and assigns
        /// it back to that entry.
        /// </summary>
        private FenviDor.Hmi.Models.Components.Parts.Tag.NewThicknessData _languageStatusThickness;

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            _isAllowSettingDifferentPosition = (bool)values[2];
            if (_isAllowSettingDifferentPosition == false)
            {
                _thickness = (NewThicknessInfo)values[0];
                _horizontal = (HorizontalAlignment)values[1];
                // For example, with alignment Right and thickness Right of 8, Convert returns 8.
                // Center and Stretch show 0.
                switch (_horizontal)
                {
                    case HorizontalAlignment.Left:
                        return _thickness.Left;
                    case HorizontalAlignment.Right:
                        return _thickness.Right;
                    default:
                        return 0;
                }
            }
            else
            {
                _statuses = (TagStatusList)values[3];
                _displayLanguage = (int)values[4];
                // A status id of -1 is treated as 0.
                _statusId = (int)values[5] == -1 ? 0 : (int)values[5];
                // If no status has Id 0, the result is 0 without further lookup.
                if (_statuses.All(t => t.Id != 0)) return 0;
                // The list is indexed by position, not by Id, so the status id must also be a
                // valid index.
                var currentStatus = _statuses[_statusId];
                var languageStatus = currentStatus.Items.FirstOrDefault(t => t.LanguageId == _displayLanguage);
                // With no entry for the display language, 0 is shown and the margin field keeps
                // its previous value.
                if (languageStatus == null) return 0;
                _languageStatusThickness = languageStatus.Margin;
                switch (languageStatus.HorizontalAlignment)
                {
                    case HorizontalAlignment.Left:
                        return languageStatus.Margin.Left;
                    case HorizontalAlignment.Right:
                        return languageStatus.Margin.Right;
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
                    switch (_horizontal)
                    {
                        // Continuing the example, typing 12 while aligned Right sets Right to 12
                        // and returns the thickness in slot 0.
                        case HorizontalAlignment.Left:
                            _thickness.Left = currentValue;
                            values[0] = _thickness;
                            break;
                        case HorizontalAlignment.Right:
                            _thickness.Right = currentValue;
                            values[0] = _thickness;
                            break;
                        // Center clears both sides. Stretch has no case, so every slot stays
                        // DoNothing.
                        case HorizontalAlignment.Center:
                            _thickness.Right = 0;
                            _thickness.Left = 0;
                            values[0] = _thickness;
                            break;
                    }
                }
                else
                {
                    _statusId = _statusId == -1 ? 0 : _statusId;
                    // The alignment is read again from the entry. Unlike Convert, First throws
                    // here if the language entry is missing.
                    var languageStatus = _statuses[_statusId].Items.First(t => t.LanguageId == _displayLanguage);
                    switch (languageStatus.HorizontalAlignment)
                    {
                        case HorizontalAlignment.Left:
                            _languageStatusThickness.Left = currentValue;
                            values[3] = _statuses;
                            break;
                        case HorizontalAlignment.Right:
                            _languageStatusThickness.Right = currentValue;
                            values[3] = _statuses;
                            break;
                        // Every non-edge alignment, Center and Stretch included, clears both
                        // horizontal sides.
                        default:
                            _languageStatusThickness.Right = 0;
                            _languageStatusThickness.Left = 0;
                            values[3] = _statuses;
                            break;
                    }
                    // The edited margin is assigned back to the entry, and the list returned in
                    // slot 3 pushes the change to the source.
                    languageStatus.Margin = _languageStatusThickness;
                }
            }
            return values;
        }
    }
}
