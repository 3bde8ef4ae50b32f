/*
 * Names the location frames under which control-settings errors, addresses and values are
 * recorded. The checker and the address provider build locations from these frames, and
 * ControlSettingsPropertyLocationManager matches them to resolve a location back to its value.
 * Each property builds a new IdentityLocationFrame from a fixed name every time it is read.
 */
using FenviDor.Locating;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.ControlSetting
{
    public static class ControlSettingsPropertyLocationTable
    {
        /// <summary>
        /// Marks the no-condition-chosen error; the location manager resolves it to a true or false
        /// answer only, with no value.
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame ConditionsCanbe
        {
            get { return new IdentityLocationFrame("ConditionsCanbe"); }
        }

        [NotNull]
        public static IdentityLocationFrame GraphicsVisibilityCondition
        {
            get { return new IdentityLocationFrame("GraphicsVisibilityCondition"); }
        }

        /// <summary>
        ///     音频选择
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame AudioSelecter
        {
            // A leaf frame for which the location manager returns AudioToPlay while sound is on.
            get { return new IdentityLocationFrame("AudioSelecter"); }
        }

        [NotNull]
        public static IdentityLocationFrame BeforeBitAddress
        {
            // The four address frames may be followed by further frames that
            // AddressLocationManager resolves inside the address.
            get { return new IdentityLocationFrame("BeforeBitAddress"); }
        }

        [NotNull]
        public static IdentityLocationFrame BeforeWordAddress
        {
            get { return new IdentityLocationFrame("BeforeWordAddress"); }
        }

        [NotNull]
        public static IdentityLocationFrame AfterBitAddress
        {
            get { return new IdentityLocationFrame("AfterBitAddress"); }
        }

        [NotNull]
        public static IdentityLocationFrame AfterWordAddress
        {
            get { return new IdentityLocationFrame("AfterWordAddress"); }
        }

        [NotNull]
        public static IdentityLocationFrame OperationMsg
        {
            get { return new IdentityLocationFrame("OperationMsg"); }
        }

        [NotNull]
        public static IdentityLocationFrame TriggerMacroBefore
        {
            get { return new IdentityLocationFrame("TriggerMacroBefore"); }
        }

        [NotNull]
        public static IdentityLocationFrame TriggerMacroAfter
        {
            get { return new IdentityLocationFrame("TriggerMacroAfter"); }
        }

        [NotNull]
        public static IdentityLocationFrame KeyboardId
        {
            // A leaf frame that resolves to KeyId while the keyboard is in use.
            get { return new IdentityLocationFrame("KeyboardId"); }
        }
    }
}
