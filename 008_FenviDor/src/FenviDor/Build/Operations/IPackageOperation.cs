namespace FenviDor.Build.Operations
{
    using Torvoto;
    using Torvoto.Annotations;

    /// <summary>
    /// Packs the built project into a package file, or files it away with its sources.
    /// </summary>
    public interface IPackageOperation
    {
        bool IsPackaging { get; }

        void Package([NotNull] FileName projectFileName);

        void FilingPackage([NotNull] FileName projectFileName);
    }
}
