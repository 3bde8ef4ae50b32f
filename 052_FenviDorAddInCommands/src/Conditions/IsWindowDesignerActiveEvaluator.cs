using FenviDor.Project;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.HMI.Window.Conditions
{
    /// <summary>
    /// Whether the active document of the workbench is a window of the open project in its designer.
    /// </summary>
    public class IsWindowDesignerActiveEvaluator : IConditionEvaluator
    {
        public static bool IsWindowDesignerActive
        {
            get
            {
                return WorkbenchSingleton.Workbench != null && FsProjectService.IsProjectOpened
                       && WorkbenchSingleton.Workbench.ActiveViewContent is HMIWindowViewContent;
            }
        }

        public bool IsValid(object owner, Condition condition)
        {
            return IsWindowDesignerActive;
        }
    }
}
