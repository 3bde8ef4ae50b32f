using System;
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts
{
    /// <summary>
    /// 表示制御情報
    /// </summary>
	[DataContract(Name = "DisplaySettingsWithConditionInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
	public class DisplaySettingsWithConditionInfoDto
	{
		
		/// <summary>
        /// 座標情報
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Position")]
		public GraphicsPositionDto Position { get; set; }
		
		/// <summary>
        /// 表示データ情報
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "DisplaySettingInfo")]
		public Components.Graphicses.DisplaySettingInfoDto DisplaySettingInfo { get; set; }
		
		/// <summary>
        /// 出力使用
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "UseOutput",Order=1)]
		public bool UseOutput { get; set; }
		
		/// <summary>
        /// 出力タイプ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "OutputType",Order=1)]
		public OutputTypeDto OutputType { get; set; }
		
		/// <summary>
        /// 出力先アドレス
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "OutputAddress",Order=1)]
		public AddressInfoDto OutputAddress { get; set; }
		
		/// <summary>
        /// バージョン
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Version",Order=1)]
		public int Version { get; set; }

		
		/// <summary>
        /// 常時更新表示のの使用有無 座標
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "OutputPosition",Order=2)]
		public bool OutputPosition { get; set; }
		
		/// <summary>
        /// 常時更新表示のの使用有無 サイズ情報
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "OutputSize",Order=2)]
		public bool OutputSize { get; set; }
		
		
		/// <summary>
        /// 各データ情報
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Settings",Order=3)]
		public DisplaySettingsWithoutPositionDto Settings { get; set; }
		
		
	}
}
