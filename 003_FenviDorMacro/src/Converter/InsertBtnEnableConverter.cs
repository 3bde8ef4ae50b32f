/*
 * Enables an insert button only when the first bound value is a Document and the second is an
 * InputHelperItem with non-empty Code; any other combination gives false.
 */
using System;
using System.Globalization;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Macro.Converter
{
    public class InsertBtnEnableConverter : ValueConverter<InsertBtnEnableConverter>
    {
        #region Overrides of LambdaConverter

        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var document = values[0] as Document;
            var item = values[1] as InputHelperItem;
            if (document == null || item == null||string.IsNullOrEmpty(item.Code)) return false;

            return true;
        }

        #endregion

        #region Overrides of MarkupExtension

        /// <summary>
        /// XAML markup gets the base class's Instance, not this object.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }

        #endregion
    }
}
