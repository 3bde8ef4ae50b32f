/*
 * Holds the G-code editor's extended options: colors and outer frame, line numbers, open and
 * save-as triggers, export location and save target, subdirectory, progress, save method, custom
 * file name, and password-editor options. The serializer writes the members without an Order
 * first, in alphabetical order. It then writes the Order 1 group, then the Order 10 group, each
 * sorted alphabetically, so the element sequence does not follow declaration order.
 */
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Models.HMI;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.GCodeEditorPart
{
	[DataContract(Name = "ExtendedPropertiesInfo", Namespace = "http://schemas.acme.example/fs/model/1")]
	public class ExtendedPropertiesInfoDto
	{
		/// <summary>
		/// These four Order 10 members are declared first but written last, after the unordered
		/// members and the Order 1 group.
		/// </summary>
		[DataMember(Name="BackgroundColor",EmitDefaultValue = false,Order = 10)]
		public string BackgroundColor { get; set; }
		[DataMember(Name="RowBackgroundColor",EmitDefaultValue = false,Order = 10)]
		public string RowBackgroundColor { get; set; }
		[DataMember(Name="UseLineNumber",EmitDefaultValue = false,Order = 10)]
		public bool UseLineNumber { get; set; }
		[DataMember(Name="UseOuterFrame",EmitDefaultValue = false,Order = 10)]
		public bool UseOuterFrame { get; set; }
		/// <summary>
		/// The border style, size and color have no Order, so they are among the first elements
		/// written. A size of 0.0 and a null color are not written at all.
		/// </summary>
		[DataMember(Name="OutlineBorderDashStyle",EmitDefaultValue = false)]
		public DashStyleTypeDto OutlineBorderDashStyle { get; set; }
		[DataMember(Name="OutlineBorderSize",EmitDefaultValue = false)]
		public double OutlineBorderSize { get; set; }
		[DataMember(Name="OutlineBorderColor",EmitDefaultValue = false)]
		public string OutlineBorderColor { get; set; }
		/// <summary>
		/// Each Use flag sits next to the address it refers to. The flag and the address are stored
		/// separately, so a false flag does not clear the address.
		/// </summary>
		[DataMember(Name="UseOpenFile",EmitDefaultValue = false)]
		public bool UseOpenFile { get; set; }
		[DataMember(Name = "TriggerAddress", EmitDefaultValue = false)]
		public AddressInfoDto TriggerAddress { get; set; }
		[DataMember(Name = "PathAddress", EmitDefaultValue = false)]
		public AddressInfoDto PathAddress { get; set; }
		[DataMember(Name = "UseFileSaveAs", EmitDefaultValue = false)]
		public bool UseFileSaveAs { get; set; }
		[DataMember(Name = "TriggerSaveAsAddress", EmitDefaultValue = false)]
		public AddressInfoDto TriggerSaveAsAddress { get; set; }
		[DataMember(Name="LocationType",EmitDefaultValue = false)]
		public CSVExportLocationTypeDto LocationType { get; set; }
		[DataMember(Name="SaveTargetType",EmitDefaultValue = false)]
		public CSVSaveTargetTypeDto SaveTargetType { get; set; }
		[DataMember(Name = "PositionAddress", EmitDefaultValue = false)]
		public AddressInfoDto PositionAddress { get; set; }
		[DataMember(Name="UseRegSubDir",EmitDefaultValue = false)]
		public bool UseRegSubDir { get; set; }
		/// <summary>
		/// SubDir holds a fixed subdirectory string and SubDirAddress holds an address. Each is
		/// serialized whenever it is non-null, independent of UseRegSubDir.
		/// </summary>
		[DataMember(Name="SubDir",EmitDefaultValue = false)]
		public string SubDir { get; set; }
		[DataMember(Name = "SubDirAddress", EmitDefaultValue = false)]
		public AddressInfoDto SubDirAddress { get; set; }
		[DataMember(Name="UseProgress",EmitDefaultValue = false)]
		public bool UseProgress { get; set; }
		[DataMember(Name = "ProgressAddress", EmitDefaultValue = false)]
		public AddressInfoDto ProgressAddress { get; set; }
		[DataMember(Name="SaveMethod",EmitDefaultValue = false)]
		public HistoryDataSaveMethodDto SaveMethod { get; set; }
		[DataMember(Name="UseCustomFileName",EmitDefaultValue = false)]
		public bool UseCustomFileName { get; set; }
		/// <summary>
		/// The Order 1 members that follow are written between the unordered members and the Order
		/// 10 group. They are the password-editor flag and text, the export name, the refresh value
		/// and Version. A Version of 0 is not written, and a reader treats the missing element as
		/// 0.
		/// </summary>
		[DataMember(Name = "CustomFileNameAddress", EmitDefaultValue = false)]
		public AddressInfoDto CustomFileNameAddress { get; set; }

		/// <summary>
		/// 使用口令编辑器
		/// </summary>
		[DataMember(Name = "UsePassword", EmitDefaultValue = false, Order = 1)]
		public bool UsePassword { get; set; }

		/// <summary>
		/// 口令
		/// </summary>
		[DataMember(Name = "Password", EmitDefaultValue = false, Order = 1)]
		public string Password { get; set; }

		/// <summary>
		/// 显示导出名
		/// </summary>
		[DataMember(Name = "DisplayExportName", EmitDefaultValue = false, Order = 1)]
		public string DisplayExportName { get; set; }

		/// <summary>
		/// 刷新寄存器值
		/// </summary>
		[DataMember(Name = "RefreshRegValue", EmitDefaultValue = false, Order = 1)]
		public int RefreshRegValue { get; set; }

		/// <summary>
		/// 版本
		/// </summary>
		[DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
		public int Version { get; set; }
	}
}
