/*
 * Identifies the extended-property tab within a location path by the key "ExtendedProperty" and
 * gives it a localized name from a resource string.
 */
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Configurations.ExtendedProperty
{
    public class ExtendedPropertyLocationFrame : TabItemLocationFrame
    {
        public ExtendedPropertyLocationFrame()
            : base("ExtendedProperty")
        {

        }

        public override string GetDescription()
        {
            return StringParser.Parse("${res:FenviDor.HMI.ExtendedProperty.Name}");
        }

        /// <summary>
        /// The frame holds no state of its own, so a fresh instance serves as the clone.
        /// </summary>
        public override LocationFrame Clone()
        {
            return new ExtendedPropertyLocationFrame();
        }
    }
}
