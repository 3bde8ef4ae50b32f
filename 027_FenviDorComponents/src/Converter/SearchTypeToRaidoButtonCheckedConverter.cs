/*
 * Binds a SearchType to a group of radio buttons, each naming its member in the parameter. Convert
 * checks whether the bound value's name matches that text, ignoring case. ConvertBack returns the
 * matching member from the static Types list when a button is checked.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;

namespace FenviDor.Components.Converter
{
    public class SearchTypeToRaidoButtonCheckedConverter : IValueConverter
    {
        /// <summary>
        /// Backing store for Types. It is built on first access.
        /// </summary>
        private static IList<SearchType> _types;
        public Object Convert(Object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }
            string para = parameter.ToString();
           
            // The match uses CurrentCultureIgnoreCase, so "byperioddatetime" matches
            // ByPeriodDateTime.
            if (((SearchType)value).ToString().Equals(para.ToString(), StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
           return false;
        		
        }
        /// <summary>
        /// Created on first get with these five members in a fixed order. ConvertBack searches only
        /// this list.
        /// </summary>
        public static IList<SearchType> Types {
            get {
                if (_types == null)
                {
                    _types = new List<SearchType>();
                    _types.Add(SearchType.ByRegisterNameAndDate);
                    _types.Add(SearchType.ByPeriodDateTime);
                    _types.Add(SearchType.ByDateTimeRelation);
                    _types.Add(SearchType.ByDateTimeRelation2);
                    _types.Add(SearchType.ByAlarmEdge);
                }
                return _types;
            }
        }
        public object ConvertBack(Object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            string para = parameter.ToString();
            if ((Boolean)value)
            {
                // First throws InvalidOperationException if the parameter names none of the five
                // members.
                return Types.First(type => type.ToString().Equals(para.ToString(), StringComparison.CurrentCultureIgnoreCase));
            }
            // Unchecking returns the boolean false rather than a SearchType.
            return false;
        }


    }
}
