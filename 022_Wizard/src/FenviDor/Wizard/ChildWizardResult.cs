/*
 * Result of a child wizard run, holding a success flag and a project file name that are set once
 * by the constructor and are read-only outside the class.
 */
namespace FenviDor.Wizard
{
    public class ChildWizardResult : IChildWizardResult
    {
        public bool Success { get; private set; }
        public string ProjectFileName { get; private set; }

        public ChildWizardResult(bool success, string projectFileName)
        {
            Success = success;
            ProjectFileName = projectFileName;
        }
    }
}
