/*
 * Produces hint text for the search register inputs from the selected SearchType. The parameter
 * "lable1", "lable2" or "lable3" selects which input the text is for. When bound to an AddressInfo
 * instead, it returns Visibility based on whether Abbreviation is set. Every combination without a
 * specific result falls through to string.Empty, and the converter is one-way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Converter
{
    public class SearchTypeToSearchRegisterLabelConverter : IValueConverter
    {
        public Object Convert(Object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }
            // A non-SearchType value gets the default member, but searchTypeInt is only read
            // inside the SearchType branch below.
            SearchType searchTypeInt = value is SearchType ? (SearchType)value : default(SearchType);
            // The null-conditional call turns a null parameter into null, which then returns an
            // empty string.
            string para=parameter?.ToString();
            if (value is SearchType)
            {
                if (para == null)
                {
                    return string.Empty;
                }
                // For lable1, the texts are: a year hint for ByRegisterNameAndDate, a days-back
                // offset hint for ByDateTimeRelation, and a start date-time hint for
                // ByPeriodDateTime. Other types, such as ByDateTimeRelation2, get a general hint.
                if (para == "lable1")
                {
                    if (searchTypeInt == SearchType.ByRegisterNameAndDate)
                    { return "：年（无符号数方式输入，YYYY格式，例如2004）"; }

                    if (searchTypeInt == SearchType.ByDateTimeRelation)
                    { return "：为0为当天，1为昨天，2位前天，3为3天前，以此类推"; }

                    if (searchTypeInt == SearchType.ByPeriodDateTime)
                    { return "：依次表示查询起始的年月日时分秒"; }

                    return "：根据不同的查询方式，最多占用12个字";

                }
                else if(para == "lable2")
                {
                    if (searchTypeInt == SearchType.ByRegisterNameAndDate)
                    { return "：月（无符号数方式输入，MM格式，例如1~12）"; }
                    
                    if (searchTypeInt == SearchType.ByPeriodDateTime)
                    { return "：依次表示查询截止的年月日时分秒"; }
                    
                }
                else if(para == "lable3")
                {
                    if (searchTypeInt == SearchType.ByRegisterNameAndDate)
                    { return "：日（无符号数方式输入，DD格式，例如1~31）"; }
                }
            }
            else if (value is AddressInfo)
            {
                // A null or empty Abbreviation hides the bound element, and any other text shows
                // it.
                if (string.IsNullOrEmpty((value as AddressInfo).Abbreviation))
                {
                    return Visibility.Hidden;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
            return string.Empty;
        }
        public object ConvertBack(Object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
