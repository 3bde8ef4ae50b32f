/*
 * Combines the G-code editor's normal settings, keyboard, font, extended properties and display
 * settings on top of ComponentBaseDto. Base members are written first. DisplaySettings follows
 * because it has no Order, then Version at Order 1, then the three Order 4 members alphabetically,
 * and GCodeEditorNormalInfo at Order 10.
 */
using FenviDor.Components.Parts.NumericCharNewPart;
using FenviDor.Font;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.GCodeEditorPart
{
	[DataContract(Name = "GCodeEditor", Namespace = "http://schemas.acme.example/fs/model/1")]
	public class GCodeEditorInfoDto : ComponentBaseDto
	{
		/// <summary>
		/// Declared first but written last, because 10 is the highest Order in this class.
		/// </summary>
		[DataMember(Name = "GCodeEditorNormalInfo",EmitDefaultValue = false,Order = 10)]
		public GCodeEditorNormalInfoDto GCodeEditorNormalInfo { get; set; }

		[DataMember(Name = "KeyBoardData", EmitDefaultValue = false, Order = 4)]
		public NumericCharKeyBoardDto KeyBoardData { get; set; }

		[DataMember(Name = "FontData", EmitDefaultValue = false, Order = 4)]
		public NewFontWithPostionDto FontData { get; set; }

		[DataMember(Name = "ExtendedPropertiesInfo", EmitDefaultValue = false, Order = 4)]
		public ExtendedPropertiesInfoDto ExtendedPropertiesInfo { get; set; }

		[DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
		public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }

		/// <summary>
		/// 版本
		/// </summary>
		[DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
		public int Version { get; set; }
	}
}
