/*
 * Screen conductor for the enable-control settings, which always shows the condition-control
 * editor for its model. OnInitialize resolves the editor, binds it to the model's ConditionControl
 * and activates it. Locate passes every location request straight to that editor.
 */
using Torvoto.Infrastructure;
using FenviDor.Hmi.Components.Common.ConditionControl;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.View;
using System;
using System.Threading.Tasks;
using System.Threading;

using FenviDor.Asynchronous;

using static FenviDor.TaskExtensions;

namespace FenviDor.Hmi.Components.Parts.ControlSettingsNew
{
    /// <summary>
    /// EnableControlSettingsViewModel 数据处理类
    /// </summary>
    public class EnableControlSettingsViewModel : ConductorWithModel<object, EnableControlSettingsInfo>, ILocator
    {
        private readonly IDependencyResolver _resolver;

        #region Data

        private ConditionControlViewModel _conditionControlView;
        /// <summary>
        /// 条件控制
        /// </summary>
        public ConditionControlViewModel ConditionControlView
        {
            get
            {
                return _conditionControlView;
            }
            set
            {
                if (value == _conditionControlView) return;
                _conditionControlView = value;
                NotifyOfPropertyChange(() => ConditionControlView);
            }
        }

        #endregion

        /// <summary>
        /// EnableControlSettingsViewModel 实例化
        /// </summary>
        /// <param name="resolver"></param>
        public EnableControlSettingsViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Unlike the communication settings, no flag is checked, so the editor is shown
            // whatever the model holds.
            ConditionControlView = _resolver.Resolve<ConditionControlViewModel>();
            // Binds the editor to the model's own child, so edits go straight into the model.
            ConditionControlView.Model = Model.ConditionControl;
            ActivateItem(ConditionControlView);
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // A context with no frames completes at once instead of throwing.
            if (!locatingContext.HasFrame)
                return FromResult();

            // No frame is dequeued here, so the editor receives the full remaining path.
            return ConditionControlView.Locate(locatingContext, token, errorCallback);
        }
    }
}
