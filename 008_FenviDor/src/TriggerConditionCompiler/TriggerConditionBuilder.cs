using System;

namespace TriggerConditionCompiler
{
    using FenviDor.Build.Common;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Models;
    using FenviDor.Hmi.Models.TriggerConditions;

    /// <summary>
    /// 条件触发生成数据扩展方法。
    /// </summary>
    internal static class TriggerConditionBuilder
    {
        /// <summary>
        /// 将模型转换为条件触发生成数据。
        /// </summary>
        /// <param name="model">条件触发模型。</param>
        /// <param name="addressInfo">地址信息。</param>
        /// <param name="buildContext">生成上下文。</param>
        /// <returns>条件触发生成数据。</returns>
        public static CondTrig BuildTriggerCondition(this object model, object addressInfo, object buildContext)
        {
            if (addressInfo == null)
            {
                throw new ArgumentNullException("addressInfo");
            }

            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            // Only Bit and Word address types fill anything in; any other type returns a CondTrig
            // with zero flags, no variable and no logic.
            var result = new CondTrig();
            // The model is cast to TriggerConditionModel inside the helpers, so a null or
            // differently typed model throws here rather than at the argument checks.
            var addressType = GetAddressType(model);

            if (addressType == AddressType.Bit)
            {
                // The edge bits come first: 0x30 for TwoWay, 0x20 for rising edge, 0x10 for
                // falling edge, and 0 for any other trigger mode.
                result._flag |= GetTriggerFlags(model);
                // Bit 0x80 is set only when auto reverse is on and the mode is not TwoWay. For
                // example, auto reverse with rising edge gives 0x20 | 0x80 = 0xA0, while TwoWay
                // with auto reverse stays at 0x30.
                result._flag |= ConvertToUInt32(
                    IsAutoReverse(GetBitCondition(model)) &&
                    GetTriggerMode(GetBitCondition(model)) != TriggerModeType.TwoWay ? 0x80 : 0);

                var services = GetServices(buildContext);
                // In the bit path the address is compiled straight into _x; no condition logic
                // table is created.
                result._x = (Var)CreateVariable(
                    addressInfo,
                    GetBlockCode(services),
                    GetWordOffset(services),
                    GetBitOffset(services),
                    GetDataLength(services),
                    GetDataType(services));
            }
            else if (addressType == AddressType.Word)
            {
                // Flag 2 marks a word condition, and the bit edge and reverse bits are never set
                // in this path.
                result._flag |= 2u;
                result._logic = new CondLogicOffsTab();
                // Exactly one CondLogic is added to the table for each trigger.
                result._logic.References.Add(
                    (CondLogic)CreateCondLogic(model, buildContext, addressInfo));
            }

            return result;
        }

        /// <summary>
        /// 将模型转换为输入条件生成数据。
        /// </summary>
        /// <param name="model">条件触发模型。</param>
        /// <param name="buildContext">生成上下文。</param>
        /// <param name="addressInfo">地址信息。</param>
        /// <returns>条件逻辑生成数据。</returns>
        private static CondLogic BuildCondLogic(object model, object buildContext, object addressInfo)
        {
            var services = GetServices(buildContext);
            // The address variable is assigned before the word condition is applied, so
            // ApplyWordCondition receives a CondLogic whose _x is already set.
            var result = new CondLogic
            {
                _x = (Var)CreateVariable(
                    addressInfo,
                    GetBlockCode(services),
                    GetWordOffset(services),
                    GetBitOffset(services),
                    GetDataLength(services),
                    GetDataType(services))
            };
            // The data type is always passed as 存储编辑值, whatever type the address has.
            AddWordLogic(
                GetWordCondition(model),
                result,
                DataType.存储编辑值,
                GetBlockCode(services),
                GetWordOffset(services),
                GetBitOffset(services),
                GetDataLength(services),
                GetDataType(services));
            return result;
        }

        /// <summary>
        /// 根据触发模式计算标志字段。
        /// </summary>
        /// <param name="model">条件触发模型。</param>
        /// <returns>标志字段。</returns>
        private static uint ComputeTriggerFlags(object model)
        {
            uint flag = 0;
            // Each mode maps to a single value, so the OR never combines two edge patterns; a mode
            // not listed here leaves the flag at 0.
            switch (GetTriggerMode(GetBitCondition(model)))
            {
                case TriggerModeType.TwoWay:
                    flag |= 0x30u;
                    break;
                case TriggerModeType.OffToOn:
                    flag |= 0x20u;
                    break;
                case TriggerModeType.OnToOff:
                    flag |= 0x10u;
                    break;
            }

            return flag;
        }

        /// <summary>
        /// 获取地址类型。
        /// </summary>
        /// <param name="model">条件触发模型。</param>
        /// <returns>地址类型。</returns>
        internal static AddressType GetAddressType(object model)
        {
            return ((TriggerConditionModel)model).Condition;
        }

        /// <summary>
        /// 获取标志字段。
        /// </summary>
        /// <param name="model">条件触发模型。</param>
        /// <returns>标志字段。</returns>
        internal static uint GetTriggerFlags(object model)
        {
            return ComputeTriggerFlags(model);
        }

        /// <summary>
        /// 获取比特条件。
        /// </summary>
        /// <param name="model">条件触发模型。</param>
        /// <returns>比特条件。</returns>
        internal static object GetBitCondition(object model)
        {
            return ((TriggerConditionModel)model).BitCondition;
        }

        /// <summary>
        /// 获取是否自动复位。
        /// </summary>
        /// <param name="model">比特条件模型。</param>
        /// <returns>是否自动复位。</returns>
        internal static bool IsAutoReverse(object model)
        {
            return ((BitConditionModel)model).IsAutoReverse;
        }

        /// <summary>
        /// 获取触发模式。
        /// </summary>
        /// <param name="model">比特条件模型。</param>
        /// <returns>触发模式。</returns>
        internal static TriggerModeType GetTriggerMode(object model)
        {
            return ((BitConditionModel)model).TriggerMode;
        }

        /// <summary>
        /// 将整数转换为无符号整数。
        /// </summary>
        /// <param name="value">整数值。</param>
        /// <returns>无符号整数值。</returns>
        internal static uint ConvertToUInt32(int value)
        {
            return System.Convert.ToUInt32(value);
        }

        /// <summary>
        /// 获取服务。
        /// </summary>
        /// <param name="buildContext">生成上下文。</param>
        /// <returns>服务。</returns>
        internal static object GetServices(object buildContext)
        {
            return ((BuildContexts.IBuildContext)buildContext).Services;
        }

        /// <summary>
        /// 获取下位机数据转换服务。
        /// </summary>
        /// <param name="service">服务。</param>
        /// <returns>下位机数据转换服务。</returns>
        internal static object GetBlockCode(object service)
        {
            // The same container is asked again on every call, so a single build queries each
            // service several times.
            return ((BuildServices.HmiServiceContainer)service).RegisterTableService();
        }

        /// <summary>
        /// 获取程序部件种类名转换服务。
        /// </summary>
        /// <param name="service">服务。</param>
        /// <returns>程序部件种类名转换服务。</returns>
        internal static object GetWordOffset(object service)
        {
            return ((BuildServices.HmiServiceContainer)service).HmiProjectService();
        }

        /// <summary>
        /// 获取组态ID转换服务。
        /// </summary>
        /// <param name="service">服务。</param>
        /// <returns>组态ID转换服务。</returns>
        internal static object GetBitOffset(object service)
        {
            return ((BuildServices.HmiServiceContainer)service).AddressLabelService();
        }

        /// <summary>
        /// 获取程序部件ID转换服务。
        /// </summary>
        /// <param name="service">服务。</param>
        /// <returns>程序部件ID转换服务。</returns>
        internal static object GetDataLength(object service)
        {
            return ((BuildServices.HmiServiceContainer)service).DeviceTagLibraryService();
        }

        /// <summary>
        /// 获取程序部件名转换服务。
        /// </summary>
        /// <param name="service">服务。</param>
        /// <returns>程序部件名转换服务。</returns>
        internal static object GetDataType(object service)
        {
            return ((BuildServices.HmiServiceContainer)service).SessionCache();
        }

        /// <summary>
        /// 获取地址结构实例
        /// </summary>
        /// <param name="address">地址对象</param>
        /// <param name="coreConv">下位机数据转换对象</param>
        /// <param name="cmnSymTypConv">程序部件种类名转换对象</param>
        /// <param name="cnfIDConv">组态ID转换对象</param>
        /// <param name="cmnSymIDConv">程序部件ID转换对象</param>
        /// <param name="cmnSymConv">程序部件名转换对象</param>
        /// <returns>地址结构实例</returns>
        internal static object CreateVariable(object address, object coreConv, object cmnSymTypConv, object cnfIDConv, object cmnSymIDConv, object cmnSymConv)
        {
            // The six arguments are passed on in the order given, so swapping two of them mixes up
            // the converters.
            return AddressCompiler.RegisterCompiler.BuildAddressValue(address, coreConv, cmnSymTypConv, cnfIDConv, cmnSymIDConv, cmnSymConv);
        }

        /// <summary>
        /// 创建条件逻辑
        /// </summary>
        /// <param name="model">条件触发模型</param>
        /// <param name="buildContext">生成上下文</param>
        /// <param name="addressInfo">地址信息</param>
        /// <returns>CondLogic对象</returns>
        internal static object CreateCondLogic(object model, object buildContext, object addressInfo)
        {
            return BuildCondLogic(model, buildContext, addressInfo);
        }

        /// <summary>
        /// 获取文字条件
        /// </summary>
        /// <param name="model">条件触发模型</param>
        /// <returns>文字条件对象</returns>
        internal static object GetWordCondition(object model)
        {
            return ((TriggerConditionModel)model).WordCondition;
        }

        /// <summary>
        /// 将文字条件写入条件逻辑
        /// </summary>
        /// <param name="wordCondition">文字条件</param>
        /// <param name="condLogic">条件逻辑</param>
        /// <param name="dataType">数据类型</param>
        /// <param name="coreConv">下位机数据转换对象</param>
        /// <param name="cmnSymTypConv">程序部件种类名转换对象</param>
        /// <param name="cnfIDConv">组态ID转换对象</param>
        /// <param name="cmnSymIDConv">程序部件ID转换对象</param>
        /// <param name="cmnSymConv">程序部件名转换对象</param>
        internal static void AddWordLogic(
            object wordCondition,
            object condLogic,
            DataType dataType,
            object coreConv,
            object cmnSymTypConv,
            object cnfIDConv,
            object cmnSymIDConv,
            object cmnSymConv)
        {
            ConditionApplying.WordConditionCompiler.ApplyWordCondition(wordCondition, condLogic, dataType, coreConv, cmnSymTypConv, cnfIDConv, cmnSymIDConv, cmnSymConv);
        }
    }
}
