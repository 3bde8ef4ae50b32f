namespace FenviDor.Workbench
{
    /// <summary>
    /// A task that runs once the workbench's main window is up (all registered tasks run in turn).
    /// </summary>
    public interface IWorkbenchInitializedTask
    {
        void Execute();
    }
}
