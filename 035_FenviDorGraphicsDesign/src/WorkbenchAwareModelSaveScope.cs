/*
 * Groups the changes to a model into one undoable step when a workbench graphics view shows that
 * model, and otherwise saves the model directly. Callers create the scope, make their changes,
 * call Commit, and then Dispose. Disposing without a Commit aborts the group.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Csla.Core;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesign
{
    public class WorkbenchAwareModelSaveScope : IDisposable
    {
        private readonly ISavable _model;
        private readonly ChangeGroup _changeGroup;
        private bool _comitted;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public WorkbenchAwareModelSaveScope(ISavable model, string changeGroupTitle)
        {
            _model = model;
            // This picks the first open graphics view whose Model compares equal to the given
            // model; if no view matches, _changeGroup stays null.
            var viewContent =
                WorkbenchSingleton
                    .Workbench
                    .ViewContentCollection
                    .FirstOrDefault(t => t is IGraphicsViewContent && ((IGraphicsViewContent) t).Model == model) as
                    IGraphicsViewContent;
            if (viewContent != null)
            {
                // The group is opened with no design items attached.
                _changeGroup = viewContent.DesignContext.OpenGroup(changeGroupTitle, new DesignItem[] {});
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Commit()
        {
            // When a view was found, committing the group replaces the direct _model.Save call.
            if (_changeGroup != null)
            {
                _changeGroup.Commit();
            }
            else _model.Save();
            _comitted = true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Without a change group, Dispose does nothing, so an uncommitted scope never saves
            // the model.
            if (_comitted) return;
            if (_changeGroup != null) _changeGroup.Abort();
        }
    }
}
