/*
 * Names the identity frames that mark each address field of a formula-transfer action within a
 * location path; the provider, checker and location manager all use them.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer
{
    public class SwitchFormulaTransferLocationTable
    {
        /// <summary>
        /// Each getter builds a new frame on every read, so two reads give distinct objects that
        /// compare equal only through the frame type's own equality.
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame NoticeAddress
        {
            get { return new IdentityLocationFrame("NoticeAddress"); }
        }
        [NotNull]
        public static IdentityLocationFrame PLCAddress
        {
            get { return new IdentityLocationFrame("PLCAddress"); }
        }
        [NotNull]
        public static IdentityLocationFrame PLCSourceAddress
        {
            get { return new IdentityLocationFrame("PLCSourceAddress"); }
        }
        [NotNull]
        public static IdentityLocationFrame FormulaSourceAddress
        {
            get { return new IdentityLocationFrame("FormulaSourceAddress"); }
        }
        [NotNull]
        public static IdentityLocationFrame FormulaAddress
        {
            get { return new IdentityLocationFrame("FormulaAddress"); }
        }
    }
}
