namespace FenviDor.HMI.Window
{
    /// <summary>
    /// Maps the id pattern of a window to its stored form by name; any other value throws InvalidCastException.
    /// </summary>
    public static class HMIWindowIdPatternExtension
    {
        public static HMIWindowIdPatternDto ToDto(this HMIWindowIdPattern idPattern)
        {
            switch (idPattern)
            {
                case HMIWindowIdPattern.Vacant:
                    return HMIWindowIdPatternDto.Vacant;
                case HMIWindowIdPattern.Last:
                    return HMIWindowIdPatternDto.Last;
                case HMIWindowIdPattern.Custom:
                    return HMIWindowIdPatternDto.Custom;
                case HMIWindowIdPattern.Inserted:
                    return HMIWindowIdPatternDto.Inserted;
                default:
                    throw new System.InvalidCastException("unknown type:" + idPattern.GetType() + "." + idPattern);
            }
        }

        public static HMIWindowIdPattern FromDto(this HMIWindowIdPatternDto idPatternDto)
        {
            switch (idPatternDto)
            {
                case HMIWindowIdPatternDto.Vacant:
                    return HMIWindowIdPattern.Vacant;
                case HMIWindowIdPatternDto.Last:
                    return HMIWindowIdPattern.Last;
                case HMIWindowIdPatternDto.Custom:
                    return HMIWindowIdPattern.Custom;
                case HMIWindowIdPatternDto.Inserted:
                    return HMIWindowIdPattern.Inserted;
                default:
                    throw new System.InvalidCastException("unknown type:" + idPatternDto.GetType() + "." + idPatternDto);
            }
        }
    }
}
