// The data-convert dialog's matchers that its partial halves make (DataConverEditViewModel.8.cs, out of the build,
// has them as ColumnDataMatcher, DataConverHelpers and its row filter): a recipe's
// tables are named by the recipe index less one, its fields carry that index and their column header as Name.
namespace FenviDor.Build.Views
{
    using System;
    using System.Data;
    using FenviDor.Build.DataConverEdit;
    using FenviDor.HMI.Formula;

    public partial class DataConverEditViewModel
    {
        /// <summary>The field of a grid column: the column header within the current table.</summary>
        private sealed class FormulaIndexHeaderFilter
        {
            public string index;

            public string Header;

            internal bool Matches2(RecipeDataTypeInfo x)
            {
                return (Convert.ToInt32(x.Index) - 1).ToString() == index && x.Name == Header;
            }
        }

        /// <summary>A row of the source table by its first-column (serial number) value.</summary>
        private sealed class FirstColumnValueMatcher
        {
            public object dataRow;

            internal bool Matches5(DataRowView x)
            {
                return Equals(x[0], dataRow);
            }
        }

        /// <summary>The recipe and the fields of one exported table.</summary>
        private sealed class DataConverterHelpers
        {
            public DataTable item;

            internal bool MatchesFormulaInfo(DataConverFormulaInfo x)
            {
                return x.Id == Convert.ToInt32(item.TableName);
            }

            internal bool MatchesRecipeIndex(RecipeDataTypeInfo x)
            {
                return (Convert.ToInt32(x.Index) - 1).ToString() == item.TableName;
            }
        }
    }
}
