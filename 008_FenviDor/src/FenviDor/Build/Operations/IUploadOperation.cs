namespace FenviDor.Build.Operations
{
    /// <summary>
    /// Starts the device tool that uploads the project from the device.
    /// </summary>
    public interface IUploadOperation
    {
        bool IsUploading { get; }

        void Upload();
    }
}
