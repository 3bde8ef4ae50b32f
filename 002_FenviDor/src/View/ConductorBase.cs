/*
 * Base view-model for a conductor shown in its own window, keeping one child screen active and
 * wrapping edits to its model in an undo transaction. Child screens that host a model are tracked
 * through Items: their models' change events are subscribed, and a dispatcher-queued pass
 * re-raises validity notifications so CanOK and bound views refresh. When HandlesUndo is set, a
 * transaction begins on model change for a root conductor or when the view opens. On close it is
 * committed if DialogResult is true and cancelled otherwise. Window events add a context help
 * button and set title and placement, and opened/shown signals cascade to windowed children.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using Caliburn.Micro;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows.Interop;
using Torvoto.Infrastructure;
using Torvoto.Presentation.Services;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using ICSharpCode.Core;
using Reversible;
using IoC = Torvoto.Infrastructure.IoC;
using IEventAggregator = Torvoto.Services.IEventAggregator;
using IHandle = Torvoto.Services.IHandle;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.View
{
    /// <summary>
    /// TModel is the hosted model type; IModelHost.Model exposes it untyped, so a parent
    /// ConductorBase can subscribe to this conductor's model as a child model.
    /// </summary>
    public abstract class ConductorBase<TModel> : OneActiveViewModelBase<TModel>, IWindowedScreen,
        IModelHost, IViewSwitcher, IWindowManipulator, IAutoComputeSize, ILocator
    {
        #region Check Rules

        /// <summary>
        /// <see cref="OnItemsCollectionChanged"/>を参照。
        /// </summary>
        /// <remarks>
        /// <see cref="AttachChildViewEvents"/>で追加され<see cref="DetachChildViewEvents"/>で削除される以外では変更されてはならない。
        /// </remarks>
        private readonly IList<VMDescriptor> vmDescriptors = new List<VMDescriptor>();

        /// <summary>
        /// Pairs a child screen with the model it hosted when it was subscribed, so detaching
        /// unhooks that same model even if the screen's Model has changed since.
        /// </summary>
        protected class VMDescriptor
        {
            public object Model { get; set; }
            public object VM { get; set; }
        }

        #region ItemsChangedHandling

        /// <summary>
        /// <see cref="Items"/>の変更に合わせて、子ビューのモデルの変更通知の購読・解除を行う。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var action = e.Action;
            // Move needs no handling because it does not change which screens are in Items.
            switch (action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems)
                    {
                        AttachChildViewEvents(item);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        DetachChildViewEvents(item);
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    foreach (var item in e.OldItems)
                    {
                        DetachChildViewEvents(item);
                    }
                    foreach (var item in e.NewItems)
                    {
                        AttachChildViewEvents(item);
                    }
                    break;
                // Reset carries no OldItems, so every tracked child is detached from a ToArray
                // copy (Detach removes entries while looping), then all current Items are attached
                // again.
                case NotifyCollectionChangedAction.Reset:
                    foreach (var item in vmDescriptors.ToArray())
                    {
                        DetachChildViewEvents(item.VM);
                    }
                    foreach (var item in Items)
                    {
                        AttachChildViewEvents(item);
                    }
                    break;
            }
        }

        /// <summary>
        /// Subscribes at most once per screen: a repeated add finds the existing descriptor and
        /// returns. Screens that are not IModelHost, or whose Model is null at this moment, are
        /// skipped and not tracked, so they get no validity refresh until a later Reset attaches
        /// them.
        /// </summary>
        private void AttachChildViewEvents(object screen)
        {
            if (vmDescriptors.Any(x => x.VM == screen))
                return;
            var vm = screen as IModelHost;
            if (vm == null)
                return;
            var model = vm.Model;
            if (model == null)
            {
                return;
            }
            var notify = model as INotifyPropertyChanged;
            if (notify != null)
            {
                notify.PropertyChanged += OnModelPropertyChanged;
            }
            var notifychild = model as INotifyChildChanged;
            if (notifychild != null)
            {
                notifychild.ChildChanged += OnModelChildChanged;
            }
            vmDescriptors.Add(new VMDescriptor
            {
                Model = model,
                VM = screen
            });
        }

        /// <summary>
        /// Finds the descriptor by screen reference and unhooks the stored model; an untracked
        /// screen is ignored, so detaching twice has no further effect.
        /// </summary>
        private void DetachChildViewEvents(object oldItem)
        {
            var descriptor = vmDescriptors.FirstOrDefault(x => x.VM == oldItem);
            if (descriptor == null)
            {
                return;
            }
            var model = descriptor.Model;
            var notify = model as INotifyPropertyChanged;
            if (notify != null)
            {
                notify.PropertyChanged -= OnModelPropertyChanged;
            }
            var notifychild = model as INotifyChildChanged;
            if (notifychild != null)
            {
                notifychild.ChildChanged -= OnModelChildChanged;
            }
            vmDescriptors.Remove(descriptor);
        }

        #endregion
        #endregion

        /// <summary>
        /// The parameterless constructor always subscribes to the event aggregator, while the model
        /// constructor subscribes only when this implements IHandle. Both hook Items changes at
        /// construction so children added later are tracked.
        /// </summary>
        protected ConductorBase()
        {
            EventAggregator = IoC.Resolve<IEventAggregator>();
            EventAggregator.Subscribe(this);
            this.Items.CollectionChanged += OnItemsCollectionChanged;
        }
        /// <summary>
        /// handleUndo enables transaction handling, confirmCancel asks before discarding dirty
        /// changes, forceNewUndoSession sets IsUndoTransactionIsolated, and markCleanOnOpened marks
        /// the transaction clean after opening. Model is assigned last, after HandlesUndo, which
        /// OnModelChanged reads.
        /// </summary>
        protected ConductorBase(TModel model,bool handleUndo = default(bool),bool confirmCancel = default(bool),bool forceNewUndoSession = default(bool),bool markCleanOnOpened = default(bool))
        {
            EventAggregator = IoC.Resolve<IEventAggregator>();
            if (this is IHandle)
            {
                EventAggregator.Subscribe(this);
            }
            IsUndoTransactionIsolated = forceNewUndoSession;
            MarkCleanOnOpened = markCleanOnOpened;
            ConfirmCancel = confirmCancel;
            HandlesUndo = handleUndo;
            this.Items.CollectionChanged += OnItemsCollectionChanged;
            if (model != null)
            {
                Model = model;
            }
        }
        protected IEventAggregator EventAggregator { get; private set; }

        /// <summary>
        /// キャンセル時に確認を求める。
        /// </summary>
        protected bool ConfirmCancel { get; set; }
        /// <summary>
        /// Defaults to true and is read by CreateView, so changing it after the view is created
        /// does not restyle that view.
        /// </summary>
        private bool _autoComputeSize = true;


        #region Selection

        /// <summary>
        /// アクティブな項目。未選択で項目がある場合は最初の項目をアクティブにする。
        /// </summary>
        public IScreen SelectedItem
        {
            // Reading activates the first item when none is active: with three items and no
            // ActiveItem, it activates Items[0], raises SelectedItem and returns Items[0].
            get
            {
                if (ActiveItem == null && Items.Count > 0)
                {
                    ActiveItem = Items[0];
                    NotifyOfPropertyChange(() => SelectedItem);
                }
                return ActiveItem;
            }
            set
            {
                ActiveItem = value;
            }
        }

        /// <summary>
        /// Re-raises SelectedItem after every activation, so bindings follow ActiveItem whether it
        /// was changed through the setter, ActivateItem or view switching.
        /// </summary>
        protected override void OnActivationProcessed(IScreen item, bool success)
        {
            base.OnActivationProcessed(item, success);
            NotifyOfPropertyChange(() => SelectedItem);
        }
        #endregion

        #region EditByTransaction
        /// <summary>
        /// 編集中？
        /// </summary>
        protected bool IsEditing => this.Transaction != null && !this.Transaction.IsFinished;

        public bool IsUndoTransactionIsolated { get; set; }

        public bool MarkCleanOnOpened { get; set; }
        #endregion
        /// <summary>
        /// Only a root conductor (Parent null) with HandlesUndo begins a transaction here; other
        /// conductors begin theirs in RaiseViewOpened when HandlesUndo is set and none is open.
        /// </summary>
        protected override void OnModelChanged(TModel oldValue, TModel newValue)
        {
            // 親がなく編集中でない場合はBeginEditする
            if (HandlesUndo && Parent == null && !this.IsEditing)
            {
                this.BeginEdit();
            }
        }

        /// <summary>
        /// Commits the open transaction before the model is replaced, so edits on the old model are
        /// kept rather than left pending against it.
        /// </summary>
        protected override void OnModelChanging(TModel oldValue, TModel newValue)
        {
            if (this.IsEditing)
            {
                this.ApplyEdit();
            }
        }

        protected UndoRedoSession Session { get; private set; }

        /// <summary>
        /// With no ambient Reversible transaction, any previous session is disposed, a new
        /// UndoRedoSession is created and the root transaction begins in it. Otherwise a nested
        /// transaction is begun under Transaction.Current, with the extra true argument only when
        /// IsUndoTransactionIsolated is set.
        /// </summary>
        protected virtual void BeginEdit()
        {
            if (Reversible.Transaction.Current == null)
            {
                Session?.Dispose();
                Session = UndoRedoSession.Create();
                Transaction = Session.Begin(new UndoRedo.FsTransaction(null, null));
            }
            else
            {
                if (this.IsUndoTransactionIsolated)
                {
                    Transaction = Reversible.Transaction.Begin(new UndoRedo.FsTransaction(Reversible.Transaction.Current, null, true));
                }
                else
                {
                    Transaction = Reversible.Transaction.Begin(new UndoRedo.FsTransaction(Reversible.Transaction.Current, null));
                }
            }
        }
        /// <summary>
        /// Requires an open Transaction. Disposes it without committing, then disposes and clears
        /// the session only when this conductor created one in BeginEdit.
        /// </summary>
        public virtual void CancelEdit()
        {
            this.Transaction.Dispose();
            Transaction = null;
            if(this.Session != null) {
                this.Session.Dispose();
                Session = null;
            }
        }
        /// <summary>
        /// Commits the transaction, then commits and disposes the session when this conductor owns
        /// one.
        /// </summary>
        protected virtual void ApplyEdit()
        {
            this.Transaction.Commit();
            if (Session != null)
            {
                this.Session.Commit();
                this.Session.Dispose();
            }
        }

        /// <summary>
        /// Asks only when ConfirmCancel is set and the dialog is not closing with DialogResult
        /// true, and only if the ambient transaction is dirty. Any answer other than OK reports
        /// false to the callback without calling the base.
        /// </summary>
        public override void CanClose(Action<bool> callback)
        {
            bool doClose = true;
            if (ConfirmCancel && DialogResult != true)
            {
                //Be sure the final value of properties is (or rather was) passed to the BindingExpression; that final value might not have been passed by now due to UpdateSourceTrigger="LostFocus".
                if (View is FrameworkElement frameworkElement) frameworkElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                var t = Reversible.Transaction.Current;
                if (t != null && t.IsDirty)
                {
                    doClose = MessageBoxResult.OK == MessageService.Show(
                      StringParser.Parse("${res:FenviDor.View.ConductorBase.CancelConfirmMessage}"),
                      StringParser.Parse("${res:FenviDor.View.ConductorBase.CancelConfirmMessageTitle}"),
                      MessageBoxButton.OKCancel,
                      MessageBoxImage.Asterisk,
                      MessageBoxResult.Cancel,
                      false);
                }
            }
            if (doClose)
            {
                base.CanClose(callback);
            }
            else
            {
                callback(false);
            }
        }

        /// <summary>
        /// True unless the CheckConductorSavable debug option is on and the model is an
        /// ITrackStatus that is not valid; a model without ITrackStatus is accepted.
        /// CheckModelsValidity and RaiseViewOpened raise it again.
        /// </summary>
        public virtual bool CanOK =>
            // OK = CanCloseの代替。方針注記：http://wiki.caliburnmicro.com/Use_Cases#Cancelling_without_skipping_items
            !HmiServices.DebugOptions.CheckConductorSavable || !(Model is ITrackStatus) || ((ITrackStatus)Model).IsValid;
#region Help
        protected Visibility _helpVisibility;
        public Visibility HelpVisibility
        {
            get
            {
                return _helpVisibility;
            }
            set
            {
                _helpVisibility = value;
                NotifyOfPropertyChange(() => HelpVisibility);
            }
        }
        #endregion
        /// <summary>
        /// Closes the view with a DialogResult of true.
        /// </summary>
        public virtual void OK()
        {
            TryClose(true);
        }
        /// <summary>
        /// ContentRendered leads to the shown signal, SourceInitialized adds the help button, and
        /// Loaded sets title and placement. Subclasses extend through OnWindowPreparedCore, called
        /// after these hooks.
        /// </summary>
        void IWindowManipulator.OnWindowPrepared(Window window)
        {
            window.Loaded += OnWindowLoadedInternal;
            window.SourceInitialized += OnWindowSourceInitializedInternal;
            window.ContentRendered += OnWindowContentRenderedInternal;
            window.Closing += OnWindowClosing;
            window.Closed += OnWindowClosed;

            OnWindowPreparedCore(window);
        }

        private void OnWindowContentRenderedInternal(object sender, EventArgs e)
        {
            OnViewShownInternal();
        }

        private void OnWindowLoadedInternal(object sender, RoutedEventArgs e)
        {
            OnWindowLoaded(sender,e);
        }

        /// <summary>
        /// Makes the window fixed-size, hidden from the taskbar and centred on its owner, titled by
        /// GetTitleName; overrides that skip the base lose these settings.
        /// </summary>
        protected virtual void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            (sender as Window).Title = GetTitleName();
            (sender as Window).ResizeMode = ResizeMode.NoResize;
            (sender as Window).ShowInTaskbar = false;
            (sender as Window).WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        protected virtual void OnWindowClosed(object sender, EventArgs e)
        {
        }

        private void OnWindowSourceInitializedInternal(object sender, EventArgs e)
        {
            // The native handle exists from SourceInitialized on, which the helper needs; HelpHook
            // then sees the window's messages so the title-bar help button can be handled.
            NativeWindowHelper helper = new NativeWindowHelper((Window)sender);
            helper.AddContextHelpButton(new HwndSourceHook(HelpHook));

            OnWindowSourceInitialized(sender,e);
        }

        protected virtual void OnWindowClosing(object sender, CancelEventArgs e)
        {
        }

        protected virtual void OnWindowSourceInitialized(object sender, EventArgs e)
        {
        }

        protected virtual void OnWindowPreparedCore(Window window)
        {
        }

        void IWindowManipulator.OnWindowDestroyed(Window window)
        {
            window.SourceInitialized -= OnWindowSourceInitializedInternal;
            window.Loaded -= OnWindowLoaded;
            window.Closing -= OnWindowClosing;
            window.Closed -= OnWindowClosed;

            OnWindowDestroyedCore(window);
        }

        protected virtual void OnWindowDestroyedCore(Window window)
        {
        }


        protected virtual string GetTitleName()
        {
            return DisplayName;
        }

        /// <summary>
        /// Win32 system-command message and the context-help command sent by the title-bar help
        /// button.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x0112;
        private const long SC_CONTEXTHELP = 0xF180;

        private IntPtr HelpHook(IntPtr hwnd, Int32 msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_SYSCOMMAND)
            {
                // The low four bits of wParam are used by the system, so they are masked off
                // before comparing. A match runs the WPF Help command and marks the message
                // handled.
                if ((((Int64)wParam) & 0xFFF0) == SC_CONTEXTHELP)
                {
                    ApplicationCommands.Help.Execute(null, null);
                    handled = true;
                }
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Passes AutoComputeSize so the view uses the fixed-size tab style when it is true.
        /// </summary>
        protected override object CreateView()
        {
            return new ConductorBaseView(AutoComputeSize);
        }

        protected override void OnViewCreated(object view)
        {
            base.OnViewCreated(view);
            // Held weakly so this view-model does not keep the view alive; View returns null once
            // the view has been collected.
            _view = new WeakReference(view);
        }

        /// <summary>
        /// On close, each windowed child first receives this DialogResult; only children that are
        /// not ConductorBase get RaiseViewClosed, because ConductorBase children close through
        /// their own deactivation. After base deactivation, the finally block detaches child
        /// models, raises OnViewClosed and sets unsubscribed, even if committing or cancelling
        /// throws.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            if (close)
            {
                foreach (var conductor in Items.OfType<IWindowedScreen>())
                {
                    conductor.DialogResult = this.DialogResult;
                    if (!IsConductorBase(conductor))
                    {
                        conductor.RaiseViewClosed();
                    }
                }
            }

            base.OnDeactivate(close);
            if (close)
            {
                try
                {
                    if (HandlesUndo)
                    {
                        if (this.DialogResult == true)
                        {
                            ApplyEdit();
                        }
                        else
                        {
                            this.CancelEdit();
                        }
                    }
                }
                finally
                {
                    foreach (var vmDescriptor in vmDescriptors.ToArray())
                    {
                        DetachChildViewEvents(vmDescriptor.VM);
                    }
                    OnViewClosedInternal();
                    unsubscribed = true;
                }
            }
        }

        private void OnViewClosedInternal()
        {
            OnViewClosed();
        }

        /// <summary>
        /// Child conductors of this class close through their own deactivation.
        /// </summary>
        private static bool IsConductorBase(object screen)
        {
            // Walks base types because ConductorBase<> is open generic: for class Sub :
            // ConductorBase<M>, Sub is not generic, but its base ConductorBase<M> has definition
            // ConductorBase<>, so the result is true.
            for (var t = screen.GetType(); t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(ConductorBase<>))
                    return true;
            }
            return false;
        }

        private bool handlesUndo;
        public bool HandlesUndo
        {
            get
            {
                return handlesUndo;
            }
            set
            {
                // Turning HandlesUndo off while a transaction is open commits it first; turning it
                // on begins nothing, which is left to OnModelChanged or RaiseViewOpened.
                if (!value ? this.IsEditing : false)
                {
                    this.ApplyEdit();
                }
                handlesUndo = value;
            }
        }

        /// <summary>
        /// With ForceCheckRulesOnLoaded, each tracked child model runs CheckRules and its screen
        /// re-raises Model so validation shows at load; the cast requires tracked screens to derive
        /// from PropertyChangedBase. RaiseViewOpened then begins editing and signals opening.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            if (ForceCheckRulesOnLoaded)
            {
                foreach (var vmDescriptor in vmDescriptors)
                {
                    var checkRules = vmDescriptor.Model as ICheckRules;
                    if (checkRules != null)
                    {
                        checkRules.CheckRules();
                    }
                    ((PropertyChangedBase)vmDescriptor.VM).NotifyOfPropertyChange("Model");
                }
            }
            RaiseViewOpened();
        }

        /// <summary>
        /// ロード時にチェックルールを実施する。
        /// </summary>
        public bool ForceCheckRulesOnLoaded { get; set; }

        /// <summary>
        /// Null before the first open, false while open, true after close; RaiseViewOpened returns
        /// early only while it is false, so repeated loads signal opening once per open.
        /// </summary>
        private bool? unsubscribed;

        private void OnViewOpenedInternal()
        {
            OnViewOpened();
        }

        protected virtual void OnViewOpened()
        {
        }

        protected virtual void OnViewClosed()
        {
        }

        #region OnModelPropertyChanged

        /// <summary>
        /// Records the sender and queues at most one CheckModelsValidity at Loaded priority;
        /// changes arriving before it runs only add to _dirtyModels.
        /// </summary>
        private void OnModelChildChanged(object sender, ChildChangedEventArgs e)
        {
            _dirtyModels.Add(sender);
            if (isValidityCheckingQueued) return; //visual validity queued check
            Application.Current.Dispatcher.BeginInvoke(new Action<ConductorBase<TModel>>(c => c.CheckModelsValidity()), DispatcherPriority.Loaded, this);
            isValidityCheckingQueued = true;
        }

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // IsValid is ignored because CheckModelsValidity raises IsValid on models itself,
            // which would otherwise queue another pass after each pass.
            if (e.PropertyName == "IsValid") return;
            _dirtyModels.Add(sender);
            if (isValidityCheckingQueued) return; //visual validity queued check
            Application.Current.Dispatcher.BeginInvoke(new Action<ConductorBase<TModel>>(c => c.CheckModelsValidity()), DispatcherPriority.Loaded, this);
            isValidityCheckingQueued = true;
        }

        /// <summary>
        /// Raises CanOK, then for each changed model: a BindableBase gets IsValid raised through
        /// its non-public OnPropertyChanged(string), and any other model's owning screen re-raises
        /// Model. Exceptions are discarded, and the set and queued flag are always reset so the
        /// next change queues again.
        /// </summary>
        private void CheckModelsValidity()
        {
            try
            {
                NotifyOfPropertyChange("CanOK");
                foreach (var mdl in _dirtyModels)
                {
                    var csla = mdl as BindableBase;
                    if (csla != null)
                    {
                        propertyChangedMethodOnModel.Invoke(csla, new object[] { "IsValid" });
                        continue;
                    }
                    var model = vmDescriptors.FirstOrDefault(x => x.Model == mdl);
                    if (model != null)
                    {
                        ((PropertyChangedBase)model.VM).NotifyOfPropertyChange("Model");
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                _dirtyModels.Clear();
                isValidityCheckingQueued = false;
            }
        }
        /// <summary>
        /// Static in a generic class, so it is resolved once per closed ConductorBase type: the
        /// instance, non-public OnPropertyChanged overload taking one string.
        /// </summary>
        private static readonly MethodInfo propertyChangedMethodOnModel = typeof(BindableBase).GetMethod("OnPropertyChanged", BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
        /// <summary>
        /// <see cref="OnModelChildChanged"/>
        /// <see cref="OnModelPropertyChanged"/>
        /// </summary>
        private HashSet<object> _dirtyModels = new HashSet<object>();
        /// <summary>
        /// <see cref="OnModelChildChanged"/>
        /// <see cref="OnModelPropertyChanged"/>
        /// </summary>
        private bool isValidityCheckingQueued;
        #endregion

        /// <summary>
        /// Begins editing if needed, cascades the opened signal to windowed children, calls
        /// OnViewOpened and refreshes CanOK. MarkClean is deferred at Background priority, so it
        /// runs after dispatcher work queued at higher priorities during opening.
        /// </summary>
        public void RaiseViewOpened()
        {
            if (unsubscribed == false)
                return;
            if (HandlesUndo && !this.IsEditing)
            {
                this.BeginEdit();
            }
            foreach (var informable in Items.OfType<IWindowedScreen>())
            {
                informable.RaiseViewOpened();
            }
            OnViewOpenedInternal();
            this.NotifyOfPropertyChange("CanOK");
            if (MarkCleanOnOpened)
            {
                var d = System.Windows.Threading.Dispatcher.CurrentDispatcher;
                d.BeginInvoke(new System.Action(Reversible.Transaction.MarkClean), DispatcherPriority.Background, new object[0]);
            }
            unsubscribed = false;
        }

        /// <summary>
        /// ウィンドウのコンテンツ描画後の呼び出し。
        /// <seealso cref="OnViewLoaded"/>
        /// </summary>
        private void OnViewShownInternal()
        {
            viewShownRaised = true;
            foreach (var informable in Items.OfType<IWindowedScreen>())
            {
                informable.RaiseViewShown();
            }
            OnViewShown();
        }
        #region ViewSignal

        /// <summary>
        /// ウィンドウが開いた後（ウィンドウサイズの変更に対応したスクリーンショットが撮影できるタイミング）
        /// </summary>
        public virtual void OnViewShown()
        {
        }

        bool viewShownRaised;

        /// <summary>
        /// Always throws; OnDeactivate only calls RaiseViewClosed on children that are not
        /// ConductorBase.
        /// </summary>
        public void RaiseViewClosed()
        {
            throw new NotSupportedException();
        }

        public void RaiseViewShown()
        {
            OnViewShownInternal();
        }
        public bool AutoComputeSize
        {
            get
            {
                return _autoComputeSize;
            }
            set
            {
                _autoComputeSize = value;
            }
        }
        #endregion
        /// <summary>
        /// TransactionをCancelするかCommitするかのタイミングの情報を保持する。
        /// </summary>
        protected Reversible.Transaction Transaction { get; private set; }
        object IModelHost.Model => Model;

        /// <summary>
        /// Activates the target first, then lets an IViewSwitchTarget react to the initiator and
        /// arguments.
        /// </summary>
        protected virtual void TrySwitchToViewCore(object initiator, IScreen target, object arguments = null)
        {
            ActivateItem(target);
            IViewSwitchTarget targetConductor = target as IViewSwitchTarget;
            if (targetConductor == null)
                return;
            targetConductor.OnViewSwitched(initiator, arguments);
        }

        /// <summary>
        /// Each overload picks the first matching item and returns false without activating
        /// anything when none matches.
        /// </summary>
        public bool TrySwitchToView(object initiator, Func<IScreen, bool> screenSelector, object arguments = null)
        {
            IScreen target = Items.FirstOrDefault(screenSelector);
            if (target == null)
                return false;

            TrySwitchToViewCore(initiator, target, arguments);
            return true;
        }
        public bool TrySwitchToView(object initiator, IScreen screen, object arguments = null)
        {
            IScreen target = Items.FirstOrDefault(x=>x==screen);
            if (target == null)
                return false;

            TrySwitchToViewCore(initiator, target, arguments);
            return true;
        }

        /// <summary>
        /// Matches the exact runtime type, so a subclass of screenType does not match.
        /// </summary>
        public bool TrySwitchToView(object initiator, Type screenType, object arguments = null)
        {
            IScreen target = Items.FirstOrDefault(x => screenType == x.GetType());
            if (target == null)
                return false;

            TrySwitchToViewCore(initiator, target, arguments);
            return true;
        }


        private WeakReference _view;
        public object View
        {
            get
            {
                return _view == null ? null : _view.Target;
            }
        }

        /// <summary>
        /// Consumes the head frame only when it is a TabItemLocationFrame that LocateItem resolves;
        /// that item is activated and, if it is an ILocator, locating continues inside it with the
        /// remaining frames. Every other case throws NotRecognizedLocationFrameException, including
        /// a resolved item that is not an ILocator, whose frame was already dequeued.
        /// </summary>
        public virtual Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            var frame = locatingContext.Peek();
            var itemLocationFrame = frame as TabItemLocationFrame;
            if (itemLocationFrame != null)
            {
                var locatingItem = LocateItem(itemLocationFrame);
                if (locatingItem != null)
                {
                    locatingContext.Dequeue();
                    ActivateItem(locatingItem as IScreen);
                    var locator = locatingItem as ILocator;
                    if (locator != null)
                    {
                        return locator.Locate(locatingContext, token, errorCallback);
                    }
                }
            }

            throw new NotRecognizedLocationFrameException(frame);
        }

        /// <summary>
        /// Returns null here, so Locate throws unless a subclass maps the frame to one of its
        /// items.
        /// </summary>
        [CanBeNull]
        protected virtual object LocateItem([NotNull] TabItemLocationFrame locationFrame)
        {
            return null;
        }

        /// <summary>
        /// Clears recorded edits and drops the transaction reference without committing or
        /// disposing it; Session is left as is.
        /// </summary>
        public void ClearMemory()
        {
            Transaction?.Edits?.Clear();
            Transaction = null;
        }
    }
}
