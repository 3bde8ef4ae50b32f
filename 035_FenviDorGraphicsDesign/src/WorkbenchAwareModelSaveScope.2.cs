using System;
using System.Linq;
using Csla.Core;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// Provide the functionality to make a graphics model object operate compatible
    /// under workbench. Behavior:
    /// 
    /// 1. If the graphics designer is opened, then a change group will be opened
    /// silently to record changes later
    /// </summary>
    public class WorkbenchAwareModelSaveScope : IDisposable
    {
        private bool canceled;

        private readonly ISavable model;
        private readonly ChangeGroup group;

        /// <param name="changeGroupTitle">The graphics designer change group title, only see by user when unicompleted and will be undone.</param>
        public WorkbenchAwareModelSaveScope(ISavable model, string changeGroupTitle)
        {
            this.model = model;

            // The first open graphics view whose model is this same instance decides whether edits
            // are grouped for undo. Matching uses the model's equality.
            var view = WorkbenchSingleton.Workbench.ViewContentCollection.FirstOrDefault(
                t => t is IGraphicsViewContent && ((IGraphicsViewContent)t).Model == model) as IGraphicsViewContent;

            if (view != null)
            {
                group = view.DesignContext.OpenGroup(changeGroupTitle, new DesignItem[0]);
            }
        }

        public void Commit()
        {
            // With no open designer, the model is saved directly. Otherwise the group is committed
            // and the designer records the change.
            if (group == null)
            {
                model.Save();
            }
            else
            {
                group.Commit();
            }

            // Marks the scope finished so that Dispose does not abort a group that was already
            // committed.
            canceled = true;
        }

        public void Dispose()
        {
            // Disposing without Commit aborts the open group, which undoes the edits made inside
            // the scope.
            if (group != null && !canceled)
                group.Abort();
        }
    }
}
