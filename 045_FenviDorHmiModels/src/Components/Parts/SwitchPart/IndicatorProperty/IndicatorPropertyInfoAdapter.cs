/*
 * Presents an IndicatorData object as an IIndicatorPropertyModel. UseIndicator, DisplayType,
 * RegisterControlType, StateCount and InvalidInputAction are read from the wrapped data on each
 * get rather than cached. A static registration links nested IndicatorData paths to
 * PropertyChanged notifications on the adapter, so bound views refresh when the wrapped data
 * changes. Replacing IndicatorData through its setter raises its own notification, and later gets
 * read from the new object.
 */
using ContinuousLinq.Reactive;

using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Components.Parts.SwitchPart.State;
using FenviDor.Hmi.Models.Components.Parts.Indicator;

using System;
using System.Collections.Generic;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.IndicatorProperty
{
    public class IndicatorPropertyInfoAdapter : ReactiveObject, IIndicatorPropertyModel
    {
        /// <summary>
        /// Each Call(...).OnChanged(...) chain raises the named property's change notification
        /// whenever any listed path on the wrapped data changes. StateCount lists six paths because
        /// its getter branches on the usage flag, display type and control type as well as on the
        /// status lists.
        /// </summary>
        static IndicatorPropertyInfoAdapter()
        {
            var description = Register<IndicatorPropertyInfoAdapter>();
            description.Call(t => t.OnPropertyChanged(() => t.UseIndicator)).OnChanged(t => t.IndicatorData.UseIndicator);
            description.Call(t => t.OnPropertyChanged(() => t.DisplayType)).OnChanged(t => t.IndicatorData.Usage.DisplayType);
            description.Call(t => t.OnPropertyChanged(() => t.RegisterControlType)).OnChanged(t => t.IndicatorData.Usage.RegisterControl.ControlType);
            description.Call(t => t.OnPropertyChanged(() => t.StateCount))
                .OnChanged(t => t.IndicatorData.Usage.RegisterControl.Bit.Statuses)
                .OnChanged(t => t.IndicatorData.Usage.RegisterControl.Word.Statuses)
                .OnChanged(t => t.IndicatorData.Usage.RegisterControl.Combined.Statuses)
                .OnChanged(t => t.IndicatorData.UseIndicator)
                .OnChanged(t => t.IndicatorData.Usage.DisplayType)
                .OnChanged(t => t.IndicatorData.Usage.RegisterControl.ControlType);

            description.Call(t => t.OnPropertyChanged(() => t.NotifyInvalidInput))
                .OnChanged(t => t.IndicatorData.Usage.RegisterControl.Word.InvalidInput.Actions)
                .OnChanged(t => t.IndicatorData.Usage.RegisterControl.Combined.InvalidInput.Actions);
        }

        /// <summary>
        /// The null check runs before the IndicatorData setter, so the adapter never starts without
        /// data. Assigning through the setter also raises a change notification for IndicatorData.
        /// </summary>
        public IndicatorPropertyInfoAdapter([NotNull] IndicatorData data)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            IndicatorData = data;
        }

        private IndicatorData _indicatorData;

        public bool UseIndicator { get { return IndicatorData.UseIndicator; } }

        public IndicatorDisplayType DisplayType
        {
            get
            {
                // Falls back to DisplayingSystemState when Usage is null, so this getter does not
                // throw for data without usage settings.
                return IndicatorData.Usage?.DisplayType ?? IndicatorDisplayType.DisplayingSystemState;
            }
        }

        public RegisterControlType RegisterControlType
        {
            get
            {
                // Falls back to BitRegister when Usage or RegisterControl is null.
                return IndicatorData.Usage?.RegisterControl?.ControlType ?? RegisterControlType.BitRegister;
            }
        }

        public IWritableAddress BitAddress { get; }

        public IWritableAddress WordAddress { get; }

        public IWritableAddress MultiCombineAddress { get; }

        public bool IsSameAsSwitchAddress { get; }

        public IEnumerable<IStateModel> BitStateCollection { get; }

        public IEnumerable<IStateModel> WordStateCollection { get; }

        public IEnumerable<IStateModel> MultiStateCollection { get; }

        public IWritableAddress InvalidInputNotificationAddress { get; }

        public bool NotifyInvalidInput { get; }

        /// <summary>
        /// <para>指示器显示各种状态的个数。</para>
        /// <para>当指示器未使用时，返回0；当显示系统状态时返回自动循环的状态个数；显示寄存器的状态时，返回对应的个数（位寄存器固定返回2）。</para>
        /// </summary>
        public int StateCount
        {
            get
            {
                // Unlike DisplayType, this getter dereferences Usage and RegisterControl directly,
                // so once UseIndicator is true those must be set.
                if (!IndicatorData.UseIndicator)
                    return 0;
                if (IndicatorData.Usage.DisplayType == IndicatorDisplayType.DisplayingSystemState)
                    return IndicatorData.Usage.AutoLoop.StatusCount;
                switch (IndicatorData.Usage.RegisterControl.ControlType)
                {
                    case RegisterControlType.WordRegister:
                        // The count is one more than the configured statuses: a word register with
                        // 3 statuses reports 4.
                        return IndicatorData.Usage.RegisterControl.Word.Statuses.Count + 1;
                    case RegisterControlType.MultiBitCombine:
                        return IndicatorData.Usage.RegisterControl.Combined.Statuses.Count + 1;
                    default:
                        // A bit register, and any control type not matched above, reports a fixed
                        // 2 states.
                        return 2;
                }
            }
        }

        /// <summary>
        /// 控件写入无效值后的操作。
        /// </summary>
        public InvalidInputActions InvalidInputAction
        {
            get
            {
                // An unused indicator, system-state display and bit registers have no configurable
                // action and keep the current state. Only word and multi-bit-combine registers
                // read their own InvalidInput setting.
                if (!IndicatorData.UseIndicator || IndicatorData.Usage.DisplayType == IndicatorDisplayType.DisplayingSystemState ||
                    IndicatorData.Usage.RegisterControl.ControlType == RegisterControlType.BitRegister)
                    return InvalidInputActions.KeepCurrentState;
                if (IndicatorData.Usage.RegisterControl.ControlType == RegisterControlType.WordRegister)
                    return IndicatorData.Usage.RegisterControl.Word.InvalidInput.Actions;
                // Reached only when the control type is neither BitRegister nor WordRegister, so
                // the Combined settings apply.
                return IndicatorData.Usage.RegisterControl.Combined.InvalidInput.Actions;
            }
        }

        /// <summary>
        /// <para>指示器数据，包括是否使用指示器，指示器使用类型，寄存器控制信息等。</para>
        /// <para>此属性用于设置指示器相关的所有数据。</para>
        /// </summary>
        public IndicatorData IndicatorData
        {
            get { return _indicatorData; }
            set
            {
                // Assigning the same value returns early, so no PropertyChanged is raised for it.
                if (value == _indicatorData)
                    return;
                _indicatorData = value;
                OnPropertyChanged(() => IndicatorData);
            }
        }
    }
}
