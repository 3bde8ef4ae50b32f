namespace FenviDor.Locating
{
    /// <summary>
    /// How a locate request is carried out; each service reads the options it knows and ignores
    /// the others. None (the default value) is a plain request from the user.
    /// </summary>
    public enum LocatingOption
    {
        None,
        Default,
        Select,
        Selected,
        Focus,
        NoSelection,
        ClearOtherLocation,
        ExecuteSilently,
        External,
        Verify,
        ShowLocation,
        NoClickEvent,
        YesOnly,
        Layered,
        ScopeNode
    }
}
