using System.Runtime.Serialization;



namespace FenviDor.Components.Parts
{
    /// <summary>
    /// 表示設定
    /// </summary>
	[DataContract(Name = "DisplaySettingsPropertyInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
	public class DisplaySettingsPropertyInfoDto
	{
		/// <summary>
        /// 位置情報
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Position")]
		public GraphicsDesign.GraphicsPositionDto Position { get; set; }
		
		
	}
}
