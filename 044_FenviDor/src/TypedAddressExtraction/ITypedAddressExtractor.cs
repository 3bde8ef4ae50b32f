using System.Collections.Generic;
using ICSharpCode.WpfDesign;

namespace TypedAddressExtraction {
	/// <summary>
	/// データポイント情報でのコンポーネントアドレス抽出サービスです。
	/// </summary>
	/// <typeparam name="T">抽出対象の型</typeparam>
	internal interface ITypedAddressExtractor<T> : AddressExtraction.IAddressExtractor
	{
		/// <summary>
		/// 指定した<typeparamref name="T"/>に設定されているコンポーネントアドレスの記述子のリストを取得します。
		/// </summary>
		/// <param name="datapoints">データポイントのリスト</param>
		/// <returns>コンポーネントアドレスの記述子のリスト</returns>
		System.Collections.Generic.IList<FenviDor.GraphicsDesigner.Operations.AddressExtractors.ComponentAddressDescriptor> ExtractAddresses(T datapoints);
	}
}
