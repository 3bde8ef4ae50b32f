/*
 * Location frame that identifies the watch address table, built on IdentityLocationFrame with a
 * fixed key.
 */
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.WatchAddressTable
{
    public sealed class WatchAddressTableLocationFrame : IdentityLocationFrame
    {
        public WatchAddressTableLocationFrame()
            : base("WatchAddressTable")
        {
        }

        /// <summary>
        /// The constructor takes no arguments, so a new instance serves as the copy.
        /// </summary>
        public override LocationFrame Clone()
        {
            return new WatchAddressTableLocationFrame();
        }

        public override string GetDescription()
        {
            // The description is the localized resource text resolved by StringParser, not the
            // fixed key.
            return StringParser.Parse("${res:Global_Lib_WatchAddressTable}");
        }
    }
}
