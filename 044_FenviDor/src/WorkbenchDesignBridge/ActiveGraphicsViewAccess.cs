/*
 * Resolves the workbench's active view as a graphics view and reads its design context, with a
 * non-throwing check callers can run before the throwing getters.
 */
using System;
using System.Runtime.CompilerServices;

using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesign;
using FenviDor.Project;

namespace WorkbenchDesignBridge
{
    internal static class ActiveGraphicsViewAccess
    {
        /// <summary>
        /// Each of the three checks throws ArgumentNullException naming the failing condition; an
        /// active view of another type also lands here rather than as a cast error.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IGraphicsViewContent GetActiveGraphicsView()
        {
            if (WorkbenchSingleton.Workbench == null)
            {
                throw new ArgumentNullException("WorkbenchSingleton.Workbench");
            }
            if (WorkbenchSingleton.Workbench.ActiveViewContent == null)
            {
                throw new ArgumentNullException("WorkbenchSingleton.Workbench.ActiveViewContent");
            }
            var result = WorkbenchSingleton.Workbench.ActiveViewContent as IGraphicsViewContent;
            if (result == null)
            {
                throw new ArgumentNullException("WorkbenchSingleton.Workbench.ActiveViewContent must be IGraphicsViewContent");
            }
            return result;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DesignContext GetActiveDesignContext()
        {
            // Any exception from the lookup propagates unchanged.
            return ActiveGraphicsViewAccess.GetActiveGraphicsView().DesignContext;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Boolean HasActiveGraphicsView()
        {
            // Short-circuit order keeps a null Workbench from being dereferenced; unlike the
            // getter, this also requires an open project.
            return FsProjectService.IsProjectOpened
                && WorkbenchSingleton.Workbench != null
                && WorkbenchSingleton.Workbench.ActiveViewContent is IGraphicsViewContent;
        }
    }
}
