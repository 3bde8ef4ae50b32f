/*
 * Holds the outcome of a child wizard run as a success flag and a project file path, both set once
 * in the constructor and read through IChildWizardResult.
 */
namespace FenviDor.Wizard {
    /// <summary>
    /// ChildWizardResult
    /// </summary>
    public class ChildWizardResult : IChildWizardResult {
        /// <summary>
        /// Success
        /// </summary>
        public bool Success {
            get;
            private set;
        }

        /// <summary>
        /// ProjectFileName
        /// </summary>
        public string ProjectFileName {
            get;
            private set;
        }

        /// <summary>
        /// ChildWizardResult
        /// </summary>
        public ChildWizardResult(bool success, string projectFileName) {
            // Both values are stored as given and not checked.
            this.Success = success;
            this.ProjectFileName = projectFileName;
        }
    }
}
