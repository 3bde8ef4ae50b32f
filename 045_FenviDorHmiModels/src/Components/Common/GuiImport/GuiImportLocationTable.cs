/*
 * Names the location frames for the three GUI import addresses, which GuiImportLocationManager
 * compares dequeued frames against. Each getter builds a new frame on every read rather than
 * returning a shared instance.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.GuiImport
{
    public class GuiImportLocationTable
    {
        public static IdentityLocationFrame TriggerAddress
        {
            get
            {
                return new IdentityLocationFrame("TriggerAddressGuiImport");
            }
        }

        public static IdentityLocationFrame PathAddress
        {
            get
            {
                return new IdentityLocationFrame("PathAddress");
            }
        }

        public static IdentityLocationFrame ProgressAddress
        {
            get
            {
                return new IdentityLocationFrame("ProgressAddressGuiImport");
            }
        }
    }
}
