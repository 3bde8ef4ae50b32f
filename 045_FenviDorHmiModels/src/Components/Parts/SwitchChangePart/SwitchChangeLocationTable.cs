namespace FenviDor.Hmi.Models.Components.Parts.SwitchChangePart
{
    using FenviDor.Locating;
    /// <summary>
    /// SwitchChangeLocationTable.
    /// </summary>
    public static class SwitchChangeLocationTable
    {
        /// <summary>
        /// Gets the communication setting.
        /// </summary>
        /// <value>
        /// The communication setting.
        /// </value>
        public static TabItemLocationFrame CommunicationSetting { get { return new TabItemLocationFrame("CommunicationSetting"); } }

        /// <summary>
        /// SwitchChangeNormalInfo
        /// </summary>
        public static TabItemLocationFrame SwitchChangeNormalInfo = new TabItemLocationFrame("SwitchChangeNormalInfo");

        /// <summary>
        /// SwitchChangeBitInfo
        /// </summary>
        public static TabItemLocationFrame SwitchChangeBitInfo = new TabItemLocationFrame("SwitchChangeBitInfo");

        /// <summary>
        /// SwitchChangeWordInfo
        /// </summary>
        public static TabItemLocationFrame SwitchChangeWordInfo = new TabItemLocationFrame("SwitchChangeWordInfo");

        /// <summary>
        /// GraphProperty.
        /// </summary>
        public static TabItemLocationFrame GraphProperty = new TabItemLocationFrame("GraphProperty");

        /// <summary>
        /// ControlSettingsProperty.
        /// </summary>
        public static TabItemLocationFrame ControlSettingsProperty = new TabItemLocationFrame("ControlSettingsProperty");
       
        /// <summary>
        /// DisplaySettings.
        /// </summary>
        public static TabItemLocationFrame DisplaySettings = new TabItemLocationFrame("DisplaySettings");

        /// <summary>
        /// DynamicGraphInfo
        /// </summary>
        public static TabItemLocationFrame DynamicGraphInfo = new TabItemLocationFrame("DynamicGraphInfo");
    }
}
