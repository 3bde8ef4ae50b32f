/*
 * Turns a word-switch action into an Oper record for the build. ExecuteWordSwitch first points
 * formula addresses at the formula device's registers. It then dispatches on the action's function
 * type to one builder per type. Each builder starts from a base _flag of 0x101, 0x102 or 0x103,
 * ORs in mode bits, fills _prm slots with converted values and sets _obj through
 * RegisterAddressBuilder.TQXmrQZSqM. The increase and decrease builders share ApplyManualCalculate
 * and ApplyManualRange for the step and the limits. The static FormulaDataInfos list is rebuilt by
 * RegisterFormulaDataById and read by ExecuteWordSwitch right after, so those two steps must stay
 * in that order.
 */
namespace SwitchOperationBuilder {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BuildContexts;
    using VarConversion;
    using Ctsv4hSJmipaQ5L5dp;
    using DeviceHosting;
    using VariableValueConversion;
    using VariableFactories;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Components.Parts.SwitchPart;
    using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Hmi.Formula;
    using FenviDor.Hmi.FormulaLibrary;
    using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
    using FenviDor.Hmi.Services;
    using DataType = FenviDor.Hmi.DataType;
    using DeviceType = FenviDor.Hmi.Device.Configuration.DeviceType;
    using AddressInfo = FenviDor.Models.HMI.AddressInfo;
    using FormulaDataInfo = FenviDor.HMI.Formula.FormulaDataInfo;
    using FormulaDataPropertyInfo = FenviDor.HMI.Formula.FormulaDataPropertyInfo;

    internal static class SwitchOperations
    {
        /// <summary>
        /// Static and shared by every call. It holds the flattened data entries of the formula last
        /// loaded by RegisterFormulaDataById, and ExecuteWordSwitch searches it by data Id.
        /// </summary>
        private static List<FormulaDataInfo> FormulaDataInfos { get; set; }

        /// <summary>
        /// Entry point. The casts fail with InvalidCastException unless a is a WordSwitchActionData
        /// and b is a BuildContext; every builder below relies on the same two casts. A formula
        /// address whose data entry has Bit type leaves early through BitActionCalculator. Any
        /// other action falls through to the switch on FuncType.
        /// </summary>
        public static Oper ExecuteWordSwitch(this object a, object b)
        {
            var obj = (WordSwitchActionData)a;
            // For formula addresses, the action's own Address.Raw is changed in place to point at
            // the formula device and its registers before any builder reads it.
            if (obj.Address.IsFormula)
            {
                var services = (StudioServiceContainer)((BuildContext)b).Services;
                var device = ((IReadonlyDeviceService)services.GetHmiProjectBuilder()).Devices.FirstOrDefault(x => x.DeviceType == DeviceType.Formula);
                obj.Address.Raw.DeviceId = device.Id;
                // The first key selects the formula's Address register. A Bit-typed data entry
                // swaps it below for the DataGroup register.
                var formulaRegister = new FormulaRegisterKey(obj.Address.RecipeId, FormulaRegisterType.Address);
                obj.Address.Raw.DeviceId = device.Id;
                obj.Address.Raw.FormulaRegisterId = formulaRegister;
                // MainAddress is the number after the last underscore of RecipeAddress; for a
                // value ending in "_7" it is 7. With no underscore the whole string is converted,
                // and Convert.ToUInt32 throws FormatException if that text is not numeric.
                obj.Address.Raw.MainAddress = Convert.ToUInt32(obj.Address.RecipeAddress.Split(new char[] { '_' }).LastOrDefault());

                var reg = ((IReadonlyFormulaService)services.GetDeviceTagService()).FormulaRegisters.FirstOrDefault(x => x.Key.Id == obj.Address.RecipeId && x.Key.RegisterType == FormulaRegisterType.Address);
                // The register found for this recipe's Address key supplies both the register id
                // and the address width stored on the raw address.
                obj.Address.Raw.RegisterId = new RegisterIdentity(reg.RegisterId, reg.AddressWidth);

                // Must run before the lookup below, because it refills FormulaDataInfos for this
                // formula.
                RegisterFormulaDataById(formulaRegister.Id, b);

                var dataInfo = FormulaDataInfos.FirstOrDefault(x => x.Id == obj.Address.RecipeDataId);
                // Only Bit-typed data entries take this path. Other types keep the
                // Address-register settings made above and go on to the normal builders.
                if (dataInfo != null && dataInfo.DataType == DataType.Bit)
                {
                    formulaRegister = new FormulaRegisterKey(obj.Address.RecipeId, FormulaRegisterType.DataGroup);
                    obj.Address.Raw.DeviceId = device.Id;
                    obj.Address.Raw.FormulaRegisterId = formulaRegister;
                    // SubAddress is reset to 0 together with the switch to the DataGroup register
                    // key.
                    obj.Address.Raw.SubAddress = 0;

                    var register = ((IReadonlyFormulaService)services.GetDeviceTagService()).FormulaRegisters.FirstOrDefault(x => x.Key.Id == obj.Address.RecipeId && x.Key.RegisterType == FormulaRegisterType.DataGroup);
                    obj.Address.Raw.RegisterId = new RegisterIdentity(register.RegisterId, register.AddressWidth);
                    // Returns straight away, so FuncType is never consulted for a formula bit
                    // entry.
                    return (Oper)BitActionCalculator.xDR0q6bVEV(obj.Address, b);
                }
            }

            // Each enum value maps to one builder. A value not listed reaches the throw below,
            // whose message carries the enum value's name.
            switch (obj.Usage.FuncType)
            {
                case SwitchWordFuncType.字符型常量设定:
                    return BuildStringSetOperation(obj, b);
                case SwitchWordFuncType.手动递加:
                    return BuildManualIncreaseOperation(obj, b);
                case SwitchWordFuncType.位运算:
                    return BuildBitOperation(obj, b);
                case SwitchWordFuncType.整型常量设定:
                    return BuildSetValueOperation(obj, b);
                case SwitchWordFuncType.自动递减:
                    return BuildAutoDecreaseOperation(obj, b);
                case SwitchWordFuncType.自动递加:
                    return BuildAutoIncreaseOperation(obj, b);
                case SwitchWordFuncType.逻辑运算:
                    return BuildLogicOperation(obj, b);
                case SwitchWordFuncType.手动递减:
                    return BuildManualDecreaseOperation(obj, b);
            }
            throw new InvalidOperationException(("SwitchWordFuncType数据异常") + (obj.Usage.FuncType).ToString());
        }

        /// <summary>
        /// Builds a 0x101 set operation whose operand is always converted as DataType.String,
        /// whatever the address type is. The string's encoding flags for Unicode and swapped high
        /// and low bytes come from the constant-set settings.
        /// </summary>
        private static Oper BuildStringSetOperation(this object a, object b)
        {
            var obj = (WordSwitchActionData)a;
            var services = (StudioServiceContainer)((BuildContext)b).Services;
            var constSet = obj.Usage.ConstSet;

            var oper = new Oper() { _flag = 0x101u };
            oper._prm[0] = VariableConverter.ConvertVariableValue(constSet.ConstSet, DataType.String, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), constSet.Encoding.IsUnicode, constSet.Encoding.IsExchangedHighAndLowBit);
            oper._obj = RegisterAddressBuilder.TQXmrQZSqM(obj.Address, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false);
            return oper;
        }

        /// <summary>
        /// Flag 0x103 | 0x10000 = 0x10103. Step and limits are added only when the address declares
        /// a DataType; otherwise _prm is left untouched.
        /// </summary>
        private static Oper BuildManualIncreaseOperation(this object a, object b)
        {
            var obj = (WordSwitchActionData)a;
            var services = (StudioServiceContainer)((BuildContext)b).Services;

            var oper = new Oper() { _flag = 0x103u };
            oper._flag |= 0x10000u;
            if (obj.Address.DataType.HasValue)
            {
                ApplyManualCalculate(obj.Usage.ManualCaculate, oper, obj.Address.DataType.Value, b);
            }
            oper._obj = RegisterAddressBuilder.TQXmrQZSqM(obj.Address, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false);
            return oper;
        }

        /// <summary>
        /// Same base as the manual increase but with 0x20000, giving 0x20103. It uses
        /// ApplyManualRange, so the lower limit is always written and the upper limit only when
        /// looping.
        /// </summary>
        private static Oper BuildManualDecreaseOperation(this object a, object b)
        {
            var obj = (WordSwitchActionData)a;
            var services = (StudioServiceContainer)((BuildContext)b).Services;

            var oper = new Oper() { _flag = 0x103u };
            oper._flag |= 0x20000u;
            if (obj.Address.DataType.HasValue)
            {
                ApplyManualRange(obj.Usage.ManualCaculate, oper, obj.Address.DataType.Value, b);
            }
            oper._obj = RegisterAddressBuilder.TQXmrQZSqM(obj.Address, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false);
            return oper;
        }

        /// <summary>
        /// Flag 0x102, plus 0x10000 for 清零 or 0x20000 for 置位. Any other BitwiseMode keeps 0x102
        /// alone. _prm[0] holds the BitwiseDigit as an unsigned value.
        /// </summary>
        private static Oper BuildBitOperation(this object a, object b)
        {
            var obj = (WordSwitchActionData)a;
            var services = (StudioServiceContainer)((BuildContext)b).Services;
            var bitCalculate = obj.Usage.BitCaculate;

            var oper = new Oper() { _flag = 0x102u };
            SwitchBitwiseMode funcType = bitCalculate.BitwiseMode;
            if (funcType == SwitchBitwiseMode.清零)
            {
                oper._flag |= 0x10000u;
            }
            else if (funcType == SwitchBitwiseMode.置位)
            {
                oper._flag |= 0x20000u;
            }
            oper._prm[0] = ValueConverter2.ToVarFromUInt32(bitCalculate.BitwiseDigit);
            oper._obj = RegisterAddressBuilder.TQXmrQZSqM(obj.Address, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false);
            return oper;
        }

        /// <summary>
        /// The only public builder. _obj is set inside the initializer, before the value
        /// conversion. With no DataType on the address, the result has a target but no _prm[0].
        /// </summary>
        public static Oper BuildSetValueOperation(this object a, object b)
        {
            var obj = (WordSwitchActionData)a;
            var services = (StudioServiceContainer)((BuildContext)b).Services;

            var oper = new Oper() { _flag = 0x101u, _obj = RegisterAddressBuilder.TQXmrQZSqM(obj.Address, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false) };
            if (obj.Address.DataType.HasValue)
            {
                oper._prm[0] = VariableConverter.ConvertVariableValue(obj.Usage.ConstSet.ConstSet, obj.Address.DataType.Value, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false, false);
            }
            return oper;
        }

        /// <summary>
        /// Example: ImmediatelyAfterAction true with Loop gives 0x103 | 0x20000 | 0x100000 |
        /// 0x200000 = 0x320103 and _delayTm 0. When not immediate, _delayTm is LagTime and the
        /// 0x100000 bit is not set. _exeTm is always ExecutionTime.
        /// </summary>
        private static Oper BuildAutoDecreaseOperation(this object a, object b)
        {
            var obj = (WordSwitchActionData)a;
            var services = (StudioServiceContainer)((BuildContext)b).Services;
            // AutoCaculate is cast to AutoCaculateOperationData, and its nested ManualCaculate
            // supplies the step and limits exactly as in the manual paths.
            var autoCalculate = (AutoCaculateOperationData)obj.Usage.AutoCaculate;

            var oper = new Oper() { _flag = 0x103u };
            oper._flag |= 0x20000u;
            if (autoCalculate.ImmediatelyAfterAction)
            {
                oper._flag |= 0x100000u;
            }
            if (obj.Address.DataType.HasValue)
            {
                ApplyManualRange(autoCalculate.ManualCaculate, oper, obj.Address.DataType.Value, b);
            }
            oper._delayTm = autoCalculate.ImmediatelyAfterAction ? 0u : Convert.ToUInt32(autoCalculate.LagTime);
            oper._exeTm = Convert.ToUInt32(autoCalculate.ExecutionTime);
            oper._obj = RegisterAddressBuilder.TQXmrQZSqM(obj.Address, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false);
            return oper;
        }

        /// <summary>
        /// Mirror of the auto decrease with 0x10000 and ApplyManualCalculate. Example: not
        /// immediate with no loop gives 0x10103, with _delayTm equal to LagTime.
        /// </summary>
        private static Oper BuildAutoIncreaseOperation(this object a, object b)
        {
            var obj = (WordSwitchActionData)a;
            var services = (StudioServiceContainer)((BuildContext)b).Services;
            var autoCalculate = (AutoCaculateOperationData)obj.Usage.AutoCaculate;

            var oper = new Oper() { _flag = 0x103u };
            oper._flag |= 0x10000u;
            if (autoCalculate.ImmediatelyAfterAction)
            {
                oper._flag |= 0x100000u;
            }
            if (obj.Address.DataType.HasValue)
            {
                ApplyManualCalculate(autoCalculate.ManualCaculate, oper, obj.Address.DataType.Value, b);
            }
            oper._delayTm = autoCalculate.ImmediatelyAfterAction ? 0u : Convert.ToUInt32(autoCalculate.LagTime);
            oper._exeTm = Convert.ToUInt32(autoCalculate.ExecutionTime);
            oper._obj = RegisterAddressBuilder.TQXmrQZSqM(obj.Address, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false);
            return oper;
        }

        /// <summary>
        /// Base 0x103 plus the mode value in bits 16 to 18: 0x30000, 0x40000, 0x50000 or 0x60000;
        /// for example, 逻辑或 gives 0x40103. A LogicMode not listed leaves 0x103 with no mode bits.
        /// </summary>
        private static Oper BuildLogicOperation(this object a, object b)
        {
            var obj = (WordSwitchActionData)a;
            var services = (StudioServiceContainer)((BuildContext)b).Services;
            var logicCalculate = (LogicCaculateOperationData)obj.Usage.LogicCaculate;

            var oper = new Oper() { _flag = 0x103u };
            switch (logicCalculate.LogicMode)
            {
                case SwitchLogicMode.逻辑与:
                    oper._flag |= 0x30000u;
                    break;
                case SwitchLogicMode.逻辑或:
                    oper._flag |= 0x40000u;
                    break;
                case SwitchLogicMode.逻辑异或:
                    oper._flag |= 0x50000u;
                    break;
                case SwitchLogicMode.取反:
                    oper._flag |= 0x60000u;
                    break;
            }
            // 取反 takes no operand, so _prm[0] is filled only for the other modes, and only when
            // the address has a DataType.
            if (logicCalculate.LogicMode != SwitchLogicMode.取反 && obj.Address.DataType.HasValue)
            {
                oper._prm[0] = VariableConverter.ConvertVariableValue(logicCalculate.LogicData, obj.Address.DataType.Value, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false, false);
            }
            oper._obj = RegisterAddressBuilder.TQXmrQZSqM(obj.Address, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false);
            return oper;
        }

        /// <summary>
        /// Used by the increase paths. _prm[0] is the step and _prm[2] the upper limit, both always
        /// written. _prm[1] gets the lower limit only for Loop (0x200000) or RoundTrip (0x400000).
        /// Any other LoopDirection adds no bit and leaves _prm[1] alone. All values are converted
        /// to the address DataType c.
        /// </summary>
        private static void ApplyManualCalculate(object a, Oper b, DataType c, object f)
        {
            var manual = (ManualCaculateOperationData)a;
            var services = (StudioServiceContainer)((BuildContext)f).Services;

            if (manual.LoopDirection == LoopDirectionType.Loop)
            {
                b._flag |= 0x200000u;
                b._prm[1] = VariableConverter.ConvertVariableValue(manual.LowerLimit, c, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false, false);
            }
            else if (manual.LoopDirection == LoopDirectionType.RoundTrip)
            {
                b._flag |= 0x400000u;
                b._prm[1] = VariableConverter.ConvertVariableValue(manual.LowerLimit, c, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false, false);
            }
            b._prm[0] = VariableConverter.ConvertVariableValue(manual.PluseWith, c, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false, false);
            b._prm[2] = VariableConverter.ConvertVariableValue(manual.UpperLimit, c, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false, false);
        }

        /// <summary>
        /// Counterpart for the decrease paths. The roles of the limits swap: _prm[1], the lower
        /// limit, is always written, while _prm[2], the upper limit, is written only with the Loop
        /// or RoundTrip bit. _prm[0] is still the step.
        /// </summary>
        private static void ApplyManualRange(object a, Oper b, DataType c, object f)
        {
            var manual = (ManualCaculateOperationData)a;
            var services = (StudioServiceContainer)((BuildContext)f).Services;

            if (manual.LoopDirection == LoopDirectionType.Loop)
            {
                b._flag |= 0x200000u;
                b._prm[2] = VariableConverter.ConvertVariableValue(manual.UpperLimit, c, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false, false);
            }
            else if (manual.LoopDirection == LoopDirectionType.RoundTrip)
            {
                b._flag |= 0x400000u;
                b._prm[2] = VariableConverter.ConvertVariableValue(manual.UpperLimit, c, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false, false);
            }
            b._prm[0] = VariableConverter.ConvertVariableValue(manual.PluseWith, c, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false, false);
            b._prm[1] = VariableConverter.ConvertVariableValue(manual.LowerLimit, c, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.PPgnCCAGGI(), services.GetTagLibraryUpdater(), false, false);
        }

        /// <summary>
        /// Flattens the formula's data entries into FormulaDataInfos, expanding each data group
        /// into one entry per element. If the formula is not found it returns before the list is
        /// replaced.
        /// </summary>
        private static void RegisterFormulaDataById(Guid a, object b)
        {
            var formula = (IFormulaInfo)HmiServices.ProjectService.CurrentProject.Services.FormulaService.GetFormula(a);
            if (formula == null)
            {
                return;
            }

            FormulaDataInfos = new List<FormulaDataInfo>();

            int disconNum = 0;
            // Default top address. It is replaced by the command operation address only when
            // DisContinNumber is exactly 1; other nonzero values keep this fresh child while still
            // taking the disconNum branches below.
            var topAddress = (AddressInfo)AddressInfo.CreateAsChild();
            if (formula.DataProperty is FormulaDataPropertyInfo)
            {
                var propertyInfo = formula.DataProperty as FormulaDataPropertyInfo;
                disconNum = propertyInfo.DisContinNumber;
                if (disconNum == 1)
                {
                    topAddress = (AddressInfo)propertyInfo.CommandOperationAddress;
                }
            }

            // serialNumber counts every emitted entry from 1 across groups and single items.
            // rawOffset and rawLength carry the previous entry's position and length, so each
            // entry starts where the last one ended.
            int serialNumber = 0;
            int rawOffset = 0;
            int rawLength = 0;

            foreach (IFormulaDataModel item in ((IFormulaDataPropertyModel)formula.DataProperty).FormulaDataInfos)
            {
                var dataInfo = item as FormulaDataInfo;
                // Items that are not FormulaDataInfo are skipped and advance neither the serial
                // number nor the raw position.
                if (dataInfo == null)
                {
                    continue;
                }

                if (dataInfo.IsDataGroup)
                {
                    // groupSize / GroupLength below gives back StringLength, so each element
                    // advances the raw position by StringLength. With GroupLength 0 the loop body
                    // never runs, so the division is never reached.
                    int groupSize = dataInfo.StringLength * dataInfo.GroupLength;
                    for (int groupIndex = 0; groupIndex < item.GroupLength; groupIndex++)
                    {
                        serialNumber++;
                        var info = (FormulaDataInfo)FormulaDataInfo.CreateAsChild();
                        info.Id = dataInfo.Id;
                        // Example: a group with StringLength 2 and GroupLength 3, starting at raw
                        // 0 with serial 0, yields keys "Id_0_1", "Id_1_2", "Id_2_3", names
                        // "Name[0]" to "Name[2]" and AddressRawNumber 0, 2 and 4.
                        info.UnionKey = dataInfo.Id.ToString() + "_" + groupIndex.ToString() + "_" + serialNumber.ToString();
                        info.AdressNum = dataInfo.AdressNum;
                        info.SerialNumber = serialNumber;
                        info.Name = dataInfo.Name + string.Format("[{0}]", groupIndex);
                        info.DisContinNumber = dataInfo.DisContinNumber;
                        info.IndexAddress = string.Format("{0}_{1}_{2}", dataInfo.IndexAddress, groupIndex, rawLength + rawOffset);
                        info.IsDataGroup = true;
                        // The raw number must be taken before rawLength and rawOffset are updated
                        // for the next entry; swapping these lines would shift every offset by one
                        // entry.
                        info.AddressRawNumber = rawLength + rawOffset;
                        rawLength = groupSize / dataInfo.GroupLength;
                        rawOffset = info.AddressRawNumber;
                        if (disconNum != 0)
                        {
                            // In this branch the element's register is counted from the top
                            // address at AdressNum plus the data type's word count times the
                            // element index.
                            info.AddressName = topAddress.GetRegAbbreviation(Convert.ToUInt32(dataInfo.AdressNum + dataInfo.DataType.GetWordCount() * groupIndex));
                        }
                        else
                        {
                            // Otherwise the offset is taken from the item's own address: word
                            // count times element index, so element 0 is the item's address
                            // itself.
                            info.AddressName = ((AddressInfo)dataInfo.Address).GetRegAbbreviation(Convert.ToUInt32(dataInfo.DataType.GetWordCount() * groupIndex));
                        }
                        info.DataType = dataInfo.DataType;
                        FormulaDataInfos.Add(info);
                    }
                }
                else
                {
                    serialNumber++;
                    var info = (FormulaDataInfo)FormulaDataInfo.CreateAsChild();
                    info.SerialNumber = serialNumber;
                    info.Id = dataInfo.Id;
                    // Single items get a two-part key, Id and serial, unlike the three-part key of
                    // group elements. Their raw length for the next entry is StringLength.
                    info.UnionKey = dataInfo.Id.ToString() + "_" + serialNumber.ToString();
                    info.AdressNum = dataInfo.AdressNum;
                    info.Name = dataInfo.Name;
                    info.DisContinNumber = dataInfo.DisContinNumber;
                    info.IndexAddress = string.Format("{0}_{1}", dataInfo.IndexAddress, rawLength + rawOffset);
                    info.DataType = dataInfo.DataType;
                    info.IsDataGroup = false;
                    info.AddressRawNumber = rawLength + rawOffset;
                    rawLength = dataInfo.StringLength;
                    rawOffset = info.AddressRawNumber;
                    if (disconNum != 0)
                    {
                        // In this branch the item's existing AddressName is copied as is;
                        // otherwise it is derived from the item's own address at offset 0.
                        info.AddressName = dataInfo.AddressName;
                    }
                    else
                    {
                        info.AddressName = ((AddressInfo)dataInfo.Address).GetRegAbbreviation(0u);
                    }
                    FormulaDataInfos.Add(info);
                }
            }
        }
    }
}
