/*
 * Drives the editor for an IndicatorRegisterControlInfo by showing one child view model that
 * matches the model's ControlType. On initialize, and whenever the model reports a ControlType
 * change, it resolves a new child for the active mode, binds it to the model's matching child and
 * activates it. It then publishes a TagStatusCountChangedMessage with that mode's status count.
 * The _isInitialized flag stops the Combined and Recipe modes from publishing during the first
 * setup; the Bit and Word modes publish during setup too. Locate takes one identity frame from the
 * locating context and hands locating on to the active Bit, Word or Combined child.
 */
using System;
using System.Threading;
using Caliburn.Micro;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.Indicator.Bit;
using FenviDor.Hmi.Components.Parts.Indicator.Combined;
using FenviDor.Hmi.Components.Parts.Indicator.Recipe;
using FenviDor.Hmi.Components.Parts.Indicator.Word;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorRegisterControl;
using FenviDor.Locating;
using FenviDor.View;
using System.ComponentModel;
using System.Threading.Tasks;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Components.Parts.Indicator
{
    /// <summary>
    /// IndicatorRegisterControlView 的视图模型
    /// </summary>
    public class IndicatorRegisterControlViewModel : ConductorWithModel<object, IndicatorRegisterControlInfo>, ILocator
    {
        #region Fields and Properties

        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// This is false only while OnInitialize makes its first OnControlTypeChanged call.
        /// </summary>
        private bool _isInitialized;

        /// <summary>
        /// Each child field keeps the last instance created for its mode after the mode changes.
        /// OnControlTypeChanged always replaces it, while Locate reuses it if it is non-null.
        /// </summary>
        private IndicatorBitViewModel _indicatorBitView;

        public IndicatorBitViewModel IndicatorBitView
        {
            get { return _indicatorBitView; }
            set
            {
                // Assigning the same instance again returns early and raises no change
                // notification.
                if (value == _indicatorBitView) return;
                _indicatorBitView = value;
                NotifyOfPropertyChange(() => IndicatorBitView);
            }
        }

        /// <summary>
        /// 视图模型
        /// </summary>
        private IndicatorWordViewModel _indicatorWordView;

        public IndicatorWordViewModel IndicatorWordView
        {
            get { return _indicatorWordView; }
            set
            {
                if (value == _indicatorWordView) return;
                _indicatorWordView = value;
                NotifyOfPropertyChange(() => IndicatorWordView);
            }
        }

        /// <summary>
        /// 视图模型
        /// </summary>
        private IndicatorCombinedViewModel _indicatorCombinedView;

        public IndicatorCombinedViewModel IndicatorCombinedView
        {
            get { return _indicatorCombinedView; }
            set
            {
                if (value == _indicatorCombinedView) return;
                _indicatorCombinedView = value;
                NotifyOfPropertyChange(() => IndicatorCombinedView);
            }
        }

        /// <summary>
        /// 视图模型
        /// </summary>
        private RecipeContorIInfoViewModel _recipeContorIInfoViewModel;

        public RecipeContorIInfoViewModel RecipeContorIInfoViewModel
        {
            get { return _recipeContorIInfoViewModel; }
            set
            {
                if (value == _recipeContorIInfoViewModel) return;
                _recipeContorIInfoViewModel = value;
                NotifyOfPropertyChange(() => RecipeContorIInfoViewModel);
            }
        }

        #endregion Fields and Properties

        #region Constructors and Destructor

        public IndicatorRegisterControlViewModel([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null) throw new ArgumentNullException("resolver");

            _resolver = resolver;
        }

        #endregion Constructors and Destructor

        #region Methods

        protected override void OnInitialize()
        {
            // Cleared before the first call, so the Combined and Recipe branches skip publishing
            // their counts during setup.
            _isInitialized = false;

            // The child for the model's initial mode is built and activated here, before the base
            // initialization runs.
            OnControlTypeChanged();

            base.OnInitialize();
            _isInitialized = true;

        }
        /// <summary>
        /// Only ControlType changes are handled here; all other property changes on the model are
        /// ignored.
        /// </summary>
        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == IndicatorRegisterControlInfo.ControlTypeProperty.Name)
            {
                OnControlTypeChanged();
            }
        }

        /// <summary>
        /// Each call resolves a new child view model even if one already exists for the mode. It
        /// binds the child to the model's child for that mode, which the model's ControlTypeRule
        /// swaps on a mode change.
        /// </summary>
        private void OnControlTypeChanged()
        {
            switch (Model.ControlType)
            {
                case RegisterControlType.BitRegister:
                    IndicatorBitView = _resolver.Resolve<IndicatorBitViewModel>();
                    IndicatorBitView.Model = Model.Bit;
                    ActivateItem(IndicatorBitView);
                    // Bit mode always publishes a fixed count of 2.
                    Model.EventAggregator.Publish(new TagStatusCountChangedMessage() { StatusCount = 2 });
                    break;
                case RegisterControlType.WordRegister:
                    IndicatorWordView = _resolver.Resolve<IndicatorWordViewModel>();
                    IndicatorWordView.Model = Model.Word;
                    ActivateItem(IndicatorWordView);
                    // The count is the number of word statuses plus one; for example, 3 statuses
                    // publish 4.
                    Model.EventAggregator.Publish(new TagStatusCountChangedMessage() { StatusCount = Model.Word.Statuses.Count + 1 });
                    break;
                case RegisterControlType.MultiBitCombine:
                    IndicatorCombinedView = _resolver.Resolve<IndicatorCombinedViewModel>();
                    IndicatorCombinedView.Model = Model.Combined;
                    ActivateItem(IndicatorCombinedView);
                     if (_isInitialized)
                    {
                        Model.EventAggregator.Publish(new TagStatusCountChangedMessage() { StatusCount = Model.Combined.Statuses.Count + 1 });
                    }
                    break;
                case RegisterControlType.RecipeIndex:
                    RecipeContorIInfoViewModel = _resolver.Resolve<RecipeContorIInfoViewModel>();
                    RecipeContorIInfoViewModel.Model = Model.RecipeSelectionInfo;
                    ActivateItem(RecipeContorIInfoViewModel);
                     if (_isInitialized)
                    {
                        // The recipe count depends on the recipe child's data type. Bit uses
                        // BitStatusList and any other type uses WordStatusList, plus one in both
                        // cases; for example, 5 word statuses publish 6.
                        if(RecipeContorIInfoViewModel.Model.DataType == DataType.Bit)
                        {
                             Model.EventAggregator.Publish(new TagStatusCountChangedMessage() { StatusCount = Model.RecipeSelectionInfo.BitStatusList.Count + 1 });
                        }else{
                             Model.EventAggregator.Publish(new TagStatusCountChangedMessage() { StatusCount = Model.RecipeSelectionInfo.WordStatusList.Count + 1 });

                        }
                       
                    }
                    break;
            }
        }

        /// <summary>
        /// 传回确定定位。
        /// </summary>
        /// <param name="locatingContext"> 定位上下文。</param>
        /// <param name="token">生命周期令牌。</param>
        /// <param name="errorCallback">错误信息回调。</param>
        /// <returns>表示异步定位返回确定型的任务。</returns>
        public System.Threading.Tasks.Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Takes this level's frame from the context before it is passed on, so the child's
            // Locate continues with the frames that follow.
            var identityLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

            // Each branch locates in the active editor of the current mode, resolving and binding it
            // to the current child only when it has not been created yet.
            if (identityLocationFrame == IndicatorRegisterControlLocationTable.Bit && Model.ControlType == RegisterControlType.BitRegister)
            {
                // A child is created here only if none exists yet for this mode, for example when
                // Locate runs before OnControlTypeChanged has built one.
                if (IndicatorBitView == null)
                {
                    IndicatorBitView = _resolver.Resolve<IndicatorBitViewModel>();
                    IndicatorBitView.Model = Model.Bit;
                }
                ActivateItem(IndicatorBitView);
                return IndicatorBitView.Locate(locatingContext, token, errorCallback);
            }

            if (identityLocationFrame == IndicatorRegisterControlLocationTable.Word && Model.ControlType == RegisterControlType.WordRegister)
            {
                if (IndicatorWordView == null)
                {
                    IndicatorWordView = _resolver.Resolve<IndicatorWordViewModel>();
                    IndicatorWordView.Model = Model.Word;
                }
                ActivateItem(IndicatorWordView);
                return IndicatorWordView.Locate(locatingContext, token, errorCallback);
            }

            if (identityLocationFrame == IndicatorRegisterControlLocationTable.Combined && Model.ControlType == RegisterControlType.MultiBitCombine)
            {
                if (IndicatorCombinedView == null)
                {
                    IndicatorCombinedView = _resolver.Resolve<IndicatorCombinedViewModel>();
                    IndicatorCombinedView.Model = Model.Combined;
                }
                ActivateItem(IndicatorCombinedView);
                return IndicatorCombinedView.Locate(locatingContext, token, errorCallback);
            }

            // A RecipeSelection frame, or a frame for an inactive mode, matches none of the
            // branches and completes at once.
            return FenviDor.TaskExtensions.FromResult();
        }

        #endregion Methods
    }
}
