/*
 * Merges repeated change notifications into one GalleryChanged event, raised later at Background
 * priority on the calling thread's dispatcher. Derived classes call OnGalleryChanged, and the
 * pending-operation field blocks further queuing until the callback runs.
 */
using System;
using System.Windows.Threading;
using FenviDor.Model;

namespace FenviDor.GraphicsDesigner.Binders.Gallery
{
    public abstract class GalleryNotifierBase : DisposableReactiveObject
    {
        private DispatcherOperation _dispatcherOperation;

        public event EventHandler GalleryChanged;

        protected void OnGalleryChanged()
        {
            // A raise is already queued, so this call merges into it.
            if (_dispatcherOperation != null)
            {
                return;
            }

            _dispatcherOperation = Dispatcher.CurrentDispatcher.BeginInvoke(
                DispatcherPriority.Background,
                new Action<WeakReference>(t =>
                {
                    // Through the weak reference, a collected notifier raises nothing.
                    var target = t.Target as GalleryNotifierBase;
                    if (target != null)
                    {
                        target.OnGalleryChangedInternal();
                    }
                }),
                new WeakReference(this));
        }

        private void OnGalleryChangedInternal()
        {
            // Cleared before raising, so a handler that changes the gallery again queues a new
            // notification.
            _dispatcherOperation = null;
            var handler = GalleryChanged;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        protected GalleryNotifierBase()
        {
        }
    }
}
