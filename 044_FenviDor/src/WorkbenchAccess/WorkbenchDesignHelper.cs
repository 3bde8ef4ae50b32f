/*
 * Finds the active graphics view in the workbench and its design context.
 * GetActiveGraphicsViewContent throws ArgumentNullException when the workbench is missing, when
 * there is no active view, or when the active view is not an IGraphicsViewContent. The message
 * names which of these checks failed. GetDesignContext relies on the same checks.
 */
using System;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesign;
using FenviDor.Project;

namespace WorkbenchAccess
{
    internal static class WorkbenchDesignHelper
    {
        public static IGraphicsViewContent GetActiveGraphicsViewContent()
        {
            if (WorkbenchSingleton.Workbench == null)
            {
                throw new ArgumentNullException("WorkbenchSingleton.Workbench");
            }
            if (WorkbenchSingleton.Workbench.ActiveViewContent == null)
            {
                throw new ArgumentNullException("WorkbenchSingleton.Workbench.ActiveViewContent");
            }
            var viewContent = WorkbenchSingleton.Workbench.ActiveViewContent as IGraphicsViewContent;
            if (viewContent == null)
            {
                throw new ArgumentNullException(
                    "WorkbenchSingleton.Workbench.ActiveViewContent must be IGraphicsViewContent");
            }
            return viewContent;
        }

        public static DesignContext GetDesignContext()
        {
            return GetActiveGraphicsViewContent().DesignContext;
        }

        public static bool HasActiveGraphicsView
        {
            get
            {
                // This non-throwing test is true only when a project is open and the active view
                // is a graphics view. Callers can check it before calling the methods above, which
                // throw in those cases.
                return FsProjectService.IsProjectOpened && WorkbenchSingleton.Workbench != null && WorkbenchSingleton.Workbench.ActiveViewContent is IGraphicsViewContent;
            }
        }
    }
}
