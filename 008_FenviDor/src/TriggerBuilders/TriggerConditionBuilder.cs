/*
 * Turns a trigger-condition model into a CondTrig record, choosing the layout by the model's
 * Condition address type. For AddressType.位 it packs edge-mode and auto-reverse bits into _flag
 * and creates the address variable directly in _x. For AddressType.词 it sets flag 2 and adds a
 * single CondLogic to a new CondLogicOffsTab, holding the address variable and the mapped word
 * condition. Both paths build the variable from the same five services taken from the
 * BuildContext. Any other address type returns a new CondTrig with neither flags nor logic
 * assigned here.
 */
using System;
using FenviDor.Build.Common;
using Torvoto.Services;
using FenviDor.Hmi.Models;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.TriggerConditions;
using System.Runtime.CompilerServices;
using BuildContexts;
using DeviceHosting;
using VariableFactories;
using WordConditionMapping;

namespace TriggerBuilders
{
    static class TriggerConditionBuilder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CondTrig BuildCondTrig(this object model, object addressInfo, object buildContext)
        {
            CondTrig result = default(CondTrig);
            if (addressInfo == null)
            {
                throw new ArgumentNullException("addressInfo");
            }
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }
            result = new CondTrig();
            // The model is cast without a null check, so a null model throws
            // NullReferenceException and any other type throws InvalidCastException.
            AddressType addrType = ((TriggerConditionModel)model).Condition;
            if (addrType == AddressType.位)
            {
                // ORing 0 leaves _flag unchanged. The edge-mode bits and the 128 auto-reverse bit
                // are added next, and the auto-reverse bit is skipped in mode 从低到高向上无; for
                // example, 从低到高 with auto-reverse gives 0x20 | 0x80 = 0xA0.
                result._flag |= 0;
                //位 동작방법
                result._flag |= GetTriggerFlags(model);
                //位条件 1bit
                result._flag |= (uint)(((TriggerConditionModel)model).BitCondition.IsAutoReverse && ((TriggerConditionModel)model).BitCondition.TriggerMode != TriggerModeType.从低到高向上无 ? 128 : 0);
                //数据变量
                StudioServiceContainer services = ((BuildContext)buildContext).Services;
                result._x = RegisterAddressBuilder.CreateVar(addressInfo, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetTagManager(), services.GetTagLibraryUpdater());
            }
            else if (addrType == AddressType.词)
            {
                // Flag value 2 marks the word layout, and the variable goes into the CondLogic
                // rather than into _x.
                result._flag |= 2;
                result._logic = new CondLogicOffsTab();
                //触发逻辑关联
                result._logic.References.Add(BuildTriggerConditionLogicLink(model, buildContext, addressInfo));
            }
            return result;
        }

        /// <summary>
        /// Creates the address variable, then lets WordConditionMapper fill the word condition into
        /// the same CondLogic, treating the data as DataType.字.
        /// </summary>
        static CondLogic BuildTriggerConditionLogicLink(object model, object buildContext, object addressInfo)
        {
            StudioServiceContainer services = ((BuildContext)buildContext).Services;
            CondLogic result = new CondLogic() { _x = RegisterAddressBuilder.CreateVar(addressInfo, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetTagManager(), services.GetTagLibraryUpdater()) };
            WordConditionMapper.MapCondition(((TriggerConditionModel)model).WordCondition, result, DataType.字, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetTagManager(), services.GetTagLibraryUpdater());
            return result;
        }
        /// <summary>
        /// Maps the bit trigger mode to edge bits: 从低到高 gives 0x20, 从高到低 gives 0x10, 从低到高向上无 gives
        /// 0x30 (both bits), and any other mode gives 0.
        /// </summary>
        private static uint GetTriggerFlags(object model)
        {
            uint result = default(uint);
            result = 0;
            switch (((TriggerConditionModel)model).BitCondition.TriggerMode)
            {
                case TriggerModeType.从低到高:
                    result |= 0x20;
                    break;
                case TriggerModeType.从高到低:
                    result |= 0x10;
                    break;
                case TriggerModeType.从低到高向上无:
                    result |= 0x30;
                    break;
                default:
                    break;
            }
            return result;
        }
    }
}
