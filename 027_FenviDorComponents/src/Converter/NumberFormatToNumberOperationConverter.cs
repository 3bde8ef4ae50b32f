/*
 * Decides whether an operation control is enabled for a numeric data type, with the converter
 * parameter choosing which rule applies. With "PerAndZoom", the four unsigned binary types disable
 * it. With any other parameter, the two PerAndZoom hex-address types disable it. A null value
 * returns true without reading the parameter.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.NumericCharPart;


namespace FenviDor.Components.Converter
{
    public class NumberFormatToNumberOperationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isEnabled = true;

            if (value != null)
            {

                // The comparison is exact and case-sensitive, so "perandzoom" falls to the else
                // rule. A null parameter with a non-null value throws here.
                if (parameter.ToString() == "PerAndZoom")   
                {
                    NumericCharDataType param = (NumericCharDataType)value;

                    if (param == NumericCharDataType.UnsignedIntBin8
                        || param == NumericCharDataType.UnsignedIntBin16
                        || param == NumericCharDataType.UnsignedIntBin32
                        || param == NumericCharDataType.UnsignedIntBin64)
                    {
                        isEnabled = false;
                    }
                    else
                    {
                        isEnabled = true;
                    }
                }
                else                                        
                {
                    // For example, UnsignedIntBin8 gives false under "PerAndZoom" but true under
                    // any other parameter.
                    NumericCharDataType param = (NumericCharDataType)value;

                    if (param == NumericCharDataType.UnsignedIntPerAndZoomWith8HexAddress
                        || param == NumericCharDataType.UnsignedIntPerAndZoomWith16HexAddress)
                    {
                        isEnabled = false;
                    }
                    else
                    {
                        isEnabled = true;
                    }
                }

            }

            return isEnabled;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
