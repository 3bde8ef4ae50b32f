/*
 * Conducts the view of one combined status, keeping a WordConditionViewModel child bound to the
 * model's Condition. OnInitialize creates the child and adds it to Items, so Model must already be
 * set when the conductor is initialized; later model changes rebind the existing child. Locate
 * consumes one frame from the locating context. For the word condition frame it builds a new
 * child, activates it and hands it the rest of the context.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Components.Common.Condition;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorCombined;
using FenviDor.Locating;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Parts.Indicator.Combined
{
    /// <summary>
    /// CombinedStatusViewModel
    /// </summary>
    public class CombinedStatusViewModel 
        : ConductorWithModel<object, CombinedStatusInfo>.Collection.AllActive
    {
        private readonly IDependencyResolver _resolver;

        private WordConditionViewModel _conditionView;

        public WordConditionViewModel ConditionView
        {
            get { return _conditionView; }
            private set
            {
                if (Equals(value, _conditionView))
                {
                    return;
                }

                _conditionView = value;
                NotifyOfPropertyChange(() => ConditionView);
            }
        }

        public CombinedStatusViewModel([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException("resolver");
            }

            _resolver = resolver;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            
            ConditionView = _resolver.Resolve<WordConditionViewModel>();
            ConditionView.Model = Model.Condition;
            Items.Add(ConditionView);
        }

        protected override void OnModelChanged(CombinedStatusInfo oldModel, CombinedStatusInfo newModel)
        {
            base.OnModelChanged(oldModel, newModel);

            // Before initialization ConditionView is still null, and OnInitialize reads the
            // current Model anyway.
            if (IsInitialized)
            {
                ConditionView.Model = newModel.Condition;
            }
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Dequeue removes the frame, so the child's Locate receives only the frames that
            // follow it.
            var current = locatingContext.Dequeue<IdentityLocationFrame>();
            if (current == IndicatorCombinedLocationTable.WordCondition)
            {
                // Each matching call replaces ConditionView with a freshly resolved instance bound
                // to the current model's Condition.
                ConditionView = _resolver.Resolve<WordConditionViewModel>();
                ConditionView.Model = Model.Condition;
                ActivateItem(ConditionView);
                return ConditionView.Locate(locatingContext, token, errorCallback);
            }
            else
            {
                // Any other frame ends locating here with an already completed task and no error
                // callback.
                return TaskExtensions.FromResult();
            }
        }
    }
}
