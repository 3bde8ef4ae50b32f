/*
 * Converts a PLC trigger condition model into a CondTrig. Its flag word packs the condition kind,
 * trigger mode and auto-reset setting. Source/destination conditions get a condition logic table
 * built from the model's condition controls, while numerical and bit conditions get an inner
 * address expression built from the given address. Both conversions draw their services from the
 * build context through GetServices, which is called again for each service argument.
 */
using System;
using FenviDor.Hmi.Models.Configurations.PLCControl;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Models.Configurations;
using FenviDor.Build.Common;
using BuildContexts;
using ConditionConversion;
using DeviceHosting;
using VariableFactories;

namespace PlcTriggerConditions
{
    internal static class PlcTriggerConditionBuilder
    {
        /// <summary>
        /// The model argument must be a PLCTriggerConditionModel or the cast throws. Address and
        /// buildContext must be non-null even for source/destination conditions, which never use
        /// the address.
        /// </summary>
        public static CondTrig BuildCondTrig(this object modelPLCTriggerConditionModel, object address, object buildContext)
        {
            //地址
            if (address == null)
                throw new ArgumentNullException("address");

            if (buildContext == null)
                throw new ArgumentNullException("buildContext");

            CondTrig trig = new CondTrig();

            PLCTriggerConditionModel model = (PLCTriggerConditionModel)modelPLCTriggerConditionModel;

            uint flag;

            //条件性质
            switch (model.Condition)
            {
                case PLCTriggerConditionType.Numerical: flag = 0; break;
                case PLCTriggerConditionType.Bit: flag = 1; break;
                case PLCTriggerConditionType.SrcDest: flag = 2; break;
                // Unlisted condition types get flag 0 but fall through both branches below, so
                // neither _logic nor _x is assigned.
                default: flag = 0; break;
            }

            // Only numerical conditions carry trigger-mode and auto-reset bits; for example, Stop
            // with auto reset gives 0 | 0x20 | 0x80 = 0xA0.
            if (model.Condition == PLCTriggerConditionType.Numerical)
            {
                //触发方式
                flag = BuildPLCTriggerFlag(model, flag);

                flag |= model.IsAutoReset ? Convert.ToUInt32(0x80) : 0;
            }

            if (model.Condition == PLCTriggerConditionType.SrcDest)
            {
                trig._logic = ConditionConverter.ToCondLogicTable(model.ConditionControls, GetServices(buildContext).GetTempStore(), GetServices(buildContext).GetHmiProjectBuilder(), GetServices(buildContext).GetAddressLabelService(), GetServices(buildContext).GetOffsetExpression(), GetServices(buildContext).GetTagLibraryUpdater());
            }
            else if (model.Condition == PLCTriggerConditionType.Numerical || model.Condition == PLCTriggerConditionType.Bit)
            {
                //建内部地址表达式
                trig._x = RegisterAddressBuilder.BuildInnerAddressExp(

                                address,
                                GetServices(buildContext).GetTempStore(),
                                GetServices(buildContext).GetHmiProjectBuilder(),
                                GetServices(buildContext).GetAddressLabelService(),
                                GetServices(buildContext).GetOffsetExpression(),
                                GetServices(buildContext).GetTagLibraryUpdater()
                            );
            }

            // The kind value (0, 1 or 2) sits below the mode bits (0x10, 0x20) and the reset bit
            // (0x80).
            trig._flag = flag;

            return trig;
        }

        static StudioServiceContainer GetServices(object buildContext)
        {
            // Throws InvalidCastException if buildContext is not a BuildContext or its Services is
            // not a StudioServiceContainer.
            return (StudioServiceContainer)((BuildContext)buildContext).Services;
        }

        /// <summary>
        /// 创建触发方式
        /// </summary>
        static uint BuildPLCTriggerFlag(object trigger, uint flag)
        {
            //触发方式
            switch (((PLCTriggerConditionModel)trigger).TriggerMode)
            {
                case TriggerMode.Start: flag |= 0x10; break;
                case TriggerMode.Stop: flag |= 0x20; break;
                // This yields 0x30, the same value as Start and Stop combined.
                case TriggerMode.Both: flag |= 0x10 | 0x20 | 0x30; break;
            }

            return flag;
        }
    }
}
