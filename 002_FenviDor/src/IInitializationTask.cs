/*
 * Declares a single parameterless Execute step for an initialization task.
 */
namespace FenviDor
{
    public interface IInitializationTask
    {
        void Execute();
    }

}
