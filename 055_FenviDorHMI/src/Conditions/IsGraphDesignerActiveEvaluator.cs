/*
 * Condition evaluator that is true only when a project is open and the workbench's active view
 * content is a GraphViewContent; owner and condition are ignored.
 */
using FenviDor.Project;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.HMI.Conditions
{
    public class IsGraphDesignerActiveEvaluator : IConditionEvaluator
    {
        public static bool IsGraphDesignerActive
        {
            get
            {
                // No workbench or no active view content gives false rather than an exception.
                if ((WorkbenchSingleton.Workbench != null) && (WorkbenchSingleton.Workbench.ActiveViewContent != null) && FsProjectService.IsProjectOpened)
                {
                    return (WorkbenchSingleton.Workbench.ActiveViewContent is GraphViewContent);
                }
                return false;
            }
        }

        public bool IsValid(object owner, Condition condition)
        {
            return IsGraphDesignerActive;
        }
    }
}
