/*
 * Tracks the one status with a given index within a graph's status list and raises a
 * gallery-changed notification whenever that status is chosen again or its layout updates. A
 * static reactive registration chains two rules: when the observable wrapper's GraphInfo changes,
 * GraphInfo is reassigned, and when GraphInfo changes, the status is looked up again. The property
 * setters move event subscriptions from the old object to the new one. DisposeCore removes the
 * subscriptions that are still held.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using FenviDor.HMI;

namespace FenviDor.GraphicsDesigner.Binders.Gallery
{
    public class StatusGalleryNotifier : GalleryNotifierBase
    {
        /// <summary>
        /// Index of the status to follow, set once by the constructor and compared against each
        /// status's Index.
        /// </summary>
        private readonly int m_Index;
        private GraphStatusInfo m_StatusInfo;
        private GraphInfo m_GraphInfo;
        private ObservableGraphInfo m_ObservableGraphInfo;

        [CanBeNull]
        public GraphStatusInfo StatusInfo
        {
            get => this.m_StatusInfo;
            // Returning early on the same value keeps the handler from being attached twice. Only
            // the current status stays subscribed, so layout updates from a status that was
            // replaced no longer refresh the gallery.
            private set
            {
                if (this.m_StatusInfo == value) return;
                if (this.m_StatusInfo != null)
                    this.m_StatusInfo.LayoutUpdated -= OnStatusLayoutUpdated;
                this.m_StatusInfo = value;
                if (this.m_StatusInfo != null)
                    this.m_StatusInfo.LayoutUpdated += OnStatusLayoutUpdated;
                this.OnPropertyChanged(() => this.StatusInfo);
            }
        }

        [CanBeNull]
        public GraphInfo GraphInfo
        {
            get => this.m_GraphInfo;
            // Any change to the status collection, such as an add, remove or replace, runs the
            // lookup again through OnGraphStatusesChanged.
            private set
            {
                if (value == this.m_GraphInfo) return;
                if (this.m_GraphInfo != null)
                    this.m_GraphInfo.GraphStatuses.CollectionChanged -= this.OnGraphStatusesChanged;
                this.m_GraphInfo = value;
                if (this.m_GraphInfo != null) this.m_GraphInfo.GraphStatuses.CollectionChanged += this.OnGraphStatusesChanged;
                this.OnPropertyChanged(() => this.GraphInfo);
            }
        }

        [CanBeNull]
        public ObservableGraphInfo ObservableGraphInfo
        {
            get => this.m_ObservableGraphInfo;
            private set
            {
                if (value == this.m_ObservableGraphInfo) return;
                this.m_ObservableGraphInfo = value;
                this.OnPropertyChanged(() => this.ObservableGraphInfo);
            }
        }

        static StatusGalleryNotifier()
        {
            // The two rules form a chain: a new ObservableGraphInfo.GraphInfo goes through the
            // GraphInfo setter, and a change to GraphInfo then calls UpdateStatusInfo.
            ContinuousLinq.Reactive.DependsOn<StatusGalleryNotifier> dependencyBuilder =
                ReactiveObject.Register<StatusGalleryNotifier>();
            dependencyBuilder.Call(t => t.GraphInfo = t.ObservableGraphInfo?.GraphInfo)
                .OnChanged((StatusGalleryNotifier t) => t.ObservableGraphInfo.GraphInfo);
            dependencyBuilder.Call(t => t.UpdateStatusInfo())
                .OnChanged((StatusGalleryNotifier t) => t.GraphInfo);
        }

        /// <summary>
        /// Follows the status numbered <paramref name="index"/> of the graph that
        /// <paramref name="observableGraphInfo"/> holds.
        /// </summary>
        public StatusGalleryNotifier([NotNull] ObservableGraphInfo observableGraphInfo, int index)
        {
            if (observableGraphInfo == null) throw new ArgumentNullException("observableGraphInfo");
            m_Index = index;
            ObservableGraphInfo = observableGraphInfo;
            // GraphInfo is assigned here and the status is looked up right away, so StatusInfo is
            // already set when the constructor returns.
            GraphInfo = observableGraphInfo.GraphInfo;
            UpdateStatusInfo();
        }

        private void UpdateStatusInfo()
        {
            // Yields null when GraphInfo is null or no status matches. It throws if two statuses
            // share the index. OnGalleryChanged then runs even if the same status was found.
            StatusInfo = GraphInfo?.GraphStatuses.SingleOrDefault(status => status.Index == m_Index);
            OnGalleryChanged();
        }

        private void OnGraphStatusesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateStatusInfo();
        }

        private void OnStatusLayoutUpdated(object sender, EventArgs e)
        {
            OnGalleryChanged();
        }

        /// <summary>
        /// Detaches from the current graph collection and status so neither event keeps calling
        /// into a disposed notifier.
        /// </summary>
        protected override void DisposeCore()
        {
            base.DisposeCore();
            if (this.m_GraphInfo != null)
                this.m_GraphInfo.GraphStatuses.CollectionChanged -= this.OnGraphStatusesChanged;
            if (this.m_StatusInfo != null) this.m_StatusInfo.LayoutUpdated -= OnStatusLayoutUpdated;
        }
    }
}
