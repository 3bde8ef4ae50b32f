/*
 * Supplies the edit view model with a natural-order string comparer, a small digit-to-text helper
 * and a set of static accessors that take every argument as object. Each accessor casts its
 * arguments to one concrete dialog, data or service type and forwards to a single property or
 * call. A wrong argument type surfaces as an InvalidCastException at that cast. The helpers share
 * no state.
 */
namespace FenviDor.Build.Views {
    #region 引用命名空间

    using Caliburn.Micro;
    using Torvoto.Core;
    using FenviDor.HMI.Formula;
    using Torvoto.Presentation.Services;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Runtime.CompilerServices;
    #endregion
    public partial class DataConverEditViewModel : Screen {
        /// <summary>
        /// Holds one integer and renders it as decimal text.
        /// </summary>
        private class DigitStringBuilder {
            private int digitValue;
            public int Value {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    return digitValue;
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    digitValue = value;
                }
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public override string ToString() {
                string text = "";
                int remaining = digitValue;
                while (remaining > 0) {
                    int digit = remaining % 10;
                    text = digit.ToString() + text;
                    remaining /= 10;
                }
                return text;
            }
        }

        #region 方法

        /// <summary>
        /// Orders strings so that embedded numbers compare by value. With this comparer "item9"
        /// sorts before "item10".
        /// </summary>
        public class NaturalStringComparer : IComparer<string> {
            #region 方法
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public int Compare(string x, string y) {
                // If either side is null, the pair counts as equal, including null against a
                // non-null string.
                if (x == null || y == null) {
                    return 0;
                }
                // Spaces are removed first. The capturing group keeps the digit runs in the
                // result, so "item10" splits into "item", "10" and "". A string that starts with a
                // digit yields a leading empty part.
                string[] xParts = Regex.Split(x.Replace(" ", ""), "(\\d+)");
                string[] yParts = Regex.Split(y.Replace(" ", ""), "(\\d+)");
                for (int i = 0; ; i++) {
                    // When every part so far is equal, the string with fewer parts sorts first.
                    if (i == xParts.Length) {
                        return i == yParts.Length ? 0 : -1;
                    }
                    if (i == yParts.Length) {
                        return 1;
                    }
                    if (xParts[i] != yParts[i]) {
                        int xNumber, yNumber;
                        // Both parts must parse as int to compare by value: in "item9" against
                        // "item10", 9 is less than 10. A digit run too large for int falls through
                        // to the text comparison.
                        if (int.TryParse(xParts[i], out xNumber) && int.TryParse(yParts[i], out yNumber)) {
                            return xNumber.CompareTo(yNumber);
                        }
                        // Text parts compare ordinally, ignoring case.
                        return string.Compare(xParts[i], yParts[i], StringComparison.OrdinalIgnoreCase);
                    }
                }
            }
            #endregion
        }
        #endregion
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetOverwritePrompt(object a, bool b) {
            ((SaveFileDialog)(a)).OverwritePrompt = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCheckPathExists(object a, bool b) {
            ((FileDialog)(a)).CheckPathExists = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetColumnAt(object a, int b) {
            return ((DataColumnCollection)(a))[b];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetColumnReadOnly2(object a, bool b) {
            ((DataColumn)(a)).ReadOnly = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetRowCount(object a) {
            return ((List<DataRow>)(a)).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ulong ParseUInt64(object a) {
            // Convert.ToUInt64 returns 0 for a null string. It throws FormatException for
            // non-digit text and OverflowException when the value is out of range.
            return Convert.ToUInt64((string)a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetViewRowCount(object a) {
            return ((List<DataRowView>)(a)).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static MessageBoxResult ShowMessage(object a, object b, MessageBoxButton c, MessageBoxImage f, MessageBoxResult g, bool i) {
            return MessageService.Show((string)a, (string)b, c, f, g, i);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRowViewAt(object a, int b) {
            // Indexes the row view by column position, not by row.
            return ((DataRowView)(a))[b];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveRow(object a, object b) {
            ((DataRowCollection)((object)a)).Remove((DataRow)((object)b));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearRows(object a) {
            ((DataRowCollection)(a)).Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToDataView(object a) {
            // Gives a DataView over the table, so a filter set on the view leaves the table's rows
            // untouched.
            return DataTableExtensions.AsDataView((DataTable)(a));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRowFilter(object a, object b) {
            ((DataView)(a)).RowFilter = (string)b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToDataTable(object a) {
            // Copies only the rows the view currently shows, after its filter, into a new
            // DataTable.
            return ((DataView)(a)).ToTable();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsBlank(object a) {
            // True for null, empty or whitespace-only text.
            return string.IsNullOrWhiteSpace((string)a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBaseDirectory() {
            return PathManager.BaseDirectory;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToPathString(object a) {
            return (string)((Torvoto.PathName)(a));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFormulaIndex(object a) {
            // The index is returned as object, so a value-type index is boxed.
            return ((RecipeDataTypeInfo)(a)).Index;
        }
    }
}
