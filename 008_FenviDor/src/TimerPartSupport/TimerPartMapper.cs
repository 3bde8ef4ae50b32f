/*
 * Turns a timer's trigger-and-break model into two encoded records. The trigger record's Key
 * carries the trigger condition code and, for WritingReset, a mode code and an auto-reset bit; the
 * close record's Flags carry the close condition code. Each method casts its first argument to the
 * model. Only when a condition needs an address, a condition set or a frequency does it cast the
 * second argument to a BuildContext and pass the ServiceContainer's source tag, format, scale and
 * limit to the mapping helpers. An unhandled enum value throws ArgumentOutOfRangeException.
 */
namespace TimerPartSupport {
    using System;

    using Torvoto;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Components.Parts.TimerPart;
    using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;

    using Hmi.ValueConversion;

    internal static class TimerPartMapper {
        /// <summary>
        /// Key holds condition codes 0 to 4, and for WritingReset adds a mode code of 16, 32 or 48
        /// plus bit 7 when AutoReset is on. For example, WritingReset with mode None and AutoReset
        /// gives 0 | 32 with bit 7 set.
        /// </summary>
        public static ObjectPairSerializer BuildTriggerRecord(this object a, object b) {
            var model = (TimerTriggerAndBreakModel)a;
            var result = new ObjectPairSerializer();
            switch (model.TriggerCondition) {
            case TriggerCondition.WritingReset:
                // ORing zero leaves Key unchanged, so WritingReset is encoded purely by the
                // absence of another condition code.
                result.Key |= 0u;
                switch (model.TriggerMode) {
                case TriggerMode.LookupTable4:
                    result.Key |= 16u;
                    if (model.AutoReset) {
                        BitHelper.SetBitOn(ref result.Key, 7);
                    }

                    break;
                case TriggerMode.None:
                    result.Key |= 32u;
                    if (model.AutoReset) {
                        BitHelper.SetBitOn(ref result.Key, 7);
                    }

                    break;
                // LookupTable3 never sets the auto-reset bit, even when AutoReset is true.
                case TriggerMode.LookupTable3:
                    result.Key |= 48u;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
                }

                break;
            case TriggerCondition.PowerSupplyChange:
                result.Key |= 1u;
                break;
            case TriggerCondition.RisingEdge:
                result.Key |= 2u;
                break;
            case TriggerCondition.OnScreenTime:
                result.Key |= 3u;
                break;
            case TriggerCondition.EnablingSignal:
                result.Key |= 4u;
                break;
            default:
                throw new ArgumentOutOfRangeException();
            }

            // Only WritingReset (bit address) and PowerSupplyChange (word address) fill First.
            // OnScreenTime and EnablingSignal set neither First nor Second and never read b.
            if (model.TriggerCondition == TriggerCondition.WritingReset) {
                var services = (ServiceContainer)((BuildContext)b).Services;
                result.First = RegisterMapper.Map(model.TriggerBitAddress, services.SourceTag, services.SourceFormat, services.SourceScale, services.SourceLimit);
            } else if (model.TriggerCondition == TriggerCondition.PowerSupplyChange) {
                var services = (ServiceContainer)((BuildContext)b).Services;
                result.First = RegisterMapper.Map(model.TriggerWordAddress, services.SourceTag, services.SourceFormat, services.SourceScale, services.SourceLimit);
            }

            // Second is filled only for RisingEdge, from the trigger condition collection.
            if (model.TriggerCondition == TriggerCondition.RisingEdge) {
                var services = (ServiceContainer)((BuildContext)b).Services;
                result.Second = ConditionCollectionResolver.Resolve(model.TriggerConditionCollection, services.SourceTag, services.SourceFormat, services.SourceScale, services.SourceLimit);
            }

            return result;
        }

        /// <summary>
        /// Close codes do not follow declaration order: EnablingSignal is 3 and ArrivalTime is 2.
        /// RisingEdge and WritingReset add no further data.
        /// </summary>
        public static CloseRecord BuildCloseRecord(this object a, object b) {
            var model = (TimerTriggerAndBreakModel)a;
            var result = new CloseRecord();
            switch (model.CloseCondition) {
            case CloseCondition.WritingReset:
                result.Flags |= 0u;
                break;
            case CloseCondition.RisingEdge:
                result.Flags |= 1u;
                break;
            case CloseCondition.EnablingSignal:
                result.Flags |= 3u;
                break;
            case CloseCondition.ArrivalTime:
                result.Flags |= 2u;
                break;
            default:
                throw new ArgumentOutOfRangeException();
            }

            // The nested condition record uses Key 2, the same code as a RisingEdge trigger, and
            // leaves First unset.
            if (model.CloseCondition == CloseCondition.EnablingSignal) {
                var services = (ServiceContainer)((BuildContext)b).Services;
                result.Condition = new ObjectPairSerializer {
                    Key = 2u,
                    Second = ConditionCollectionResolver.Resolve(model.CloseConditionCollection, services.SourceTag, services.SourceFormat, services.SourceScale, services.SourceLimit)
                };
            }

            // RepeatFrequency is converted with default(DataType) as the data type argument.
            if (model.CloseCondition == CloseCondition.ArrivalTime) {
                var services = (ServiceContainer)((BuildContext)b).Services;
                result.Frequency = ValueConverter.ConvertNumberValue(model.RepeatFrequency, default(DataType), services.SourceTag, services.SourceFormat, services.SourceScale, services.SourceLimit);
            }

            return result;
        }
    }
}
