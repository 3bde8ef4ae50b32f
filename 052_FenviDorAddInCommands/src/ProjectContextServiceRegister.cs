// UnityRegistry.RegisterInitializationTasks registers this as a named IInitializationTask, and nothing else
// names it. The per-project services are added by HmiInitializationTask (030) as each project is loaded or
// referenced, so this task does nothing.
namespace FenviDor.AddIn.Commands
{
    public class ProjectContextServiceRegister : IInitializationTask
    {
        public void Execute()
        {
        }
    }
}
