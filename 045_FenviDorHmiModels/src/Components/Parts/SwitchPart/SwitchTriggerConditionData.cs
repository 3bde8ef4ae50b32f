/*
 * A CSLA business object that describes how a switch register trigger fires. It holds a
 * TriggerCondition kind, the trigger mode and auto reset used for bit status, bit and word
 * addresses, a logic condition, and a delay flag and time. The DTO constructor and SaveTo copy
 * only the fields that belong to the chosen TriggerCondition, plus the delay settings. Values kept
 * for other kinds are therefore neither loaded nor saved. Explicit interface members expose the
 * addresses and the logic condition through ISwitchTriggerConditionData, which
 * SwitchRegisterTriggerLocationManager reads.
 */
using System;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using Csla;
using FenviDor.Hmi.Models.Components.Parts.TimerPart;
using FenviDor.Hmi.Components.Parts.TimerPart;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart
{
    [Serializable]
    public class SwitchTriggerConditionData : 
        ReversableBusinessBase<SwitchTriggerConditionData>, ISwitchTriggerConditionData
    {
        /// <summary>
        /// RegisterProperty ties each property to CSLA's managed field store. GetProperty and
        /// SetProperty go through that store, so CSLA change tracking and business rules apply to
        /// every assignment outside BypassPropertyChecks.
        /// </summary>
        public static readonly PropertyInfo<TriggerCondition> TriggerConditionProperty =
            RegisterProperty<TriggerCondition>(c => c.TriggerCondition);
        public TriggerCondition TriggerCondition
        {
            get { return GetProperty(TriggerConditionProperty); }
            set { SetProperty(TriggerConditionProperty, value); }
        }

        public static readonly PropertyInfo<TriggerMode> TriggerModeProperty =
            RegisterProperty<TriggerMode>(c => c.TriggerMode);
        public TriggerMode TriggerMode
        {
            get { return GetProperty(TriggerModeProperty); }
            set { SetProperty(TriggerModeProperty, value); }
        }

        public static readonly PropertyInfo<bool> AutoResetProperty = RegisterProperty<bool>(c => c.AutoReset);
        public bool AutoReset
        {
            get { return GetProperty(AutoResetProperty);  }
            set { SetProperty(AutoResetProperty, value);  }
        }

        public static readonly PropertyInfo<AddressData> TriggerBitAddressProperty =
            RegisterProperty<AddressData>(c => c.TriggerBitAddress, RelationshipTypes.Child);
        public AddressData TriggerBitAddress
        {
            get { return GetProperty(TriggerBitAddressProperty);  }
            set { SetProperty(TriggerBitAddressProperty, value);  }
        }

        public static readonly PropertyInfo<AddressData> TriggerWordAddressProperty =
            RegisterProperty<AddressData>(c => c.TriggerWordAddress, RelationshipTypes.Child);
        public AddressData TriggerWordAddress
        {
            get { return GetProperty(TriggerWordAddressProperty); }
            set { SetProperty(TriggerWordAddressProperty, value); }
        }

        /// <summary>
        /// Returns the same AddressData typed as INewAddress. It is null when the object was loaded
        /// with a condition other than BitStatus.
        /// </summary>
        INewAddress ISwitchTriggerConditionData.TriggerBitAddress
        {
            get { return TriggerBitAddress; }
        }

        /// <summary>
        /// Likewise, this is null unless the condition is WordValue.
        /// </summary>
        INewAddress ISwitchTriggerConditionData.TriggerWordAddress
        {
            get { return TriggerWordAddress; }
        }

        public static readonly PropertyInfo<LogicControlConditionData> LogicControlConditionProperty =
            RegisterProperty<LogicControlConditionData>(c => c.LogicControlCondition, RelationshipTypes.Child);
        public LogicControlConditionData LogicControlCondition
        {
            get { return GetProperty(LogicControlConditionProperty); }
            set { SetProperty(LogicControlConditionProperty, value); }
        }

        /// <summary>
        /// Likewise, this is null unless the condition is Condition.
        /// </summary>
        ILogicControlConditionData ISwitchTriggerConditionData.LogicCondition
        {
            get { return LogicControlCondition; }
        }

        public static readonly PropertyInfo<bool> UseDelayProperty = RegisterProperty<bool>(c => c.UseDelay);
        public bool UseDelay
        {
            get { return GetProperty(UseDelayProperty); }
            set { SetProperty(UseDelayProperty, value); }
        }

        /// <summary>
        /// Copied as is in both directions; no range is enforced here.
        /// </summary>
        public static readonly PropertyInfo<int> DelayTimeProperty = RegisterProperty<int>(c => c.DelayTime);
        public int DelayTime
        {
            get { return GetProperty(DelayTimeProperty); }
            set { SetProperty(DelayTimeProperty, value); }
        }

        /// <summary>
        /// Leaves every property at its default, with both addresses and the logic condition null.
        /// </summary>
        public SwitchTriggerConditionData()
        {
        }

        public SwitchTriggerConditionData(FenviDor.Components.Parts.SwitchPart.SwitchTriggerConditionInfoDto dto)
        {
            // BypassPropertyChecks keeps CSLA rules and authorization from running for each
            // assignment while the object is filled from the DTO.
            using(BypassPropertyChecks)
            {
                // The kind is set first because the branches below read it to choose which DTO
                // fields to copy.
                TriggerCondition = dto.TriggerCondition.FromDto();

                // BitStatus uses mode, auto reset and the bit address. WordValue uses only the
                // word address. Condition uses only the logic condition.
                if(TriggerCondition == TriggerCondition.BitStatus)
                {
                    TriggerMode = dto.TriggerMode.FromDto();
                    AutoReset = dto.AutoReset;
                    TriggerBitAddress = new AddressData(dto.TriggerBitAddress);
                }
                else if (TriggerCondition == TriggerCondition.WordValue)
                {
                    TriggerWordAddress = new AddressData(dto.TriggerWordAddress);
                }
                else if(TriggerCondition == TriggerCondition.Condition)
                {
                    LogicControlCondition = new LogicControlConditionData(dto.LogicConditions);
                }

                // The delay settings are copied whatever the condition kind.
                UseDelay = dto.UseDelay;
                DelayTime = dto.DelayTime;
            }
        }

        /// <summary>
        /// Builds a new DTO on every call. For example, with TriggerCondition set to WordValue,
        /// only TriggerWordAddress, UseDelay and DelayTime are written. TriggerMode, AutoReset and
        /// the bit address stay at their DTO defaults, even if they are set on this object.
        /// </summary>
        public FenviDor.Components.Parts.SwitchPart.SwitchTriggerConditionInfoDto SaveTo()
        {
            var result = new FenviDor.Components.Parts.SwitchPart.SwitchTriggerConditionInfoDto();

            result.TriggerCondition = TriggerCondition.ToDto();
            if(TriggerCondition == TriggerCondition.BitStatus)
            {
                // Called as a static method of TriggerModeExtension rather than in extension form.
                result.TriggerMode = FenviDor.Hmi.Components.Parts.TimerPart.TriggerModeExtension.ToDto(TriggerMode);
                result.AutoReset = AutoReset;
                // With BitStatus selected, this assumes TriggerBitAddress was assigned. The same
                // holds for the word address and the logic condition in their branches.
                result.TriggerBitAddress = TriggerBitAddress.SaveTo();
            }
            else if(TriggerCondition == TriggerCondition.WordValue)
            {
                result.TriggerWordAddress = TriggerWordAddress.SaveTo();
            }
            else if(TriggerCondition == TriggerCondition.Condition)
            {
                result.LogicConditions = LogicControlCondition.SaveTo();
            }

            result.UseDelay = UseDelay;
            result.DelayTime = DelayTime;

            return result;
        }
    }
}
