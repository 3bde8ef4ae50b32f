/*
 * Identity frames for the max and min variable addresses, shared by the address provider and the
 * location manager.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Scale.Normal
{
	public class ScaleNormalLocationTable
	{
		[NotNull]
		public static IdentityLocationFrame MaxVariablesValue = new IdentityLocationFrame("MaxVariablesValue");

		[NotNull]
		public static IdentityLocationFrame MinVariablesValue = new IdentityLocationFrame("MinVariablesValue");
	}
}
