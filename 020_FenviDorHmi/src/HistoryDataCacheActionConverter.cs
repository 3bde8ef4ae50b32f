/*
 * Turns a HistoryDataCacheAction value into its localized label through the TypeConverter
 * mechanism. Only ConvertTo is overridden, and it always returns a resource string.
 */
using System;
using System.Windows;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi
{
    public class HistoryDataCacheActionConverter : System.ComponentModel.TypeConverter
    {
        /// <summary>
        /// The destination type, culture and context are ignored. The value must be a boxed
        /// HistoryDataCacheAction, and anything other than DeleteOldRecord, including an unnamed
        /// number, is shown with the Discard label.
        /// </summary>
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            switch ((HistoryDataCacheAction)value)
            {
                case HistoryDataCacheAction.DeleteOldRecord:
                    return StringParser.Parse("${res:FenviDor.HMI.Controls.HistoryDataSaveBox_DeleteOldRecord}");
                case HistoryDataCacheAction.Discard:
                    return StringParser.Parse("${res:FenviDor.HMI.Controls.HistoryDataSaveBox_Discard}");
                default: return StringParser.Parse("${res:FenviDor.HMI.Controls.HistoryDataSaveBox_Discard}");
            }
        }
    }
}
