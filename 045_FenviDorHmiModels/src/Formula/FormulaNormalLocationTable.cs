/*
 * Shared identity frames that name the addresses on a formula's Normal tab;
 * FormulaItemLocationManager compares incoming frames against these instances to choose an
 * address.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Formula
{
    public static class FormulaNormalLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame CurrentAddress = new IdentityLocationFrame("CurrentAddress");

        [NotNull]
        public static IdentityLocationFrame AllAddress = new IdentityLocationFrame("AllAddress");

        [NotNull]
        public static IdentityLocationFrame ExternalAddress = new IdentityLocationFrame("ExternalAddress");

        [NotNull]
        public static IdentityLocationFrame OperationAddress = new IdentityLocationFrame("OperationAddress");

        [NotNull]
        public static IdentityLocationFrame Initialization = new IdentityLocationFrame("Initialization");

        /// <summary>
        /// The identity string here is UseStatusRegisterAddress, which differs from the field name,
        /// so paths built from this frame carry that string.
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame StatusRegisterAddress = new IdentityLocationFrame("UseStatusRegisterAddress");

        [NotNull]
        public static IdentityLocationFrame CSVTriggerAddressView = new IdentityLocationFrame("CSVTriggerAddressView");
    }
}
