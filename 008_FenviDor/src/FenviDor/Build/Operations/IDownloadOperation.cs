namespace FenviDor.Build.Operations
{
    using Torvoto;
    using Torvoto.Annotations;

    /// <summary>
    /// Builds the project and hands its bin folder to the device download tool.
    /// </summary>
    public interface IDownloadOperation
    {
        bool IsDownloading { get; }

        void Download([NotNull] FileName projectFileName);
    }
}
