// The dialog's object-typed readers of a recipe data field that its partial halves call and none declares, written
// from their calls: each reads the RecipeDataTypeInfo property of its name (IntergerPlace, MinIsConstant and
// MaxIsConstant as the model spells them).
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
    }
}
