/*
 * Maps a HistoryDataSortOrder to the checked state of the option named by the parameter,
 * "Ascending" or "Descending". It maps a checked option back to that order. The parameter text is
 * compared exactly and is case-sensitive.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;

namespace FenviDor.Components.Converter
{
	public class HistoryDataSortOrderToBool:IValueConverter
	{
		/// <summary>
		/// 后台strut的赋值界面
		/// </summary>
		public object Convert(Object value, System.Type targetType, object parameter, CultureInfo culture)
		{
		    if (value==null)
		    {
		        return false;
		    }

		    HistoryDataSortOrder convertOrder=(HistoryDataSortOrder)value;
		    // The parameter must be set, because ToString is called on it directly. Its text
		    // decides which order this option stands for.
		    if (parameter.ToString()== "Ascending")
		    {
		        if(convertOrder== HistoryDataSortOrder.Ascending)
		        {
		        return true;
		        }
		        return false;
		    }

		    if (parameter.ToString() == "Descending")
		    {
		        if (convertOrder== HistoryDataSortOrder.Descending)
		        {
		            return true;
		        }
		        return false;
		    }

		    // Any parameter text other than the two order names returns null.
		    return null;
		}
		/// <summary>
		/// 界面的赋值给后台strut
		/// </summary>
		public object ConvertBack(Object value, System.Type targetType, object parameter, CultureInfo culture)
		{
		    // The value must be a bool, since ischeck.Value needs a non-null value. Only a check
		    // writes an order back. False returns UnsetValue, so the source keeps the order set
		    // through the other option.
		    bool? ischeck = (bool?)value;
		    if (parameter.ToString() == "Ascending")
		    {
		        if (ischeck.Value)
		        {
		            return HistoryDataSortOrder.Ascending;
		        }
		    }
		    else if(parameter.ToString() == "Descending")
		    {
		        if (ischeck.Value)
		        {
		            return HistoryDataSortOrder.Descending;
		        }
		    }

		    return DependencyProperty.UnsetValue;
		}
	}
}
