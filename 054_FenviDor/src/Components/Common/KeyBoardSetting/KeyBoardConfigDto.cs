using System.Runtime.Serialization;

using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Address;

namespace FenviDor.Components.Common.KeyBoardSetting
{
	/// <summary>
	/// 虚拟键盘的设定
	/// </summary>
	[DataContract(
			Name = "KeyBoardConfig",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class KeyBoardConfigDto
	{
		/// <summary>
		/// 虚拟键盘的模式
		/// </summary>
		[DataMember(Name = "KeyMode", EmitDefaultValue = false)]
		public KeyModeDto KeyMode { get; set; }
		/// <summary>
		/// 虚拟键盘的控制地址
		/// </summary>
		[DataMember(Name = "BitControlAddress", EmitDefaultValue = false)]
		public AddressDto BitControlAddress { get; set; }
		/// <summary>
		/// 弹出式键盘的设定
		/// </summary>
		[DataMember(Name = "UsePopKeyBoard", EmitDefaultValue = false)]
		public SettingPopKeyDto UsePopKeyBoard { get; set; }
		/// <summary>
		/// 虚拟键盘的设定
		/// </summary>
		[DataMember(Name = "KeyBoardSetting", EmitDefaultValue = false)]
		public KeyBoardSettingDto KeyBoardSetting { get; set; }
	}
}
