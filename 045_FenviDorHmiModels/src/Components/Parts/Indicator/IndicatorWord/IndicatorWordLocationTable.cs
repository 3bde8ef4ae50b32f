/*
 * Names the location frames of an indicator word. Each getter builds a new frame from a fixed
 * name, so no frame object is shared between paths.
 */
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorWord
{
    public class IndicatorWordLocationTable
    {
        public static IdentityLocationFrame Address
        {
            get { return new IdentityLocationFrame("Address"); }
        }

        public static IdentityLocationFrame InvalidAddress
        {
            get { return new IdentityLocationFrame("InvalidAddress"); }
        }

        public static IdentityLocationFrame Statuses
        {
            get { return new IdentityLocationFrame("Statuses"); }
        }

        /// <summary>
        /// Wraps a status position; IndicatorWordLocationManager expects this frame right after
        /// Statuses.
        /// </summary>
        public static IndexLocationFrame GetIndexLocationFrame(int index)
        {
            return new IndexLocationFrame(index);
        }

        public static IdentityLocationFrame WordCondition
        {
            get { return new IdentityLocationFrame("WordCondition"); }
        }
    }
}
