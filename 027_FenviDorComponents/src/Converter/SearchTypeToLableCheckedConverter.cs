/*
 * Chooses the Visibility of two search panels from a SearchType. With "panel1", the panel is
 * Visible for ByRegisterNameAndDate and ByPeriodDateTime. With "panel2", it is Visible only for
 * ByRegisterNameAndDate. The return type varies by case: false for a null value, an empty string
 * for an empty parameter, and null for any other parameter or an unlisted search type. The
 * converter is one-way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;


namespace FenviDor.Components.Converter
{
	public class SearchTypeToLableCheckedConverter:IValueConverter
	{
		public object Convert(Object value, System.Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
			{
				return false;
			}
			SearchType searchTypeInt = (SearchType)value;
			// The parameter must be non-null, because ToString is called on it. After that,
			// IsNullOrEmpty only catches empty text.
			string paraTemp=parameter.ToString();
		    if (string.IsNullOrEmpty(paraTemp))
		    {
                return string.Empty;
            }
            
            if (paraTemp == "panel1")
            {
                // For panel1, both the register-name-and-date search and the period search show
                // the panel. Both date-time relation searches hide it.
                if (searchTypeInt == SearchType.ByRegisterNameAndDate)
                {
                    return Visibility.Visible;
                }
                
                if (searchTypeInt == SearchType.ByDateTimeRelation)
                {
                    return Visibility.Hidden;
                }

                if (searchTypeInt == SearchType.ByDateTimeRelation2)
                {
                    return Visibility.Hidden;
                }
                
                if (searchTypeInt == SearchType.ByPeriodDateTime)
                {
                    return Visibility.Visible;
                }
            }
            else if(paraTemp== "panel2")
            {
                 // For panel2, only ByRegisterNameAndDate shows the panel. Every other listed type
                 // hides it.
                 if (searchTypeInt == SearchType.ByRegisterNameAndDate)
                {
                    return Visibility.Visible;
                }
                
                if (searchTypeInt == SearchType.ByDateTimeRelation)
                {
                    return Visibility.Hidden;
                }

                if (searchTypeInt == SearchType.ByDateTimeRelation2)
                {
                    return Visibility.Hidden;
                }
                
                if (searchTypeInt == SearchType.ByPeriodDateTime)
                {
                    return Visibility.Hidden;
                }
            }
            // This is reached for ByAlarmEdge, which is listed in
            // SearchTypeToRaidoButtonCheckedConverter.Types, and for any parameter other than the
            // two panel names.
            return null;

        }

        public object ConvertBack(Object value, System.Type targetType, object parameter, CultureInfo culture)
        {
		        throw new NotSupportedException();
        }
    }
}
