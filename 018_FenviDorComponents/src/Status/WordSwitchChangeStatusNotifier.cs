/*
 * Computes a switch status ID from the status service's current status ID, the word info's state
 * count and its illegal-input choice. The static registration calls OnStatusChanged whenever the
 * illegal-input type, the state count or the service's current status ID changes. Each call
 * recomputes StatusId, which raises PropertyChanged only when the number differs. The constructor
 * resolves the status service from IoC unless one is passed in, and sets _initing so the property
 * assignments do not trigger a recompute before the explicit RefreshStatus.
 */
using System;
using System.ComponentModel;
using Torvoto.Infrastructure;
using Torvoto.Annotations;
using ContinuousLinq.Reactive;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models.Status;
using FenviDor.Hmi.Services;

namespace FenviDor.Components.Status
{
    /// <summary>
    /// 字地址引起的开关切换状态通知器
    /// </summary>
    /// <seealso cref="ContinuousLinq.Reactive.ReactiveObject" />
    /// <seealso cref="FenviDor.Hmi.Models.Status.INotifyStatusChanged" />
    public class WordSwitchChangeStatusNotifier
        : ReactiveObject
        , INotifyStatusChanged
    {

        [NotNull]
        public SwitchChangeWordInfo SwitchChangeWordInfo
        {
            get
            {
                return _switchChangeWordInfo;
            }
            private set
            {
                if (ReferenceEquals(value, _switchChangeWordInfo))
                {
                    return;
                }
                _switchChangeWordInfo = value;
                OnPropertyChanged(() => SwitchChangeWordInfo);
            }
        }

        [NotNull]
        public IStatusService StatusService
        {
            get
            {
                return _statusService;
            }
            private set
            {
                if (ReferenceEquals(value, _statusService))
                {
                    return;
                }
                _statusService = value;
                OnPropertyChanged(() => StatusService);
            }
        }

        private int _statusId;

        public int StatusId
        {
            get
            {
                return _statusId;
            }
            private set
            {
                // An equal value is ignored, so listeners such as the switch-change notifier see a
                // change only when the ID actually moves.
                if (_statusId == value)
                {
                    return;
                }
                _statusId = value;
                OnPropertyChanged(() => StatusId);
            }
        }

        static WordSwitchChangeStatusNotifier()
        {
            // All three paths lead to the same handler, so a change to any one of them recomputes
            // the full result.
            Register<WordSwitchChangeStatusNotifier>()
                .Call(t => t.OnStatusChanged())
                .OnChanged(t => t.SwitchChangeWordInfo.SwitchChangeIllegalInputType)
                .OnChanged(t => t.SwitchChangeWordInfo.States)
                .OnChanged(t => t.StatusService.CurrentStatusId);

        }

        /// <summary>
        /// Takes the IStatusService from the IoC container, so that service must be registered
        /// before this constructor runs.
        /// </summary>
        public WordSwitchChangeStatusNotifier([NotNull] SwitchChangeWordInfo switchChangeWordInfo) : this(switchChangeWordInfo, IoC.Resolve<IStatusService>())
        {
        }

        public WordSwitchChangeStatusNotifier([NotNull] SwitchChangeWordInfo switchChangeWordInfo,[NotNull] IStatusService statusService)
        {
            if (switchChangeWordInfo == null) throw new ArgumentNullException("switchChangeWordInfo");
            if (statusService == null) throw new ArgumentNullException("statusService");
            _initing = true;
            // Both properties must be in place before RefreshStatus, which reads both of them.
            StatusService = statusService;
            SwitchChangeWordInfo = switchChangeWordInfo;
            RefreshStatus();
            _initing = false;
        }

        #region Private Methods

        private void OnStatusChanged()
        {
            if (_initing)
            {
                return;
            }
            RefreshStatus();
        }


        private void RefreshStatus()
        {
            StatusId = GetStatusId();
        }

        private int GetStatusId()
        {
            int currentStatusId = StatusService.CurrentStatusId;
            int states = SwitchChangeWordInfo.States;
            // A current ID below States passes through unchanged: with States 4 and current 2 the
            // result is 2. From 4 upward the illegal-input setting decides. A negative current ID
            // also counts as in range.
            if (currentStatusId < states)
            {
                return currentStatusId;
            }
            switch (SwitchChangeWordInfo.SwitchChangeIllegalInputType)
            {
                case SwitchChangeIllegalInputType.ShowErrorState:
                    // In ShowErrorState mode the result is the States count itself, not 0.
                    return states;
                case SwitchChangeIllegalInputType.KeepCurrentState:
                    // KeepCurrentState returns the last computed StatusId, so the shown state stays put
                    // while the input is out of range. During construction this is the field's
                    // initial 0.
                    return StatusId;
                // Any other illegal-input type throws, including during construction.
                default:
                    throw new InvalidEnumArgumentException(
                        "SwitchChangeIllegalInputType",
                        (int)SwitchChangeWordInfo.SwitchChangeIllegalInputType,
                        typeof(SwitchChangeIllegalInputType));
            }
        }
       

        #endregion Private Methods

        #region Private Fields

        /// <summary>
        /// Assigned only in the constructor, and true only while the constructor runs.
        /// </summary>
        private readonly bool _initing;
        private SwitchChangeWordInfo _switchChangeWordInfo;
        private IStatusService _statusService;

        #endregion Private Fields
    }
}
