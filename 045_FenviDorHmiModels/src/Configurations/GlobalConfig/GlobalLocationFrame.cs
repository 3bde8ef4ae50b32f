using FenviDor.Hmi.Configurations;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Configurations.GlobalConfig
{
    /// <summary>
    /// ConfigFrame
    /// </summary>
    public class GlobalLocationFrame : TabItemLocationFrame
    {
        /// <summary>
        /// Instantiates a ConfigFrame.
        /// </summary>
        public GlobalLocationFrame()
            : base("Global")
        {
        }

        #region Overrides of LocationFrame

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <returns>The description of the location.</returns>
        public override string GetDescription()
        {
            // The name comes from a resource key at call time, so it follows the UI language.
            return StringParser.Parse("${res:FenviDor.HMI.GlobalConfig_Name}");
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The clone of the current instance.</returns>
        public override LocationFrame Clone()
        {
            // The frame has no state beyond the fixed "Global" tab name, so a new instance is an
            // equivalent clone.
            return new GlobalLocationFrame();
        }

        #endregion
    }
}
