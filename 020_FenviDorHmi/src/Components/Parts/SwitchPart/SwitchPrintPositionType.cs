namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    /// <summary>
    /// Print on the current page or start a new page.
    /// </summary>
    public enum SwitchPrintPositionType
    {
        CurrentPage,

        NextPage,

        // The default of 018's function-key print action.
        ObjectCenter
    }
}
