/*
 * Names the location frames used inside a media player part: two tab frames that select its
 * settings groups, and three identity frames that mark its addresses.
 */
using FenviDor.Hmi.Components.Parts.MediaPlayerPart;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart
{
    public class MediaPlayerLocationTable
    {
        #region Properties

        /// <summary>
        /// Each property access builds a new frame instance instead of returning a shared one.
        /// </summary>
        public static TabItemLocationFrame NormalSettings => new TabItemLocationFrame("NormalSettings");

        public static TabItemLocationFrame DisplaySettings => new TabItemLocationFrame("DisplaySettings");

        #region Address

        public static IdentityLocationFrame PathAddress => new IdentityLocationFrame("PathAddress");

        public static IdentityLocationFrame ControlAddress => new IdentityLocationFrame("ControlAddress");

        public static IdentityLocationFrame StatusAddress => new IdentityLocationFrame("StatusAddress");

        #endregion Address

        #endregion Properties

    }
}
