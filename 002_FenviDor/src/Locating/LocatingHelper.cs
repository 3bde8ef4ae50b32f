/*
 * Runs a locate operation once a WPF view is ready and exposes it as a Task. A locate operation
 * walks a LocatingContext's queue of frames down through nested views. "Ready" means either the
 * element has loaded or a view has been attached to a view model. On the loaded-view path, a
 * caller-supplied delegate runs, or DoLocate runs. DoLocate dequeues one frame, finds the matching
 * child in a map, and either highlights that child or hands the rest of the queue to the child's
 * ILocator. On the attached-view path, the view is found through GetView and the whole context
 * goes to its ILocator. Frames that cannot be matched are reported through the error callback, and
 * the returned task still completes normally.
 */
using System;
using System.Collections.Generic;

using Torvoto.Annotations;
using FenviDor;
using FenviDor.Hmi.Locating;
using FenviDor.View;
using FenviDor.Asynchronous;
using Torvoto.Obdetor.Commons.Windows.Behaviors;
using Torvoto.Presentation.Behaviors;

using Caliburn.Micro;
using System.Windows;
using System.Threading;
using System.Threading.Tasks;

namespace FenviDor.Locating
{
    public static class LocatingHelper
    {
        /// <summary>
        /// Builds the text reported for a frame a view cannot resolve, using the frame's ToString;
        /// with a view named MainView it reads "The frame:&lt;frame text&gt; is not handled in
        /// MainView." Both arguments must be non-null.
        /// </summary>
        public static string GetNotHandledMessage(
            [NotNull] LocationFrame locationFrame,
            [NotNull] string viewName)
        {
            if (locationFrame == null) throw new ArgumentNullException("locationFrame");
            if (viewName == null) throw new ArgumentNullException("viewName");
            return string.Format("The frame:{0} is not handled in {1}.", locationFrame, viewName);
        }

        /// <summary>
        /// 当view加载完成后触发异步操作.
        /// </summary>
        [NotNull]
        public static Task LocateOnViewLoaded(
            [NotNull] this LocatingContext locatingContext,
            CancellationToken token,
            [NotNull] Action<Error> errorCallback,
            [NotNull] FrameworkElement view,
            [NotNull] Func<LocatingContext, CancellationToken, Action<Error>, Task> locate)
        {
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");
            if (errorCallback == null) throw new ArgumentNullException("errorCallback");
            if (view == null) throw new ArgumentNullException("view");
            if (locate == null) throw new ArgumentNullException("locate");

            // The returned task is driven by tcs, not by the locate task, because locate cannot
            // start until the view has loaded; until then callers wait on tcs.Task alone.
            var tcs = new TaskCompletionSource<object>();
            // Caliburn.Micro runs the handler at once if the element is already loaded; otherwise
            // it runs it on the element's next Loaded event.
            Caliburn.Micro.View.ExecuteOnLoad(view, (sender, args) =>
            {
                try
                {
                    // Faults and cancellation of the locate task are passed on to the returned
                    // task. The continuation always runs, so the returned task is completed even
                    // when the token is cancelled before locate finishes.
                    locate(locatingContext, token, errorCallback).ContinueWith(t =>
                    {
                        // t.Exception is the locate task's AggregateException, so an awaiting
                        // caller receives that aggregate as the thrown exception.
                        if (t.Exception != null)
                            tcs.TrySetException(t.Exception);
                        else if (t.IsCanceled)
                            tcs.TrySetCanceled();
                        else
                            tcs.TrySetResult(null);
                    });
                }
                catch (OperationCanceledException)
                {
                    // Reached when locate throws before returning a task; the returned task still
                    // completes, as cancelled here or faulted below.
                    tcs.TrySetCanceled();
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                }
            });

            return tcs.Task;
        }

        /// <summary>
        /// Variant for views whose children are addressed by IdentityLocationFrame. The other
        /// arguments are validated by the overload above. getMaps is called only inside DoLocate,
        /// after the view has loaded, so the map reflects the loaded element tree.
        /// </summary>
        [NotNull]
        public static Task LocateOnViewLoaded(
            [NotNull] this LocatingContext locatingContext,
            CancellationToken token,
            [NotNull] Action<Error> errorCallback,
            [NotNull] FrameworkElement view,
            [NotNull] Func<IDictionary<IdentityLocationFrame, FrameworkElement>> getMaps)
        {
            if (getMaps == null) throw new ArgumentNullException("getMaps");
            return LocateOnViewLoaded(locatingContext, token, errorCallback, view,
                (context, cancellationToken, onError) => DoLocate(context, cancellationToken, errorCallback, view, getMaps));
        }

        /// <summary>
        /// Handles one level of the walk. Example: with queue [A, B] where A maps to element C, A
        /// is dequeued and B remains, so if C is an ILocator it receives the context now holding
        /// [B]. With queue [A] alone, C is highlighted instead. Every error case reports through
        /// errorCallback and ends the walk.
        /// </summary>
        private static Task DoLocate(
            LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback,
            FrameworkElement view, Func<IDictionary<IdentityLocationFrame, FrameworkElement>> getMaps)
        {
            // An empty queue ends the walk with nothing to do.
            if (!locatingContext.HasFrame) return TaskExtensions.FromResult();

            // Consumes exactly one frame; only an IdentityLocationFrame can be looked up in the
            // map.
            var locationFrame = locatingContext.Dequeue();
            var identityLocationFrame = locationFrame as IdentityLocationFrame;
            if (identityLocationFrame != null)
            {
                FrameworkElement child;
                if (getMaps().TryGetValue(identityLocationFrame, out child))
                {
                    // This was the last frame, so the matched child is the target and is
                    // highlighted through HighlightElementBehavior.
                    if (!locatingContext.HasFrame)
                    {
                        BehaviorBase<HighlightElementBehavior, FrameworkElement>.SetIsEnabled(child, true);
                        return TaskExtensions.FromResult();
                    }
                    // Frames remain, so the child must itself be an ILocator to carry the walk one
                    // level deeper with the same context, token and callback.
                    var locator = child as ILocator;
                    if (locator != null)
                    {
                        return locator.Locate(locatingContext, token, errorCallback);
                    }
                    // The child cannot continue, so the next queued frame is dequeued and reported
                    // as not handled by this view.
                    errorCallback(new Error(GetNotHandledMessage(locatingContext.Dequeue(), view.Name)));
                    return TaskExtensions.FromResult();
                }
                // The frame has no entry in the map.
                errorCallback(new Error(GetNotHandledMessage(identityLocationFrame, view.Name)));
                return TaskExtensions.FromResult();
            }
            // Frames of any other type cannot be matched here.
            errorCallback(new Error(GetNotHandledMessage(locationFrame, view.Name)));
            return TaskExtensions.FromResult();
        }

        /// <summary>
        /// Requires a view model implementing IViewAware; a null viewModel also fails this test and
        /// throws ArgumentException, not ArgumentNullException. The delegate it passes on turns the
        /// attached view into an ILocator and hands it the whole context.
        /// </summary>
        public static Task LocateOnViewAttached(
            [NotNull] this LocatingContext locatingContext,
            CancellationToken token,
            [NotNull] Action<Error> errorCallback,
            [NotNull] object viewModel)
        {
            var viewAware = viewModel as IViewAware;
            if (viewAware == null)
            {
                throw new ArgumentException("The viewModel must be a " + typeof(IViewAware).Name);
            }

            return LocateOnViewAttached(locatingContext, token, errorCallback, viewAware,
                (context, cancellationToken, onError, view) =>
                {
                    // Reached when GetView still returns null at the moment locate runs, for
                    // example inside the ViewAttached handler.
                    if (view == null)
                    {
                        throw new InvalidOperationException("The view not atteached yet.");
                    }
                    // Caliburn.Micro's GetFirstNonGeneratedView resolves the view object to the
                    // element that is checked for ILocator.
                    var locator = Caliburn.Micro.View.GetFirstNonGeneratedView(view) as ILocator;
                    if (locator != null)
                    {
                        return locator.Locate(locatingContext, token, errorCallback);
                    }
                    // A view that is not an ILocator is reported and the task completes without
                    // locating.
                    errorCallback(new Error("The view: must be a " + typeof(ILocator).Name));
                    return TaskExtensions.FromResult();
                });
        }

        /// <summary>
        /// 当view附加到viewModel后触发异步操作.
        /// </summary>
        [NotNull]
        private static Task LocateOnViewAttached(
            [NotNull] LocatingContext locatingContext,
            CancellationToken token,
            [NotNull] Action<Error> errorCallback,
            [NotNull] IViewAware viewModel,
            [NotNull] Func<LocatingContext, CancellationToken, Action<Error>, object, Task> locate)
        {
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");
            if (errorCallback == null) throw new ArgumentNullException("errorCallback");
            if (viewModel == null) throw new ArgumentNullException("viewModel");
            if (locate == null) throw new ArgumentNullException("locate");

            // If a view is already attached, locate runs immediately and its own task is returned,
            // with no event subscription.
            var view = GetView(viewModel);
            if (view != null)
            {
                return locate(locatingContext, token, errorCallback, view);
            }

            // Otherwise the result waits for the view model's ViewAttached event.
            var tcs = new TaskCompletionSource<object>();
            // Declared before assignment so the lambda can refer to itself when unsubscribing.
            EventHandler<ViewAttachedEventArgs> handler = null;
            handler = (sender, args) =>
            {
                // The view is read again through GetView at event time rather than taken from
                // args.
                locate(locatingContext, token, errorCallback, GetView(viewModel)).ContinueWith(t =>
                {
                    if (t.Exception != null)
                        tcs.TrySetException(t.Exception);
                    else if (t.IsCanceled)
                        tcs.TrySetCanceled();
                    else
                        tcs.TrySetResult(null);
                });
                // Unsubscribing after locate starts keeps later ViewAttached events on the same
                // view model from running it again.
                viewModel.ViewAttached -= handler;
            };
            viewModel.ViewAttached += handler;

            return tcs.Task;
        }

        /// <summary>
        /// If the view model also implements ICaliburnViewAware, that interface's GetView is used;
        /// otherwise the IViewAware one is used.
        /// </summary>
        private static object GetView(IViewAware viewAware)
        {
            var caliburnViewAware = viewAware as ICaliburnViewAware;
            if (caliburnViewAware == null)
            {
                return viewAware.GetView();
            }
            else
            {
                return caliburnViewAware.GetView();
            }
        }
    }
}
