namespace FenviDor.Components.Parts.SwitchPart
{
	using System;
	using ICSharpCode.Core;
	using FenviDor.Model;
	using FenviDor.Hmi.Components.Parts.SwitchPart;
	using Csla;

	/// <summary>
	/// 开关切换数值类型集合。
	/// </summary>
	[Serializable]
	public class SwitchFuncValueTypeCollection : NameValueListBase<SwitchFuncValueType,string>
	{
		/// <summary>
		/// Prevents a default instance of the <see cref="SwitchFuncValueTypeCollection"/> class from being created.
		/// </summary>
		private SwitchFuncValueTypeCollection()
		{
		}

		/// <summary>
		/// 查询数据项项。
		/// </summary>
		public static SwitchFuncValueTypeCollection Fetch()
		{
			return DataPortal.Fetch<SwitchFuncValueTypeCollection>();
		}

		/// <summary>
		/// 查询数据项项。
		/// </summary>
		private void DataPortal_Fetch()
		{

			Items.Add(new NameValuePair(SwitchFuncValueType.Constant, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFuncValueType.Constant}")));
			Items.Add(new NameValuePair(SwitchFuncValueType.Variable, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFuncValueType.Variable}")));
		}
	}
}
