/*
 * Maps an operate-log SortOrder to the checked state of the option named by the parameter,
 * "Ascending" or "Descending". It maps a checked option back to that order. This mirrors
 * HistoryDataSortOrderToBool for a different enum.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.OperateLogPart;


namespace FenviDor.Components.Converter
{
	public class SortOrderToBoolConverter:IValueConverter
	{
        
		public object Convert(Object value, System.Type targetType, object parameter, CultureInfo culture)
		{
		    if (value==null)
		    {
		        return false;
		    }
		    SortOrder convertOrder=(SortOrder)value;
		    // The parameter must be set, since ToString is called on it. Its exact, case-sensitive
		    // text picks the order this option represents.
		    if (parameter.ToString()== "Ascending")
		    {
		        if(convertOrder== SortOrder.Ascending)
		        {
		        return true;
		        }
		        return false;
		    }

		    if (parameter.ToString() == "Descending")
		    {
		        if (convertOrder == SortOrder.Descending)
		        {
		            return true;
		        }
		        return false;
		    }

		    // Any parameter text other than the two order names returns null.
		    return null;

		}

		public object ConvertBack(Object value, System.Type targetType, object parameter, CultureInfo culture)
		{
		    // The value must be a non-null bool. Only true writes an order, and false returns
		    // UnsetValue so the other option's order stays in place.
		    bool? ischeck = (bool?)value;
		    if (parameter.ToString() == "Ascending")
		    {
		        if (ischeck.Value)
		        {
		            return SortOrder.Ascending;
		        }
		    }
		    else if(parameter.ToString() == "Descending")
		    {
		        if (ischeck.Value)
		        {
		            return SortOrder.Descending;
		        }
		    }

		    return DependencyProperty.UnsetValue;
		}
	}
}
