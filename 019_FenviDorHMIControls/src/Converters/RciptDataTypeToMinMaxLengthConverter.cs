/*
 * Gives a limit for a recipe field from the text of its data type and a length, through
 * DataTypeHelper.DataTypeToMinMaxLength. values[0] holds the data type text, values[1] the length
 * as an int, and the parameter names which MinMaxLength member to return. Inputs that do not fit
 * this shape, and types with no numeric limit, give 0 without calling the helper.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi;
using FenviDor.Hmi.Common;

namespace FenviDor.HMI.Controls.Converters
{
    public class RciptDataTypeToMinMaxLengthConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // Exactly two bound values are required, and both must be set.
            if (values.Length != 2 || values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
            {
                return 0;
            }

            // Blank text, the two date and time format strings, String and Bool give 0 directly.
            if (values[0].ToString() == "" || values[0].ToString() == "yyyy/mm/dd" ||
                values[0].ToString() == "hh:mm:ss" || values[0].ToString() == DataType.String.ToString() ||
                values[0].ToString() == DataType.Bool.ToString())
            {
                return 0;
            }
            // Bool is the result when the text matches no name in the chain below, and it is then
            // passed to the helper.
            DataType type = DataType.Bool;
            // Each branch compares the text with a DataType member's name, so the chain maps a
            // name such as "SixteenSign" to DataType.SixteenSign.
            if (values[0].ToString() == DataType.SixteenNoSign.ToString())
            {
                type = DataType.SixteenNoSign;
            }
            else if (values[0].ToString() == DataType.SixteenSign.ToString())
            {
                type = DataType.SixteenSign;

            }
            else if (values[0].ToString() == DataType.ThirtyTwoNoSign.ToString())
            {
                type = DataType.ThirtyTwoNoSign;

            }
            else if (values[0].ToString() == DataType.ThirtyTwoSign.ToString())
            {
                type = DataType.ThirtyTwoSign;

            }
            else if (values[0].ToString() == DataType.SixteenBitBCD.ToString())
            {
                type = DataType.SixteenBitBCD;
            }
            else if (values[0].ToString() == DataType.ThritytwoBitBCD.ToString())
            {
                type = DataType.ThritytwoBitBCD;
            }
            else if (values[0].ToString() == DataType.Single.ToString())
            {
                type = DataType.Single;
            }
            else if (values[0].ToString() == DataType.Double.ToString())
            {
                type = DataType.Double;
            }
            else if (values[0].ToString() == DataType.String.ToString())
            {
                type = DataType.String;
            }
            else if (values[0].ToString() == DataType.Bool.ToString())
            {
                type = DataType.Bool;
            }
            else if (values[0].ToString() == DataType.RelativeUint32.ToString())
            {
                type = DataType.RelativeUint32;
            }
            else if (values[0].ToString() == DataType.RelativeInt32.ToString())
            {
                type = DataType.RelativeInt32;
            }
            else if (values[0].ToString() == DataType.RelativeFloat32.ToString())
            {
                type = DataType.RelativeFloat32;
            }
            else if (values[0].ToString() == DataType.RealTime.ToString())
            {
                type = DataType.RealTime;
            }
            else if (values[0].ToString() == DataType.DateTime.ToString())
            {
                type = DataType.DateTime;
            }
            else if (values[0].ToString() == DataType.Time.ToString())
            {
                type = DataType.Time;
            }

            // values[1] must be a boxed int, or the unboxing cast throws.
            int len = (int)values[1];
            // A null parameter throws here.
            string val = parameter.ToString();
            // The parameter text must be the name of a MinMaxLength member, or Enum.Parse throws.
            // Example: values ("SixteenSign", 2) with parameter P call the helper with the member
            // named P, DataType.SixteenSign and 2.
            return DataTypeHelper.DataTypeToMinMaxLength((MinMaxLength)Enum.Parse(typeof(MinMaxLength), val), type, len);


        }


      


        /// <summary>
        /// Conversion back is not supported.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
