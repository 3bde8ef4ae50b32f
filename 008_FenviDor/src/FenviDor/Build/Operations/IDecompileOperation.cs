namespace FenviDor.Build.Operations
{
    /// <summary>
    /// Starts the device tool that unpacks an uploaded project.
    /// </summary>
    public interface IDecompileOperation
    {
        bool IsDecompiling { get; }

        void Decompile();
    }
}
