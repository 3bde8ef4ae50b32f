/*
 * Supplies the status ID for a switch-change part by forwarding to an inner notifier chosen from
 * the part's switch type: a CurrentStatusNotifier for Bit, or a WordSwitchChangeStatusNotifier
 * over the word info for Word. The static registration watches the switch type, the word info
 * object and the inner notifier's StatusId. Changes to the first two rebuild or replace the inner
 * notifier, and the last is re-raised as this object's own StatusId change. During construction
 * _initing keeps those handlers from firing, so the constructor builds the notifier itself.
 */
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models.Status;
using System;
using System.ComponentModel;

namespace FenviDor.Components.Status
{
    /// <summary>
    /// 开关切换状态通知器
    /// </summary>
    /// <seealso cref="ContinuousLinq.Reactive.ReactiveObject" />
    /// <seealso cref="FenviDor.Hmi.Models.Status.INotifyStatusChanged" />
    public class SwitchChangeStatusNotifier
        : ReactiveObject
        , INotifyStatusChanged
    {
        /// <summary>
        /// Setting a different object raises PropertyChanged, so the StatusChangedNotifier.StatusId
        /// path in the static registration follows the new notifier. Setting the same reference
        /// does nothing.
        /// </summary>
        [NotNull]
        public INotifyStatusChanged StatusChangedNotifier
        {
            get
            {
                return _statusChangedNotifier;
            }
            private set
            {
                if (ReferenceEquals(value, _statusChangedNotifier))
                {
                    return;
                }
                _statusChangedNotifier = value;
                OnPropertyChanged(() => StatusChangedNotifier);
            }
        }

        static SwitchChangeStatusNotifier()
        {
            // Each Call pairs with the OnChanged path after it. A switch type change rebuilds the
            // inner notifier, a new word info object replaces it in Word mode, and an inner
            // StatusId change is re-raised as StatusId here.
            Register<SwitchChangeStatusNotifier>()
                .Call(t => t.OnSwitchChangeTypeChanged())
                .OnChanged(t => t.SwitchChange.SwitchChangeNormalInfo.SwitchChangeType)
                .Call(t => t.OnSwitchChangeWordInfoChanged())
                .OnChanged(t => t.SwitchChange.SwitchChangeWordInfo)
                .Call(t => t.OnPropertyChanged("StatusId"))
                .OnChanged(t => t.StatusChangedNotifier.StatusId);
        }

        [NotNull]
        public SwitchChangeInfo SwitchChange
        {
            get
            {
                return _switchChange;
            }
            private set
            {
                if (ReferenceEquals(value, _switchChange))
                {
                    return;
                }
                _switchChange = value;
                OnPropertyChanged(() => SwitchChange);
            }
        }

        /// <summary>
        /// Gets the status ID.
        /// </summary>
        public int StatusId
        {
            // Delegates to whichever inner notifier is current, so after a switch type change the
            // value comes from the newly built notifier.
            get { return StatusChangedNotifier.StatusId; }
        }

        /// <summary>
        /// 初始化 <see cref="SwitchChangeStatusNotifier"/> 类的新实例。
        /// </summary>
        /// <param name="switchChangeInfo">The switch change information.</param>
        /// <exception cref="ArgumentNullException">switchChangeInfo</exception>
        public SwitchChangeStatusNotifier([NotNull] SwitchChangeInfo switchChangeInfo)
        {
            if (switchChangeInfo == null) throw new ArgumentNullException("switchChangeInfo");

            // _initing silences the registered handlers while SwitchChange is set, so the inner
            // notifier is built once, by the explicit refresh below.
            _initing = true;
            SwitchChange = switchChangeInfo;
            RefreshStatusChangedNotifier();
            _initing = false;
        }

        private void OnSwitchChangeTypeChanged()
        {
            if (_initing)
            {
                return;
            }
            // Every switch type change builds a fresh inner notifier and drops the previous one.
            RefreshStatusChangedNotifier();
        }

        private void OnSwitchChangeWordInfoChanged()
        {
            if (_initing)
            {
                return;
            }

            // A new word-info object only matters in word-address mode. In Bit mode the
            // existing CurrentStatusNotifier is kept.
            if (SwitchChange.SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Word)
            {
                StatusChangedNotifier = new WordSwitchChangeStatusNotifier(SwitchChange.SwitchChangeWordInfo);
            }
        }

        /// <summary>
        /// This picks the status source from the switch type. Any enum value other than Bit or
        /// Word throws, so a new switch type needs a case here.
        /// </summary>
        private void RefreshStatusChangedNotifier()
        {
            switch (SwitchChange.SwitchChangeNormalInfo.SwitchChangeType)
            {
                case SwitchChangeType.Bit:
                    StatusChangedNotifier = new CurrentStatusNotifier();
                    break;
                case SwitchChangeType.Word:
                    StatusChangedNotifier = new WordSwitchChangeStatusNotifier(SwitchChange.SwitchChangeWordInfo);
                    break;
                default:
                    throw new InvalidEnumArgumentException(
                        "SwitchChangeType",
                        (int)SwitchChange.SwitchChangeNormalInfo.SwitchChangeType,
                        typeof(SwitchChangeType));
            }
        }

        #region Private Fields

        /// <summary>
        /// Assigned only in the constructor, and true only while the constructor runs.
        /// </summary>
        private readonly bool _initing;
        private INotifyStatusChanged _statusChangedNotifier;
        private SwitchChangeInfo _switchChange;

        #endregion Private Fields

    }
}
