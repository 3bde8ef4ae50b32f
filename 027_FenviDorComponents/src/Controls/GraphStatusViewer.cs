/*
 * Shows a graphic status as a GalleryViewer whose GalleryParam is fetched through
 * AppService.Invoke("HMI.GetGalleryParam", status). The viewer listens weakly for layout-updated
 * events on the assigned GraphStatusInfo and rebuilds its content when they fire. Bursts of events
 * are merged into one queued refresh.
 */
using Torvoto.Core;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.HMI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace FenviDor.Components.Controls {
    /// <summary>
    /// 图元状态展现
    /// </summary>
    public class GraphStatusViewer : ContentControl, IWeakEventListener {
        public static readonly DependencyProperty GraphStatusProperty
            = DependencyProperty.Register("GraphStatus", typeof(GraphStatusInfo), typeof(GraphStatusViewer)
                , new UIPropertyMetadata(null, GraphStatusPropertyChanged));

        public GraphStatusInfo GraphStatus {
            get { return (GraphStatusInfo)GetValue(GraphStatusProperty); }
            set { SetValue(GraphStatusProperty, value); }
        }

        private static void GraphStatusPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var gvr = d as GraphStatusViewer;
            if (gvr != null) {
                gvr.GraphStatusChanged(e.OldValue as GraphStatusInfo, e.NewValue as GraphStatusInfo);
            }
        }

        /// <summary>
        /// Moves the weak subscription from the old info to the new one, so only the current status
        /// is watched. Then it rebuilds the content, which also runs when the value becomes null.
        /// </summary>
        private void GraphStatusChanged(GraphStatusInfo oldValue, GraphStatusInfo newValue) {
            if (oldValue != null) {
                LayoutUpdatedEventManager.RemoveListener(oldValue, this);
            }
            if (newValue != null) {
                LayoutUpdatedEventManager.AddListener(newValue, this);
            }
            Refresh();
        }

        /// <summary>
        /// Each call builds a new GalleryViewer rather than updating the existing one. A null
        /// status clears Content.
        /// </summary>
        private void Refresh() {
            if (GraphStatus == null) {
                Content = null;
                return;
            }
            var galleryViewer = new GalleryViewer();
            galleryViewer.GalleryParam = AppService.Invoke<GalleryParam>("HMI.GetGalleryParam", GraphStatus);
            this.Content = galleryViewer;
        }

        /// <summary>
        /// Stays true while a refresh is queued, so further events are absorbed until it runs.
        /// </summary>
        private bool _supressRefresh = false;
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e) {
            if (managerType == typeof(LayoutUpdatedEventManager)) {
                if (!_supressRefresh) {
                    // The queued action clears the flag only after Refresh has run, so events
                    // raised during the rebuild are also absorbed.
                    Dispatcher.BeginInvoke(new Action(() => {
                        Refresh();
                        _supressRefresh = false;
                    }), DispatcherPriority.Input);
                    _supressRefresh = true;
                }

                // Returning true marks the layout event as handled; events from other manager
                // types return false.
                return true;
            }
            return false;
        }
    }
}
