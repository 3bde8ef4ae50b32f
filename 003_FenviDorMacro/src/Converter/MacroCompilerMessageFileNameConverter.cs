/*
 * Picks the file name shown for a compiler TaskItem: the macro's NameWithSuffix for source-file
 * messages, a fixed "macro.h" for header-file messages, otherwise the message's own FileName.
 */
using System;
using System.Globalization;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Macro.Converter
{
    public class MacroCompilerMessageFileNameConverter : ValueConverter<MacroCompilerMessageFileNameConverter>
    {
        #region Overrides of LambdaConverter

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var m = value as TaskItem;
            // The source check runs first, so an item flagged as both shows the macro name.
            if (m.IsSourceFile)
            {
                return m.Macro.NameWithSuffix;
            }
            if (m.IsHeaderFile)
            {
                return "macro.h";
            }
            return m.FileName;
        }

        #endregion
    }
}
