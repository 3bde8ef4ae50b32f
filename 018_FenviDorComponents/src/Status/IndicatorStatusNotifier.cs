/*
 * Computes the status an indicator part should display from the status service's current id and
 * the indicator's settings. Changes to any of five indicator settings, or to the current status
 * id, reach RefreshStatus through the static registration. RefreshStatus recomputes the id with
 * GetStatus and raises a StatusId change only when the value differs. GetStatus picks one rule by
 * display mode and register type: pass-through, a 0/1 clamp, a bound by StateCount, or a bound
 * with a configurable fallback for out-of-range input. A result of -1 means no state matches.
 */
namespace FenviDor.Components.Status
{
    using System;
    using System.Linq.Expressions;

    using ContinuousLinq.Reactive;

    using Torvoto.Annotations;
    using Torvoto.Infrastructure;
    using FenviDor.Hmi.Components.Parts.Indicator;
    using FenviDor.Hmi.Components.Parts.SwitchPart;
    using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
    using FenviDor.Hmi.Models.Status;
    using FenviDor.Hmi.Services;

    /// <summary>
    ///     指示器状态变化通知程序。
    /// </summary>
    public class IndicatorStatusNotifier : ReactiveObject, INotifyStatusChanged
    {
        static IndicatorStatusNotifier()
        {
            var registration = ReactiveObject.Register<IndicatorStatusNotifier>();

            // The first call lists every setting that GetStatus reads, so editing any of them
            // recomputes the status.
            registration.Call(t => t.OnIndicatorPropertyInfoChanged())
                        .OnChanged(t => t.IndicatorPropertyInfo.UseIndicator)
                        .OnChanged(t => t.IndicatorPropertyInfo.DisplayType)
                        .OnChanged(t => t.IndicatorPropertyInfo.RegisterControlType)
                        .OnChanged(t => t.IndicatorPropertyInfo.StateCount)
                        .OnChanged(t => t.IndicatorPropertyInfo.InvalidInputAction);

            registration.Call(t => t.OnCurrentStateChanged())
                        .OnChanged(t => t.StatusService.CurrentStatusId);
        }

        /// <summary>
        /// True only while the constructor runs; both callbacks return early while it is set, so
        /// the status is computed once, explicitly, after both dependencies are in place.
        /// </summary>
        private readonly bool _initing;
        private IIndicatorPropertyModel _indicatorPropertyInfo;
        private IStatusService _statusService;
        /// <summary>
        /// Last computed status; it starts at 0, which is also what the KeepCurrentState fallback
        /// returns if the very first computation is out of range.
        /// </summary>
        private int _statusId;

        [NotNull]
        public IIndicatorPropertyModel IndicatorPropertyInfo
        {
            get
            {
                return this._indicatorPropertyInfo;
            }
            private set
            {
                if(value == this._indicatorPropertyInfo)
                {
                    return;
                }

                this._indicatorPropertyInfo = value;
                this.OnPropertyChanged(() => this.IndicatorPropertyInfo);
            }
        }

        [NotNull]
        public IStatusService StatusService
        {
            get
            {
                return this._statusService;
            }
            private set
            {
                if(value == this._statusService)
                {
                    return;
                }

                this._statusService = value;
                this.OnPropertyChanged(() => this.StatusService);
            }
        }

        public int StatusId
        {
            get
            {
                return this._statusId;
            }
            private set
            {
                if(this._statusId == value)
                {
                    return;
                }

                this._statusId = value;
                this.OnPropertyChanged(() => this.StatusId);
            }
        }

        public IndicatorStatusNotifier([NotNull] IIndicatorPropertyModel indicatorPropertyInfo) : this(indicatorPropertyInfo, IoC.Resolve<IStatusService>())
        {
        }

        public IndicatorStatusNotifier([NotNull] IIndicatorPropertyModel indicatorPropertyInfo, [NotNull] IStatusService statusService)
        {
            if(indicatorPropertyInfo == null)
            {
                throw new ArgumentNullException("indicatorPropertyInfo");
            }
            if(statusService == null)
            {
                throw new ArgumentNullException("statusService");
            }

            this._initing = true;

            this.IndicatorPropertyInfo = indicatorPropertyInfo;
            this.StatusService = statusService;

            // The single initial computation; because the backing field starts at 0, a result of 0
            // raises no StatusId change.
            this.RefreshStatus();

            this._initing = false;
        }

        private void OnIndicatorPropertyInfoChanged()
        {
            if(this._initing)
            {
                return;
            }

            this.RefreshStatus();
        }

        private void OnCurrentStateChanged()
        {
            if(this._initing)
            {
                return;
            }

            this.RefreshStatus();
        }

        private void RefreshStatus()
        {
            this.StatusId = this.GetStatus();
        }

        private int GetStatus()
        {
            var currentStatusId = this.StatusService.CurrentStatusId;

            // Example: id 1 gives 1 and id 5 gives -1; ids below zero pass this comparison
            // unchanged. This branch is tested first, so the register checks below only see
            // indicators whose register type is not a bit register.
            if(!this.IsIndicator() || this.IsBitControlIndicator())
            {
                // 如果状态是0或者1，那么状态就等于当前状态；
                // 否则不匹配任何状态（因为状态只有0和1）。

                return currentStatusId <= 1 ? currentStatusId : -1;
            }
            // Example with StateCount 4: id 3 gives 3, id 4 gives -1.
            if(this.IsAutoLoopIndicator())
            {
                // 如果状态值小于状态个数，那么状态就等于当前状态；
                // 否则不匹配任何状态。

                return currentStatusId < this._indicatorPropertyInfo.StateCount ? currentStatusId : -1;
            }
            if(this.IsWordControlIndicator() || this.IsMultiBitControlIndicator())
            {
                // 如果输入值不超过最大合法状态值，显示输入值对应的状态，否则根据非法输出的方式显示状态：
                //   1、显示最大合法状态；
                //   2、不显示（即保持当前显示不变）。
                // 为了简化代码，由BitMultiControlConverter类来保证转换后的输入值，不会超过最大合法状态值（即StateCount - 1）*2。

                var maxStatus = this._indicatorPropertyInfo.StateCount;

                if(currentStatusId < maxStatus)
                {
                    return currentStatusId;
                }

                var invalidInputAction = this._indicatorPropertyInfo.InvalidInputAction;
                switch(invalidInputAction)
                {
                    // With StateCount 4 and an id of 6, this case returns 4.
                    case InvalidInputActions.ShowErrorState:
                        return maxStatus;

                    // Returns the previously stored StatusId, so RefreshStatus assigns the same
                    // value and raises no change; the display keeps the status it last showed.
                    case InvalidInputActions.KeepCurrentState:
                        return this.StatusId;

                    default:
                        // Any InvalidInputActions value other than these two makes the
                        // recomputation throw, out of the change callback or out of the
                        // constructor.
                        throw new InvalidOperationException("未知的非法输入方式。");
                }
            }

            // Reached by indicators in register mode whose register type is none of the three
            // above, and by display types other than register and auto-loop mode; the raw id is
            // used unchanged.
            return currentStatusId;
        }

        private bool IsIndicator()
        {
            return this._indicatorPropertyInfo.UseIndicator;
        }

        /// <summary>
        /// Each helper re-checks UseIndicator, so each is false for a part that is not an
        /// indicator, whatever its other settings.
        /// </summary>
        private bool IsBitControlIndicator()
        {
            return this._indicatorPropertyInfo.UseIndicator && this._indicatorPropertyInfo.DisplayType == IndicatorDisplayType.RegisterMode && this._indicatorPropertyInfo.RegisterControlType == RegisterControlType.BitRegister;
        }

        private bool IsWordControlIndicator()
        {
            return this._indicatorPropertyInfo.UseIndicator && this._indicatorPropertyInfo.DisplayType == IndicatorDisplayType.RegisterMode && this._indicatorPropertyInfo.RegisterControlType == RegisterControlType.WordRegister;
        }

        private bool IsMultiBitControlIndicator()
        {
            return this._indicatorPropertyInfo.UseIndicator && this._indicatorPropertyInfo.DisplayType == IndicatorDisplayType.RegisterMode && this._indicatorPropertyInfo.RegisterControlType == RegisterControlType.MultiBitCombine;
        }

        private bool IsAutoLoopIndicator()
        {
            return this._indicatorPropertyInfo.UseIndicator && this._indicatorPropertyInfo.DisplayType == IndicatorDisplayType.AutoLoopMode;
        }
    }
}
