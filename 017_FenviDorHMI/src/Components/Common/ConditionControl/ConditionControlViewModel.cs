/*
 * Conductor for a ConditionControlInfo model. It shows an EffectiveConditionViewModel as its
 * active item when a condition is in use and no item otherwise. The Condition and Allways actions
 * switch between these states, and Condition creates an empty condition on the model when needed.
 * Locate builds a new child to pass a location path down to it. OnInitialize and Condition
 * dereference Model, so it must be set before they run.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Components.Common.Condition;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Common.ConditionControl
{
    public class ConditionControlViewModel : ConductorWithModel<object, ConditionControlInfo>, ILocator
    {
        #region Property

        private EffectiveConditionViewModel _effectiveCondition;
        private readonly IDependencyResolver _resolver;

        public EffectiveConditionViewModel EffectiveCondition
        {
            get { return _effectiveCondition; }
            set
            {
                if (Equals(value, _effectiveCondition)) return;
                _effectiveCondition = value;
                NotifyOfPropertyChange(() => EffectiveCondition);
            }
        }

        #endregion

        #region Constructor

        public ConditionControlViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        #endregion

        #region Override

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Only the Condition type gets a child editor at startup; any other type activates no
            // item.
            if (Model.EffectiveType == EffectiveType.Condition)
            {
                EffectiveCondition = _resolver.Resolve<EffectiveConditionViewModel>();

                EffectiveCondition.Model = Model.EffectiveCondition;

                ActivateItem(EffectiveCondition);
            }
            else
            {
                ActivateItem(null);
            }

            // The model's condition rule does not run in CheckRules, so it is forced here so that
            // any error shows as soon as the screen opens.
            Model?.CheckEffectiveConditionRule();
        }

        #endregion

        #region Action

        /// <summary>
        /// Reuses an existing child view model, and builds an empty EffectiveConditionInfo with the
        /// model's saved services only when the model has none, so a condition edited earlier is
        /// kept.
        /// </summary>
        public void Condition()
        {
            if (EffectiveCondition == null)
                EffectiveCondition = _resolver.Resolve<EffectiveConditionViewModel>();

            if (Model.EffectiveCondition == null)
                Model.EffectiveCondition = _resolver.Resolve<EffectiveConditionInfo>().Load((new EffectiveConditionData(new EffectiveConditionDto())), Model.DeviceService, Model.AddressLabelService);

            EffectiveCondition.Model = Model.EffectiveCondition;


            ActivateItem(EffectiveCondition);
        }

        /// <summary>
        /// Makes no item active; the model and the cached EffectiveCondition view model are left
        /// untouched, so a later Condition call reuses them.
        /// </summary>
        public void Allways()
        {
            ActivateItem(null);
        }

        #endregion

        #region ILocator Members

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // With no frames left the location ends here. Otherwise a new child view model is
            // always built and activated, even if one exists, and the remaining frames are handed
            // to it.
            if (!locatingContext.HasFrame) return FenviDor.TaskExtensions.FromResult();
            EffectiveCondition = _resolver.Resolve<EffectiveConditionViewModel>();

            EffectiveCondition.Model = Model.EffectiveCondition;
            ActivateItem(EffectiveCondition);

            return EffectiveCondition.Locate(locatingContext, token, errorCallback);
        }

        #endregion
    }
}
