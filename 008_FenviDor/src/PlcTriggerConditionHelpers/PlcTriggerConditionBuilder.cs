/*
 * Turns a PLC trigger condition model into a PlcTriggerCondition. Its TriggerValue packs the
 * condition kind, data width and auto-reset flag into bits, and it also carries either a
 * trigger-bit address or a condition value. The public extension method switches on the model's
 * Condition and builds the bit value. For each handled kind it gets the service container from the
 * build context through GetServices, then passes that container's four values to ValueFactory or
 * ConditionControlFactory.
 */
using AddressRanges;
using ChannelSourceModels;
using ConditionControlModels;
using FenviDor.Hmi;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Models.Configurations.PLCControl;
using ServiceHosting;
using System;

namespace PlcTriggerConditionHelpers
{
    internal static class PlcTriggerConditionBuilder
    {
        /// <summary>
        /// Creates the trigger condition.
        /// </summary>
        /// <param name="value">The PLC trigger condition model.</param>
        /// <param name="address">The address.</param>
        /// <param name="buildContext">The build context.</param>
        /// <returns>
        /// PLC DB6000HMI触发条件 
        /// Bit0 ~ Bit1 类型 (0:Condition 1:Rasing 2:Falling)
        /// Bit4 ~ Bit5 模式 (0:Bit 16:Byte 32:Word 48:DWord)
        /// Bit7 AutoReset(ReadOnly)(0:No 1:Yes )
        /// DB6000HMI中触发变量组态的地址
        /// </returns>
        /// <exception cref="ArgumentNullException">address or buildContext is null.</exception>
        public static PlcTriggerCondition CreateTriggerCondition(this object value, object address, object buildContext)
        {
            // The cast runs before the null checks, so a non-null value that is not a
            // PLCTriggerConditionModel throws InvalidCastException before address or buildContext
            // are checked.
            PLCTriggerConditionModel m = (PLCTriggerConditionModel)value;
            if (address == null)
                throw new ArgumentNullException(nameof(address));
            if (buildContext == null)
                throw new ArgumentNullException(nameof(buildContext));

            PlcTriggerCondition result = new PlcTriggerCondition();

            uint triggerValue = 0;

            // A Condition outside the three handled cases leaves TriggerValue at 0 and sets
            // neither TriggerBitAddress nor ConditionValue.
            switch (m.Condition)
            {
                case PLCTriggerConditionType.On:
                {
                    triggerValue |= 0u;

                    // Width codes occupy bits 4 and 5, and Bit mode or any unlisted mode adds
                    // nothing. Example: On with Word and auto-reset gives 0 | 32 | 128 = 160.
                    switch (m.TriggerMode)
                    {
                        case TriggerMode.Byte:
                            triggerValue |= 16u;
                            break;
                        case TriggerMode.Word:
                            triggerValue |= 32u;
                            break;
                        case TriggerMode.Dword:
                            triggerValue |= 48u;
                            break;
                    }

                    triggerValue |= (m.IsAutoReset ? Convert.ToUInt32(128) : 0u);

                    ServiceContainer services = GetServices(buildContext);
                    result.TriggerBitAddress = ValueFactory.Create(address, services.PrimaryValue, services.SecondaryValue, services.TertiaryValue, services.QuaternaryValue);
                    break;
                }
                // OnSet sets only the low bit, so the model's trigger mode and auto-reset flag are
                // not encoded in this case.
                case PLCTriggerConditionType.OnSet:
                {
                    triggerValue |= 1u;

                    ServiceContainer services = GetServices(buildContext);
                    result.TriggerBitAddress = ValueFactory.Create(address, services.PrimaryValue, services.SecondaryValue, services.TertiaryValue, services.QuaternaryValue);
                    break;
                }
                case PLCTriggerConditionType.OnRisingEdge:
                {
                    triggerValue |= 2u;

                    ServiceContainer services = GetServices(buildContext);
                    // This case builds from the model's ConditionControls, so address is
                    // null-checked but not otherwise used here.
                    result.ConditionValue = ConditionControlFactory.Create(m.ConditionControls, services.PrimaryValue, services.SecondaryValue, services.TertiaryValue, services.QuaternaryValue);
                    break;
                }
            }

            result.TriggerValue = triggerValue;
            return result;
        }

        private static ServiceContainer GetServices(object buildContext)
        {
            // Throws InvalidCastException if buildContext is not a ServiceHost or if its Services
            // is not a ServiceContainer.
            return (ServiceContainer)((ServiceHost)buildContext).Services;
        }
    }
}
