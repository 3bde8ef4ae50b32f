/*
 * Screen for the safety settings, with four enable flags for the view and a dialog for editing the
 * operation messages. SetOperationMsg makes sure the model has localized texts, then opens a modal
 * LocalizedTextsViewModel bound to those texts, so changes land in the model directly. Locate
 * accepts only the localized-text frame: on the message loop it builds the same dialog, queues it
 * to be shown, and passes the remaining frames to the dialog's view model. Either path needs Model
 * to be set first.
 */
using Caliburn.Micro;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.View;
using System;
using System.Threading;
using System.Threading.Tasks;

using static FenviDor.TaskExtensions;

namespace FenviDor.Hmi.Components.Parts.ControlSettingsNew
{
    /// <summary>
    /// SafetySettingsViewModel 数据处理类
    /// </summary>
    public class SafetySettingsViewModel : ScreenWithModel<SafetySettingsInfo>, ILocator
    {
        private readonly IDependencyResolver _resolver;
        #region Data

        /// <summary>
        /// Each of the four flags starts as true and raises a change notification only when its
        /// value actually changes; nothing in this class changes them.
        /// </summary>
        public bool CanMinPressTime
        {
            get { return _canMinPressTime; }
            set
            {
                if (value == _canMinPressTime) return;
                _canMinPressTime = value;
                NotifyOfPropertyChange(() => CanMinPressTime);
            }
        }
        private bool _canMinPressTime = true;

        public bool CanConfirmBefore
        {
            get { return _canConfirmBefore; }
            set
            {
                if (value == _canConfirmBefore) return;
                _canConfirmBefore = value;
                NotifyOfPropertyChange(() => CanConfirmBefore);
            }
        }
        private bool _canConfirmBefore = true;

        public bool CanOperationInterval
        {
            get { return _canOperationInterval; }
            set
            {
                if (value == _canOperationInterval) return;
                _canOperationInterval = value;
                NotifyOfPropertyChange(() => CanOperationInterval);
            }
        }
        private bool _canOperationInterval = true;

        public bool CanRecord
        {
            get { return _canRecord; }
            set
            {
                if (value == _canRecord) return;
                _canRecord = value;
                NotifyOfPropertyChange(() => CanRecord);
            }
        }
        private bool _canRecord = true;

        #endregion
        /// <summary>
        /// SafetySettingsViewModel 实例化
        /// </summary>
        public SafetySettingsViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public void SetOperationMsg()
        {
            if (Model?.LocalizedTexts == null)
            {
                // Default texts are created through the property, which fills the gap without
                // switching recording on.
                Model.LocalizedTexts = LocalizedTextsInfo.InitLocalizedTexts();
            }

            var viewModel = _resolver.Resolve<LocalizedTextsViewModel>();
            // The dialog edits the model's own texts object, not a copy.
            viewModel.Model = Model.LocalizedTexts;

            var windowManager = _resolver.Resolve<IWindowManager>();
            // The dialog is modal, so this method returns only after it is closed.
            windowManager.ShowDialog(viewModel, settings: WindowManagerSettings.DefaultShowDialogSettings);
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            if (!locatingContext.HasFrame)
                throw new NotExpectedLocationFrameException($"safety setting with condition should have frames.");

            // Dequeue consumes the frame, so the dialog receives only the frames that follow it.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == LocalizedTextsDataLocationTable.LocalizedTextLibId)
            {
                // The dialog view model is created on the message loop because it is UI state.
                return MessageLoop.InvokeAsync(() =>
                {
                    var viewModel = _resolver.Resolve<LocalizedTextsViewModel>();
                    viewModel.Model = Model.LocalizedTexts;

                    // Showing the modal dialog is queued and not awaited, so the blocking
                    // ShowDialog call does not hold up the locate step that follows.
                    MessageLoop.InvokeAsyncAndForget(() =>
                    {
                        var windowManager = _resolver.Resolve<IWindowManager>();
                        windowManager.ShowDialog(viewModel, settings: WindowManagerSettings.DefaultShowDialogSettings);
                    });

                    // Location continues inside the dialog's view model with the remaining frames.
                    return viewModel.Locate(locatingContext, token, errorCallback);
                });
            }

            // Every frame other than the localized-text frame is rejected.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
