/*
 * Holds the settings of one recipe data item as plain settable properties: its identity, name and
 * data type, string length and Unicode flag, digit counts, and optional minimum and maximum
 * limits.
 */
namespace FenviDor.HMI.Formula
{
	using FenviDor.Hmi;

	public class RecipeDataTypeInfo
	{
        public string Index { get; set; }

		public string DataId { get; set; }

		public bool IsSetRecipeName { get; set; }

		public string Name { get; set; }

		public DataType DataType { get; set; }

		public int StringLength { get; set; }

		public bool IsDataGroup { get; set; }

		public int DecimalPlace { get; set; }

		public int IntergerPlace { get; set; }

		public bool IsNumericalLimit { get; set; }

		public bool MinIsConstant { get; set; }

		public string MinLimit { get; set; }

		public bool MaxIsConstant { get; set; }

		public string MaxLimit { get; set; }

		public bool IsUnicode { get; set; }
	}
}
