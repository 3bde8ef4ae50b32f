/*
 * Decides whether a device address type fits what a macro slot accepts: Any accepts every type,
 * otherwise Bit needs Bit and Word needs Word.
 */
using FenviDor.Hmi.Address;

namespace FenviDor.Macro {
	public static class InputHelperExtensions {
		public static bool IsCompatibleWith(this AddressType addressType, MacroAddressType macroAddressType) {
			return macroAddressType == MacroAddressType.Any || (addressType == AddressType.Bit && macroAddressType == MacroAddressType.Bit) ||
				   (addressType == AddressType.Word && macroAddressType == MacroAddressType.Word);
		}
	}
}
