using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;


namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Normal
{
    /// <summary>
    /// Location table for DataBlockNormalModel.
    /// </summary>
    public class DataBlockNormalLocationTable
    {
        /// <summary>
        /// Points to ModeBoxInfo of DataBlockNormalModel.
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame ModeBoxInfo = new IdentityLocationFrame("ModeBoxInfo");

        /// <summary>
        /// Points to StopControl of DataBlockNormalModel.
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame StopControl = new IdentityLocationFrame("StopControl");

        /// <summary>
        /// Points to ClearControl of DataBlockNormalModel.
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame ClearControl = new IdentityLocationFrame("ClearControl");

        /// <summary>
        /// Points to CursorVisibility of DataBlockNormalModel.
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame CursorVisibility = new IdentityLocationFrame("CursorVisibility");

        /// <summary>
        /// Points to CursorDataArea of DataBlockNormalModel.
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame CursorDataArea = new IdentityLocationFrame("CursorDataArea");

        /// <summary>
        /// Points to RegisterControlZoom of DataBlockNormalModel.
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame RegisterControlZoom = new IdentityLocationFrame("RegisterControlZoom");
    }
}
