/*
 * Names the location frame for a selected macro id, built anew on each read.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.LocationTableForScreen
{
	public class MacroSelectorLocationTable
	{
		public static IdentityLocationFrame MacroId
		{
			get { return new IdentityLocationFrame("MacroId"); }
		}
	}
}
