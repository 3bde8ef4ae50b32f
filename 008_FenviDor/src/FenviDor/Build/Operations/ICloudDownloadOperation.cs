namespace FenviDor.Build.Operations
{
    using Torvoto;
    using Torvoto.Annotations;

    /// <summary>
    /// Builds the project and downloads it to a box through the cloud server.
    /// </summary>
    public interface ICloudDownloadOperation
    {
        bool IsCloudDownloading { get; }

        void CloudDownload([NotNull] FileName projectFileName);
    }
}
