namespace FenviDor.Hmi.Properties
{
    /// <summary>
    /// The part's string resources (its resource file does not ship): the sampling-unit names, as
    /// resource keys that StringParser resolves, and the required-value message that
    /// HexDecOctInfo formats with the property's name, and the title key of 017's localized-texts dialog.
    /// </summary>
    internal static class Resources
    {
        internal static string CSDataSampleUnitCollectionGg
        {
            get { return "${res:SampleType.Cycle.MinTimeUnit}"; }
        }

        internal static string CSDataSampleUnitCollectionMiao
        {
            get { return "${res:SampleType.Cycle.MaxTimeUnit}"; }
        }

        internal static string CSHexDecOctInfo
        {
            get { return "{0} is required."; }
        }

        // The title of 017's localized-texts dialog (its view model names the key).
        internal static string LocalizedTexts_TextSettings
        {
            get { return "${res:LocalizedTexts_TextSettings}"; }
        }
    }
}
