using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.Services.Fs;
using System.Linq.Expressions;
using System.Windows;

namespace FenviDor.View
{
    /// <summary>
    /// 封装OneActive
    /// </summary>
    /// <typeparam name="TModel">模型的数据类型</typeparam>
    public abstract class OneActiveViewModelBase<TModel> : Conductor<IScreen>.Collection.OneActive, ICaliburnViewAware
    {
        /// <summary>
        /// 子类必须重写的创建新的View的方法
        /// </summary>
        /// <returns>创建出来的View，必须是UIElement</returns>
        protected abstract object CreateView();
        
        /// <summary>
        /// 构造
        /// </summary>
        protected OneActiveViewModelBase()
        {
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="model">值</param>
        protected OneActiveViewModelBase(TModel model)
        {
            // This constructor sets the field directly, so no change hooks run and no change
            // notification is raised.
            _model = model;
        }

        private TModel _model;

        /// <summary>
        /// 模型的值
        /// </summary>
        public TModel Model
        {
            get
            {
                return _model;
            }

            set
            {
                // OnModelChanging runs even when the value is unchanged.
                OnModelChanging(_model, value);
                var oldValue = _model;
                _model = value;
                // The first argument is the previous model, so overrides can see it.
                OnModelChanged(oldValue, value);
                NotifyOfPropertyChange(() => Model);
            }
        }
        
        /// <summary>
        /// 正在改变的时候
        /// </summary>
        /// <param name="oldValue">原始值</param>
        /// <param name="newValue">新值</param>
        protected virtual void OnModelChanging(TModel oldValue, TModel newValue)
        {
        }

        /// <summary>
        /// 判断对话框是否确认标志
        /// </summary>
        public bool? DialogResult { get; set; }

        /// <summary>
        /// 已经改变的时候
        /// </summary>
        /// <param name="oldValue">原始值</param>
        /// <param name="newValue">新值</param>
        protected virtual void OnModelChanged(TModel oldValue, TModel newValue)
        {
        }

        /// <summary>
        /// 继承自<see cref="ViewAware.GetView"/>
        /// </summary>
        /// <param name="context">上下文</param>
        /// <returns>当前View，没有的话将OnViewCreated —— CreateView</returns>
        public override object GetView(object context = null)
        {
            // context?: 当有view存在的时候，getView优先返回它
            object view = base.GetView(context);
            // An already cached view is returned, so CreateView runs at most once per context.
            if (view != null)
            {
                return view;
            }

            // 创建一个view
            view = CreateView();
            OnViewCreated(view);

            var viewObject = view as DependencyObject;
            if (null != viewObject)
            {
                FontUtility.SetDefaultFont(viewObject);
            }

            // A null context is stored under DefaultContext; adding a second view for the same key
            // throws.
            Views.Add((context ?? DefaultContext), view);

            return view;
        }

        /// <summary>
        /// <para>GetView时被调用</para>
        /// </summary>
        /// <param name="view">用以被子类重载</param>
        protected virtual void OnViewCreated(object view)
        {
        }

        /// <summary>
        /// 临时关闭
        /// </summary>
        /// <param name="dialogResult">对话框结果</param>
        public override void TryClose(bool? dialogResult)
        {
            // The result is stored before closing, so close guards can read DialogResult.
            DialogResult = dialogResult;

            base.TryClose(dialogResult);
        }

        /// <summary>
        /// 继承自ICaliburnViewAware
        /// </summary>
        /// <param name="context">上下文</param>
        /// <returns>View</returns>
        object ICaliburnViewAware.GetView(object context)
        {
            // Returns only a cached view and never calls CreateView, unlike the public GetView.
            return base.GetView(context);
        }
    }
}
