/*
 * Holds the virtual keyboard's serialized settings: where it appears (a position mode, a pop-up
 * anchor and explicit X/Y coordinates) and which keyboards serve numeric and text input,
 * identified by Guid. Default builds a fresh instance with automatic positioning and a
 * center-center anchor. Every member uses EmitDefaultValue = false, so the zero coordinates and
 * empty ids are left out of the serialized form.
 */
using System;
using System.Runtime.Serialization;

using FenviDor.Components.Parts.NumericCharPart;

namespace FenviDor.Components.Common.KeyBoardSetting
{
	/// <summary>
	/// 虚拟键盘的设定
	/// </summary>
	[DataContract(
			Name = "KeyBoardSetting",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class KeyBoardSettingDto
	{
		/// <summary>
		/// 虚拟键盘显示座标
		/// </summary>
		[DataMember(Name = "KeyBoardPosition", EmitDefaultValue = false)]
		public SettingKeyPositionDto KeyBoardPosition { get; set; }
		/// <summary>
		/// 键盘弹出位置
		/// </summary>
		[DataMember(Name = "KeyPopPosition", EmitDefaultValue = false)]
		public KeyPopPositionDto KeyPopPosition { get; set; }
		/// <summary>
		/// 指定弹出位置X值
		/// </summary>
		[DataMember(Name = "AssignedXPosition", EmitDefaultValue = false)]
		public int AssignedXPosition { get; set; }
		/// <summary>
		/// 指定弹出位置Y值
		/// </summary>
		[DataMember(Name = "AssignedYPosition", EmitDefaultValue = false)]
		public int AssignedYPosition { get; set; }
		/// <summary>
		/// 数值用键盘ID
		/// </summary>
		[DataMember(Name = "NumberKeyBoardId", EmitDefaultValue = false)]
		public Guid NumberKeyBoardId { get; set; }
		/// <summary>
		/// 文字用键盘ID
		/// </summary>
		[DataMember(Name = "CharKeyBoardId", EmitDefaultValue = false)]
		public Guid CharKeyBoardId { get; set; }

		/// <summary>
		/// Basic Impliment Default VirtualKeyboard Setting.
		/// </summary>
		/// <returns></returns>
		public static KeyBoardSettingDto Default()
		{
			KeyBoardSettingDto data = new KeyBoardSettingDto ();
			data.KeyBoardPosition = SettingKeyPositionDto.Auto;
			data.KeyPopPosition = KeyPopPositionDto.Center_Center;
			// These zero coordinates and the Guid.Empty ids below repeat what a new instance
			// already holds, so these assignments change no values.
			data.AssignedXPosition = 0;
			data.AssignedYPosition = 0;
			data.NumberKeyBoardId = Guid.Empty;
			data.CharKeyBoardId = Guid.Empty;
			return data;
		}
	}
}
