/*
 * Holds the named identity frames that mark each timer function field in a location path.
 * TimerFunctionAddressProvider and TimerFunctionChecker append these instances to locations, and
 * TimerFunctionLocationManager compares a dequeued frame against them, so a new field needs a
 * frame here and matching handling in both places.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TimerPart.Function
{
    public class TimerFunctionLocationTable
    {

        /// <summary>
        /// Used by TimerFunctionChecker for a missing macro and resolved by the manager only while
        /// RunMacro is set.
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame MacroSetting = new IdentityLocationFrame("MacroSetting");

        [NotNull]
        public static IdentityLocationFrame BitAddress = new IdentityLocationFrame("BitAddress");
        [NotNull]
        public static IdentityLocationFrame WordAddress = new IdentityLocationFrame("WordAddress");

        [NotNull]
        public static IdentityLocationFrame SettingValue = new IdentityLocationFrame("SettingValue");
        /// <summary>
        /// Add-mode fields have a separate Minus-prefixed frame for their Minus-mode counterpart,
        /// so the two sets of values get distinct locations.
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame SubtractionValue = new IdentityLocationFrame("SubtractionValue");
        [NotNull]
        public static IdentityLocationFrame MinusSubtractionValue = new IdentityLocationFrame("MinusSubtractionValue");
        [NotNull]
        public static IdentityLocationFrame MaxValue = new IdentityLocationFrame("MaxValue");
        [NotNull]
        public static IdentityLocationFrame MinusMaxValue = new IdentityLocationFrame("MinusMaxValue");
        [NotNull]
        public static IdentityLocationFrame MinValue = new IdentityLocationFrame("MinValue");
        [NotNull]
        public static IdentityLocationFrame MinusMinValue = new IdentityLocationFrame("MinusMinValue");

        /// <summary>
        /// Used for a missing audio file and resolved only while IsAudioPlay is set.
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame AudioID = new IdentityLocationFrame("AudioID");
    }
}
