/*
 * Abstract dialog base over ScreenBase for CSLA business objects. It keeps the OK button's CanOK
 * state current by listening to the model's PropertyChanged and ChildChanged events and raising a
 * change notice for CanOK. It attaches those handlers when the model changes and when the view
 * opens, and removes them when the view closes. It also saves and restores the layout of both the
 * screen and its inner view through PropertyService: view settings are restored when the window is
 * prepared, screen settings when it is loaded, and both are stored while it is closing. Loading
 * also makes the window a fixed-size dialog centred on its owner.
 */
using System.ComponentModel;
using System.Windows;
using Torvoto.Annotations;
using Caliburn.Micro;
using Csla.Core;
using FenviDor.Hmi.Services;
using Reversible;
using ICSharpCode.Core;
using Torvoto.Presentation.Services;

// ReSharper disable once CheckNamespace
namespace FenviDor.View
{
    /// <summary>
    /// 对话框基类
    /// <para>涉及</para>
    /// <list type="bullet">
    /// <item><description>事务处理</description></item>
    /// <item><description>布局记忆</description></item>
    /// <item><description>数据校验</description></item>
    /// </list>
    /// </summary>
    /// <typeparam name="T">数据类型</typeparam>
    public abstract class DialogScreenBase<T> : ScreenBase<T> where T : IBusinessObject
    {
        /// <summary>
        /// Passes a default(T) model, with handleUndo true, confirmCancel true and
        /// isUndoTransactionIsolated false.
        /// </summary>
        protected DialogScreenBase()
            : base(default(T), true, true, false, true)
        {
        }

        /// <summary>
        /// A call that passes only a model resolves to the single-argument constructor, which sets
        /// confirmCancel to true. This overload, whose confirmCancel defaults to false, is chosen
        /// only when extra arguments are given.
        /// </summary>
        protected DialogScreenBase(T model, bool handleUndo = true, bool confirmCancel = false, bool isUndoTransactionIsolated = false)
            : base(model, handleUndo, confirmCancel, isUndoTransactionIsolated, true)
        {
        }

        protected DialogScreenBase(T model)
            : base(model, true, true, false, true)
        {
        }

        /// <summary>
        /// Either value may be null; only a non-null old model is detached and only a non-null new
        /// model is attached.
        /// </summary>
        protected override void OnModelChanged(T oldValue, T newValue)
        {
            base.OnModelChanged(oldValue, newValue);
            if (null != oldValue)
            {
                DetachModelEvents(oldValue);
            }

            if (null != newValue)
            {
                AttachModelEvents(newValue);
            }
        }

        /// <summary>
        /// Refreshes CanOK when there are no details, when the change carries no
        /// PropertyChangedArgs, or when it names a property other than Count. For example, "Name"
        /// refreshes, while "Count" or an empty name is skipped.
        /// </summary>
        [UsedImplicitly]
        private void Model_ChildChanged([UsedImplicitly]object sender, ChildChangedEventArgs e)
        {
            if (e == null || e.PropertyChangedArgs == null ||
                (!string.IsNullOrEmpty(e.PropertyChangedArgs.PropertyName) &&
                e.PropertyChangedArgs.PropertyName != "Count"))
            {
                NotifyOfPropertyChange(() => CanOK);
            }
        }

        /// <summary>
        /// Every property change on the model refreshes CanOK, whatever the property name.
        /// </summary>
        [UsedImplicitly]
        private void Model_PropertyChanged([UsedImplicitly] object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            NotifyOfPropertyChange(() => CanOK);
        }

        /// <summary>
        /// 连接模型自身的事件
        /// </summary>
        /// <param name="newValue">新模型</param>
        protected virtual void AttachModelEvents(T newValue)
        {
            // Overrides that do not call base leave CanOK without automatic refreshes.
            var inpc = newValue as INotifyPropertyChanged;
            if (null != inpc)
            {
                inpc.PropertyChanged += Model_PropertyChanged;
            }
            var incc = newValue as INotifyChildChanged;
            if (null != incc)
            {
                incc.ChildChanged += Model_ChildChanged;
            }
        }

        /// <summary>
        /// 拔除模型自身的事件
        /// </summary>
        /// <param name="oldValue">老模型</param>
        protected virtual void DetachModelEvents(T oldValue)
        {
            // A null model passes through harmlessly, since both casts yield null; OnViewOpened
            // and OnViewClosed rely on this.
            var inpc = oldValue as INotifyPropertyChanged;
            if (null != inpc)
            {
                inpc.PropertyChanged -= Model_PropertyChanged;
            }
            var incc = oldValue as INotifyChildChanged;
            if (null != incc)
            {
                incc.ChildChanged -= Model_ChildChanged;
            }
        }

        /// <summary>
        /// Called when the Window is prepared right after it is created and before it is bound.
        /// </summary>
        /// <param name="window">The window instance.</param>
        protected override void OnWindowPrepared(Window window)
        {
            base.OnWindowPrepared(window);
            // Uses the first non-generated view, that is the content view rather than a wrapper
            // window marked as generated, and stores its settings under a key based on its type.
            var vis = Caliburn.Micro.View.GetFirstNonGeneratedView(window) as IMementoCapable;
            if (vis != null)
            {
                // When nothing is stored yet, an empty Properties object is handed over.
                vis.SetMemento(PropertyService.Get(GetViewMementoId(vis), new Properties()));
            }
        }

        /// <summary>
        /// 窗口加载事件
        /// </summary>
        /// <param name="sender">窗口</param>
        /// <param name="e">EventArgs</param>
        protected override void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Base runs first; then the window gets its title from GetTitleName, cannot be
            // resized, stays off the taskbar and opens centred on its owner.
            base.OnWindowLoaded(sender, e);

            (sender as Window).Title = GetTitleName();
            (sender as Window).ResizeMode = ResizeMode.NoResize;
            (sender as Window).ShowInTaskbar = false;
            (sender as Window).WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // Restores the screen's own settings, with an empty Properties object when none were
            // saved.
            SetMemento(PropertyService.Get(GetMementoId(), new Properties()));
        }

        /// <summary>
        /// 窗口关闭事件
        /// </summary>
        /// <param name="sender">窗口</param>
        /// <param name="e">CancelEventArgs</param>
        protected override void OnWindowClosing(object sender, CancelEventArgs e)
        {
            // Saves both the screen settings and the inner view's settings after base closing
            // handling; the keys match the ones used for restoring.
            base.OnWindowClosing(sender, e);
            
            PropertyService.Set(GetMementoId(), CreateMemento());
            var vis = Caliburn.Micro.View.GetFirstNonGeneratedView(Window) as IMementoCapable;
            if (vis != null)
            {
                PropertyService.Set(GetViewMementoId(vis), vis.CreateMemento());
            }
        }

        /// <summary>
        /// Returns the id string to use for the View Memento load/sore
        /// </summary>
        /// <param name="view">The view</param>
        /// <returns>The id string</returns>
        [NotNull]
        protected virtual string GetViewMementoId([NotNull] object view)
        {
            // The full type name is the key, so every instance of the same view type shares one
            // saved layout.
            return view.GetType().ToString();
        }

        /// <summary>
        /// 获取当前窗口标题的方法
        /// </summary>
        /// <returns>窗口标题</returns>
        protected virtual string GetTitleName()
        {
            return DisplayName;
        }

        /// <summary>
        /// 确认 方法
        /// </summary>
        public virtual void OK()
        {
            // Closes with a true dialog result.
            TryClose(true);
        }

        /// <summary>
        /// 是否可以点击OK
        /// </summary>
        public virtual bool CanOK
        {
            // Returns true when the debug option turns the check off. Otherwise a model that is
            // null or not ITrackStatus also gives true, and a tracked model gives its IsValid.
            get
            {
                // 是否关闭数据校验
                if (!HmiServices.DebugOptions.CheckConductorSavable)
                {
                    return true;
                }
                var trackableObject = Model as ITrackStatus;
                return null == trackableObject || trackableObject.IsValid;
            }
        }
        
        /// <summary>
        /// Visible by default; the setter raises a change notice so bindings update.
        /// </summary>
        private Visibility helpVisibility = Visibility.Visible;

        /// <summary>
        /// 是否显示帮助
        /// </summary>
        public Visibility HelpVisibility
        {
            get
            {
                return this.helpVisibility;
            }
            set
            {
                this.helpVisibility = value;
                NotifyOfPropertyChange(() => HelpVisibility);
            }
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();

            // Detaching before attaching keeps a model already hooked by OnModelChanged from
            // getting a second set of handlers when the view opens.
            DetachModelEvents(Model);
            AttachModelEvents(Model);
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();

            // Handlers stay off until the view opens again or a new model is assigned.
            DetachModelEvents(Model);
        }
    }
}
