namespace FenviDor.Build.Views
{
    /// <summary>
    /// Asks the user, on behalf of the build library, whether a running simulator may be closed.
    /// </summary>
    public interface IBuilderMessageService
    {
        /// <summary>
        /// True to close the running simulator, false to keep it; null when the dialog closes
        /// without a choice.
        /// </summary>
        bool? ShowKillGuiRequest();
    }
}
