/*
 * Conductor that shows a notification's settings as child panels: a bit trigger, a word trigger
 * and a macro selector, each bound to part of the NotificationSettingsInfo model. OnInitialize
 * resolves all three once. It activates the bit and word panels only when their trigger flags are
 * on, and always activates the macro selector. The trigger-check handlers later open and close the
 * bit and word panels as the flags change. A PropertyChanged subscription copies the selector's
 * SelectedMacro into Model.MacroId and lasts until the conductor closes. Locate consumes the next
 * frame and forwards the rest of the context to the matching child.
 */
using Torvoto.Infrastructure;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.NotificationSettings;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.View;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using FenviDor.Models.HMI;
using System.Linq.Expressions;
using FenviDor.Hmi.Components.Common.Macro;
using FenviDor.Asynchronous;
using FenviDor.Locating;

namespace FenviDor.Hmi.Components.Common.NotificationSettings
{
    public class NotificationSettingsViewModel : ConductorWithModel<object, NotificationSettingsInfo>.Collection.AllActive, ILocator
    {
        private readonly IDependencyResolver _resolver;
        private readonly IHmiProject _project;

        private BitNotificationViewModel _bitNotificationView;
        private WordNotificationViewModel _wordNotificationView;
        private MacroSelectorViewModel _macroSelectorView;
        public BitNotificationViewModel BitNotificationView
        {
            get => _bitNotificationView;

            set
            {
                if (value == _bitNotificationView)
                {
                    return;
                }

                _bitNotificationView = value;
                NotifyOfPropertyChange(() => BitNotificationView);
            }
        }

        public WordNotificationViewModel WordNotificationView
        {
            get => _wordNotificationView;

            set
            {
                if (value == _wordNotificationView)
                {
                    return;
                }

                _wordNotificationView = value;
                NotifyOfPropertyChange(() => WordNotificationView);
            }
        }

        public MacroSelectorViewModel MacroSelectorView
        {
            get => _macroSelectorView;

            set
            {
                if (value == _macroSelectorView)
                {
                    return;
                }

                _macroSelectorView = value;
                NotifyOfPropertyChange(() => MacroSelectorView);
            }
        }

        public NotificationSettingsViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            _project = HmiServices.ProjectService.CurrentProject;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Both trigger panels are resolved even when their flags are off, so ChkTriggerBit and
            // ChkTriggerWord can activate them later without null checks.
            BitNotificationView = _resolver.Resolve<BitNotificationViewModel>();
            // Model is read here without a null check, so it has to be assigned before this
            // conductor is initialized.
            if (Model.IsTriggerBit)
            {
                BitNotificationView.Model = Model.BitNotification;
                ActivateItem(BitNotificationView);
            }
            WordNotificationView = _resolver.Resolve<WordNotificationViewModel>();
            if (Model.IsTriggerWord)
            {
                WordNotificationView.Model = Model.WordNotification;
                ActivateItem(WordNotificationView);
            }
            MacroSelectorView = _resolver.Resolve<MacroSelectorViewModel>();
            if (Model.IsTriggerMacro)
            {
                // A null MacroId becomes Guid.Empty, the selector's "No" entry. When
                // IsTriggerMacro is off, the selector keeps the Guid.Empty it started with.
                MacroSelectorView.SelectedMacro = (Model.MacroId == null) ? Guid.Empty : (Guid)Model.MacroId;
            }
            // The selector is activated whatever IsTriggerMacro says, unlike the bit and word
            // panels.
            ActivateItem(MacroSelectorView);
            // Subscribing only after the initial selection is set means that assignment is not
            // written back into Model.MacroId.
            MacroSelectorView.PropertyChanged += MacroSelectorView_PropertyChanged;
            Model.CheckRules();
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);

            // Deactivating without closing keeps the subscription, so the screen still syncs the
            // macro id when it is activated again.
            if (!close)
            {
                return;
            }

            MacroSelectorView.PropertyChanged -= MacroSelectorView_PropertyChanged;
        }

        private void MacroSelectorView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An empty property name is the INotifyPropertyChanged signal that all properties
            // changed, so it is also treated as a possible selection change.
            if (e.PropertyName == nameof(MacroSelectorView.SelectedMacro) || e.PropertyName == string.Empty)
            {
                // The value is written even when it is Guid.Empty, so choosing "No" stores an
                // empty id rather than null.
                Model.MacroId = MacroSelectorView.SelectedMacro;
            }
        }

        public void ChkTriggerBit()
        {
            if (Model == null)
            {
                return;
            }
            if (Model.IsTriggerBit)
            {
                // The model's BitNotification is rebound on every activation, so the panel shows
                // the model's current object.
                BitNotificationView.Model = Model.BitNotification;
                ActivateItem(BitNotificationView);
            }
            else
            {
                // Closing the panel removes it from the active items, but the instance stays in
                // BitNotificationView and is activated again when the flag is set.
                DeactivateItem(BitNotificationView, true);
            }
        }

        public void ChkTriggerWord()
        {
            if (Model == null)
            {
                return;
            }
            if (Model.IsTriggerWord)
            {
                WordNotificationView.Model = Model.WordNotification;
                ActivateItem(WordNotificationView);
            }
            else
            {
                DeactivateItem(WordNotificationView, true);
            }
        }
        public void ChkTriggerMacro()
        {
            // Unlike the other handlers, this one opens or closes no panel. It only refreshes the
            // selector from Model.MacroId, and a null model or null id gives Guid.Empty.
            MacroSelectorView.SelectedMacro = (Model?.MacroId == null) ? Guid.Empty : (Guid)Model.MacroId;
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            if (!locatingContext.HasFrame)
            {
                throw new NotExpectedLocationFrameException("Notiification setting should have frames.");
            }

            // Dequeue consumes this frame, so each child receives the context starting at its own
            // frames.
            var next = locatingContext.Dequeue<IdentityLocationFrame>();

            if (next == NotificationSettingsLocationTable.BitNotification)
            {
                return BitNotificationView.Locate(locatingContext, token, errorCallback);
            }
            else if (next == NotificationSettingsLocationTable.WordNotification)
            {
                return WordNotificationView.Locate(locatingContext, token, errorCallback);
            }
            else if (next == NotificationSettingsLocationTable.MacroNotification)
            {
                return MacroSelectorView.Locate(locatingContext, token, errorCallback);
            }


            // A frame that matches none of the three panels is rejected.
            throw new NotRecognizedLocationFrameException(next);
        }
    }
}
