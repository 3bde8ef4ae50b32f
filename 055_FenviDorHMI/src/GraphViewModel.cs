/*
 * Screen model for editing one graph's statuses, where each status is shown in its own designer
 * view. A status's view is built when that status first becomes current, kept in _graphicsViews,
 * and has its undo session registered under the shared _undoRedoSession. Selection goes through
 * CurrentGraphStatus, and its change notification rebuilds CurrentGraphicsView. AddStatus and
 * DeleteStatus put the model, view and selection changes into one transaction of reversible edits,
 * so undo and redo replay them through AddGraphStatusView, DeleteGraphStatusView and the
 * CurrentGraphStatus setter. When the shared session reports that another child session is
 * executing, the status that owns that session becomes current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Commands;
using FenviDor.GraphicsDesigner;
using FenviDor.View;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign.AddIn;
using ICSharpCode.WpfDesign.Designer;

namespace FenviDor.HMI
{ 
    public class GraphViewModel : ScreenBase<GraphInfo>, IDisposable
    {
        /// <summary>
        /// Parent undo/redo session; every status view's own session is added to or removed from it
        /// here.
        /// </summary>
        private readonly GraphDesignerUndoRedoSession _undoRedoSession;
        private GraphStatusInfo _currentGraphStatus;
        private object _currentGraphicsView;
        private GraphStatusViewContent _currentGraphStatusViewContent;

        /// <summary>
        /// Per-status view cache. An entry and its registration in _undoRedoSession are always
        /// added or removed together by AddGraphStatusView and DeleteGraphStatusView.
        /// </summary>
        private readonly Dictionary<GraphStatusInfo, GraphStatusViewContent> _graphicsViews;

        /// <summary>
        /// Reversible selection change. Reverse selects the stored old status and hands both fields
        /// to Switch by reference. It returns this same object, so one instance serves both undo
        /// and redo.
        /// </summary>
        private class SelectGraphEdit : Reversible.Edit
        {
            public SelectGraphEdit(GraphViewModel viewModel, GraphStatusInfo newSelectedInfo,
                                   GraphStatusInfo oldSelectedInfo)
                : base()
            {
                if (newSelectedInfo == null) throw new ArgumentNullException("newSelectedInfo");
                if (oldSelectedInfo == null) throw new ArgumentNullException("oldSelectedInfo");
                if (viewModel == null) throw new ArgumentNullException("viewModel");
                _newSelectedInfo = newSelectedInfo;
                _oldSelectedInfo = oldSelectedInfo;
                _viewModel = viewModel;
            }

            private GraphStatusInfo _newSelectedInfo;
            private GraphStatusInfo _oldSelectedInfo;
            private readonly GraphViewModel _viewModel;

            public override Reversible.Edit Reverse()
            {
                _viewModel.CurrentGraphStatus = _oldSelectedInfo;
                Switch(ref _newSelectedInfo, ref _oldSelectedInfo);

                return this;
            }
        }

        #region class StatusEdit

        /// <summary>
        /// Reversible add or delete of a status view. Each Reverse applies the opposite of the last
        /// recorded action and then flips _lastEditType. Example: made by DeleteStatus with Delete,
        /// undo runs DoAdd and stores Add, then redo runs DoDelete and stores Delete.
        /// </summary>
        private class StatusEdit : Reversible.Edit
        {
            public StatusEdit(GraphViewModel viewModel,
                              GraphStatusInfo graphStatusInfo, GraphStatusViewContent viewContent,
                              StatusEditType editType)
            {
                if (viewModel == null) throw new ArgumentNullException("viewModel");
                if (graphStatusInfo == null) throw new ArgumentNullException("graphStatusInfo");
                if (viewContent == null) throw new ArgumentNullException("viewContent");

                _viewModel = viewModel;
                _lastEditType = editType;
                _graphStatusInfo = graphStatusInfo;
                _viewContent = viewContent;
            }

            private readonly GraphViewModel _viewModel;

            /// <summary>
            /// Not readonly, because Reverse flips it after every call.
            /// </summary>
            private StatusEditType _lastEditType;
            private readonly GraphStatusInfo _graphStatusInfo;
            private readonly GraphStatusViewContent _viewContent;

            public override Reversible.Edit Reverse()
            {
                if (_lastEditType == StatusEditType.Delete)
                {
                    DoAdd();
                    _lastEditType = StatusEditType.Add;
                }
                else if (_lastEditType == StatusEditType.Add)
                {
                    DoDelete();
                    _lastEditType = StatusEditType.Delete;
                }
                return this;
            }

            private void DoDelete()
            {
                _viewModel.DeleteGraphStatusView(_graphStatusInfo, _viewContent);
            }

            private void DoAdd()
            {
                _viewModel.AddGraphStatusView(_graphStatusInfo, _viewContent);
            }
        }
        private enum StatusEditType
        {
            Add,
            Delete
        }

        #endregion

        /// <summary>
        /// The order matters: _graphicsViews must exist before CurrentGraphStatus is set, because
        /// that setter's notification builds the view through GetCurrentGraphicsView. A graph with
        /// no statuses leaves the selection null and builds no view.
        /// </summary>
        public GraphViewModel(GraphInfo graphInfo, GraphDesignerUndoRedoSession undoRedoSession)
        {
            if (graphInfo == null) throw new ArgumentNullException("graphInfo");

            if (undoRedoSession == null) throw new ArgumentNullException("undoRedoSession");

            _undoRedoSession = undoRedoSession;
            // Lets undo or redo inside a status's designer bring that status back into view.
            _undoRedoSession.CurrentExcuteSessionChanged += OnCurrentExcuteSessionChanged;

            Model = graphInfo;
            _graphicsViews = new Dictionary<GraphStatusInfo, GraphStatusViewContent>();

            if (graphInfo.GraphStatuses.Count > 0)
            {
                CurrentGraphStatus = graphInfo.GraphStatuses[0];
            }
            DeleteStatusCommand = new DelegateCommand<GraphStatusInfo>(DeleteStatus, CanDeleteStatus);
        }

        /// <summary>
        /// Finds the cached view whose own undo session is the one now executing and selects its
        /// status. The default pair has a null Key when none matches, so nothing changes.
        /// SingleOrDefault throws if two views share one session.
        /// </summary>
        private void OnCurrentExcuteSessionChanged(object sender, CurrentExcuteSessionChangedEventArgs e)
        {
            KeyValuePair<GraphStatusInfo, GraphStatusViewContent> current =
                _graphicsViews.SingleOrDefault(t => t.Value.UndoRedoSession == e.Session);
            if (current.Key != null && CurrentGraphStatus != current.Key)
            {
                CurrentGraphStatus = current.Key;
            }
        }

        protected override object CreateView()
        {
            return new GraphView();
        }

        #region Properties

        /// <summary>
        /// Reference comparison; setting the same status again raises no notification and does not
        /// rebuild the view.
        /// </summary>
        public GraphStatusInfo CurrentGraphStatus
        {
            get { return _currentGraphStatus; }
            set
            {
                if (value == _currentGraphStatus) return;
                _currentGraphStatus = value;
                NotifyOfPropertyChange(() => CurrentGraphStatus);
            }
        }

        public object CurrentGraphicsView
        {
            get { return _currentGraphicsView; }
            set
            {
                if (value == _currentGraphicsView) return;
                _currentGraphicsView = value;
                NotifyOfPropertyChange(() => CurrentGraphicsView);
            }
        }

        public DelegateCommand<GraphStatusInfo> DeleteStatusCommand { get; private set; }

        /// <summary>
        /// Set only as a side effect of GetCurrentGraphicsView, so it always matches the status
        /// that was last built.
        /// </summary>
        public GraphStatusViewContent CurrentGraphStatusViewContent
        {
            get { return _currentGraphStatusViewContent; }
            private set
            {
                if (value == _currentGraphStatusViewContent) return;
                _currentGraphStatusViewContent = value;
                NotifyOfPropertyChange(() => CurrentGraphStatusViewContent);
            }
        }

        public Dictionary<GraphStatusInfo, GraphStatusViewContent> GraphicsViews
        {
            get { return _graphicsViews; }
        }

        #endregion
      

        #region 属性通知

        /// <summary>
        /// A change to CurrentGraphStatus, made by selection, the constructor, edits or undo, is
        /// turned here into a new CurrentGraphicsView. Other property names only pass through.
        /// </summary>
        public override void NotifyOfPropertyChange(string propertyName)
        {
            base.NotifyOfPropertyChange(propertyName);
            if(propertyName == "CurrentGraphStatus")
                CurrentGraphicsView = GetCurrentGraphicsView();
        }

        #endregion

        #region GraphicsViewContent

        /// <summary>
        /// Builds the view for the current status: it reuses the cached content or creates one,
        /// caches it and registers its undo session. It also publishes the content and returns its
        /// Control for CurrentGraphicsView.
        /// </summary>
        private object GetCurrentGraphicsView()
        {
            GraphStatusViewContent content;
            if (!_graphicsViews.TryGetValue(CurrentGraphStatus, out content))
            {
                content = new GraphStatusViewContent(Model, CurrentGraphStatus, _undoRedoSession);
                _graphicsViews.Add(CurrentGraphStatus, content);
                _undoRedoSession.AddSession(content.UndoRedoSession);
            }

            // Subscribed on every call; OnDesignSurfaceLoaded unsubscribes when Loaded fires.
            content.DesignSurface.Loaded += OnDesignSurfaceLoaded;

            CurrentGraphStatusViewContent = content;
            return content.Control;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the status is already cached, so callers add
        /// only statuses that are not in the cache.
        /// </summary>
        private void AddGraphStatusView(GraphStatusInfo graphStatusInfo, GraphStatusViewContent viewContent)
        {
            _graphicsViews.Add(graphStatusInfo, viewContent);
            _undoRedoSession.AddSession(viewContent.UndoRedoSession);
        }

        private void DeleteGraphStatusView(GraphStatusInfo graphStatusInfo, GraphStatusViewContent viewContent)
        {
            _graphicsViews.Remove(graphStatusInfo);
            _undoRedoSession.RemoveSession(viewContent.UndoRedoSession);
        }

        #endregion

        #region 编辑

        /// <summary>
        /// Runs once per subscription, because it detaches itself before moving keyboard focus to
        /// the design panel.
        /// </summary>
        private void OnDesignSurfaceLoaded(object sender, RoutedEventArgs e)
        {
            DesignSurface designSurface = sender as DesignSurface;
            if(designSurface == null) throw new ArgumentNullException("designSurface");
            designSurface.Loaded -= OnDesignSurfaceLoaded;
            designSurface.DesignContext.Services.DesignPanel.Focus();
        }

        #region 添加

        /// <summary>
        /// Everything happens inside one transaction, so a single undo removes the new status and
        /// restores the previous selection.
        /// </summary>
        public void AddStatus()
        {
                 using (Reversible.Transaction transaction =
                            _undoRedoSession.Begin(StringParser.Parse("${res:添加状态}"), false))
                 {
                     var newCurrentGraphStatus = GraphStatusInfo.CreateAsChild();
                     Model.GraphStatuses.Add(newCurrentGraphStatus);
                     GraphStatusViewContent newCurrentContent = new GraphStatusViewContent(Model, newCurrentGraphStatus, _undoRedoSession);
                     // The view is cached before the selection changes, so the CurrentGraphStatus
                     // setter at 253 finds it instead of building a second one.
                     AddGraphStatusView(newCurrentGraphStatus, newCurrentContent);
                     transaction.AddEdit(new StatusEdit(this, newCurrentGraphStatus, newCurrentContent, StatusEditType.Add));
                     // The previous selection is captured before it is overwritten, so
                     // SelectGraphEdit can restore it on undo.
                     GraphStatusInfo selectedGraphStatus = CurrentGraphStatus;
                     CurrentGraphStatus = newCurrentGraphStatus;
                     transaction.AddEdit(new SelectGraphEdit(this, newCurrentGraphStatus,
                                                             selectedGraphStatus));
                     transaction.Commit();
                 }
        }

        #endregion


        #region 删除

        /// <summary>
        /// A neighbouring status is selected before removal, so the visible view never belongs to
        /// the deleted status. The selection edit records the deleted status as the one to return
        /// to.
        /// </summary>
        public void DeleteStatus(GraphStatusInfo statusInfo)
        {
            using (Reversible.Transaction transaction =
                       _undoRedoSession.Begin(StringParser.Parse("${res:删除状态}"), false))
            {
                GraphStatusInfo newCurrentGraphStatus = GetNewSelectedGraphForRemove(statusInfo);
                CurrentGraphStatus = newCurrentGraphStatus;
                transaction.AddEdit(new SelectGraphEdit(this, newCurrentGraphStatus, statusInfo));

                // The view content is taken before removal so the delete edit can add the same
                // instance back on undo; a status never shown gets its view made here, as on its
                // first selection.
                GraphStatusViewContent currentViewContent;
                if (!_graphicsViews.TryGetValue(statusInfo, out currentViewContent))
                {
                    currentViewContent = new GraphStatusViewContent(Model, statusInfo, _undoRedoSession);
                    AddGraphStatusView(statusInfo, currentViewContent);
                }
                Model.GraphStatuses.Remove(statusInfo);
                DeleteGraphStatusView(statusInfo, currentViewContent);
                transaction.AddEdit(new StatusEdit(this, statusInfo, currentViewContent, StatusEditType.Delete));

                transaction.Commit();
            }
        }

        /// <summary>
        /// The statusInfo argument is not used. Deleting is refused while one or no status remains,
        /// so a graph keeps at least one status.
        /// </summary>
        public bool CanDeleteStatus(GraphStatusInfo statusInfo)
        {
            return !(Model.GraphStatuses.Count <= 1);
        }

        /// <summary>
        /// Prefers the status after the removed one and otherwise takes the one before it. Example:
        /// for [A, B, C], removing A (index 0) gives B at index 1, and removing C (index 2) gives
        /// 3, which is not below 3, so it falls back to index 1, which is B.
        /// </summary>
        private GraphStatusInfo GetNewSelectedGraphForRemove(GraphStatusInfo statusInfo)
        {
            int index = Model.GraphStatuses.IndexOf(statusInfo);
            int count = Model.GraphStatuses.Count;
            int newIndex = index + 1;
            if (newIndex < count)
            {
                return Model.GraphStatuses[newIndex];
            }
            newIndex = index - 1;
            if (newIndex < count)
            {
                return Model.GraphStatuses[newIndex];
            }
            return null;
        }
        #endregion

        #endregion


        /// <summary>
        /// Disposes the view contents still in the cache and detaches from the shared session's
        /// event.
        /// </summary>
        public void Dispose()
        {
            foreach (var item in GraphicsViews)
            {
                item.Value.Dispose();
            }
            _undoRedoSession.CurrentExcuteSessionChanged -= OnCurrentExcuteSessionChanged;
        }
    }
}
