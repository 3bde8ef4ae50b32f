/*
 * Defines the location frames that name parts of a PDF component: three tab-item frames for the
 * sections and four identity frames for the normal-info addresses. Every property builds a new
 * frame on each read, mostly named through nameof, which yields just the member name, such as
 * NormalInfo.
 */
using FenviDor.Components.Parts.PDFPart;
using FenviDor.Locating;

using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.PDF
{
	public static class PDFLocationTable
	{
		[NotNull]
		public static TabItemLocationFrame NormalInfo => new TabItemLocationFrame(nameof(PDFModel.NormalInfo));

		/// <summary>
		/// Uses a literal name instead of nameof, unlike the other frames here.
		/// </summary>
		[NotNull]
		public static TabItemLocationFrame DisplaySetting => new TabItemLocationFrame("DisplaySetting");

		[NotNull]
		public static TabItemLocationFrame DynamicGraphInfo => new TabItemLocationFrame(nameof(PDFModel.DynamicGraphInfo));

		[NotNull]
		public static IdentityLocationFrame CurrentPageAddress => new IdentityLocationFrame(nameof(PDFNormalModel.CurrentPageAddress));

		[NotNull]
		public static IdentityLocationFrame TotalPageAddress => new IdentityLocationFrame(nameof(PDFNormalModel.TotalPageAddress));

		[NotNull]
		public static IdentityLocationFrame AdapterControlAddress => new IdentityLocationFrame(nameof(PDFNormalModel.AdapterControlAddress));

		[NotNull]
		public static IdentityLocationFrame ZoomControlAddress => new IdentityLocationFrame(nameof(PDFNormalModel.ZoomControlAddress));
	}
}
