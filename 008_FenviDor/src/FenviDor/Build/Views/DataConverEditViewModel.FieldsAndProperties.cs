/*
 * Holds the bindable state of the data conversion editor: a set of recipe tables, the list of
 * formulas to choose from, the selected rows, and the texts and visibility strings for the view.
 * Every property setter raises Caliburn's change notification so bound controls refresh, and
 * several setters first skip unchanged values. Choosing a formula is the central path. Its setter
 * looks up the table named after the formula's Id in RecipeDataSet, numbers its rows, binds it to
 * the view's data grid and selects its last row. The constructor fills each collection before the
 * formula is set, so that lookup does not meet a null set there.
 */
using System.Windows.Controls;
using Caliburn.Micro;
using FenviDor.Build.DataConverEdit;
using FenviDor.Build.Views;
using FenviDor.HMI.Formula;
using ICSharpCode.Core;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

namespace FenviDor.Build.Views
{
    public partial class DataConverEditViewModel : Screen
    {
        #region Property
        /// <summary>
        /// Tables in this set are matched to formulas by name: the formula setter picks the table
        /// whose TableName equals the formula's Id as a string.
        /// </summary>
        private DataSet recipeDataSet;
        private DataTable recipeDataTable;
        private List<DataConverFormulaInfo> recipeDropItems;
        private DataConverFormulaInfo dataConverFormula;
        public List<RecipeDataTypeInfo> _recipeDataType;
        public string _dataTypeCountent;
        public string _intergerDecimalCountent;
        public string _maxMinValueCountent;
        private DataRowView dataSelection;
        private List<DataRowView> allSelectedRows;
        private string serialNumber;
        private string groupName;
        private string message;
        private bool okEnabled;
        private string messageVisibility;
        private string recipeNameVisibility;
        /// <summary>
        /// The view whose RecipeDataDataGrid the formula setter rebinds. It must be assigned before
        /// a formula with a matching table is chosen, because that path uses it without a null
        /// check.
        /// </summary>
        DataConverEditView editView;
        private static readonly string ArchiverPath;
        private Dictionary<string, string> RecipeFileMap;
        private bool isInitialized;
        public DataSet RecipeDataSet
        {
            get { return recipeDataSet; }
            set
            {
                // This is a reference comparison. Assigning the same DataSet instance raises no
                // notification, but a different set with equal contents does.
                if (value == recipeDataSet)
                    return;
                recipeDataSet = value;
                NotifyOfPropertyChange(() => RecipeDataSet);
            }
        }
        public DataTable RecipeDataTable
        {
            get { return recipeDataTable; }
            set
            {
                if (value == recipeDataTable)
                    return;
                recipeDataTable = value;
                NotifyOfPropertyChange(() => RecipeDataTable);
            }
        }
        public List<DataConverFormulaInfo> RecipeDrop
        {
            get { return recipeDropItems; }
            set
            {
                // A new formula list also clears SerialNumber and GroupName, so neither carries
                // over from before the list changed.
                if (value == recipeDropItems)
                    return;
                recipeDropItems = value;
                this.SerialNumber = "";
                this.GroupName = "";
                NotifyOfPropertyChange(() => RecipeDrop);
            }
        }
        public DataConverFormulaInfo DataConverFormulaInfo
        {
            get { return dataConverFormula; }
            set
            {
                if (value == dataConverFormula)
                    return;
                dataConverFormula = value;
                NotifyOfPropertyChange(() => DataConverFormulaInfo);
                // The grid is unbound before the table is replaced, and the table is reset to an
                // empty one. A formula with no matching table therefore leaves an empty table and
                // an unbound grid.
                if (this.editView?.RecipeDataDataGrid?.ItemsSource != null)
                    this.editView.RecipeDataDataGrid.SetValue(ItemsControl.ItemsSourceProperty, null);
                RecipeDataTable = new DataTable();
                // A null formula stops here, so RecipeNameVisibile keeps its previous value on
                // this path.
                if (DataConverFormulaInfo == null)
                    return;
                foreach (DataTable recipeDataTable in RecipeDataSet.Tables)
                {
                    // For example, a formula whose Id prints as 3 picks the table named "3". With
                    // no match the loop ends without binding, and DataSelection keeps its old
                    // value.
                    if (recipeDataTable.TableName == dataConverFormula.Id.ToString())
                    {
                        RecipeDataTable = recipeDataTable;
                        // The rows are numbered (column 0) before the table is bound to the grid, so the grid
                        // builds its columns from the prepared table.
                        RenumberRows();
                        editView.RecipeDataDataGrid.SetValue(ItemsControl.ItemsSourceProperty, RecipeDataTable.DefaultView);
                        // Column 0 holds the row numbers written by RenumberRows, so it is locked
                        // against editing.
                        editView.RecipeDataDataGrid.Columns[0].IsReadOnly = true;
                        // The last row starts out selected. LastOrDefault gives null for a table
                        // with no rows.
                        DataSelection = RecipeDataTable.DefaultView.Cast<DataRowView>().LastOrDefault();
                        NotifyOfPropertyChange(() => DataSelection);
                        this.SerialNumber = "";
                        this.GroupName = "";
                        break;
                    }
                }
                // Visibility is kept as the enum name string, "Collapsed" or "Visible", for
                // binding. The recipe name is shown only when the chosen formula has
                // IsDisplayGroup set.
                RecipeNameVisibile = Visibility.Collapsed.ToString();
                if (dataConverFormula.IsDisplayGroup)
                    RecipeNameVisibile = Visibility.Visible.ToString();
            }
        }
        public List<RecipeDataTypeInfo> RecipeDataType
        {
            get { return _recipeDataType; }
            set
            {
                if (value == _recipeDataType)
                    return;
                _recipeDataType = value;
                NotifyOfPropertyChange(() => RecipeDataType);
            }
        }
        public string DataTypeCountent
        {
            get { return _dataTypeCountent; }
            set
            {
                // Strings compare by value here, so setting the same text again raises no
                // notification.
                if (value == _dataTypeCountent)
                    return;
                _dataTypeCountent = value;
                NotifyOfPropertyChange(() => DataTypeCountent);
            }
        }
        public string IntergerDecimalCountent
        {
            get { return _intergerDecimalCountent; }
            set
            {
                if (value == _intergerDecimalCountent)
                    return;
                _intergerDecimalCountent = value;
                NotifyOfPropertyChange(() => IntergerDecimalCountent);
            }
        }
        public string MaxMinValueCountent
        {
            get { return _maxMinValueCountent; }
            set
            {
                if (value == _maxMinValueCountent)
                    return;
                _maxMinValueCountent = value;
                NotifyOfPropertyChange(() => MaxMinValueCountent);
            }
        }
        /// <summary>
        /// Unlike the properties above, the setters from here on notify even when the value is
        /// unchanged.
        /// </summary>
        public DataRowView DataSelection
        {
            get { return dataSelection; }
            set
            {
                dataSelection = value;
                NotifyOfPropertyChange(() => DataSelection);
            }
        }
        public List<DataRowView> AllDataSelection
        {
            get { return allSelectedRows; }
            set
            {
                allSelectedRows = value;
                NotifyOfPropertyChange(() => AllDataSelection);
            }
        }

        public string SerialNumber
        {
            get { return serialNumber; }
            set
            {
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
        public bool OKEnabled
        {
            get { return okEnabled; }
            set
            {
                okEnabled = value;
                NotifyOfPropertyChange(() => OKEnabled);
            }
        }
        public string MessageVisibility
        {
            get { return messageVisibility; }
            set
            {
                messageVisibility = value;
                NotifyOfPropertyChange(() => MessageVisibility);
            }
        }
        public string RecipeNameVisibile
        {
            get { return recipeNameVisibility; }
            set
            {
                recipeNameVisibility = value;
                NotifyOfPropertyChange(() => RecipeNameVisibile);
            }
        }
        #endregion
        public DataConverEditViewModel()
        {
            RecipeFileMap = new Dictionary<string, string>();
            // RecipeDataSet must be set before DataConverFormulaInfo below, because that setter
            // walks RecipeDataSet.Tables. With the empty set the walk finds nothing, so the
            // still-null editView is never touched.
            RecipeDataSet = new DataSet();
            RecipeDataTable = new DataTable();
            RecipeDrop = new List<DataConverFormulaInfo>();
            DataConverFormulaInfo = new DataConverFormulaInfo();
            Message = "";
            OKEnabled = true;
            MessageVisibility = Visibility.Collapsed.ToString();
            // The caption text comes from a resource key expanded by ICSharpCode.Core's
            // StringParser rather than from a literal.
            DisplayName = StringParser.Parse("${res:Formula.Please.data.conversion}");
            RecipeNameVisibile = Visibility.Collapsed.ToString();
        }
    }
}
