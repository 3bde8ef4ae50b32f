/*
 * Merges change events from an inner notifier and from a graph state object into this notifier's
 * single gallery-changed signal. Init attaches handlers to both sources, and each handler calls
 * OnGalleryChanged without passing on its event arguments. Disposal runs Uninit, which detaches
 * the same handlers and then disposes the inner notifier. The graph state must therefore be set
 * before Init runs and must not be swapped before disposal.
 */
using System;
using System.ComponentModel;
using Csla.Core;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesigner.Binders.Gallery;
using FenviDor.HMI;
using FenviDor.Model;

namespace GalleryStatusBinding
{
    internal class GraphStatusGalleryNotifier : GalleryNotifierBase
    {
        /// <summary>
        /// The same object is cast to StatusGalleryNotifier, GalleryNotifierBase and
        /// DisposableReactiveObject at different points, so it must be all three, or those casts
        /// throw InvalidCastException.
        /// </summary>
        private readonly object _internalLocker;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GraphStatusInfo GetStatusInfo()
        {
            // Reads the status from the inner notifier on each call rather than keeping its own
            // copy.
            return ((StatusGalleryNotifier)_internalLocker).StatusInfo;
        }

        private GraphStateInfo _graphStateInfo;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GraphStateInfo GetGraphState()
        {
            return _graphStateInfo;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetGraphState(GraphStateInfo value)
        {
            _graphStateInfo = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Init()
        {
            ((GalleryNotifierBase)_internalLocker).GalleryChanged += InternalSelfGalleryChanged;
            // GetGraphState() must return a non-null object here, or subscribing throws
            // NullReferenceException.
            GetGraphState().PropertyChanged += CurrentStateInfoPropertyChanged;
            GetGraphState().ChildChanged += CurrentSateInfoChildChanged;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Uninit()
        {
            ((GalleryNotifierBase)_internalLocker).GalleryChanged -= InternalSelfGalleryChanged;
            // Detaching works only on the instance returned now, so if SetGraphState replaced the
            // state after Init, the earlier object keeps its handlers.
            GetGraphState().PropertyChanged -= CurrentStateInfoPropertyChanged;
            GetGraphState().ChildChanged -= CurrentSateInfoChildChanged;
            ((DisposableReactiveObject)_internalLocker).Dispose();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InternalSelfGalleryChanged(object sender, EventArgs args)
        {
            OnGalleryChanged();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CurrentStateInfoPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // A change to any property of the state object counts as a gallery change.
            OnGalleryChanged();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CurrentSateInfoChildChanged(object sender, ChildChangedEventArgs args)
        {
            // A change in a child object of the state is forwarded in the same way.
            OnGalleryChanged();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void DisposeCore()
        {
            base.DisposeCore();
            // Uninit disposes the inner notifier last, so GetStatusInfo and its events should not
            // be relied on after disposal.
            Uninit();
        }
    }
}
