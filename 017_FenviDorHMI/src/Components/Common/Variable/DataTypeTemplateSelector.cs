/*
 * Picks the WPF data template for an item that is a DataType enum value, mapping each value to one
 * of thirteen template properties that are assigned from outside, usually in markup. A null item,
 * or a container that is not a FrameworkElement, yields null, which leaves WPF to fall back to its
 * default template. The four HexBin widths share one hex template. Any other enum value throws, so
 * a new DataType member needs its own case here.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi;

namespace FenviDor.Hmi.Components.Common.Variable
{
    public class DataTypeTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each property may be left unassigned, in which case SelectTemplate returns null for the
        /// matching data types.
        /// </summary>
        public DataTemplate Int32DataTemplate { get; set; }
        public DataTemplate UInt32DataTemplate { get; set; }
        public DataTemplate UInt16DataTemplate { get; set; }
        public DataTemplate Int16DataTemplate { get; set; }
        public DataTemplate BCD16DataTemplate { get; set; }
        public DataTemplate BCD32DataTemplate { get; set; }
        public DataTemplate FloatDataTemplate { get; set; }
        public DataTemplate HexDataTemplate { get; set; }
        public DataTemplate StringDataTemplate { get; set; }
        public DataTemplate DoubleDataTemplate { get; set; }
        public DataTemplate UInt64DataTemplate { get; set; }
        public DataTemplate Int64DataTemplate { get; set; }
        public DataTemplate BoolDataTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
            {
                return null;
            }
            // A direct cast, so an item that is not a boxed DataType throws InvalidCastException
            // instead of falling through to null.
            var dataType = (DataType)item;
            var element = container as FrameworkElement;
            // Only the container's type is checked; the element is not used after this test.
            if (element == null)
            {
                return null;
            }
            switch (dataType)
            {
                case DataType.Int16:
                    return Int16DataTemplate;
                case DataType.UInt16:
                    return UInt16DataTemplate;
                case DataType.Int32:
                    return Int32DataTemplate;
                case DataType.UInt32:
                    return UInt32DataTemplate;
                case DataType.BCD16:
                    return BCD16DataTemplate;
                case DataType.BCD32:
                    return BCD32DataTemplate;
                case DataType.Float:
                    return FloatDataTemplate;
                // HexBin8, HexBin16, HexBin32 and HexBin64 all share HexDataTemplate, so one
                // template must handle every width.
                case DataType.HexBin8:
                case DataType.HexBin16:
                case DataType.HexBin32:
                case DataType.HexBin64:
                    return HexDataTemplate;
                case DataType.AlphaNumeric:
                    return StringDataTemplate;
                case DataType.Double:
                    return DoubleDataTemplate;
                case DataType.UInt64:
                    return UInt64DataTemplate;
                case DataType.Int64:
                    return Int64DataTemplate;
                case DataType.Bool:
                    return BoolDataTemplate;
                default:
                    // Reached for numeric values outside the listed cases, reporting the raw
                    // integer and the enum type.
                    throw new InvalidEnumArgumentException(nameof(dataType), (int)dataType, typeof(DataType));
            }
        }
    }
}
