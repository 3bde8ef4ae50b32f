/*
 * Read-only outcome of a child wizard: whether it succeeded and which project file it names.
 */
namespace FenviDor.Wizard
{
    public interface IChildWizardResult
    {
        bool Success { get; }

        string ProjectFileName { get; }
    }
}
