/*
 * Gives the view model static helpers that take plain object arguments, cast them to a dialog,
 * data-table, message or recipe type, and do one operation on each. It also holds nested helpers:
 * a natural-order string comparer, a digit-by-digit integer formatter, and small matcher objects.
 * Each matcher keeps a table name or header and tests a recipe entry by turning its one-based
 * Index into a zero-based string. The matchers' methods have predicate signatures, and
 * DelegateCache pairs a shared instance with static delegate fields of matching signatures.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using Caliburn.Micro;
using Torvoto;
using Torvoto.Presentation.Services;
using FenviDor.Build.DataConverEdit;
using FenviDor.HMI.Formula;

namespace FenviDor.Build.Views
{
    public partial class DataConverEditViewModel : Screen
    {
        internal static void SetOverwritePrompt(object dialog, bool value)
        {
            ((SaveFileDialog)dialog).OverwritePrompt = value;
        }

        internal static void SetCheckPathExists(object dialog, bool value)
        {
            ((FileDialog)dialog).CheckPathExists = value;
        }

        /// <summary>
        /// Returns the column at a zero-based position, boxed as object for callers that hold the
        /// collection untyped.
        /// </summary>
        internal static object GetColumnAt(object columns, int index)
        {
            return ((DataColumnCollection)columns)[index];
        }

        internal static void SetColumnReadOnly2(object column, bool value)
        {
            ((DataColumn)column).ReadOnly = value;
        }

        /// <summary>
        /// Counts a List of DataRow; GetRowViewCount below does the same for a List of DataRowView,
        /// so callers must pass the matching list type.
        /// </summary>
        internal static int GetRowCount(object rows)
        {
            return ((List<DataRow>)rows).Count;
        }

        /// <summary>
        /// Convert.ToUInt64 gives 0 for a null string, throws FormatException for non-numeric text
        /// and OverflowException for negative or too-large values.
        /// </summary>
        internal static ulong ParseUInt64(object text)
        {
            return Convert.ToUInt64((string)text);
        }

        internal static int GetRowViewCount(object rows)
        {
            return ((List<DataRowView>)rows).Count;
        }

        /// <summary>
        /// Passes every argument straight through to MessageService.Show after casting the text
        /// arguments to string, and returns its result.
        /// </summary>
        internal static MessageBoxResult ShowMessage(object message, object caption, MessageBoxButton button, MessageBoxImage image, MessageBoxResult defaultResult, bool flag)
        {
            return MessageService.Show((string)message, (string)caption, button, image, defaultResult, flag);
        }

        internal static object GetRowViewAt(object rowView, int index)
        {
            return ((DataRowView)rowView)[index];
        }

        internal static void RemoveRow(object rows, object row)
        {
            ((DataRowCollection)rows).Remove((DataRow)row);
        }

        internal static void ClearRows(object rows)
        {
            ((DataRowCollection)rows).Clear();
        }

        internal static object AsDataView(object table)
        {
            return ((DataTable)table).AsDataView();
        }

        internal static void SetRowFilter(object view, object filter)
        {
            ((DataView)view).RowFilter = (string)filter;
        }

        internal static object ToTable2(object view)
        {
            return ((DataView)view).ToTable();
        }

        internal static bool IsBlank(object text)
        {
            return string.IsNullOrWhiteSpace((string)text);
        }

        internal static object GetBaseDirectory()
        {
            return PathManager.BaseDirectory;
        }

        /// <summary>
        /// Goes through PathName's explicit conversion to string, then boxes the string as object.
        /// </summary>
        internal static object ToPathName(object value)
        {
            return (string)(PathName)value;
        }

        internal static object GetRecipeIndex(object info)
        {
            return ((RecipeDataTypeInfo)info).Index;
        }

        /// <summary>
        /// Holds an int and prints it by peeling off decimal digits.
        /// </summary>
        private class BcdValueHolder
        {
            private int currentValue;

            public int Value
            {
                get
                {
                    return currentValue;
                }
                set
                {
                    currentValue = value;
                }
            }

            /// <summary>
            /// Builds the text from the lowest digit up, prepending each one: 305 gives 5, then 0,
            /// then 3, so "305". A value of zero or below skips the loop and yields an empty
            /// string.
            /// </summary>
            public override string ToString()
            {
                string text = "";
                int remaining = currentValue;
                while (remaining > 0)
                {
                    int digit = remaining % 10;
                    text = digit.ToString() + text;
                    remaining /= 10;
                }
                return text;
            }
        }

        /// <summary>
        /// Orders strings so that runs of digits compare by numeric value, placing "Tab9" before
        /// "Tab10".
        /// </summary>
        public class NaturalStringComparer : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                // A null on either side counts as equal rather than ordering nulls first.
                if (x == null || y == null)
                {
                    return 0;
                }
                // Spaces are removed first, and the capturing group keeps the digit runs in the
                // split result: "Tab10" becomes "Tab", "10", "".
                string[] xParts = Regex.Split(x.Replace(" ", ""), "(\\d+)");
                string[] yParts = Regex.Split(y.Replace(" ", ""), "(\\d+)");
                for (int i = 0; ; i++)
                {
                    if (i == xParts.Length && i == yParts.Length)
                    {
                        return 0;
                    }
                    // When every part so far matched, the string with fewer parts sorts first.
                    if (i == xParts.Length)
                    {
                        return -1;
                    }
                    if (i == yParts.Length)
                    {
                        return 1;
                    }
                    if (xParts[i] != yParts[i])
                    {
                        int xNumber;
                        int yNumber;
                        // Numeric compare only when both parts parse as int; "10" against "9"
                        // gives 10 against 9, so positive. Digit runs too long for int fall
                        // through to the text compare.
                        if (int.TryParse(xParts[i], out xNumber) && int.TryParse(yParts[i], out yNumber))
                        {
                            return xNumber.CompareTo(yNumber);
                        }
                        // Non-numeric parts compare ordinally, ignoring case.
                        return string.Compare(xParts[i], yParts[i], StringComparison.OrdinalIgnoreCase);
                    }
                }
            }
        }

        private sealed class ColumnDataMatcher
        {
            public string index;

            public string Header;

            internal bool MatchesIndexAndHeader(RecipeDataTypeInfo x)
            {
                // Recipe Index is one-based while the stored index is zero-based: Index 3 matches
                // index "2", and the name must equal Header too.
                return (Convert.ToInt32(x.Index) - 1).ToString() == index && x.Name == Header;
            }
        }

        private sealed class CellContext
        {
            public string Header;

            public DataConverEditViewModel owner;

            internal bool MatchesTableAndHeader(RecipeDataTypeInfo x)
            {
                // Same zero-based match as above, but against the owner's current RecipeDataTable
                // name instead of a stored index.
                return (Convert.ToInt32(x.Index) - 1).ToString() == owner.RecipeDataTable.TableName && x.Name == Header;
            }
        }

        private sealed class FormulaTab
        {
            public string tabNames;

            public Func<RecipeDataTypeInfo, bool> recipeFilter;

            internal bool MatchesTableName(DataTable table)
            {
                return table.TableName == tabNames;
            }

            /// <summary>
            /// Matches the recipe whose Index minus one, as a string, equals tabNames; Index 1
            /// matches tab "0".
            /// </summary>
            internal bool MatchesIndex(RecipeDataTypeInfo x)
            {
                return (Convert.ToInt32(x.Index) - 1).ToString() == tabNames;
            }
        }

        [Serializable]
        private sealed class DelegateCache
        {
            public static readonly DataConverEditViewModel.DelegateCache Instance = new DataConverEditViewModel.DelegateCache();

            public static Func<string, string> IdentityNameFunc;

            public static Func<string, bool> IsJsonFileFunc;

            public static Func<string, string> IdentityTitleFunc;

            internal string IdentityName(string x)
            {
                return x;
            }

            internal bool IsJsonFile(string file)
            {
                // GetExtension includes the dot, and ToLower lets ".JSON" match as well.
                return Path.GetExtension(file).ToLower() == ".json";
            }

            internal string IdentityTitle(string x)
            {
                return x;
            }
        }

        private sealed partial class DataConverHelpers
        {
            public DataTable item;

            internal bool MatchesFormula(DataConverFormulaInfo x)
            {
                // Compares the formula's id from GetFormulaId with the value ParseInt gives for
                // the held table's name.
                return GetFormulaId(x) == ParseInt(GetTableName(item));
            }

            internal bool MatchesRecipe(RecipeDataTypeInfo x)
            {
                // Applies the same one-based to zero-based index match, against the held table's
                // name.
                return StringEquals((ParseInt(GetRecipeIndex(x)) - 1).ToString(), GetTableName(item));
            }
        }
    }
}
