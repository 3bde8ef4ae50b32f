/*
 * Keeps the font toolbar in step with the selected design items of one view. After AttachEvents, a
 * selection change queues one deferred refresh on the dispatcher. View, state and language changes
 * refresh at once, but only when this presenter's view is the active one. Each refresh reads name,
 * size, bold, italic, underline, alignment and color from the selection and pushes them to
 * FontToolBarService. Name, size and color are skipped while their editor is previewing or has a
 * change group open. DetachEvents removes the handlers from the static workbench and project
 * services.
 */
using System;
using System.Windows.Threading;
using Torvoto.Annotations;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.WpfDesign;

namespace FontToolBarView {
    internal class FontToolBarPresenter
    {
        private readonly ISelectionService selectionService;
        private readonly AN0ATFQX228JtW8kJyj.CommandBinder previewFontNameService;
        private readonly vq5brLQlxs1IlkQMgXC.IFontSizeService previewFontSizeService;
        private readonly FontColorEditing.FontColorEditor previewFontColorService;
        private readonly IViewContent viewContent;
        /// <summary>
        /// True from queuing a deferred refresh until it finishes, so a burst of SelectionChanged
        /// events leads to one UpdateAll.
        /// </summary>
        private bool isUpdatePending;

        public FontToolBarPresenter([NotNull] ISelectionService selectionService, [NotNull] AN0ATFQX228JtW8kJyj.CommandBinder previewFontNameService, [NotNull] vq5brLQlxs1IlkQMgXC.IFontSizeService previewFontSizeService, [NotNull] FontColorEditing.FontColorEditor previewFontColorService, [NotNull] IViewContent viewContent)
        {
            if (selectionService == null)
            {
                throw new ArgumentNullException("selectionService");
            }

            if (previewFontNameService == null)
            {
                throw new ArgumentNullException("previewFontNameService");
            }

            if (previewFontSizeService == null)
            {
                throw new ArgumentNullException("previewFontSizeService");
            }

            if (viewContent == null)
            {
                throw new ArgumentNullException("viewContent");
            }

            this.selectionService = selectionService;
            this.previewFontNameService = previewFontNameService;
            this.previewFontSizeService = previewFontSizeService;
            this.previewFontColorService = previewFontColorService;
            this.viewContent = viewContent;
        }

        /// <summary>
        /// Paired with DetachEvents, which removes exactly these four handlers.
        /// </summary>
        public void AttachEvents()
        {
            this.selectionService.SelectionChanged += this.OnSelectionChanged;
            WorkbenchSingleton.Workbench.ActiveViewContentChanged += this.OnActiveViewContentChanged;
            FenviDor.Project.StateService.CurrentStateChanged += this.OnCurrentStateChanged;
            FenviDor.Project.LanguageService.CurrentLanguageChanged += this.OnCurrentLanguageChanged;
        }

        private void OnCurrentStateChanged(object sender, FenviDor.Project.StateChangedEventArgs e)
        {
            // Routed through the active-view handler so that the refresh happens only when this
            // presenter's view is active.
            this.OnActiveViewContentChanged(sender, EventArgs.Empty);
        }

        private void OnCurrentLanguageChanged(object sender, FenviDor.Project.CurrentLanguageChangedEventArgs e)
        {
            this.OnActiveViewContentChanged(sender, EventArgs.Empty);
        }

        public void DetachEvents()
        {
            this.selectionService.SelectionChanged -= this.OnSelectionChanged;
            WorkbenchSingleton.Workbench.ActiveViewContentChanged -= this.OnActiveViewContentChanged;
            FenviDor.Project.StateService.CurrentStateChanged -= this.OnCurrentStateChanged;
            FenviDor.Project.LanguageService.CurrentLanguageChanged -= this.OnCurrentLanguageChanged;
        }

        private void OnActiveViewContentChanged(object sender, EventArgs e)
        {
            // The workbench event is global, so this comparison keeps presenters of inactive views
            // from writing to the toolbar.
            if (this.viewContent == WorkbenchSingleton.Workbench.ActiveViewContent)
            {
                this.UpdateAll();
            }
        }

        private void OnSelectionChanged(object sender, DesignItemCollectionEventArgs e)
        {
            if (this.isUpdatePending)
            {
                return;
            }

            this.isUpdatePending = true;
            // For example, if three selection changes arrive before the queued call runs, only the
            // first queues OnDeferredUpdate and the other two return early.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Input, new Action(this.OnDeferredUpdate));
        }

        private void UpdateFontName()
        {
            // Skipped while the name editor is previewing or has a change group open, so the
            // toolbar keeps the value being applied rather than one read back mid-change.
            if (this.previewFontNameService.IsPreviewingFontName || this.previewFontNameService.IsChangeGroupOpen)
            {
                return;
            }

            FenviDor.Services.FontToolBarService.SetFontName.Invoke(zNiXjr9LZeH9W1j4Qxy.FontPropertyHelper.GetFontName(this.selectionService.SelectedItems));
        }

        private void UpdateFontSize()
        {
            if (this.previewFontSizeService.IsPreviewingFontSize || this.previewFontSizeService.IsChangeGroupOpen)
            {
                return;
            }

            FenviDor.Services.FontToolBarService.SetFontSize.Invoke(zNiXjr9LZeH9W1j4Qxy.FontPropertyHelper.GetFontSize(this.selectionService.SelectedItems));
        }

        /// <summary>
        /// Bold, italic, underline and alignment have no preview flags checked here, so they are
        /// refreshed on every UpdateAll.
        /// </summary>
        private void UpdateFontBold()
        {
            FenviDor.Services.FontToolBarService.SetFontBold(zNiXjr9LZeH9W1j4Qxy.FontPropertyHelper.GetFontBold(this.selectionService.SelectedItems));
        }

        private void UpdateFontItalic()
        {
            FenviDor.Services.FontToolBarService.SetFontItalic(zNiXjr9LZeH9W1j4Qxy.FontPropertyHelper.GetFontItalic(this.selectionService.SelectedItems));
        }

        private void UpdateFontUnderline()
        {
            FenviDor.Services.FontToolBarService.SetFontUnderline(zNiXjr9LZeH9W1j4Qxy.FontPropertyHelper.GetFontUnderline(this.selectionService.SelectedItems));
        }

        private void UpdateTextAlignment()
        {
            FenviDor.Services.FontToolBarService.SetTextAlignment(zNiXjr9LZeH9W1j4Qxy.FontPropertyHelper.GetTextAlignment(this.selectionService.SelectedItems));
        }

        private void UpdateFontColor()
        {
            // Reads the flags that FontColorEditor raises in ApplyFontColor and AbortChangeGroup.
            if (this.previewFontColorService.IsPreviewingColor || this.previewFontColorService.IsChangeGroupOpen)
            {
                return;
            }

            FenviDor.Services.FontToolBarService.SetFontColor.Invoke(zNiXjr9LZeH9W1j4Qxy.FontPropertyHelper.GetFontColor(this.selectionService.SelectedItems));
        }

        private void UpdateAll()
        {
            this.UpdateFontName();
            this.UpdateFontSize();
            this.UpdateFontBold();
            this.UpdateFontItalic();
            this.UpdateFontUnderline();
            this.UpdateTextAlignment();
            this.UpdateFontColor();
        }

        private void OnDeferredUpdate()
        {
            this.UpdateAll();
            // Cleared only after UpdateAll, so selection changes raised during the refresh do not
            // queue another one.
            this.isUpdatePending = false;
        }
    }
}
