namespace FenviDor.Components.Parts.AlertAndEventPart
{
    /// <summary>
    /// Model side of ContentOverflowActionsDto; the converters map the two by member name.
    /// </summary>
    public enum ContentOverflowActions
    {
        Cutoff,
        Scroll
    }
}
