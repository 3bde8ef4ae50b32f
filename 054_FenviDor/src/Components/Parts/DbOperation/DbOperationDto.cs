/*
 * Bundles a database operation switch with the GUI import and export settings, each held as a
 * nested DTO.
 */
using FenviDor.Components.Common.GuiExport;
using FenviDor.Components.Common.GuiImport;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.DbOperation
{
	[DataContract(Name = "DbOperation", Namespace = "http://schemas.acme.example/fs/model/1")]
	public class DbOperationDto
	{
		/// <summary>
		/// The element name must match the serialized data exactly, so changing its spelling would
		/// break reading data written with it.
		/// </summary>
		[DataMember(Name = "UseDbOpeartion", EmitDefaultValue = false)]
		public bool UseDbOpeartion { get; set; }

		[DataMember(Name = "GuiImport", EmitDefaultValue = false)]
		public GuiImportDto GuiImport { get; set; }

		[DataMember(Name = "GuiExport", EmitDefaultValue = false)]
		public GuiExportDto GuiExport { get; set; }
	}
}
