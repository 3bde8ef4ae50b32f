using System.Runtime.Serialization;

namespace FenviDor.Components.Common.LocalizedLanguage
{
	/// <summary>
	/// 本地化用语
	/// </summary>
	[DataContract(
			Name = "LocalizedLanguage",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class LocalizedLanguageDto
	{
		/// <summary>
		/// 语言
		/// </summary>
		[DataMember(Name = "LanguageId", EmitDefaultValue = false)]
		public int LanguageId { get; set; }
		/// <summary>
		/// 文字属性
		/// </summary>
		[DataMember(Name = "Text", EmitDefaultValue = false)]
		public string Text { get; set; }
	}
}
