/*
 * Names the location frames that mark each part of the control settings in paths that the address
 * provider and checker build and the location manager reads back. Each property returns a new
 * frame on every access, built from a fixed name.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew
{
    public class ControlSettingsDataLocationTable
    {
        public static IdentityLocationFrame EnableControlSettings => new IdentityLocationFrame("EnableControlSettings");

        public static IdentityLocationFrame WrittenBeforeAction => new IdentityLocationFrame("WrittenBeforeAction");

        public static IdentityLocationFrame WrittenAfterAction => new IdentityLocationFrame("WrittenAfterAction");

        public static IdentityLocationFrame AudioSelecter => new IdentityLocationFrame("AudioSelecter");

        public static IdentityLocationFrame KeyboardId => new IdentityLocationFrame("KeyboardId");

        public static IdentityLocationFrame SafetySettings => new IdentityLocationFrame("SafetySettings");
    }
}
