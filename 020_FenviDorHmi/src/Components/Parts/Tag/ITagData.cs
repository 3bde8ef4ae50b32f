/*
 * Tag text data: a usage type, an optional text library Guid, and per-status lists of font-styled
 * items.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Font;

namespace FenviDor.Hmi.Components.Parts.Tag {
	public interface ITagData {
		TextUsingType UsingType { get; }
		Guid? TextLibraryId { get; }
		IEnumerable<ITagStatusData> Statuses { get; }
	}

	public interface ITagStatusData {
		IEnumerable<IHasFontStyle> Items { get; }
	}
}
