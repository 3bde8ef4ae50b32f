/*
 * Filters the recipe table by serial number and, when the recipe-name field is shown, by recipe
 * name, then shows the filtered copy in the grid and selects a matching row. It also tracks
 * multi-row grid selection and offers row and column match helpers. QueryRow builds its row filter
 * with BuildFilterExpression, which escapes user text through EscapeLikeValue.
 */
using FenviDor.Build.DataConverEdit;
using FenviDor.HMI.Formula;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using FenviDor.Hmi;
using FenviDor.Hmi.Common;
using ICSharpCode.Core;
using System.Windows;
using Caliburn.Micro;

namespace FenviDor.Build.Views
{
    public partial class DataConverEditViewModel : Screen
    {
        /// <summary>
        /// Runs once per type, so ArchiverPath is fixed to "7za.exe" under the base directory
        /// before any instance exists.
        /// </summary>
        static DataConverEditViewModel()
        {
            ArchiverPath = Path.Combine((string)ToPathString(GetBaseDirectory()), "7za.exe");
        }

        /// <summary>
        /// Does nothing when RecipeDataTable has no rows, and shows any exception in a message box.
        /// </summary>
        public void QueryRow()
        {
            string filter;
            DataView view;
            DataTable dataTable;
            try
            {
                if (RecipeDataTable.Rows.Count > 0)
                {
                    filter = BuildFilterExpression();

                    view = (DataView)ToDataView(RecipeDataTable);
                    if (!string.IsNullOrEmpty(filter))
                    {
                        view.RowFilter = filter;
                    }
                    // ToTable copies the filtered rows into a new table, so the grid is bound to
                    // that copy rather than to RecipeDataTable.
                    dataTable = view.ToTable();
                    editView.RecipeDataDataGrid.ItemsSource = dataTable.DefaultView;
                    editView.RecipeDataDataGrid.Columns[0].IsReadOnly = true;
                    if (dataTable.Rows.Count > 0)
                    {
                        // The first-column value of the last filtered row goes to the matcher, and
                        // the first row of RecipeDataTable's own view that the matcher accepts
                        // becomes DataSelection.
                        FirstColumnValueMatcher matcher = new FirstColumnValueMatcher();
                        matcher.dataRow = dataTable.Rows[dataTable.Rows.Count - 1][0];
                        DataSelection = RecipeDataTable.DefaultView.Cast<DataRowView>().Where(matcher.Matches5).FirstOrDefault();
                    }
                    RenumberRows();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private string BuildFilterExpression()
        {
            string filter;
            string SerialNumberName;
            string RecipeNumberName;
            SerialNumberName = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Serial.No}");
            // Starting from "1=1" lets every clause be appended with " AND " whether or not an
            // earlier clause was added. With SerialNumber "A1" and the name field hidden, the
            // result is "1=1 AND <serial column> like '%A1%'".
            filter = "1=1";
            if (!string.IsNullOrEmpty(SerialNumber))
            {
                filter = $"{filter} AND {SerialNumberName} like '%{EscapeLikeValue(SerialNumber)}%'";
            }
            if (RecipeNameVisibile == Visibility.Visible.ToString())
            {
                RecipeNumberName = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");
                if (!string.IsNullOrEmpty(GroupName))
                {
                    filter = $"{filter} AND  {RecipeNumberName} like '%{EscapeLikeValue(GroupName)}%'";
                }
            }
            return filter;
        }
        /// <summary>
        /// Wraps the wildcard and bracket characters in brackets and doubles single quotes, so
        /// "5%'x" becomes "5[%]''x".
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            StringBuilder builder = new StringBuilder(value.Length);
            foreach (char ch in value)
            {
                if (ch == '*' || ch == '%' || ch == '[' || ch == ']')
                {
                    builder.Append('[').Append(ch).Append(']');
                }
                else if (ch == '\'')
                {
                    builder.Append("''");
                }
                else
                {
                    builder.Append(ch);
                }
            }
            return builder.ToString();
        }
        /// <summary>
        /// When true, SelChanged leaves AllDataSelection unchanged.
        /// </summary>
        public bool MoneDel
        {
            get { return isInitialized; }
            set { isInitialized = value; }
        }
        public void SelChanged(object selItems)
        {
            try
            {
                if (MoneDel == false)
                {
                    // Resetting to an empty list first means a null selection, or a failed cast,
                    // leaves AllDataSelection empty.
                    AllDataSelection = new List<DataRowView>();
                    if (selItems == null)
                    {
                        return;
                    }
                    List<DataRowView> alldataSelection = ((System.Collections.IList)selItems).Cast<DataRowView>().ToList();
                    AllDataSelection = alldataSelection;
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Compares first columns as integers, so DataSelection must already be set.
        /// </summary>
        private bool MatchesSelectedRow(DataRow a)
        {
            return Convert.ToInt32(a[0]) == Convert.ToInt32(DataSelection.Row[0]);
        }
        private bool IsLastRecipeColumn(RecipeDataTypeInfo a)
        {
            // With a formula index of 3, this is true only when the table name is "2".
            return (Convert.ToInt32(GetFormulaIndex(a)) - 1).ToString() == RecipeDataTable.TableName;
        }
    }
}
