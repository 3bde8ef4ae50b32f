/*
 * Names the six location frames that identify notice settings. Each frame is an
 * IdentityLocationFrame built from its property's own name, and the address provider, checker and
 * location manager all share them.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice
{
	public class DataTransmissionNoticeLocationTable
	{
		/// <summary>
		/// A new frame is created on every read rather than cached; code that matches frames, as
		/// the location manager does, compares them with ==.
		/// </summary>
		[NotNull]
		public static IdentityLocationFrame BeforeBitAddress => new IdentityLocationFrame(nameof(BeforeBitAddress));

		[NotNull]
		public static IdentityLocationFrame BeforeWordAddress => new IdentityLocationFrame(nameof(BeforeWordAddress));

		[NotNull]
		public static IdentityLocationFrame AfterBitAddress => new IdentityLocationFrame(nameof(AfterBitAddress));

		[NotNull]
		public static IdentityLocationFrame AfterWordAddress => new IdentityLocationFrame(nameof(AfterWordAddress));

		[NotNull]
		public static IdentityLocationFrame TriggerMacroBefore => new IdentityLocationFrame(nameof(TriggerMacroBefore));

		[NotNull]
		public static IdentityLocationFrame TriggerMacroAfter => new IdentityLocationFrame(nameof(TriggerMacroAfter));
	}
}
