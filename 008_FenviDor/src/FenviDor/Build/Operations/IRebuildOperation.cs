namespace FenviDor.Build.Operations
{
    using Torvoto;
    using Torvoto.Annotations;

    /// <summary>
    /// Cleans the project output and builds it again.
    /// </summary>
    public interface IRebuildOperation
    {
        bool IsReBuilding { get; }

        void ReBuild([NotNull] FileName projectFileName);
    }
}
