namespace FenviDor.Build.Operations
{
    using Torvoto;
    using Torvoto.Annotations;

    /// <summary>
    /// Builds the project and starts the simulator, on line (with the real PLC) or off line.
    /// </summary>
    public interface ISimulateOperation
    {
        bool IsSimulating { get; }

        bool IsOnLine { get; set; }

        void Simulate([NotNull] FileName projectFileName);
    }
}
