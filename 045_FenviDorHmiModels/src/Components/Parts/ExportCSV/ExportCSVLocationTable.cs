/*
 * Names the frames that identify each CSV export register within a part's location path. The
 * provider builds paths from these frames and the location manager matches against them.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.ExportCSV
{
    public static class ExportCSVLocationTable
    {
        /// <summary>
        /// Every getter builds a new frame, so the == checks in ExportCSVLocationManager can match
        /// only if the frame type compares by its text. Changing a string here changes every
        /// location built from it.
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame TriggerRegisterAddress
        {
            get { return new IdentityLocationFrame("TriggerRegisterAddress"); }
        }

        [NotNull]
        public static IdentityLocationFrame RegisterLocationAddress
        {
            get { return new IdentityLocationFrame("RegisterLocationAddress"); }
        }

        [NotNull]
        public static IdentityLocationFrame CustomFileNameAddress
        {
            get { return new IdentityLocationFrame("CustomFileNameAddress"); }
        }

        [NotNull]
        public static IdentityLocationFrame ExportProgressAddress
        {
            get { return new IdentityLocationFrame("ExportProgressAddress"); }
        }

        [NotNull]
        public static IdentityLocationFrame SubDirectoryAddress
        {
            get { return new IdentityLocationFrame("SubDirectoryAddress"); }
        }
    }
}
