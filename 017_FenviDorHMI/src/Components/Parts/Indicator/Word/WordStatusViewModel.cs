/*
 * Conductor that shows the editor for the active condition of a WordStatusInfo. It activates a
 * word condition view model for Range and a bit condition view model for Bit. Activation happens
 * on initialization, whenever the model's ConditionType changes, and when the model is replaced
 * after initialization. Locate handles the word condition frame by activating a word condition
 * editor and passing the remaining context to it.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Components.Common.Condition;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorWord;
using FenviDor.Locating;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Parts.Indicator.Word
{
    public class WordStatusViewModel : ConductorWithModel<object, WordStatusInfo>
    {
        private readonly IDependencyResolver _resolver;

        public WordStatusViewModel([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null) throw new ArgumentNullException("resolver");

            _resolver = resolver;
        }



        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Model must already be set at this point, because OnConditionTypeChanged reads
            // Model.ConditionType.
            OnConditionTypeChanged();
        }

        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelOnPropertyChanged(sender, e);

            // Only ConditionType changes are handled here. By the time this notification arrives,
            // WordStatusInfo has already swapped its condition children, so the child read next is
            // the one that matches the new type.
            if (e.PropertyName == WordStatusInfo.ConditionTypeProperty.Name)
            {
                OnConditionTypeChanged();
            }
        }

        private void OnConditionTypeChanged()
        {
            // Each call resolves a new child view model rather than reusing the active one. Any
            // other condition type throws InvalidEnumArgumentException.
            switch (Model.ConditionType)
            {
                case Components.Parts.SwitchPart.StateConditionType.Range:
                    ActivateItem(_resolver.Resolve<WordConditionViewModel>().Action(c => c.Model = Model.WordCondition)
                        );
                    break;
                case Components.Parts.SwitchPart.StateConditionType.Bit:
                    ActivateItem(
                        _resolver.Resolve<BitConditionViewModel>().Action(c => c.Model = Model.BitCondition));
                    break;
                default:
                    throw new InvalidEnumArgumentException();
            }
        }

        protected override void OnModelChanged(WordStatusInfo oldModel, WordStatusInfo newModel)
        {
            base.OnModelChanged(oldModel, newModel);

            // Before initialization, OnInitialize performs the activation, so it is skipped here
            // to avoid doing it twice.
            if (IsInitialized)
            {
                OnConditionTypeChanged();
            }
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Dequeue consumes the next frame from the context. Any other frame ends at once with
            // a completed task.
            if (locatingContext.Dequeue<IdentityLocationFrame>() == IndicatorWordLocationTable.WordCondition)
            {
                // A fresh WordConditionViewModel is built for the model's word condition and
                // activated. Locating then continues inside it with the rest of the context.
                var wordConditionViewModel = _resolver.Resolve<WordConditionViewModel>()
                    .Action(c => c.Model = Model.WordCondition);

                ActivateItem(wordConditionViewModel);

                return wordConditionViewModel.Locate(locatingContext, token, errorCallback);
            }

            return TaskExtensions.FromResult();
        }
    }
}
