// Declared nowhere in the sources: UnityRegistry.RegisterInitializationTasks registers it as a named
// IInitializationTask, and that line is all that shows it. The per-project services are added by
// HmiInitializationTask (030) as each project is loaded or referenced; nothing shows further work here.
namespace FenviDor.AddIn.Commands
{
    public class ProjectContextServiceRegister : IInitializationTask
    {
        public void Execute()
        {
        }
    }
}
