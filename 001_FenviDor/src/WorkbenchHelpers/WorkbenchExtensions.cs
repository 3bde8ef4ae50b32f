/*
 * Provides extension helpers that write conversion messages to workbench output and look up window
 * or macro Guids by index, logging a description when a lookup comes back empty.
 */
using Fd2000Conversion;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Workbench;
using ICSharpCode.AvalonEdit.Highlighting;
using System;

namespace WorkbenchHelpers
{
    internal static class WorkbenchExtensions
    {
        /// <summary>
        /// Writes one line as fileName(line,column):message. For example, "a.txt", 3, 7, "bad"
        /// gives "a.txt(3,7):bad". A null message formats as empty text.
        /// </summary>
        public static void AppendLocatedMessage([NotNull] this IOutputCategory outputCategory, [NotNull] string fileName, int line, int column, object message)
        {
            if (outputCategory == null)
            {
                throw new ArgumentNullException("outputCategory");
            }
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            outputCategory.AppendLine(string.Format("{0}({1},{2}):{3}", new object[]
            {
                fileName,
                line,
                column,
                message
            }));
        }

        /// <summary>
        /// Looks up the window Guid for the index. When IsEmpty reports the result empty, it writes
        /// the description to the output category but still returns that empty value, so callers
        /// must check it. The description is cast to string, so it must be a string or null.
        /// </summary>
        public static Guid ResolveId([NotNull] this HmiProjectConverter transformationContext, int expression, object description)
        {
            if (transformationContext == null)
            {
                throw new ArgumentNullException("transformationContext");
            }
            var address = transformationContext.GetWindowGuid(expression);
            if(address.IsEmpty())
            {
                transformationContext.OutputCategory.AppendLine((RichText)(string)description);
            }
            return address;
        }

        /// <summary>
        /// Works like ResolveId but uses GetMacroGuid. A failed lookup is logged and the empty
        /// result is still returned.
        /// </summary>
        public static Guid ResolveIdByIndex([NotNull] this HmiProjectConverter transformationContext, int expression, object description)
        {
            if (transformationContext == null)
            {
                throw new ArgumentNullException("transformationContext");
            }
            var constant = transformationContext.GetMacroGuid(expression);
            if (constant.IsEmpty())
            {
                transformationContext.OutputCategory.AppendLine((RichText)(string)description);
            }
            return constant;
        }
    }
}
