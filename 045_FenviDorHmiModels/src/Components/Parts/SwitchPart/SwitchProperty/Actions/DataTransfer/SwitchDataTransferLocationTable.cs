/*
 * Names the five location frames that identify the register-count, source and aim addresses of a
 * switch data-transfer action. The address provider, checker and location manager all build and
 * match paths with these frames. Each getter creates a new frame from a fixed name string on every
 * access.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer
{
    public class SwitchDataTransferLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame RegisterCountAddress
        {
            get { return new IdentityLocationFrame("RegisterCountAddress"); }
        }

        [NotNull]
        public static IdentityLocationFrame SourceAddressWord
        {
            get { return new IdentityLocationFrame("SourceAddressWord"); }
        }

        [NotNull]
        public static IdentityLocationFrame SourceAddressBit
        {
            get { return new IdentityLocationFrame("SourceAddressBit"); }
        }

        [NotNull]
        public static IdentityLocationFrame AimAddressWord
        {
            get { return new IdentityLocationFrame("AimAddressWord"); }
        }

        [NotNull]
        public static IdentityLocationFrame AimAddressBit
        {
            get { return new IdentityLocationFrame("AimAddressBit"); }
        }
    }
}
