/*
 * Supplies the shared frame that names the Variable address of an IP address input in location
 * paths.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.IPAddressInput
{
	public class IPAddressInputLocationTable
	{
		[NotNull]
		public static IdentityLocationFrame Variable = new IdentityLocationFrame("Variable");
	}
}
