/*
 * Base class for Caliburn screens that host a model and can wrap the screen's lifetime in an undo
 * transaction. When HandleUndo is on and the screen has no Parent, opening begins a transaction,
 * nested under the current one if there is one or else in a fresh UndoRedoSession. Closing commits
 * that transaction when DialogResult is true and discards it otherwise. The closed flag makes open
 * and close handling run once per cycle. The class also creates its view and tracks it weakly,
 * forwards window events to virtual hooks, saves and restores window placement through Properties
 * mementos, and hands view switching to a parent switcher.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Input;
using System.Windows.Interop;
using ICSharpCode.Core;
using Caliburn.Micro;
using Torvoto.Presentation;
using Torvoto.Presentation.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Services;
using Reversible;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using Torvoto.Infrastructure;
using Torvoto.Services;
using IEventAggregator = Torvoto.Services.IEventAggregator;
using IHandle = Torvoto.Services.IHandle;
using IoC = Torvoto.Infrastructure.IoC;
using LoggingService = ICSharpCode.Core.LoggingService;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.View
{
    public abstract class ScreenBase<TModel> : Screen, IWindowedScreen, IModelHost, IViewSwitchTarget, IViewSwitcher, IWindowManipulator, FenviDor.Hmi.Locating.ILocator, ICaliburnViewAware
    {
        private TModel _model;
        /// <summary>
        /// Null before the first open, false while open, true after close. RaiseViewOpened runs
        /// only when the flag is not false and RaiseViewClosed only when it is not true, so the two
        /// alternate.
        /// </summary>
        private Boolean? closed;
        private Boolean handleUndo;
        /// <summary>
        /// A weak reference, so this screen does not keep the created view alive; View returns null
        /// once the view has been collected.
        /// </summary>
        private WeakReference _view;
        /// <summary>
        /// True only while the constructor assigns Model, so that OnModelChanged begins no edit at
        /// that moment.
        /// </summary>
        private Boolean doNotBeginEdit;
        private Boolean viewShownRaised;

        protected abstract Object CreateView();
        protected ScreenBase()
        {
            // Every constructor runs this one, which subscribes the screen to the event aggregator
            // only when the screen implements IHandle.
            EventAggregator = IoC.Resolve<IEventAggregator>();
            if (this is IHandle)
            {
                EventAggregator.Subscribe(this);
            }
        }

        protected IEventAggregator EventAggregator
        {
            get;
            private set;
        }

        /// <summary>
        /// The flags are set before Model so OnModelChanged already sees HandleUndo. No edit is
        /// begun here, since Parent is not yet known; opening begins it. A null model
        /// is not assigned, so no change hooks run for it.
        /// </summary>
        protected ScreenBase(TModel model, Boolean handleUndo = false, Boolean confirmCancel = false, Boolean isUndoTransactionIsolated = false, Boolean markCleanOnOpened = false)
            : this()
        {            
            HandleUndo = handleUndo;
            ConfirmCancel = confirmCancel;
            ForceNewUndoSession = isUndoTransactionIsolated;
            MarkCleanOnOpened = markCleanOnOpened;
            if (model != null)
            {
                doNotBeginEdit = true;
                try
                {
                    Model = model;
                }
                finally
                {
                    doNotBeginEdit = false;
                }
            }
        }

        protected ScreenBase(TModel model)
            : this(model, false, false, false, false)
        {
        }

        public TModel Model
        {
            get
            {
                return _model;
            }
            set
            {
                var org = _model;
                // OnModelChanging commits any open edit before the old model is replaced, and
                // OnModelChanged may then begin a new edit for the new model. There is no equality
                // check, so assigning the same instance still runs both hooks and raises the
                // notification.
                OnModelChanging(_model, value);
                _model = value;
                OnModelChanged(org, value);
                NotifyOfPropertyChange(() => Model);
            }
        }

        Object IModelHost.Model
        {
            get
            {
                return _model;
            }
        }

        protected virtual void OnModelChanging(TModel oldValue, TModel newValue)
        {
            if (IsEditing)
            {
                ApplyEdit();
            }
        }

        /// <summary>
        /// 获取一个当前值，指示编辑事务是否有效。
        /// </summary>
        protected Boolean IsEditing
        {
            get
            {
                return (Transaction != null) && !Transaction.IsFinished;
            }
        }

        public String UndoTransactionName
        {
            get;
            set;
        }

        protected virtual void OnModelChanged(TModel oldValue, TModel newValue)
        {
            // Only a top-level screen (Parent null) with HandleUndo begins an edit when the model
            // changes; a screen that has a parent never begins its own edit here.
            if (!doNotBeginEdit && HandleUndo && (Parent == null))
            {
                if (!IsEditing)
                {
                    BeginEdit();
                }
            }
        }
        public void RaiseViewClosed()
        {
            if (closed != true)
            {
                try
                {
                    // Only screens that start their own edit (HandleUndo set and no Parent) end it
                    // here: a DialogResult of true commits, while false or null discards.
                    if (HandleUndo && (Parent == null))
                    {
                        // 如果是对话框，且用户使用取消按钮退出，则取消编辑。
                        if (DialogResult == true)
                        {
                            ApplyEdit();
                        }
                        else
                        {
                            CancelEdit();
                        }
                    }

                    OnViewClosedInternal();
                }
                finally
                {
                    closed = true; // 阻止此方法被重复调用
                }
            }
        }

        private void OnViewClosedInternal()
        {
            OnViewClosed();
        }

        public Nullable<Boolean> DialogResult
        {
            get;
            set;
        }

        protected Boolean RememberWindowPositionAndSize
        {
            get;
            set;
        }

        public Boolean HandleUndo
        {
            get
            {
                return handleUndo;
            }
            set
            {
                // Turning HandleUndo off while an edit is open commits that edit first instead of
                // leaving it pending.
                if (!value && IsEditing)
                {
                    ApplyEdit();
                }

                handleUndo = value;
            }
        }

        protected Boolean ConfirmCancel
        {
            get;
            set;
        }

        protected Boolean ForceNewUndoSession
        {
            get;
            set;
        }

        /// <summary>
        /// Caliburn's cached view for this context is reused if there is one. Otherwise CreateView
        /// builds a view, the default font is applied, and the view is registered under the context
        /// (or the default context when null) so later calls get it from the cache.
        /// </summary>
        public override Object GetView(Object context = null)
        {
            var view = base.GetView(context);
            if (view != null)
            {
                return view;
            }

            view = CreateView();
            if (view is DependencyObject)
            {
                FontUtility.SetDefaultFont(view as DependencyObject);
            }
            Views.Add(context ?? ViewAware.DefaultContext, view);
            _view = new WeakReference(view);
            return view;
        }

        public Object View
        {
            get
            {
                return _view == null ? null : _view.Target;
            }
        }

        public Window Window
        {
            get
            {
                var screen = View as DependencyObject;
                if (screen == null)
                {
                    return null;
                }

                return Window.GetWindow(screen);
            }
        }

        public override void TryClose(Nullable<Boolean> dialogResult = null)
        {
            // DialogResult is recorded before closing, so CanClose and RaiseViewClosed can tell a
            // confirmed close (true) from any other.
            DialogResult = dialogResult;
            base.TryClose(dialogResult);
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            RaiseViewOpened();//激活状态下，关闭窗口，也需要通知
        }

        /// <summary>
        /// 获取或设置供此对象使用的撤消事务。
        /// </summary>
        protected Transaction Transaction
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取或设置供此对象使用的撤消事务的根。
        /// </summary>
        protected UndoRedoSession Session
        {
            get;
            private set;
        }

        public void RaiseViewOpened()
        {
            if (closed != false)
            {
                try
                {
                    if (HandleUndo && (Parent == null))
                    {
                        if (!IsEditing)
                        {
                            BeginEdit();
                        }
                    }

                    // MarkClean is queued at Background priority so it runs after the work the
                    // dispatcher has queued at higher priority during opening. Changes made by
                    // that work are then not reported as dirty.
                    if (HandleUndo && MarkCleanOnOpened && (Transaction != null))
                    {
                        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new System.Action(Transaction.MarkClean), System.Windows.Threading.DispatcherPriority.Background);
                    }

                    OnViewOpenedInternal();
                }
                finally
                {
                    closed = false; // 阻止此方法被重复调用
                }
            }
        }

        protected internal virtual void OnViewShownInternal()
        {
            viewShownRaised = true;
            OnViewShown();
        }

        public virtual void RaiseViewShown()
        {
            OnViewShownInternal();
        }

        protected virtual void OnViewShown()
        {
        }

        protected Boolean MarkCleanOnOpened
        {
            get;
            set;
        }

        protected virtual void BeginEdit()
        {
            // With no ambient transaction, any previous session is disposed and a new root session
            // and transaction are started. Otherwise the new transaction nests under
            // Transaction.Current, and ForceNewUndoSession adds a trailing true argument.
            if (Transaction.Current == null)
            {
                if (Session != null)
                {
                    Session.Dispose();
                }

                Session = UndoRedoSession.Create();
                Transaction = Session.Begin(new UndoRedo.FsTransaction(null, UndoTransactionName));
            }
            else
            {
                if (ForceNewUndoSession)
                {
                    Transaction = Transaction.Begin(new UndoRedo.FsTransaction(Transaction.Current, UndoTransactionName, true));
                }
                else
                {
                    Transaction = Transaction.Begin(new UndoRedo.FsTransaction(Transaction.Current, UndoTransactionName));
                }
            }            
        }

        protected virtual void CancelEdit()
        {
            // Requires Transaction to be non-null. It disposes the transaction first, then the
            // session, and clears both references.
            Transaction.Dispose();
            Transaction = null;

            if (Session != null)
            {
                Session.Dispose();
                Session = null;
            }
        }

        protected virtual void ApplyEdit()
        {
            // A failed commit is logged and swallowed, so callers go on as if the edit had been
            // applied.
            try
            {
                Transaction.Commit();
                if (Session != null)
                {
                    Session.Commit();
                    Session.Dispose();
                }
            }
            catch(Exception ex)
            {
                LoggingService.Error("ApplyEdit===>" + ex.ToString());
            }
        }

        private void OnViewOpenedInternal()
        {
            OnViewOpened();
        }

        protected virtual void OnViewOpened()
        {
        }

        protected override void OnDeactivate(Boolean close)
        {
            base.OnDeactivate(close);
            // Only a real close, not a plain deactivation, ends the undo edit and raises
            // OnViewClosed.
            if (close)
            {
                RaiseViewClosed();
            }
        }

        protected virtual void OnViewClosed()
        {
        }

        public override void CanClose(Action<Boolean> callback)
        {
            var result = true;
            // Confirmation is asked only when ConfirmCancel is on and the close is not a confirmed
            // one (DialogResult not true).
            if (ConfirmCancel && (DialogResult != true))
            {
                var element = View as FrameworkElement;
                if (element != null)
                {
                    // Moving focus away from the focused control lets it push a pending edited
                    // value through its binding before the dirty check below.
                    element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }

                var trans = Transaction.Current;
                try
                {
                    if (trans != null && trans.IsDirty)//允许在关闭窗体时，让未捕获的属性变更通知自动提交
                    {
                        // OK lets the close go on; Cancel, which is also the default button, keeps
                        // the window open.
                        result = MessageBoxResult.OK == MessageService.Show(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.View.ScreenBase.CancelConfirmMessage}"),
                                                           ICSharpCode.Core.StringParser.Parse("${res:FenviDor.View.ScreenBase.CancelConfirmMessageTitle}"),
                                                           MessageBoxButton.OKCancel,
                                                           MessageBoxImage.Asterisk,
                                                           MessageBoxResult.Cancel);
                    }
                }
                catch(Exception ex)
                {
                    // If reading IsDirty throws, the error is logged and result stays true, so the
                    // close proceeds.
                    LoggingService.Error("trans.IsDirty===>" + ex.ToString());
                }
            }

            if (result)
            {
                base.CanClose(callback);
            }
            else
            {
                // On a vetoed close the callback gets false and Caliburn's own checks are skipped.
                callback(false);
            }
        }

        public String ValidationErrorMessages
        {
            get
            {
                return ModelHelper.GetValidationErrorMessages(Model);
            }
        }

        public virtual void OnViewSwitched(Object initiator, Object arguments)
        {

        }

        public Boolean TrySwitchToView(Object initiator, Func<IScreen, Boolean> screenSelector, Object arguments = null)
        {
            var switcher = Parent as IViewSwitcher;
            // Each overload returns false when the parent is not a view switcher.
            return (switcher == null) ? false : switcher.TrySwitchToView(initiator, screenSelector, arguments);
        }

        public Boolean TrySwitchToView(Object initiator, IScreen screen, Object arguments = null)
        {
            var switcher = Parent as IViewSwitcher;
            return (switcher == null) ? false : switcher.TrySwitchToView(initiator, screen, arguments);
        }

        public Boolean TrySwitchToView(Object initiator, Type screenType, Object arguments = null)
        {
            var switcher = Parent as IViewSwitcher;
            return (switcher == null) ? false : switcher.TrySwitchToView(initiator, screenType, arguments);
        }

        public virtual Properties CreateMemento()
        {
            var properties = new Properties();
            // Placement is captured only when RememberWindowPositionAndSize is set and a window
            // hosts the view; otherwise an empty Properties is returned. Width and height are the
            // rendered ActualWidth and ActualHeight.
            if (RememberWindowPositionAndSize)
            {
                var wnd = Window;
                if (wnd != null)
                {
                    properties.Set("Width", wnd.ActualWidth);
                    properties.Set("Height", wnd.ActualHeight);
                    properties.Set("Left", wnd.Left);
                    properties.Set("Top", wnd.Top);
                    properties.Set("WindowState", wnd.WindowState);
                }
            }


            return properties;
        }

        protected Nullable<Point> DefaultWindowPosition
        {
            get;
            set;
        }

        protected Nullable<Size> DefaultWindowSize
        {
            get;
            set;
        }

        protected Nullable<WindowState> DefaultWindowState
        {
            get;
            set;
        }

        public virtual void SetMemento(Properties memento)
        {
            // A saved value always wins. A missing key falls back to the matching default, and
            // with neither the window keeps its current value. Example: the memento has Left=100
            // but no Top, and DefaultWindowPosition is (20,30), so Left becomes 100 and Top
            // becomes 30.
            if (RememberWindowPositionAndSize)
            {
                var wnd = Window;
                if (wnd != null)
                {
                    if (memento.Contains("Left"))
                    {
                        wnd.Left = memento.Get("Left", wnd.Left);
                    }
                    else if (DefaultWindowPosition != null)
                    {
                        wnd.Left = DefaultWindowPosition.Value.X;
                    }

                    if (memento.Contains("Top"))
                    {
                        wnd.Top = memento.Get("Top", wnd.Top);
                    }
                    else if (DefaultWindowPosition != null)
                    {
                        wnd.Top = DefaultWindowPosition.Value.Y;
                    }

                    if (memento.Contains("Width"))
                    {
                        wnd.Width = memento.Get("Width", wnd.Width);
                    }
                    else if (DefaultWindowSize != null)
                    {
                        wnd.Width = DefaultWindowSize.Value.Width;
                    }

                    if (memento.Contains("Height"))
                    {
                        wnd.Height = memento.Get("Height", wnd.Height);
                    }
                    else if (DefaultWindowSize != null)
                    {
                        wnd.Height = DefaultWindowSize.Value.Height;
                    }

                    if (memento.Contains("WindowState"))
                    {
                        wnd.WindowState = memento.Get("WindowState", wnd.WindowState);
                    }
                    else if (DefaultWindowState != null)
                    {
                        wnd.WindowState = DefaultWindowState.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the runtime type's full name, so distinct subclasses yield distinct ids.
        /// </summary>
        protected virtual String GetMementoId()
        {
            return GetType().ToString();
        }

        void IWindowManipulator.OnWindowPrepared(Window window)
        {
            // Each handler attached here is removed again in OnWindowDestroyed. ContentRendered is
            // the event that raises OnViewShown.
            window.Loaded += OnWindowLoadedInternal;
            window.SourceInitialized += OnWindowSourceInitializedInternal;
            window.ContentRendered += OnWindowContentRenderedInternal;
            window.Closing += OnWindowClosing;
            window.Closed += OnWindowClosed;

            OnWindowPrepared(window);
        }

        private void OnWindowContentRenderedInternal(Object sender, EventArgs e)
        {
            OnViewShownInternal();
        }

        private void OnWindowLoadedInternal(Object sender, RoutedEventArgs e)
        {
            OnWindowLoaded(sender, e);
        }

        protected virtual void OnWindowLoaded(Object sender, RoutedEventArgs e)
        { 
        
        }

        protected virtual void OnWindowClosed(Object sender, EventArgs e)
        { 
        
        }

        private void OnWindowSourceInitializedInternal(Object sender, EventArgs e)
        {
            OnWindowSourceInitialized(sender, e);
        }

        protected virtual void OnWindowClosing(Object sender, CancelEventArgs e)
        { 
        
        }

        protected virtual void OnWindowSourceInitialized(Object sender, EventArgs e)
        { 
        
        }

        protected virtual void OnWindowPrepared(Window window)
        { 
        
        }

        void IWindowManipulator.OnWindowDestroyed(Window window)
        {
            window.Loaded -= OnWindowLoadedInternal;
            window.SourceInitialized -= OnWindowSourceInitializedInternal;
            window.ContentRendered -= OnWindowContentRenderedInternal;
            window.Closing -= OnWindowClosing;
            window.Closed -= OnWindowClosed;
            OnWindowDestroyed(window);
        }

        protected virtual void OnWindowContentRendered(Object sender, EventArgs e)
        { 
        
        }

        protected virtual void OnWindowDestroyed(Window window)
        { 
        }

        #region ILocator
        public virtual System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
        }
        #endregion ILocator

        #region ICaliburnViewAware
        Object ICaliburnViewAware.GetView(Object context = null)
        {
            // This explicit implementation returns only Caliburn's cached view, without the
            // CreateView fallback of the public GetView, so it can return null.
            return base.GetView(context);
        }
        #endregion
    }
}
