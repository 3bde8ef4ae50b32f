/*
 * Defines the named location frames that identify parts of an XY chart channel when a location
 * path is built or walked. It also provides a factory for the index frames that pick one entry in
 * a list.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel
{
    public class XYChartChannelLocationTable
    {
        #region Public Properties

        /// <summary>
        /// Used as the first frame below a channel. XYChartChannelLocationManager compares the
        /// dequeued frame to this field with ==.
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame ChannelSettingInfos = new IdentityLocationFrame("ChannelSettingInfos"); 

        [NotNull]
        public static IdentityLocationFrame XAddress = new IdentityLocationFrame("XAddress");
        
        [NotNull]
        public static IdentityLocationFrame YAddress = new IdentityLocationFrame("YAddress");

        [NotNull]
        public static IdentityLocationFrame XMinimum = new IdentityLocationFrame("XMinimum");

        [NotNull]
        public static IdentityLocationFrame XMaximum = new IdentityLocationFrame("XMaximum");

        [NotNull]
        public static IdentityLocationFrame YMinimum = new IdentityLocationFrame("YMinimum");

        [NotNull]
        public static IdentityLocationFrame YMaximum = new IdentityLocationFrame("YMaximum");
        #endregion

        #region Static

        /// <summary>
        /// Returns a new frame on each call, holding a zero-based list position.
        /// </summary>
        [NotNull]
        public static IndexLocationFrame GetIndexLocationFrame(int index)
        {
            return new IndexLocationFrame(index);
        }

        #endregion
    }
}
