/*
 * Keeps font toolbar values in step with the selected items of one view content. After
 * SubscribeEvents, selection, active-view, language and state changes all lead to
 * UpdateProperties. UpdateProperties reads each common font property from the selection and pushes
 * it into FontToolBarService. Language, state and view events refresh only when this presenter's
 * view is the active workbench view. Selection changes are coalesced into one dispatcher callback.
 * The name, size and colour values are left alone while their editors are applying or confirming a
 * preview, so the toolbar is not overwritten from the selection mid-preview.
 */
using System;
using System.Windows.Threading;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.WpfDesign;
using Torvoto.Annotations;
using FenviDor.Project;
using FenviDor.Services;
using ColorTargets;
using FontFamilyEditing;
using FontSizeEditing;
using Services;

namespace FontToolBar
{
    class FontToolBarPresenter
    {
        public FontToolBarPresenter([NotNull] ISelectionService selectionService, [NotNull] FontFamilyEditor previewFontNameService, [NotNull] FontSizeEditor previewFontSizeService, [NotNull] PreviewFontColorService previewFontColorService, [NotNull] IViewContent viewContent)
        {
            if (selectionService == null) throw new ArgumentNullException("selectionService");
            if (previewFontNameService == null) throw new ArgumentNullException("previewFontNameService");
            if (previewFontSizeService == null) throw new ArgumentNullException("previewFontSizeService");
            if (viewContent == null) throw new ArgumentNullException("viewContent");

            _selectionService = selectionService;
            _previewFontNameService = previewFontNameService;
            _previewFontSizeService = previewFontSizeService;
            _previewFontColorService = previewFontColorService;
            _viewContent = viewContent;
        }

        /// <summary>
        /// Must be paired with UnsubscribeEvents, which detaches the same four handlers. Otherwise
        /// the static and workbench events keep this presenter referenced and refreshing.
        /// </summary>
        public void SubscribeEvents()
        {
            LanguageService.CurrentLanguageChanged += OnCurrentLanguageChanged;
            StateService.CurrentStateChanged += OnStateChanged;

            _selectionService.SelectionChanged += SelectionServiceOnSelectionChanged;
            
            WorkbenchSingleton.Workbench.ActiveViewContentChanged += ActiveViewContentChanged;
        }

        /// <summary>
        /// Forwarded so that a state change refreshes the toolbar only when this presenter's view
        /// is active.
        /// </summary>
        private void OnStateChanged(object o, StateChangedEventArgs statechangedeventargs)
        {
            ActiveViewContentChanged(o, EventArgs.Empty);
        }

        private void OnCurrentLanguageChanged(object sender, CurrentLanguageChangedEventArgs e)
        {
            ActiveViewContentChanged(sender, EventArgs.Empty);
        }

        public void UnsubscribeEvents()
        {
            WorkbenchSingleton.Workbench.ActiveViewContentChanged -= ActiveViewContentChanged;
            _selectionService.SelectionChanged -= SelectionServiceOnSelectionChanged;
            LanguageService.CurrentLanguageChanged -= OnCurrentLanguageChanged;
            StateService.CurrentStateChanged -= OnStateChanged;
        }

        private void ActiveViewContentChanged(object sender, EventArgs eventArgs)
        {
            // This is a reference comparison: with several open views, only the presenter owning
            // the active view writes to the toolbar.
            if (_viewContent == WorkbenchSingleton.Workbench.ActiveViewContent)
            {
                UpdateProperties();
            }
        }


        private void SelectionServiceOnSelectionChanged(object sender, DesignItemCollectionEventArgs designItemCollectionEventArgs)
        {
            // While a refresh is queued, further selection events are dropped. The one queued
            // callback reads SelectedItems when it runs, so it sees the latest selection. For
            // example, three SelectionChanged events in a row lead to a single UpdateProperties
            // call.
            if (_isRefreshing) return;
            _isRefreshing = true;

            // The callback is queued on the dispatcher of the thread raising the event, at Input
            // priority, so it runs after pending higher-priority work such as Normal-priority
            // operations.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
            {
                UpdateProperties();
                _isRefreshing = false;
            }));
        }

        private void SetFontName()
        {
            if (_previewFontNameService.IsApplying) return;

            // While the name editor is confirming, the toolbar keeps its current name instead of
            // taking the selection's.
            if (!_previewFontNameService.IsConfirming)
            {
                FontToolBarService.SetFontName(TextBlockHelper.GetFontName(_selectionService.SelectedItems));
            }
        }

        private void SetFontSize()
        {
            if (_previewFontSizeService.IsApplying) return;

            if (!_previewFontSizeService.IsConfirming)
            {
                FontToolBarService.SetFontSize(TextBlockHelper.GetCommonFontSize(_selectionService.SelectedItems));
            }
        }

        private void SetFontBold()
        {
            FontToolBarService.SetFontBold(TextBlockHelper.AllBold(_selectionService.SelectedItems));
        }

        private void SetFontItalic()
        {
            FontToolBarService.SetFontItalic(TextBlockHelper.AllItalic(_selectionService.SelectedItems));
        }

        private void SetFontUnderline()
        {
            FontToolBarService.SetFontUnderline(TextBlockHelper.AllUnderlined(_selectionService.SelectedItems));
        }

        private void SetTextAlignment()
        {
            FontToolBarService.SetTextAlignment(TextBlockHelper.GetCommonTextAlignment(_selectionService.SelectedItems));
        }

        private void SetFontColor()
        {
            // Changes caused by the colour preview itself must not push the selection's colour
            // back into the toolbar.
            if (_previewFontColorService.IsApplyingColor) return;

            // The toolbar colour is likewise left unchanged while the preview group is being
            // aborted.
            if (!_previewFontColorService.IsAbortingChangeGroup)
            {
                FontToolBarService.SetFontColor(TextBlockHelper.GetSingleForegroundText(_selectionService.SelectedItems));
            }
        }


        /// <summary>
        /// Bold, italic, underline and alignment have no preview guard and are refreshed on every
        /// call.
        /// </summary>
        private void UpdateProperties()
        {
            SetFontName();
            SetFontSize();
            SetFontBold();
            SetFontItalic();
            SetFontUnderline();
            SetTextAlignment();
            SetFontColor();
        }

        [NotNull]
        private readonly ISelectionService _selectionService;

        [NotNull]
        private readonly FontFamilyEditor _previewFontNameService;
        [NotNull]
        private readonly FontSizeEditor _previewFontSizeService;
        [NotNull]
        private readonly PreviewFontColorService _previewFontColorService;

        [NotNull]
        private readonly IViewContent _viewContent;

        /// <summary>
        /// True from the moment a selection refresh is queued until that callback has run.
        /// </summary>
        private bool _isRefreshing;
    }
}
