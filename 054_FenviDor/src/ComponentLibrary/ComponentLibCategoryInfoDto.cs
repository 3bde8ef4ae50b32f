/*
 * Describes one component library category for data contract serialization: its id, its name, an
 * icon size type and the icon's width and height, plus whatever the base DTO contributes.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Model;

namespace FenviDor.ComponentLibrary
{
	/// <summary>
	/// Every member sets EmitDefaultValue to false, so a member holding its type's default value,
	/// such as an empty Guid, a null name or a zero width, is left out of the serialized output.
	/// </summary>
	[DataContract(Name = "ComponentLibCategoryInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
	public class ComponentLibCategoryInfoDto : XmlFileModelBaseDto
	{
		/// <summary>
		/// 类别Id
		/// </summary>
		[DataMember(Name = "Id", EmitDefaultValue = false)]
		public Guid Id { get; set; }

		/// <summary>
		/// 类别名
		/// </summary>
		[DataMember(Name = "Name", EmitDefaultValue = false)]
		public string Name { get; set; }

		/// <summary>
		/// 类别图标的尺寸类型
		/// </summary>
		[DataMember(Name = "IconSize", EmitDefaultValue = false)]
		public IconSizeTypeDto IconSize { get; set; }

		/// <summary>
		/// 图标宽度
		/// </summary>
		[DataMember(Name = "IconWidth", EmitDefaultValue = false)]
		public double IconWidth { get; set; }

		/// <summary>
		/// 图标高度
		/// </summary>
		[DataMember(Name = "IconHeight", EmitDefaultValue = false)]
		public double IconHeight { get; set; }
	}
}
