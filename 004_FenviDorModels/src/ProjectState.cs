namespace FenviDor.Models
{
    /// <summary>
    /// Load stages in ascending order, so progress can be compared numerically. ProjectLoaded is
    /// the highest value.
    /// </summary>
    public enum ProjectState
    {
        ProjectNotLoaded = 0,
        CollectingInformation = 20,
        InformationCollected = 60,
        LoadingMetadata = 100,
        MetadataLoaded = 200,
        LoadingHMIInfo = 300,
        HMIInfoLoaded = 400,
        // Read by AddressInfo: from here on the devices of the connection info can be resolved.
        Connected = HMIInfoLoaded,
        LoadingAddressLabels = 500,
        AddressLabelsLoaded = 600,
        LoadingGraphLib = 700,
        GraphLibLoaded = 800,
        LoadingAudioLib = 900,
        AudioLibLoaded = 1000,
        LoadingTextLib = 1100,
        TextLibLoaded = 1200,
        LoadingMacroLib = 1210,
        MacroLibLoaded = 1220,
        LoadingHMIConfigInfo = 1300,
        HMIConfigInfoLoaded = 1400,
        LoadingHMIWindows = 1500,
        HMIWindowsLoaded = 1600,
        MonitoringRegistersLoaded = 1700,
        RulesChecked = 2000,
        ProjectLoaded = 100000,
        // Set by FsProjectService once the project's references are enabled, before ProjectLoaded.
        HmiProjectLoaded = 3000,
    }
}
