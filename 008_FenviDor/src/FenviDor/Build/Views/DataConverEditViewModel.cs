/*
 * Holds the bindable state of a recipe-data edit screen built on Caliburn.Micro's Screen, so the
 * view refreshes through property-change notifications. A DataSet of recipe tables is kept in
 * RecipeDataSet, and the selectable recipes are kept in RecipeDrop. Choosing an entry sets
 * DataConverFormulaInfo, which finds the table named after that entry's ID, calls
 * AssignRowNumbers, binds the table to the view's grid and selects its last row. The same setter
 * shows the group-name field only when the entry's IsDisplayGroup is true. Both RecipeDataSet and
 * editView must be set before a matching entry is chosen.
 */
using Caliburn.Micro;
using FenviDor.Build.DataConverEdit;
using FenviDor.HMI.Formula;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Build.Views
{
    /// <summary>
    /// 增加修改配方数据VM
    /// </summary>
    public partial class DataConverEditViewModel : Screen
    {
        #region DataContext

        /// <summary>
        /// 查询of配方数据DataSet
        /// </summary>
        public DataSet RecipeDataSet
        {
            get => recipeDataSet;
            set
            {
                // The comparison is by reference, so assigning the same DataSet instance again
                // raises no notification, while a different instance with identical content does.
                if (value == recipeDataSet) return;
                recipeDataSet = value;
                NotifyOfPropertyChange(() => RecipeDataSet);
            }
        }

        /// <summary>
        /// 配方数据源
        /// </summary>
        public DataTable RecipeDataTable
        {
            get => recipeDataTable;
            set
            {
                if (value == recipeDataTable) return;
                recipeDataTable = value;
                NotifyOfPropertyChange(() => RecipeDataTable);
            }
        }

        /// <summary>
        /// 配方的list
        /// </summary>
        public List<DataConverFormulaInfo> RecipeDrop
        {
            get => recipeDropList;
            set
            {
                if (value == recipeDropList) return;
                recipeDropList = value;
                // Replacing the recipe list clears the serial number and group name fields, so
                // values entered for the previous list do not carry over.
                SerialNumber = "";
                GroupName = "";
                NotifyOfPropertyChange(() => RecipeDrop);
            }
        }

        /// <summary>
        /// 配方选择框
        /// </summary>
        public DataConverFormulaInfo DataConverFormulaInfo
        {
            get => selectedFormulaInfo;
            set
            {
                if (value == selectedFormulaInfo) return;
                selectedFormulaInfo = value;
                NotifyOfPropertyChange(() => DataConverFormulaInfo);

                // The grid's old source is detached and RecipeDataTable is reset to an empty table
                // before the search, so no rows from the previous recipe remain if no table
                // matches.
                if (editView?.RecipeDataDataGrid?.ItemsSource != null)
                {
                    editView.RecipeDataDataGrid.ItemsSource = null;
                }
                RecipeDataTable = new DataTable();

                // A null selection stops here, after the grid is emptied, and RecipeNameVisibile
                // keeps whatever value it had before.
                if (DataConverFormulaInfo == null) return;

                // RecipeDataSet is dereferenced without a null check, so it must be loaded before
                // any non-null entry is selected.
                foreach (var item in RecipeDataSet.Tables)
                {
                    var data = (DataTable)item;
                    // Tables are matched by name against the ID's string form; for example, an
                    // entry whose ID is 12 binds the table named "12". The break means only the
                    // first match is used.
                    if (data.TableName == DataConverFormulaInfo.ID.ToString())
                    {
                        RecipeDataTable = data;
                        AssignRowNumbers();
                        // Unlike the check above, editView is used here without a null check, so
                        // the view must already be attached when a matching entry is selected.
                        editView.RecipeDataDataGrid.ItemsSource = RecipeDataTable.DefaultView;
                        editView.RecipeDataDataGrid.Columns[0].IsReadOnly = true;//去掉可编辑
                        // This selects the last row of the default view, or null when the table
                        // has no rows.
                        DataSelection = RecipeDataTable.DefaultView.Cast<DataRowView>().LastOrDefault();
                        NotifyOfPropertyChange(() => DataSelection);
                        SerialNumber = "";
                        GroupName = "";
                        break;
                    }
                }

                // Visibility is stored as the enum's name string ("Collapsed" or "Visible"). It is
                // set even when no table matched the entry.
                RecipeNameVisibile = Visibility.Collapsed.ToString();
                if (DataConverFormulaInfo.IsDisplayGroup)
                {
                    RecipeNameVisibile = Visibility.Visible.ToString();
                }
            }
        }


        /// <summary>
        /// 获取配方数据类型
        /// </summary>
        public List<RecipeDataTypeInfo> RecipeDataType
        {
            get => _recipeDataType;
            set
            {
                if (value == _recipeDataType) return;
                _recipeDataType = value;
                NotifyOfPropertyChange(() => RecipeDataType);
            }
        }

        /// <summary>
        /// 获取数据类型内容
        /// </summary>
        public string DataTypeCountent
        {
            get => _dataTypeCountent;
            set
            {
                // Here string != compares content rather than reference, so assigning an equal
                // string raises no notification.
                if (value != _dataTypeCountent) 
                {
                    _dataTypeCountent = value;
                    NotifyOfPropertyChange(() => DataTypeCountent); 
                }
            }
        }

        /// <summary>
        /// 获取整数小数内容
        /// </summary>
        public string IntergerDecimalCountent
        {
            get => _intergerDecimalCountent;
            set
            {
                if (value != _intergerDecimalCountent) 
                {
                    _intergerDecimalCountent = value;
                    NotifyOfPropertyChange(() => IntergerDecimalCountent); ;
                }
                    
            }
        }


        /// <summary>
        /// 获取最大最小值内容
        /// </summary>
        public string MaxMinValueCountent
        {
            get => _maxMinValueCountent;
            set
            {
                if (value != _maxMinValueCountent) 
                { 
                    _maxMinValueCountent = value;
                    NotifyOfPropertyChange(() => MaxMinValueCountent);
                }
                    
            }
        }
        #endregion/.DataContext

        /// <summary>
        /// 选中的那行数据
        /// </summary>
        public DataRowView DataSelection
        {
            get => selectedRow;
            set
            {
                // There is no equality check, so every assignment raises a notification, even when
                // the same row is assigned again.
                selectedRow = value;

                NotifyOfPropertyChange(() => DataSelection);
            }
        }

        /// <summary>
        /// Holds the list of selected rows; like DataSelection, it notifies on every assignment.
        /// </summary>
        public List<DataRowView> AllDataSelection
        {
            get => allSelectedRows;
            set
            {
                allSelectedRows = value;

                NotifyOfPropertyChange(() => AllDataSelection);
            }
        }

        #region 控件Binding
        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNumber
        {
            get { return serialNumber; }
            set
            {
                // This setter and the other control-binding setters below always notify, without
                // comparing old and new values.
                serialNumber = value;
                NotifyOfPropertyChange(() => SerialNumber);
            }
        }

        public string GroupName
        {
            get { return groupName; }
            set
            {
                groupName = value;
                NotifyOfPropertyChange(() => GroupName);
            }
        }

        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                NotifyOfPropertyChange(() => Message);
            }
        }

        /// <summary>
        /// Drives whether the OK button is enabled; it starts as false from its field initializer.
        /// </summary>
        public bool OKEnabled
        {
            get => okEnabled;
            set
            {
                okEnabled = value;
                NotifyOfPropertyChange(() => OKEnabled);
            }
        }

        public string MessageVisibility
        {
            get => messageVisibility;
            set
            {
                messageVisibility = value;
                NotifyOfPropertyChange(() => MessageVisibility);
            }
        }

        /// <summary>
        /// Bound to the visibility of the group-name field; only the DataConverFormulaInfo setter
        /// changes it in this class.
        /// </summary>
        public string RecipeNameVisibile
        {
            get => recipeNameVisibility;
            set
            {
                recipeNameVisibility = value;
                NotifyOfPropertyChange(() => RecipeNameVisibile);
            }
        }

        private DataSet recipeDataSet;
        private DataTable recipeDataTable;
        private List<DataConverFormulaInfo> recipeDropList;
        private DataConverFormulaInfo selectedFormulaInfo;
        /// <summary>
        /// These four backing fields are public, so code outside the class can change them without
        /// raising any change notification.
        /// </summary>
        public List<RecipeDataTypeInfo> _recipeDataType;
        public string _dataTypeCountent;
        public string _intergerDecimalCountent;
        public string _maxMinValueCountent;
        private DataRowView selectedRow;
        private List<DataRowView> allSelectedRows;
        private string serialNumber;
        private string groupName;
        private string message;
        private bool okEnabled = false;
        private string messageVisibility;
        private string recipeNameVisibility;
        /// <summary>
        /// Gives the DataConverFormulaInfo setter direct access to RecipeDataDataGrid, so it can
        /// reset the grid's ItemsSource and column settings without going through bindings.
        /// </summary>
        private DataConverEditView editView;
        private static readonly string compressArguments;
        private Dictionary<string, string> dataTableFileNames;
        private bool isUpdating;

        #endregion
    }
}
