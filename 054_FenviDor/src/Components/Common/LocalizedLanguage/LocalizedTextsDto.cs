using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using FenviDor.Components.Common.LocalizedLanguage;

namespace FenviDor.Components.Common.LocalizedLanguage
{
	/// <summary>
	/// 本地化用语文字
	/// </summary>
	[DataContract(
			Name = "LocalizedTexts",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class LocalizedTextsDto
	{
		/// <summary>
		/// 已选语言
		/// </summary>
		[DataMember(Name = "CurrentLanguage", EmitDefaultValue = false)]
		public int CurrentLanguage { get; set; }

		/// <summary>
		/// 使用的类型
		/// </summary>
		[DataMember(Name = "UsingType", EmitDefaultValue = false)]
		public FenviDor.Components.Text.TextUsingTypeDto UsingType { get; set; }

		/// <summary>
		/// 本地化文字
		/// </summary>
		[DataMember(Name = "LocalizedTextLibId", EmitDefaultValue = false)]
		public Guid? LocalizedTextLibId { get; set; }

		/// <summary>
		/// 本地化用语语言列表
		/// </summary>
		[DataMember(Name = "LocalizedLanguageList", EmitDefaultValue = false)]
		public List<LocalizedLanguageDto> LocalizedLanguageList { get; set; }

	}
}
