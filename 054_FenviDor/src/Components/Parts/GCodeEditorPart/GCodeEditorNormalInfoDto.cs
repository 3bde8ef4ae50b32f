/*
 * Holds the G-code editor's core settings. These are the target PLC as an id and a path, and pairs
 * of Use flags and register addresses for the path, file operation, file download, text name and
 * row/column. They also cover the IDs of the open, save and save-prompt windows, an input
 * permission flag and a version. Every member except Version has Order 10, so Version is written
 * first and the rest follow alphabetically, not in declaration order.
 */
using FenviDor.Models.HMI;
using System;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.GCodeEditorPart
{
	/// <summary>
	/// Because EmitDefaultValue is off, a Guid.Empty id and a false flag are not written. Reading
	/// data that lacks them leaves Guid.Empty, false or null, because the data contract serializer
	/// does not run constructors. Each Use flag and its address are stored independently, so
	/// turning a flag off keeps the address in later output.
	/// </summary>
	[DataContract(Name = "GCodeEditorNormalInfo", Namespace = "http://schemas.acme.example/fs/model/1")]
	public class GCodeEditorNormalInfoDto
	{
		/// <summary>
		/// 目标PLCId
		/// </summary>
		[DataMember(Name = "TargetPLCId",EmitDefaultValue = false,Order = 10)]
		public Guid TargetPLCId { get; set; }
		/// <summary>
		/// 目标PLC路径
		/// </summary>
		[DataMember(Name = "TargetPlcPath",EmitDefaultValue = false,Order = 10)]
		public string TargetPlcPath { get; set; }
		/// <summary>
		/// 使用路径寄存器
		/// </summary>
		[DataMember(Name = "UseAgePathRegister",EmitDefaultValue = false,Order = 10)]
		public bool UseAgePathRegister { get; set; }
		/// <summary>
		/// 路径寄存器
		/// </summary>
		[DataMember(Name = "PathRegisterAddress", EmitDefaultValue = false, Order = 10)]
		public AddressInfoDto PathRegisterAddress { get; set; }
		/// <summary>
		/// 使用 文件操作 寄存器
		/// </summary>
		[DataMember(Name = "UseFileOperation",EmitDefaultValue = false,Order = 10)]
		public bool UseFileOperation { get; set; }
		/// <summary>
		/// 文件操作地址
		/// </summary>
		[DataMember(Name = "FileOperationAddress", EmitDefaultValue = false, Order = 10)]
		public AddressInfoDto FileOperationAddress { get; set; }
		/// <summary>
		/// 是否允许输入
		/// </summary>
		[DataMember(Name = "UseAllowinput",EmitDefaultValue = false,Order = 10)]
		public bool UseAllowinput { get; set; }
		/// <summary>
		/// 打开窗口的ID
		/// </summary>
		[DataMember(Name = "OpenWindowsID",EmitDefaultValue = false,Order = 10)]
		public Guid OpenWindowsID { get; set; }
		/// <summary>
		/// 保存窗口的ID
		/// </summary>
		[DataMember(Name = "SaveWindowsID",EmitDefaultValue = false,Order = 10)]
		public Guid SaveWindowsID { get; set; }
		/// <summary>
		/// 提示保存窗口的ID
		/// </summary>
		[DataMember(Name = "TipsSaveWindowsID",EmitDefaultValue = false,Order = 10)]
		public Guid TipsSaveWindowsID { get; set; }
		/// <summary>
		///是否使用分发寄存器
		/// </summary>
		[DataMember(Name = "UseFileDownloadRegister",EmitDefaultValue = false,Order = 10)]
		public bool UseFileDownloadRegister { get; set; }
		/// <summary>
		/// 文件分发寄存器
		/// </summary>
		[DataMember(Name = "FileDownloadAddress", EmitDefaultValue = false, Order = 10)]
		public AddressInfoDto FileDownloadAddress { get; set; }
		/// <summary>
		/// 是否使用文本名寄存器
		/// </summary>
		[DataMember(Name = "UseTextNameRegister",EmitDefaultValue = false,Order = 10)]
		public bool UseTextNameRegister { get; set; }
		/// <summary>
		/// 文本名寄存器
		/// </summary>
		[DataMember(Name = "TextNameAddress", EmitDefaultValue = false, Order = 10)]
		public AddressInfoDto TextNameAddress { get; set; }
		/// <summary>
		/// 是否使用行列地址
		/// </summary>
		[DataMember(Name = "UseRowColumnRegister",EmitDefaultValue = false,Order = 10)]
		public bool UseRowColumnRegister { get; set; }
		/// <summary>
		/// 行列地址
		/// </summary>
		[DataMember(Name = "RowColumnAddress", EmitDefaultValue = false, Order = 10)]
		public AddressInfoDto RowColumnAddress { get; set; }

		/// <summary>
		/// 版本
		/// </summary>
		[DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
		public int Version { get; set; }
	}
}
