using System;
using System.Runtime.Serialization;
using FenviDor.Components.Graphicses;
using FenviDor.Models.HMI;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Media;



namespace FenviDor.Components.Parts
{
    /// <summary>
    /// 目盛プロパティ情報
    /// </summary>
	[DataContract(Name = "ScalePropertyInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
	public class ScalePropertyInfoDto
	{
		/// <summary>
        /// 軸の長さ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "AxisLength")]
		public double AxisLength { get; set; }
		
		/// <summary>
        /// 最大目盛文字列長
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ScaleMaxLength")]
		public double ScaleMaxLength { get; set; }
		
		/// <summary>
        /// 目盛の表示
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "DisplayScale")]
		public bool DisplayScale { get; set; }
		
		/// <summary>
        /// 目盛位置
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ScalePositionType")]
		public ScalePositionTypeDto ScalePositionType { get; set; }
		
		/// <summary>
        /// 線種
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "LineStyle")]
		public ScaleGraphicsDashStyleDto LineStyle { get; set; }
		
		/// <summary>
        /// 主目盛分割数
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "MainScaleParts")]
		public int MainScaleParts { get; set; }
		
		/// <summary>
        /// 主目盛長さ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "MainScaleLength")]
		public int MainScaleLength { get; set; }
		
		/// <summary>
        /// 補助目盛を表示
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsUseSubScale")]
		public bool IsUseSubScale { get; set; }
		
		/// <summary>
        /// 補助目盛分割数
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SubScaleParts")]
		public int SubScaleParts { get; set; }
		
		/// <summary>
        /// 補助目盛長さ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SubScaleLength")]
		public int SubScaleLength { get; set; }
		
		/// <summary>
        /// タイトルを表示
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsUseAxis")]
		public bool IsUseAxis { get; set; }
		
		/// <summary>
        /// 目印を表示
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsUseFlag")]
		public bool IsUseFlag { get; set; }
		
		/// <summary>
        /// 整数部
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Interge")]
		public int Interge { get; set; }
		
		/// <summary>
        /// 小数部
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Decimal")]
		public int Decimal { get; set; }
		
		
		/// <summary>
        /// フォント情報
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "FontInfo")]
		public FontInfoDto FontInfo { get; set; }
		
	
		
        /// <summary>
        /// 軸反転
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsReverse")]
		public bool IsReverse { get; set; }
		
	}
}
