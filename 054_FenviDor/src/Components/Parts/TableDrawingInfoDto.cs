using System;
using System.Runtime.Serialization;
using FenviDor.GraphicsDesigner.Presentation.Media;



namespace FenviDor.Components.Parts
{
    /// <summary>
    /// 表描画情報
    /// </summary>
	[DataContract(Name = "TableDrawingInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
	public class TableDrawingInfoDto
	{
		
		/// <summary>
        /// 表の背景色
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "TableBackgroundColor")]
		public string TableBackgroundColor { get; set; }
		
		/// <summary>
        /// タイトルの背景色
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "TitleBackgroundColor")]
		public string TitleBackgroundColor { get; set; }
		
		/// <summary>
        /// 外枠線種
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "OutlineBorderDashStyle")]
		public DashStyleTypeDto OutlineBorderDashStyle { get; set; }
		
		/// <summary>
        /// 外枠太さ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "OutlineBorderSize")]
		public double OutlineBorderSize { get; set; }
		
		/// <summary>
        /// 外枠色
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "OutlineBorderColor")]
		public string OutlineBorderColor { get; set; }
		
		/// <summary>
        /// 罫線種
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SplitlineDashStyle")]
		public DashStyleTypeDto SplitlineDashStyle { get; set; }
		
		/// <summary>
        /// 罫線太さ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SplitlineSize")]
		public double SplitlineSize { get; set; }
		
		/// <summary>
        /// 罫線色
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SplitlineColor")]
		public string SplitlineColor { get; set; }
		
		/// <summary>
        /// 行罫線
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "UseRowSplitLine")]
		public bool UseRowSplitLine { get; set; }
		
		/// <summary>
        /// 列罫線
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "UseColumnSplitLine")]
		public bool UseColumnSplitLine { get; set; }
		
		/// <summary>
        /// 印刷設定情報
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "PrinttingSettingInfo",Order=1)]
		public PrinttingSettingInfoDto PrinttingSettingInfo { get; set; }
		
		/// <summary>
        /// バージョン
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Version",Order=1)]
		public int Version { get; set; }
		
	
		/// <summary>
        /// 外枠線非表示
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "DisableOutlineBorder",Order=2)]
		public bool DisableOutlineBorder { get; set; }
		
		/// <summary>
        /// 偶数行色
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ParityColor",Order=2)]
		public string ParityColor { get; set; }
		
		/// <summary>
        /// 偶数行色を指定
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "UseParityColor",Order=2)]
		public bool UseParityColor { get; set; }
		
	}
}
