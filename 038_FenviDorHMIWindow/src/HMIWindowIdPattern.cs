namespace FenviDor.HMI.Window
{
    /// <summary>
    /// How the id of a window is chosen: the first vacant id, the one after the last, one the user types, or
    /// one typed before the windows that follow it (Inserted).
    /// </summary>
    public enum HMIWindowIdPattern
    {
        Vacant,
        Last,
        Custom,
        Inserted
    }
}
