namespace FenviDor.Update.AddIn.Update
{
    /// <summary>
    /// The user's choice in the update information window.
    /// </summary>
    public enum UpdateResult
    {
        RemindMeLater,
        UpdateImmediately,
        Skip
    }
}
