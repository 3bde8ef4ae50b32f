/*
 * A Caliburn.Micro conductor that keeps all its children active and edits a
 * SwitchTriggerConditionInfo. OnInitialize creates editors for the trigger bit address, the
 * trigger value address and the logic condition, and binds each to the matching child of the
 * model. Locate reads one frame from a locating context, recreates and activates the editor that
 * frame names, and passes the remaining frames on to it. Both OnInitialize and Locate rely on
 * Model and _resolver, which only the two-argument constructor sets.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using System.Collections.Concurrent;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;
using FenviDor.Hmi.Components.Common.LogicControlCondition;
using FenviDor.Hmi.Components.Parts.TimerPart;
using System.ComponentModel;

namespace FenviDor.Components.Parts.SwitchPart
{
	/// <summary>
	/// 触发条件
	/// </summary>
	public class SwitchTriggerConditionViewModel : ConductorWithModel<object, SwitchTriggerConditionInfo>.Collection.AllActive, ILocator
	{
		private readonly IDependencyResolver _resolver;

		/// <summary>
		/// Only the model is null-checked; the resolver is stored as given.
		/// </summary>
		public SwitchTriggerConditionViewModel([NotNull] SwitchTriggerConditionInfo model, IDependencyResolver resolver)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			Model = model;

			_resolver = resolver;

            DisplayName = StringParser.Parse("${res:TouchSourcePart.Settings.Generic.Title}");
        }

        public SwitchTriggerConditionViewModel()
        {
            DisplayName = StringParser.Parse("${res:TouchSourcePart.Settings.Generic.Title}");
        }


        private SmartAddressViewModel tiggerBitAddressView;

        public SmartAddressViewModel TriggerBitAddressView
        {
            get { return tiggerBitAddressView; }
            private set
            {
                // Reassigning the same instance returns early, so no change notification is
                // raised.
                if (value == tiggerBitAddressView)
                    return;
                tiggerBitAddressView = value;
                NotifyOfPropertyChange(() => TriggerBitAddressView);
            }
        }

        private SmartAddressViewModel tiggerWordAddressView;

        public SmartAddressViewModel TriggerWordAddressView
        {
            get { return tiggerWordAddressView; }
            private set
            {
                if (value == tiggerWordAddressView)
                    return;
                tiggerWordAddressView = value;
                NotifyOfPropertyChange(() => TriggerWordAddressView);
            }
        }

        private LogicControlConditionViewModel _logicControlConditionView;

        public LogicControlConditionViewModel LogicControlConditionView
        {
            get { return _logicControlConditionView; }
            set
            {
                if (value == _logicControlConditionView) return;
                _logicControlConditionView = value;
                NotifyOfPropertyChange(() => LogicControlConditionView);
            }
        }

        /// <summary>
        /// Each editor is a fresh instance from the resolver, bound to the model's existing child
        /// object and activated as a conductor item, in the order word, bit, then logic condition.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            TriggerWordAddressView = _resolver.Resolve<SmartAddressViewModel>();
            TriggerWordAddressView.Model = Model.TriggerWordAddress;
            ActivateItem(TriggerWordAddressView);

            TriggerBitAddressView = _resolver.Resolve<SmartAddressViewModel>();
            TriggerBitAddressView.Model = Model.TriggerBitAddress;
            ActivateItem(TriggerBitAddressView);

            LogicControlConditionView = _resolver.Resolve<LogicControlConditionViewModel>();
            LogicControlConditionView.Model = Model.LogicControlCondition;
            ActivateItem(LogicControlConditionView);

        }

        /// <summary>
        /// Raised after the base handling of view loading, with null sender and null arguments, so
        /// handlers cannot identify the source from them.
        /// </summary>
        public event EventHandler ViewLoaded;

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            if (ViewLoaded != null)
            {
                ViewLoaded(null, null);
            }
        }

        /// <summary>
        /// Asks the conductor's parent to close this screen with a true result.
        /// </summary>
        public void Confirm()
        {
            TryClose(true);
        }

        /// <summary>
        /// Dequeue consumes the first frame, and the rest of the context is passed to the chosen
        /// child. A context with no frames is rejected before anything is read.
        /// </summary>
        public Task Locate([NotNull] LocatingContext locatingContext, CancellationToken token, [NotNull] Action<Error> errorCallback)
        {
            if (!locatingContext.HasFrame)
            {
                throw new NotExpectedLocationFrameException("Condition control with condition should have frames.");
            }

            var current = locatingContext.Dequeue();

            var bit = current as IdentityLocationFrame;

            // A frame that is not an IdentityLocationFrame becomes null and so matches none of the
            // identity table entries.
            if (bit == SwitchRegisterTriggerTable.BitStatus)
            {
                // Replaces the editor created in OnInitialize with a new instance bound to the
                // same model child before locating inside it.
                TriggerBitAddressView = _resolver.Resolve<SmartAddressViewModel>();
                TriggerBitAddressView.Model = Model.TriggerBitAddress;
                ActivateItem(TriggerBitAddressView);

                return TriggerBitAddressView.Locate(locatingContext, token, errorCallback);
            }

            var value = current as IdentityLocationFrame;

            if (value == SwitchRegisterTriggerTable.WordValue)
            {
                TriggerWordAddressView = _resolver.Resolve<SmartAddressViewModel>();
                TriggerWordAddressView.Model = Model.TriggerWordAddress;
                ActivateItem(TriggerWordAddressView);
                return TriggerWordAddressView.Locate(locatingContext, token, errorCallback);
            }

            // Compared without a cast, unlike the two checks above.
            if (current == SwitchRegisterTriggerTable.Condition)
            {
                LogicControlConditionView = _resolver.Resolve<LogicControlConditionViewModel>();
                LogicControlConditionView.Model = Model.LogicControlCondition;
                ActivateItem(LogicControlConditionView);
                // When the condition frame is the last one, locating stops at the condition editor
                // and returns a completed task.
                if (!locatingContext.HasFrame)
				{
                    return TaskExtensions.FromResult();
                }
				return LogicControlConditionView.Locate(locatingContext, token, errorCallback);

			}
            // Any frame other than bit status, word value or condition ends locating with this
            // exception.
            throw new NotRecognizedLocationFrameException(current);
        }

        /// <summary>
        /// Exposes the shared trigger condition list of the touch source part, so this view offers
        /// the same choices.
        /// </summary>
        public FenviDor.Components.Parts.TouchSourcePart.TouchSourceTriggerConditionList TriggerConditionList
        {
            get
            {
                return FenviDor.Components.Parts.TouchSourcePart.TouchSourceTriggerConditionList.TriggerConditionList;
            }
        }
    }


}
