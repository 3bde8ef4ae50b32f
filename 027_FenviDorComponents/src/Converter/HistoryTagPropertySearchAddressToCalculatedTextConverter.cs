/*
 * Produces the register range labels shown for a history-data query's search address, choosing the
 * text by the converter parameter "label1", "label2" or "label3". For area searches, detected
 * through SearchType on the address's parent HistoryDataQueryInfo, label1 and label2 show ranges;
 * otherwise each label shows a single register. A label address uses fixed LW numbers, and any
 * other address is offset from MainAddress.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using Csla.Core;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Converter
{
    public class HistoryTagPropertySearchAddressToCalculatedTextConverter : Control, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return string.Empty;

            // The parameter must be non-null and the value must be an AddressInfo, because
            // addressInfo is dereferenced below without a check.
            var s = parameter.ToString();
            var addressInfo = value as AddressInfo;
            if (s == "label1")
            {
                //查询类型为区间时显示格式不同
                var searchType = ((addressInfo.Parent) as HistoryDataQueryInfo).SearchType;
                if (searchType == SearchType.AreaSearch)
                {
                    if (addressInfo.IsLabelAddress)
                    {
                        return addressInfo.Abbreviation + " ~ " + "LW5";
                    }
                    var lwAddress = addressInfo.MainAddress;
                    // Example: MainAddress 100 in an area search gives "LW100 ~ LW105".
                    return "LW" + lwAddress + " ~ " + "LW" + (lwAddress + 5);
                }
                return addressInfo.Abbreviation;
            }
            if (s == "label2")
            {
                //查询类型为区间时显示格式不同
                var searchType = ((addressInfo.Parent) as HistoryDataQueryInfo).SearchType;
                if (searchType == SearchType.AreaSearch)
                {
                    if (addressInfo.IsLabelAddress)
                    {
                        return "LW6" + " ~ " + "LW10";
                    }
                    var lwAddress = addressInfo.MainAddress;
                    return "LW" + (lwAddress + 6) + " ~ " + "LW" + (lwAddress + 10 + 1);
                }
                if (addressInfo.IsLabelAddress)
                {
                    return "LW1";
                }
                // Outside an area search, label2 and label3 name the next two registers:
                // MainAddress 100 gives LW101 and LW102.
                return "LW" + (addressInfo.MainAddress + 1);
            }
            if (s == "label3")
            {
                if (addressInfo.IsLabelAddress)
                {
                    return "LW2";
                }
                return "LW" + (addressInfo.MainAddress + 2);
            }
            // Any other parameter text gives an empty string.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
