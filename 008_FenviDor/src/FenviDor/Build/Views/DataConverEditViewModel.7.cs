/*
 * Filters the recipe data table by serial number and, when the recipe name field is visible, also
 * by group name, then shows the result in the edit view's grid and re-selects a matching row. Grid
 * multi-selection is copied into AllDataSelection unless MoneDel (backed by isUpdating) is set. A
 * static constructor builds a path to 7za.exe under the base directory once for the type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using ICSharpCode.Core;
using Caliburn.Micro;
using FenviDor.HMI.Formula;


namespace FenviDor.Build.Views
{
    public partial class DataConverEditViewModel : Screen
    {
        /// <summary>
        /// 查询row
        /// </summary>
        public void QueryRow()
        {
            string strWhere;
            DataView _dataView;
            DataTable _table;
            try
            {
                // With no rows nothing is filtered, and the grid keeps its previous source.
                if (GetCollectionCount(RecipeDataTable.Rows) > 0)
                {
                    strWhere = BuildFilterExpression();

                    _dataView = (DataView)AsDataView(RecipeDataTable);
                    if (!IsEmptyText(strWhere))
                    {
                        SetRowFilter(_dataView, strWhere);
                    }
                    // The grid is bound to the table built from the filtered view, not to
                    // RecipeDataTable itself.
                    _table = (DataTable)ToTable2(_dataView);
                    editView.RecipeDataDataGrid.ItemsSource = _table.DefaultView;
                    editView.RecipeDataDataGrid.Columns[0].IsReadOnly = true;
                    if (GetCollectionCount(_table.Rows) > 0)
                    {
                        RowFilter filter = new RowFilter();
                        // The key is the first column of the last filtered row. It is looked up in
                        // the unfiltered default view, so DataSelection becomes null if no row
                        // matches.
                        filter.dataRow = _table.Rows[GetCollectionCount(_table.Rows) - 1][0];
                        DataSelection = RecipeDataTable.DefaultView.Cast<DataRowView>().Where(filter.MatchesRowView).FirstOrDefault();
                    }
                    AssignRowNumbers();
                }
            }
            catch (Exception e)
            {
                // Failures are shown as a message and not rethrown.
                ShowMessage(GetExceptionMessage(e));
            }
        }

        /// <summary>
        /// 获取查询条件
        /// </summary>
        /// <returns></returns>
        private string BuildFilterExpression()
        {
            string text = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Serial.No}");
            // Starting from 1=1 lets every condition be appended with AND. For example, serial A'1
            // gives 1=1 AND <serial column> like '%A''1%'.
            string restriction = "1=1";
            if (!IsBlank(SerialNumber))
            {
                restriction = restriction + " AND " + text + " like '%" + EscapeFilterValue(SerialNumber) + "%'";
            }

            string flag = RecipeNameVisibile;
            System.Windows.Visibility visible = Visibility.Visible;
            // Compares against the text Visible, since RecipeNameVisibile holds a string.
            if (flag == visible.ToString())
            {
                string nameColumn = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");
                if (!IsBlank(GroupName))
                {
                    restriction = restriction + " AND  " + nameColumn + " like '%" + EscapeFilterValue(GroupName) + "%'";
                }
            }
            return restriction;
        }

        private static string EscapeFilterValue(string value)
        {
            // Doubling single quotes keeps the value inside the filter literal. Null is returned
            // unchanged.
            return value == null ? value : value.Replace("'", "''");
        }

        public bool MoneDel
        {
            get { return isUpdating; }
            set { isUpdating = value; }
        }


        /// <summary>
        /// 选择当前row
        /// </summary>
        /// <param name="selItems"></param>
        public void SelChanged(object selItems)
        {
            try
            {
                // While MoneDel is true, selection changes are ignored and the previous
                // AllDataSelection stays.
                if (!MoneDel)
                {
                    AllDataSelection = new List<DataRowView>();
                    if (selItems != null)
                    {
                        // A selItems that is not a list of DataRowView throws, and the empty catch
                        // leaves AllDataSelection as the new empty list.
                        List<DataRowView> rows = (selItems as IList).Cast<DataRowView>().ToList();
                        AllDataSelection = rows;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        static DataConverEditViewModel()
        {
            compressArguments = (string)CombinePaths(ToPathName(GetBaseDirectory()), "7za.exe");
        }

        private bool IsLastRecipeType(RecipeDataTypeInfo m)
        {
            // An index of 3 matches a table named 2.
            return (ParseInt(GetRecipeIndex(m)) - 1).ToString() == RecipeDataTable.TableName;
        }

        private bool MatchesSelectedRow(DataRow w)
        {
            // Compares first columns as integers. DataSelection must be set first.
            return ToInt32Value(w[0]) == ToInt32Value(DataSelection.Row[0]);
        }
    }
}
