// The dialog's object-typed readers of a recipe data field that its partial halves call: each reads the
// RecipeDataTypeInfo property of its name (IntergerPlace, MinIsConstant and MaxIsConstant as the model spells
// them); SetDecimalBit places a limit's decimal point (007's HmiProject_SetDecimalBit) and IsDisplayGroup reads
// the recipe's flag.
namespace FenviDor.Build.Views
{
    using FenviDor.HMI.Formula;

    public partial class DataConverEditViewModel
    {
        internal static FenviDor.Hmi.DataType GetDataType(object a) { return ((RecipeDataTypeInfo)a).DataType; }
        internal static int GetDecimalPlace(object a) { return ((RecipeDataTypeInfo)a).DecimalPlace; }
        internal static int GetIntegerPlace(object a) { return ((RecipeDataTypeInfo)a).IntergerPlace; }
        internal static int GetStringLength(object a) { return ((RecipeDataTypeInfo)a).StringLength; }
        internal static bool IsNumericalLimit(object a) { return ((RecipeDataTypeInfo)a).IsNumericalLimit; }
        internal static bool IsMinConstant(object a) { return ((RecipeDataTypeInfo)a).MinIsConstant; }
        internal static bool IsMaxConstant(object a) { return ((RecipeDataTypeInfo)a).MaxIsConstant; }
        internal static object GetMinLimit(object a) { return ((RecipeDataTypeInfo)a).MinLimit; }
        internal static object GetMaxLimit(object a) { return ((RecipeDataTypeInfo)a).MaxLimit; }
        internal static object SetDecimalBit(object a, int b, FenviDor.Hmi.DataType c) { return a.HmiProject_SetDecimalBit(b, c); }
        internal static bool IsDisplayGroup(object a) { return ((FenviDor.Build.DataConverEdit.DataConverFormulaInfo)a).IsDisplayGroup; }
    }
}
