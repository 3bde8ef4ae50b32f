/*
 * Names the six address locations inside a GUI query; GuiQueryLocationManager matches path frames
 * against them.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.GuiQuery
{
    public class GuiQueryLocationTable
    {
        /// <summary>
        /// Each getter builds a new IdentityLocationFrame, so comparing frames with == matches only
        /// if that type defines equality by value.
        /// </summary>
        public static IdentityLocationFrame ControlAddress
        {
            get { return new IdentityLocationFrame("ControlAddress"); }
        }

        public static IdentityLocationFrame TriggerAddress
        {
            get { return new IdentityLocationFrame("TriggerAddress"); }
        }

        public static IdentityLocationFrame SearchAddress
        {
            get { return new IdentityLocationFrame("SearchAddress"); }
        }

        public static IdentityLocationFrame KeywordSearchAddress
        {
            get { return new IdentityLocationFrame("KeywordSearchAddress"); }
        }

        public static IdentityLocationFrame SearchExtensionAddress
        {
            get { return new IdentityLocationFrame("SearchExtensionAddress"); }
        }

        public static IdentityLocationFrame ParameterAddress
        {
            get { return new IdentityLocationFrame("ParameterAddress"); }
        }
    }
}
