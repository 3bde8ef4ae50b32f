namespace FenviDor.Hmi
{
    /// <summary>
    /// What the HMI tools need to know of the installed product: the name of its project utility
    /// program (build, download, upload, decompile).
    /// </summary>
    public interface IHmiProductInformation
    {
        string ValneNixName { get; }
    }
}
