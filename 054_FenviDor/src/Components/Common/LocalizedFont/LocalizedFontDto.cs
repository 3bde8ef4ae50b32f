using System.Runtime.Serialization;

namespace FenviDor.Components.Common.LocalizedFont
{
	/// <summary>
	/// 本地化跟字体
	/// </summary>
	[DataContract(
			Name = "LocalizedFont",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class LocalizedFontDto
	{
		/// <summary>
		/// 语言
		/// </summary>
		[DataMember(Name = "LanguageId", EmitDefaultValue = false)]
		public int LanguageId { get; set; }
		/// <summary>
		/// 字体
		/// </summary>
		[DataMember(Name = "Font", EmitDefaultValue = false)]
		public FenviDor.Font.NewFontDto Font { get; set; }
	}
}
