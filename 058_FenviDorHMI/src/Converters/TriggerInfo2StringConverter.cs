/*
 * Renders a graphics visibility condition collection as one line by joining each item's condition
 * text, with the item's logic type placed between items. Input that is not such a collection gives
 * an empty string.
 */
using System;
using System.Windows.Data;
using FenviDor.Models.HMI;

namespace FenviDor.HMI.Converters
{
    public class TriggerInfo2StringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            GraphicsVisibilityConditionCollection infos = value as GraphicsVisibilityConditionCollection;
            string res = string.Empty;
            if (infos != null)
            {
                foreach (var item in infos)
                {
                    // The first item never shows its logic type. A later item with a null logic
                    // type is appended with no gap, so "A" followed by And with "B" gives "A  And
                    // B".
                    if (res.Length > 0 && item.LogicType != null)
                    {
                        res += string.Format("  {0}  {1}", item.LogicType.ToString(), item.ConditionTostring);
                    }
                    else
                    {
                        res += item.ConditionTostring;
                    }
                }
            }
            return res;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
