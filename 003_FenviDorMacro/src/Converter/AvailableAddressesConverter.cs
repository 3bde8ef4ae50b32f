/*
 * Narrows a MacroAddressInfo list, taken from the first bound value, to the entries whose
 * AddressType IsCompatibleWith the MacroAddressType bound second.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Macro.Converter
{
    public class AvailableAddressesConverter : ValueConverter<AvailableAddressesConverter>
    {
        #region Overrides of LambdaConverter

        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var addrlist = values[0] as IEnumerable<MacroAddressInfo>;
            // A missing or wrong-typed input gives UnsetValue, so the binding falls back instead
            // of showing an empty list.
            if (addrlist==null) return DependencyProperty.UnsetValue;
            object addrtypeobj = values[1];
            if (!(addrtypeobj is MacroAddressType)) return DependencyProperty.UnsetValue;
            var addrtype = (MacroAddressType) addrtypeobj;
            // Returns a deferred LINQ query, which is re-run each time the target enumerates it.
            return addrlist.Where(x => x.AddressType.IsCompatibleWith(addrtype));
        }

        #endregion
    }
}
