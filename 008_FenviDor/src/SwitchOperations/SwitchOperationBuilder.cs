/*
 * Turns a word switch action into an Oper record, choosing a builder by the action's function
 * type; for a formula-bound address it first rebinds the address to recipe registers.
 * BuildOperation is the entry point. Its first argument is cast to WordSwitchActionData, and its
 * second is a build context whose Services container supplies the services that the builders pass
 * along. Each builder sets a base _flag value, ORs in mode bits, fills _prm slots with converted
 * operand values and sets _obj from the compiled action address. CollectFormulaData flattens a
 * formula's data items into the static FormulaDataInfos list, which BuildOperation searches right
 * after filling it. The many one-line helpers cast an object argument to a concrete model or
 * service type and read or write one member.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SwitchOperations
{
    /// <summary>
    /// Every Build* method is an extension method on object, so a call such as
    /// action.BuildOperation(context) compiles for any receiver. It fails with InvalidCastException
    /// at run time when the receiver is not the expected model type.
    /// </summary>
    internal static class SwitchOperationBuilder
    {
        /// <summary>
        /// Replaced with a new list at the start of every CollectFormulaData call and then filled,
        /// so it holds only the entries of the most recently loaded formula. It is null until the
        /// first load, and an unknown formula leaves it empty rather than null.
        /// </summary>
        private static List<FenviDor.HMI.Formula.FormulaDataInfo> FormulaDataInfos { get; set; }

        /// <summary>
        /// For a formula address the Index-register binding always runs first: the raw address gets
        /// the recipe device, the recipe's Index register key and identity, and a main address
        /// taken from the recipe address. Only when the matched formula data item is Bool is the
        /// address rebound to the FormulaData register and handed to DispatchOperation. Every other
        /// case, including a formula address whose data is not Bool, continues to the switch on the
        /// usage's function type.
        /// </summary>
        public static FenviDor.Build.Common.Structs.Oper BuildOperation(
          this object a,
          object b)
        {
            FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.WordSwitchActionData action = (FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.WordSwitchActionData) a;
            if (IsFormulaAddress(GetActionAddress(action)))
            {
                object address = GetActionAddress(action);
                // The raw address is bound to the project's recipe device. With no recipe
                // device, FirstOrDefault returns null and GetDeviceId fails with a
                // NullReferenceException.
                FenviDor.Hmi.Device.IDevice device = ((FenviDor.Hmi.Device.IReadonlyDeviceService) GetDeviceService(GetServices(b))).Devices.FirstOrDefault<FenviDor.Hmi.Device.IDevice>(x => x.DeviceType == FenviDor.Hmi.Device.Configuration.DeviceType.Recipe);
                ((FenviDor.Hmi.Models.Address.AddressRawData) GetAddressRaw(address)).DeviceId = GetDeviceId(device);
                // The key pairs the address's RecipeId with the Index register type. It is stored
                // on the raw address, and its Id is what LoadFormulaData receives below.
                FenviDor.Hmi.FormulaLibrary.FormulaRegisterKey formulaRegister = new FenviDor.Hmi.FormulaLibrary.FormulaRegisterKey(GetRecipeId(address), FenviDor.Hmi.FormulaLibrary.FormulaRegisterType.Index);
                ((FenviDor.Hmi.Models.Address.AddressRawData) GetAddressRaw(address)).FormulaRegisterId = formulaRegister;
                // MainAddress is the text after the last underscore of RecipeAddress, parsed as an
                // unsigned integer. A recipe address "R_12" splits into "R" and "12" and yields
                // 12; one with no underscore splits into a single element and is parsed whole.
                SetMainAddress(GetAddressRaw(address), ParseUInt(((IEnumerable<string>) SplitString(GetRecipeAddress(address), new char[] { '_' })).LastOrDefault<string>()));
                // Finds the register whose key matches this recipe Id and the Index type. If none
                // exists, FirstOrDefault returns null and reading its register id throws
                // NullReferenceException when the identity is built.
                FenviDor.Hmi.FormulaLibrary.IFormulaRegister indexRegister = ((FenviDor.Hmi.FormulaLibrary.IReadonlyFormulaService) GetFormulaService(GetServices(b))).FormulaRegisters.FirstOrDefault<FenviDor.Hmi.FormulaLibrary.IFormulaRegister>(x => x.Key.Id == GetRecipeId(GetActionAddress(action)) && x.Key.RegisterType == FenviDor.Hmi.FormulaLibrary.FormulaRegisterType.Index);
                ((FenviDor.Hmi.Models.Address.AddressRawData) GetAddressRaw(address)).RegisterId = new FenviDor.Hmi.Device.Configuration.RegisterIdentity(GetRegisterId(indexRegister), GetAddressWidth(indexRegister));
                // Rebuilds FormulaDataInfos for this formula so the lookup below searches only its
                // flattened items; the lookup must come after this call.
                LoadFormulaData(formulaRegister.Id, b);
                // Matches the action's RecipeDataId against child Ids. CollectFormulaData copies
                // the parent item's Id into every child, so for a data group several entries share
                // one Id and FirstOrDefault takes the first one, the element with index 0.
                FenviDor.HMI.Formula.FormulaDataInfo formulaData = FormulaDataInfos.FirstOrDefault<FenviDor.HMI.Formula.FormulaDataInfo>(x => x.Id == ((FenviDor.Hmi.Models.Address.AddressData) GetActionAddress(action)).RecipeDataId);
                // A null match or any non-Bool type skips this block, leaving the Index-register
                // binding made above in place.
                if (formulaData != null && GetDataType(formulaData) == FenviDor.Hmi.DataType.Bool)
                {
                    // Bool data is re-keyed to the FormulaData register type with SubAddress 0. It
                    // keeps the MainAddress parsed above and the same recipe device.
                    formulaRegister = new FenviDor.Hmi.FormulaLibrary.FormulaRegisterKey(GetRecipeId(address), FenviDor.Hmi.FormulaLibrary.FormulaRegisterType.FormulaData);
                    ((FenviDor.Hmi.Models.Address.AddressRawData) GetAddressRaw(address)).DeviceId = GetDeviceId(device);
                    ((FenviDor.Hmi.Models.Address.AddressRawData) GetAddressRaw(address)).FormulaRegisterId = formulaRegister;
                    SetSubAddress(GetAddressRaw(address), 0U);
                    // Same lookup as for the Index register, but for the FormulaData type; a
                    // missing register again throws NullReferenceException when its id is read.
                    FenviDor.Hmi.FormulaLibrary.IFormulaRegister dataRegister = ((FenviDor.Hmi.FormulaLibrary.IReadonlyFormulaService) GetFormulaService(GetServices(b))).FormulaRegisters.FirstOrDefault<FenviDor.Hmi.FormulaLibrary.IFormulaRegister>(x => x.Key.Id == GetRecipeId(GetActionAddress(action)) && x.Key.RegisterType == FenviDor.Hmi.FormulaLibrary.FormulaRegisterType.FormulaData);
                    ((FenviDor.Hmi.Models.Address.AddressRawData) GetAddressRaw(address)).RegisterId = new FenviDor.Hmi.Device.Configuration.RegisterIdentity(GetRegisterId(dataRegister), GetAddressWidth(dataRegister));
                    // The formula Bool case returns the result of
                    // OperFactory.ConvertOperValueChangedFunction on the rebound address and never
                    // reaches the function-type switch.
                    return (FenviDor.Build.Common.Structs.Oper) DispatchOperation(address, b);
                }
            }
            // Each function type maps to one builder through a Create* forwarder. Increase builds
            // with BuildManualOperation, Decrease with BuildManualLoopOperation, Subtract with
            // BuildAutoLoopOperation and Add with BuildAutoOperation.
            switch (GetFuncType(GetUsage(action)))
            {
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.ASCII:
                    return (FenviDor.Build.Common.Structs.Oper) CreateConstSetOperation(action, b);
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Increase:
                    return (FenviDor.Build.Common.Structs.Oper) CreateManualDirectOperation(action, b);
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Bitwise:
                    return (FenviDor.Build.Common.Structs.Oper) CreateBitwiseOperation(action, b);
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Constant:
                    return (FenviDor.Build.Common.Structs.Oper) CreateConstOperation(action, b);
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Subtract:
                    return (FenviDor.Build.Common.Structs.Oper) CreateAutoOperation(action, b);
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Add:
                    return (FenviDor.Build.Common.Structs.Oper) CreateAutoCaculateOperation(action, b);
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Logic:
                    return (FenviDor.Build.Common.Structs.Oper) CreateLogicOperation(action, b);
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Decrease:
                    return (FenviDor.Build.Common.Structs.Oper) CreateManualCaculateOperation(action, b);
                default:
                    // A function type outside the eight handled cases throws
                    // InvalidOperationException. Its message is a fixed prefix followed by the
                    // enum value's ToString text.
                    throw new InvalidOperationException((string) ConcatStrings("SwitchWordFuncType数据异常", GetFuncType(GetUsage(action)).ToString()));
            }
        }

        /// <summary>
        /// Used for the ASCII function type. Unlike BuildConstOperation, it converts the constant
        /// as DataType.String whatever the address's own type is. It also passes the ConstSet
        /// encoding's IsUnicode and IsExchangedHighAndLowBit flags to the converter instead of
        /// false, false.
        /// </summary>
        private static FenviDor.Build.Common.Structs.Oper BuildStringConstOperation(
          this object a,
          object b)
        {
            object services = GetServices(b);
            FenviDor.Build.Common.Structs.Oper oper = new FenviDor.Build.Common.Structs.Oper();
            // Same base value as BuildConstOperation; no mode bits are added for string constants.
            oper._flag = 257U;
            oper._prm[0] = VariableValueConversion.VariableConverter.ConvertVariableData(GetConstSetData(GetConstSet(GetUsage(a))), FenviDor.Hmi.DataType.String, GetDataService(services), GetDeviceService(services), GetConfigService(services), GetProjectService(services), GetStateService(services), IsUnicodeEncoding(GetEncoding(GetConstSet(GetUsage(a)))), IsHighLowBitExchanged(GetEncoding(GetConstSet(GetUsage(a)))));
            // The five service arguments are passed in the same fixed order by every builder, both
            // to tLFZMMXjVV and to ConvertVariableData, and each builder passes false as the last
            // argument here.
            oper._obj = AddressCompiler.RegisterCompiler.tLFZMMXjVV(GetActionAddress(a), GetDataService(services), GetDeviceService(services), GetConfigService(services), GetProjectService(services), GetStateService(services), false);
            return oper;
        }

        /// <summary>
        /// Used for Increase. The base 259 with 65536 ORed in gives 65795 before
        /// ApplyManualOperands may add a loop-direction bit. For ForwardLoop the final value is
        /// 65795 | 2097152 = 2162947.
        /// </summary>
        private static FenviDor.Build.Common.Structs.Oper BuildManualOperation(
          this object a,
          object b)
        {
            object services = GetServices(b);
            FenviDor.Build.Common.Structs.Oper oper = new FenviDor.Build.Common.Structs.Oper();
            oper._flag = 259U;
            oper._flag |= 65536U;
            FenviDor.Hmi.DataType? dataType = ((FenviDor.Hmi.Models.Address.AddressData) GetActionAddress(a)).DataType;
            // Operands need the address's data type for conversion. With no DataType set, _prm
            // keeps whatever the new Oper holds and only _flag and _obj are filled.
            if (dataType.HasValue)
                AssignManualOperands(GetManualCalculate(GetUsage(a)), oper, dataType.Value, b);
            oper._obj = AddressCompiler.RegisterCompiler.tLFZMMXjVV(GetActionAddress(a), GetDataService(services), GetDeviceService(services), GetConfigService(services), GetProjectService(services), GetStateService(services), false);
            return oper;
        }

        /// <summary>
        /// Used for Decrease. It differs from BuildManualOperation only in ORing 131072 instead of
        /// 65536 (259 | 131072 = 131331) and in filling operands through ApplyManualLoopOperands.
        /// </summary>
        private static FenviDor.Build.Common.Structs.Oper BuildManualLoopOperation(
          this object a,
          object b)
        {
            object services = GetServices(b);
            FenviDor.Build.Common.Structs.Oper oper = new FenviDor.Build.Common.Structs.Oper();
            oper._flag = 259U;
            oper._flag |= 131072U;
            FenviDor.Hmi.DataType? dataType = ((FenviDor.Hmi.Models.Address.AddressData) GetActionAddress(a)).DataType;
            if (dataType.HasValue)
                AssignManualLoopOperands(GetManualCalculate(GetUsage(a)), oper, dataType.Value, b);
            oper._obj = AddressCompiler.RegisterCompiler.tLFZMMXjVV(GetActionAddress(a), GetDataService(services), GetDeviceService(services), GetConfigService(services), GetProjectService(services), GetStateService(services), false);
            return oper;
        }

        /// <summary>
        /// Base flag 258. SwitchBitwiseMode.Add ORs 65536 and Subtract ORs 131072, while any other
        /// mode keeps 258. The address data type plays no part here.
        /// </summary>
        private static FenviDor.Build.Common.Structs.Oper BuildBitwiseOperation(
          this object a,
          object b)
        {
            object services = GetServices(b);
            FenviDor.Build.Common.Structs.Oper oper = new FenviDor.Build.Common.Structs.Oper();
            oper._flag = 258U;
            FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitwiseMode bitwiseMode = GetBitwiseMode(GetBitCalculate(GetUsage(a)));
            if (bitwiseMode == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitwiseMode.Add)
                oper._flag |= 65536U;
            else if (bitwiseMode == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitwiseMode.Subtract)
                oper._flag |= 131072U;
            // ConvertToUInt returns its argument unchanged, so the bit digit reaches UIntToVar as
            // is; a digit of 3 becomes the unsigned constant 3 in _prm[0].
            oper._prm[0] = (FenviDor.Build.Common.Structs.Var) CreateConstant(ConvertToUInt(GetBitwiseDigit(GetBitCalculate(GetUsage(a)))));
            oper._obj = AddressCompiler.RegisterCompiler.tLFZMMXjVV(GetActionAddress(a), GetDataService(services), GetDeviceService(services), GetConfigService(services), GetProjectService(services), GetStateService(services), false);
            return oper;
        }

        /// <summary>
        /// Used for the Constant function type. The constant is converted to the address's own
        /// DataType with both encoding flags false; when DataType is null, _prm[0] is not set.
        /// </summary>
        public static FenviDor.Build.Common.Structs.Oper BuildConstOperation(
          this object a,
          object b)
        {
            object services = GetServices(b);
            FenviDor.Build.Common.Structs.Oper oper = new FenviDor.Build.Common.Structs.Oper();
            oper._flag = 257U;
            oper._obj = AddressCompiler.RegisterCompiler.tLFZMMXjVV(GetActionAddress(a), GetDataService(services), GetDeviceService(services), GetConfigService(services), GetProjectService(services), GetStateService(services), false);
            FenviDor.Hmi.DataType? dataType = ((FenviDor.Hmi.Models.Address.AddressData) GetActionAddress(a)).DataType;
            if (dataType.HasValue)
                oper._prm[0] = VariableValueConversion.VariableConverter.ConvertVariableData(GetConstSetData(GetConstSet(GetUsage(a))), dataType.Value, GetDataService(services), GetDeviceService(services), GetConfigService(services), GetProjectService(services), GetStateService(services), false, false);
            return oper;
        }

        /// <summary>
        /// Used for Subtract. The flag is 259 | 131072, plus 1048576 when the action runs
        /// immediately. Operands come from the auto data's nested ManualCaculate through
        /// ApplyManualLoopOperands, so the slot layout matches BuildManualLoopOperation.
        /// </summary>
        private static FenviDor.Build.Common.Structs.Oper BuildAutoLoopOperation(
          this object a,
          object b)
        {
            object services = GetServices(b);
            FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.AutoCaculateOperationData data = (FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.AutoCaculateOperationData) GetAutoCalculate(GetUsage(a));
            FenviDor.Build.Common.Structs.Oper oper = new FenviDor.Build.Common.Structs.Oper();
            oper._flag = 259U;
            oper._flag |= 131072U;
            // An immediate action sets the extra bit and forces _delayTm to 0, so LagTime is
            // ignored. Example: not immediate, with LagTime 500 and ExecutionTime 2000, gives
            // _flag 131331, _delayTm 500 and _exeTm 2000.
            if (IsImmediatelyAfterAction(data))
                oper._flag |= 1048576U;
            FenviDor.Hmi.DataType? dataType = ((FenviDor.Hmi.Models.Address.AddressData) GetActionAddress(a)).DataType;
            if (dataType.HasValue)
                AssignManualLoopOperands(GetAutoManualCalculate(data), oper, dataType.Value, b);
            oper._delayTm = IsImmediatelyAfterAction(data) ? 0U : ConvertIntToUInt(GetLagTime(data));
            oper._exeTm = ConvertIntToUInt(GetExecutionTime(data));
            oper._obj = AddressCompiler.RegisterCompiler.tLFZMMXjVV(GetActionAddress(a), GetDataService(services), GetDeviceService(services), GetConfigService(services), GetProjectService(services), GetStateService(services), false);
            return oper;
        }

        /// <summary>
        /// Used for Add. Same as BuildAutoLoopOperation except for the 65536 bit and the use of
        /// ApplyManualOperands. Example: immediate with ExecutionTime 100 gives _flag 259 | 65536 |
        /// 1048576 = 1114371, _delayTm 0 and _exeTm 100.
        /// </summary>
        private static FenviDor.Build.Common.Structs.Oper BuildAutoOperation(
          this object a,
          object b)
        {
            object services = GetServices(b);
            FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.AutoCaculateOperationData data = (FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.AutoCaculateOperationData) GetAutoCalculate(GetUsage(a));
            FenviDor.Build.Common.Structs.Oper oper = new FenviDor.Build.Common.Structs.Oper();
            oper._flag = 259U;
            oper._flag |= 65536U;
            if (IsImmediatelyAfterAction(data))
                oper._flag |= 1048576U;
            FenviDor.Hmi.DataType? dataType = ((FenviDor.Hmi.Models.Address.AddressData) GetActionAddress(a)).DataType;
            if (dataType.HasValue)
                AssignManualOperands(GetAutoManualCalculate(GetAutoCalculate(GetUsage(a))), oper, dataType.Value, b);
            oper._delayTm = IsImmediatelyAfterAction(data) ? 0U : ConvertIntToUInt(GetLagTime(data));
            oper._exeTm = ConvertIntToUInt(GetExecutionTime(data));
            oper._obj = AddressCompiler.RegisterCompiler.tLFZMMXjVV(GetActionAddress(a), GetDataService(services), GetDeviceService(services), GetConfigService(services), GetProjectService(services), GetStateService(services), false);
            return oper;
        }

        /// <summary>
        /// The logic mode selects one value ORed into the base 259: AND 196608, OR 262144, XOR
        /// 327680, NOT 393216. These are 3, 4, 5 and 6 times 65536, so AND gives 196867 and sets
        /// both the 65536 and 131072 bits the other builders use. A mode outside the four adds
        /// nothing.
        /// </summary>
        private static FenviDor.Build.Common.Structs.Oper BuildLogicOperation(
          this object a,
          object b)
        {
            object services = GetServices(b);
            FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.LogicCaculateOperationData data = (FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.LogicCaculateOperationData) GetLogicCalculate(GetUsage(a));
            FenviDor.Build.Common.Structs.Oper oper = new FenviDor.Build.Common.Structs.Oper();
            oper._flag = 259U;
            switch (GetLogicMode(data))
            {
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchLogicMode.AND:
                    oper._flag |= 196608U;
                    break;
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchLogicMode.OR:
                    oper._flag |= 262144U;
                    break;
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchLogicMode.XOR:
                    oper._flag |= 327680U;
                    break;
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchLogicMode.NOT:
                    oper._flag |= 393216U;
                    break;
            }
            // NOT takes no operand. _prm[0] gets the converted LogicData only for the other modes
            // and only when the address has a DataType.
            if (GetLogicMode(data) != FenviDor.Hmi.Components.Parts.SwitchPart.SwitchLogicMode.NOT)
            {
                FenviDor.Hmi.DataType? dataType = ((FenviDor.Hmi.Models.Address.AddressData) GetActionAddress(a)).DataType;
                if (dataType.HasValue)
                    oper._prm[0] = VariableValueConversion.VariableConverter.ConvertVariableData(GetLogicData(data), dataType.Value, GetDataService(services), GetDeviceService(services), GetConfigService(services), GetProjectService(services), GetStateService(services), false, false);
            }
            oper._obj = AddressCompiler.RegisterCompiler.tLFZMMXjVV(GetActionAddress(a), GetDataService(services), GetDeviceService(services), GetConfigService(services), GetProjectService(services), GetStateService(services), false);
            return oper;
        }

        /// <summary>
        /// Fills operands for the Increase and Add builders, converting each to data type c with
        /// services taken from context f. _prm[0] is always the pulse width and _prm[2] always the
        /// upper limit. ForwardLoop or ReverseLoop also ORs 2097152 or 4194304 into _flag and sets
        /// _prm[1] to the lower limit; any other direction leaves _prm[1] unset and the flag
        /// unchanged.
        /// </summary>
        private static void ApplyManualOperands(object a, object b, FenviDor.Hmi.DataType c, object f)
        {
            object services = GetServices(f);
            FenviDor.Build.Common.Structs.Oper oper = (FenviDor.Build.Common.Structs.Oper) b;
            FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.LoopDirectionType direction = GetLoopDirection(a);
            if (direction == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.LoopDirectionType.ForwardLoop)
            {
                oper._flag = oper._flag | 2097152U;
                oper._prm[1] = VariableValueConversion.VariableConverter.ConvertVariableData(GetLowerLimit(a), c, GetDataService(services), GetDeviceService(services), GetConfigService(services), GetProjectService(services), GetStateService(services), false, false);
            }
            else if (direction == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.LoopDirectionType.ReverseLoop)
            {
                oper._flag = oper._flag | 4194304U;
                oper._prm[1] = VariableValueConversion.VariableConverter.ConvertVariableData(GetLowerLimit(a), c, GetDataService(services), GetDeviceService(services), GetConfigService(services), GetProjectService(services), GetStateService(services), false, false);
            }
            oper._prm[0] = VariableValueConversion.VariableConverter.ConvertVariableData(GetPluseWith(a), c, GetDataService(services), GetDeviceService(services), GetConfigService(services), GetProjectService(services), GetStateService(services), false, false);
            oper._prm[2] = VariableValueConversion.VariableConverter.ConvertVariableData(GetUpperLimit(a), c, GetDataService(services), GetDeviceService(services), GetConfigService(services), GetProjectService(services), GetStateService(services), false, false);
        }

        /// <summary>
        /// Counterpart of ApplyManualOperands for the Decrease and Subtract builders, with the
        /// limit slots swapped. _prm[1] is always the lower limit, and _prm[2] holds the upper
        /// limit only for ForwardLoop or ReverseLoop, which OR in the same 2097152 or 4194304 bits.
        /// _prm[0] is the pulse width in both methods.
        /// </summary>
        private static void ApplyManualLoopOperands(object a, object b, FenviDor.Hmi.DataType c, object f)
        {
            object services = GetServices(f);
            FenviDor.Build.Common.Structs.Oper oper = (FenviDor.Build.Common.Structs.Oper) b;
            FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.LoopDirectionType direction = GetLoopDirection(a);
            if (direction == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.LoopDirectionType.ForwardLoop)
            {
                oper._flag = oper._flag | 2097152U;
                oper._prm[2] = VariableValueConversion.VariableConverter.ConvertVariableData(GetUpperLimit(a), c, GetDataService(services), GetDeviceService(services), GetConfigService(services), GetProjectService(services), GetStateService(services), false, false);
            }
            else if (direction == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.LoopDirectionType.ReverseLoop)
            {
                oper._flag = oper._flag | 4194304U;
                oper._prm[2] = VariableValueConversion.VariableConverter.ConvertVariableData(GetUpperLimit(a), c, GetDataService(services), GetDeviceService(services), GetConfigService(services), GetProjectService(services), GetStateService(services), false, false);
            }
            oper._prm[0] = VariableValueConversion.VariableConverter.ConvertVariableData(GetPluseWith(a), c, GetDataService(services), GetDeviceService(services), GetConfigService(services), GetProjectService(services), GetStateService(services), false, false);
            oper._prm[1] = VariableValueConversion.VariableConverter.ConvertVariableData(GetLowerLimit(a), c, GetDataService(services), GetDeviceService(services), GetConfigService(services), GetProjectService(services), GetStateService(services), false, false);
        }

        /// <summary>
        /// Flattens the formula with Id a into FormulaDataInfos: one child per plain item and one
        /// per element of each data group. The formula is fetched through the static
        /// HmiServices.ProjectService's current project, not through the build context. Each
        /// child's AddressRawNumber is the previous child's raw number plus the previous length, so
        /// raw numbers accumulate in list order across plain items and groups alike.
        /// </summary>
        private static void CollectFormulaData(Guid a, object b)
        {
            // Guid a is turned into text and parsed back with Guid.Parse, which yields the same
            // Guid.
            FenviDor.Hmi.FormulaLibrary.IFormulaInfo formula = (FenviDor.Hmi.FormulaLibrary.IFormulaInfo) GetFormula3(GetFormulaServiceOf(GetProjectServices(GetCurrentProject(GetHmiProjectService()))), ParseGuid(a.ToString()));
            // The list is replaced before the null check, so an unknown formula leaves it empty
            // and BuildOperation's lookup finds nothing.
            FormulaDataInfos = new List<FenviDor.HMI.Formula.FormulaDataInfo>();
            if (formula == null)
                return;
            // This stays 0 unless the formula's data property is a FormulaDataPropertyInfo. Only a value of
            // 1 replaces the default command address with the configured one.
            int disContinNumber = 0;
            // This default is the base for group element names whenever disContinNumber is
            // non-zero. A property value other than 0 or 1 therefore names group elements from
            // this default rather than the configured address.
            FenviDor.Models.HMI.AddressInfo commandAddress = (FenviDor.Models.HMI.AddressInfo) CreateAddressInfo();
            if (GetDataProperty(formula) is FenviDor.HMI.Formula.FormulaDataPropertyInfo)
            {
                FenviDor.HMI.Formula.FormulaDataPropertyInfo property = GetDataProperty(formula) as FenviDor.HMI.Formula.FormulaDataPropertyInfo;
                disContinNumber = GetPropertyDisContinNumber(property);
                if (disContinNumber == 1)
                    commandAddress = (FenviDor.Models.HMI.AddressInfo) GetCommandOperationAddress(property);
            }
            // serial counts every child across the whole formula, starting at 1. rawOffset and
            // length carry the previous child's raw number and size into the next. Example: plain
            // items of StringLength 2 and 4 get raw numbers 0 and 2, and a following item gets 6.
            int serial = 0;
            int rawOffset = 0;
            int length = 0;
            // Entries that are not FormulaDataInfo are skipped and do not advance serial.
            foreach (FenviDor.Hmi.Formula.IFormulaDataModel model in ((FenviDor.Hmi.Formula.IFormulaDataPropertyModel) GetDataProperty(formula)).FormulaDataInfos)
            {
                FenviDor.HMI.Formula.FormulaDataInfo data = model as FenviDor.HMI.Formula.FormulaDataInfo;
                if (data == null)
                    continue;
                // A plain item yields one child with UnionKey "{Id}_{serial}" and IndexAddress
                // "{IndexAddress}_{raw}"; serial 3 with raw number 6 gives a key ending "_3" and
                // an index address ending "_6".
                if (!IsDataGroup(data))
                {
                    ++serial;
                    FenviDor.HMI.Formula.FormulaDataInfo child = (FenviDor.HMI.Formula.FormulaDataInfo) CreateChildFormulaData();
                    SetSerialNumber(child, serial);
                    SetFormulaId(child, GetFormulaId(data));
                    SetUnionKey(child, ConcatKey(GetFormulaId(data).ToString(), "_", serial.ToString()));
                    SetAddressNum(child, GetAddressNum(data));
                    SetFormulaName(child, GetFormulaName(data));
                    SetDisContinNumber(child, GetDisContinNumber(data));
                    SetIndexAddress(child, FormatKey("{0}_{1}", GetIndexAddress(data), length + rawOffset));
                    SetDataType(child, GetDataType(data));
                    SetIsDataGroup(child, false);
                    SetAddressRawNumber(child, length + rawOffset);
                    // length is updated only after the raw number is set, because that raw number
                    // must use the previous item's length.
                    length = GetStringLength(data);
                    rawOffset = GetAddressRawNumber(child);
                    // With a non-zero disContinNumber the item's own AddressName is copied;
                    // otherwise the name is the abbreviation of the item's Address at offset 0.
                    if (disContinNumber != 0)
                        SetAddressName(child, GetAddressName(data));
                    else
                        SetAddressName(child, GetRegAbbreviation3(GetFormulaAddress(data), 0U));
                    FormulaDataInfos.Add(child);
                    continue;
                }
                // Multiplying by GroupLength and dividing by it again gives back StringLength, so
                // each element advances the raw number by StringLength. A GroupLength of 0 on the
                // item makes that division throw DivideByZeroException once the loop runs.
                // Example: after raw number 6 with length 4, a group of StringLength 2 and three
                // elements gets 10, 12 and 14.
                int groupSize = GetStringLength(data) * GetGroupLength(data);
                // The loop count is read through IFormulaDataModel.GroupLength, while the size
                // arithmetic uses FormulaDataInfo.GroupLength.
                for (int index = 0; index < GetModelGroupLength(model); ++index)
                {
                    ++serial;
                    FenviDor.HMI.Formula.FormulaDataInfo child = (FenviDor.HMI.Formula.FormulaDataInfo) CreateChildFormulaData();
                    SetFormulaId(child, GetFormulaId(data));
                    // UnionKey is "{Id}_{index}_{serial}" and Name gets "[index]" appended.
                    // Element 1 of an item named "Speed" with serial 5 gets a key ending "_1_5"
                    // and the name "Speed[1]".
                    SetUnionKey(child, ConcatUnionParts(new string[5]
                    {
                        GetFormulaId(data).ToString(),
                        "_",
                        index.ToString(),
                        "_",
                        serial.ToString()
                    }));
                    SetAddressNum(child, GetAddressNum(data));
                    SetSerialNumber(child, serial);
                    SetFormulaName(child, ConcatStrings(GetFormulaName(data), FormatString("[{0}]", index)));
                    SetDisContinNumber(child, GetDisContinNumber(data));
                    // IndexAddress inserts the element index between the item's IndexAddress and
                    // the raw number: "{IndexAddress}_{index}_{raw}".
                    SetIndexAddress(child, FormatIndexString("{0}_{1}_{2}", GetIndexAddress(data), index, length + rawOffset));
                    SetIsDataGroup(child, true);
                    SetAddressRawNumber(child, length + rawOffset);
                    length = groupSize / GetGroupLength(data);
                    rawOffset = GetAddressRawNumber(child);
                    // Element names step by the data type's word count. With disContinNumber 0 the
                    // offset is wordCount * index from the item's Address, so a two-word type at
                    // index 3 gives offset 6. Otherwise it is AdressNum + wordCount * index from
                    // the command address, so AdressNum 100 gives 106.
                    if (disContinNumber != 0)
                        SetAddressName(child, GetRegAbbreviation3(commandAddress, ConvertIntToUInt(GetAddressNum(data) + GetWordCount(GetDataType(data)) * index)));
                    else
                        SetAddressName(child, GetRegAbbreviation3(GetFormulaAddress(data), ConvertIntToUInt(GetWordCount(GetDataType(data)) * index)));
                    SetDataType(child, GetDataType(data));
                    FormulaDataInfos.Add(child);
                }
            }
        }

        internal static object GetActionAddress(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.WordSwitchActionData) a).Address;
        }

        internal static bool IsFormulaAddress(object a)
        {
            return ((FenviDor.Hmi.Models.Address.AddressData) a).IsFormula;
        }

        internal static object GetServices(object a)
        {
            return ((BuildContexts.IBuildContext) a).Services;
        }

        /// <summary>
        /// Returns the container's HmiProjectService(). BuildOperation reads its Devices through
        /// IReadonlyDeviceService, and every builder passes it in the second service slot.
        /// </summary>
        internal static object GetDeviceService(object a)
        {
            return ((BuildServices.HmiServiceContainer) a).HmiProjectService();
        }

        internal static object GetAddressRaw(object a)
        {
            return ((FenviDor.Hmi.Models.Address.AddressData) a).Raw;
        }

        internal static Guid GetDeviceId(object a)
        {
            return ((FenviDor.Hmi.Device.IDevice) a).Id;
        }

        internal static Guid GetRecipeId(object a)
        {
            return ((FenviDor.Hmi.Models.Address.AddressData) a).RecipeId;
        }

        internal static object GetRecipeAddress(object a)
        {
            return ((FenviDor.Hmi.Models.Address.AddressData) a).RecipeAddress;
        }

        internal static object SplitString(object a, object b)
        {
            return ((string) a).Split((char[]) b);
        }

        /// <summary>
        /// Convert.ToUInt32(string) returns 0 for null and throws FormatException or
        /// OverflowException for text that is not a valid uint, such as "" or "-1".
        /// </summary>
        internal static uint ParseUInt(object a)
        {
            return Convert.ToUInt32((string) a);
        }

        internal static void SetMainAddress(object a, uint b)
        {
            ((FenviDor.Hmi.Models.Address.AddressRawData) a).MainAddress = b;
        }

        /// <summary>
        /// Returns the container's ProjectSettingsService(); BuildOperation reads its
        /// FormulaRegisters through IReadonlyFormulaService.
        /// </summary>
        internal static object GetFormulaService(object a)
        {
            return ((BuildServices.HmiServiceContainer) a).ProjectSettingsService();
        }

        internal static uint GetRegisterId(object a)
        {
            return ((FenviDor.Hmi.Device.Configuration.IRegister) a).RegisterId;
        }

        internal static FenviDor.Hmi.Device.Configuration.AddressWidthType GetAddressWidth(
          object a)
        {
            return ((FenviDor.Hmi.Device.Configuration.IRegister) a).AddressWidth;
        }

        /// <summary>
        /// Returns nothing; the caller reads the result from FormulaDataInfos afterwards.
        /// </summary>
        internal static void LoadFormulaData(Guid a, object b)
        {
            CollectFormulaData(a, b);
        }

        internal static FenviDor.Hmi.DataType GetDataType(object a)
        {
            return ((FenviDor.HMI.Formula.FormulaDataInfo) a).DataType;
        }

        internal static void SetSubAddress(object a, uint b)
        {
            ((FenviDor.Hmi.Models.Address.AddressRawData) a).SubAddress = b;
        }

        /// <summary>
        /// The result is cast to Oper by BuildOperation, so the factory must return an Oper for
        /// this call to succeed.
        /// </summary>
        internal static object DispatchOperation(object a, object b)
        {
            return OperationBuilders.OperFactory.ConvertOperValueChangedFunction(a, b);
        }

        internal static object GetUsage(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.WordSwitchActionData) a).Usage;
        }

        internal static FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWordFuncType GetFuncType(
          object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.WordSwitchActionUsageData) a).FuncType;
        }

        internal static object CreateConstSetOperation(object a, object b)
        {
            return BuildStringConstOperation(a, b);
        }

        internal static object CreateManualDirectOperation(object a, object b)
        {
            return BuildManualOperation(a, b);
        }

        internal static object CreateBitwiseOperation(object a, object b)
        {
            return BuildBitwiseOperation(a, b);
        }

        internal static object CreateConstOperation(object a, object b)
        {
            return BuildConstOperation(a, b);
        }

        internal static object CreateAutoOperation(object a, object b)
        {
            return BuildAutoLoopOperation(a, b);
        }

        internal static object CreateAutoCaculateOperation(object a, object b)
        {
            return BuildAutoOperation(a, b);
        }

        internal static object CreateLogicOperation(object a, object b)
        {
            return BuildLogicOperation(a, b);
        }

        internal static object CreateManualCaculateOperation(object a, object b)
        {
            return BuildManualLoopOperation(a, b);
        }

        internal static object ConcatStrings(object a, object b)
        {
            return string.Concat((string) a, (string) b);
        }

        internal static object GetConstSet(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.WordSwitchActionUsageData) a).ConstSet;
        }

        internal static object GetConstSetData(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.ConstSetOperationData) a).ConstSet;
        }

        /// <summary>
        /// GetDataService, GetConfigService, GetProjectService and GetStateService return
        /// RegisterTableService(), AddressLabelService(), DeviceTagLibraryService() and
        /// SessionCache(). With GetDeviceService they make up the five service arguments each
        /// builder passes, in the order data, device, config, project, state.
        /// </summary>
        internal static object GetDataService(object a)
        {
            return ((BuildServices.HmiServiceContainer) a).RegisterTableService();
        }

        internal static object GetConfigService(object a)
        {
            return ((BuildServices.HmiServiceContainer) a).AddressLabelService();
        }

        internal static object GetProjectService(object a)
        {
            return ((BuildServices.HmiServiceContainer) a).DeviceTagLibraryService();
        }

        internal static object GetStateService(object a)
        {
            return ((BuildServices.HmiServiceContainer) a).SessionCache();
        }

        internal static object GetEncoding(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.ConstSetOperationData) a).Encoding;
        }

        internal static bool IsUnicodeEncoding(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Common.Encoding.EncodingData) a).IsUnicode;
        }

        internal static bool IsHighLowBitExchanged(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Common.Encoding.EncodingData) a).IsExchangedHighAndLowBit;
        }

        internal static object GetManualCalculate(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.WordSwitchActionUsageData) a).ManualCaculate;
        }

        internal static void AssignManualOperands(object a, object b, FenviDor.Hmi.DataType c, object f)
        {
            ApplyManualOperands(a, b, c, f);
        }

        internal static void AssignManualLoopOperands(object a, object b, FenviDor.Hmi.DataType c, object f)
        {
            ApplyManualLoopOperands(a, b, c, f);
        }

        internal static object GetBitCalculate(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.WordSwitchActionUsageData) a).BitCaculate;
        }

        internal static FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitwiseMode GetBitwiseMode(
          object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.BitCaculateOperationData) a).BitwiseMode;
        }

        internal static uint GetBitwiseDigit(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.BitCaculateOperationData) a).BitwiseDigit;
        }

        /// <summary>
        /// Convert.ToUInt32(uint) returns its argument unchanged and cannot fail.
        /// </summary>
        internal static uint ConvertToUInt(uint a)
        {
            return Convert.ToUInt32(a);
        }

        internal static object CreateConstant(uint a)
        {
            return Torvoto.Encoding.Conversion.VarFactory.UIntToVar(a);
        }

        internal static object GetAutoCalculate(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.WordSwitchActionUsageData) a).AutoCaculate;
        }

        internal static bool IsImmediatelyAfterAction(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.AutoCaculateOperationData) a).ImmediatelyAfterAction;
        }

        internal static object GetAutoManualCalculate(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.AutoCaculateOperationData) a).ManualCaculate;
        }

        internal static int GetLagTime(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.AutoCaculateOperationData) a).LagTime;
        }

        /// <summary>
        /// Convert.ToUInt32(int) throws OverflowException for negative input such as -1. A LagTime,
        /// ExecutionTime or name offset below 0 therefore fails the build, while 0 and positive
        /// values pass through.
        /// </summary>
        internal static uint ConvertIntToUInt(int a)
        {
            return Convert.ToUInt32(a);
        }

        internal static int GetExecutionTime(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.AutoCaculateOperationData) a).ExecutionTime;
        }

        internal static object GetLogicCalculate(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.WordSwitchActionUsageData) a).LogicCaculate;
        }

        internal static FenviDor.Hmi.Components.Parts.SwitchPart.SwitchLogicMode GetLogicMode(
          object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.LogicCaculateOperationData) a).LogicMode;
        }

        internal static object GetLogicData(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.LogicCaculateOperationData) a).LogicData;
        }

        internal static FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.LoopDirectionType GetLoopDirection(
          object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.ManualCaculateOperationData) a).LoopDirection;
        }

        internal static object GetLowerLimit(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.ManualCaculateOperationData) a).LowerLimit;
        }

        internal static object GetPluseWith(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.ManualCaculateOperationData) a).PluseWith;
        }

        internal static object GetUpperLimit(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.ManualCaculateOperationData) a).UpperLimit;
        }

        /// <summary>
        /// CollectFormulaData goes through this static service and its CurrentProject, so it needs
        /// a non-null current project; a null one throws NullReferenceException when Services is
        /// read.
        /// </summary>
        internal static object GetHmiProjectService()
        {
            return FenviDor.Hmi.Services.HmiServices.ProjectService;
        }

        internal static object GetCurrentProject(object a)
        {
            return ((FenviDor.Hmi.Project.IHmiProjectService) a).CurrentProject;
        }

        internal static object GetProjectServices(object a)
        {
            return ((FenviDor.Hmi.Project.IHmiProject) a).Services;
        }

        internal static object GetFormulaServiceOf(object a)
        {
            return ((FenviDor.Hmi.Services.FsServiceContainer) a).FormulaService;
        }

        internal static Guid ParseGuid(object a)
        {
            return Guid.Parse((string) a);
        }

        internal static object GetFormula3(object a, Guid b)
        {
            return ((FenviDor.Hmi.FormulaLibrary.IFormulaService) a).GetFormula(b);
        }

        internal static object CreateAddressInfo()
        {
            return FenviDor.Models.HMI.AddressInfo.CreateAsChild();
        }

        internal static object GetDataProperty(object a)
        {
            return ((FenviDor.Hmi.FormulaLibrary.IFormulaInfo) a).DataProperty;
        }

        internal static int GetPropertyDisContinNumber(object a)
        {
            return ((FenviDor.HMI.Formula.FormulaDataPropertyInfo) a).DisContinNumber;
        }

        internal static object GetCommandOperationAddress(object a)
        {
            return ((FenviDor.HMI.Formula.FormulaDataPropertyInfo) a).CommandOperationAddress;
        }

        internal static bool IsDataGroup(object a)
        {
            return ((FenviDor.HMI.Formula.FormulaDataInfo) a).IsDataGroup;
        }

        internal static int GetStringLength(object a)
        {
            return ((FenviDor.HMI.Formula.FormulaDataInfo) a).StringLength;
        }

        internal static int GetGroupLength(object a)
        {
            return ((FenviDor.HMI.Formula.FormulaDataInfo) a).GroupLength;
        }

        internal static object CreateChildFormulaData()
        {
            return FenviDor.HMI.Formula.FormulaDataInfo.CreateAsChild();
        }

        internal static Guid GetFormulaId(object a)
        {
            return ((FenviDor.HMI.Formula.FormulaDataInfo) a).Id;
        }

        internal static void SetFormulaId(object a, Guid b)
        {
            ((FenviDor.HMI.Formula.FormulaDataInfo) a).Id = b;
        }

        /// <summary>
        /// Joins the five-part array built for group elements into one UnionKey string.
        /// </summary>
        internal static object ConcatUnionParts(object a)
        {
            return string.Concat((string[]) a);
        }

        internal static void SetUnionKey(object a, object b)
        {
            ((FenviDor.HMI.Formula.FormulaDataInfo) a).UnionKey = (string) b;
        }

        internal static int GetAddressNum(object a)
        {
            return ((FenviDor.HMI.Formula.FormulaDataInfo) a).AdressNum;
        }

        internal static void SetAddressNum(object a, int b)
        {
            ((FenviDor.HMI.Formula.FormulaDataInfo) a).AdressNum = b;
        }

        internal static void SetSerialNumber(object a, int b)
        {
            ((FenviDor.HMI.Formula.FormulaDataInfo) a).SerialNumber = b;
        }

        internal static object GetFormulaName(object a)
        {
            return ((FenviDor.HMI.Formula.FormulaDataInfo) a).Name;
        }

        internal static object FormatString(object a, object b)
        {
            return string.Format((string) a, b);
        }

        internal static void SetFormulaName(object a, object b)
        {
            ((FenviDor.HMI.Formula.FormulaDataInfo) a).Name = (string) b;
        }

        internal static int GetDisContinNumber(object a)
        {
            return ((FenviDor.HMI.Formula.FormulaDataInfo) a).DisContinNumber;
        }

        internal static void SetDisContinNumber(object a, int b)
        {
            ((FenviDor.HMI.Formula.FormulaDataInfo) a).DisContinNumber = b;
        }

        internal static object GetIndexAddress(object a)
        {
            return ((FenviDor.HMI.Formula.FormulaDataInfo) a).IndexAddress;
        }

        internal static object FormatIndexString(object a, object b, object c, object f)
        {
            return string.Format((string) a, b, c, f);
        }

        internal static void SetIndexAddress(object a, object b)
        {
            ((FenviDor.HMI.Formula.FormulaDataInfo) a).IndexAddress = (string) b;
        }

        internal static void SetIsDataGroup(object a, bool b)
        {
            ((FenviDor.HMI.Formula.FormulaDataInfo) a).IsDataGroup = b;
        }

        internal static void SetAddressRawNumber(object a, int b)
        {
            ((FenviDor.HMI.Formula.FormulaDataInfo) a).AddressRawNumber = b;
        }

        internal static int GetAddressRawNumber(object a)
        {
            return ((FenviDor.HMI.Formula.FormulaDataInfo) a).AddressRawNumber;
        }

        /// <summary>
        /// Returns the word count of a data type; CollectFormulaData multiplies it by the group
        /// index to step element address offsets.
        /// </summary>
        internal static int GetWordCount(FenviDor.Hmi.DataType a)
        {
            return FenviDor.Hmi.DataTypeExtension.GetWordCount(a);
        }

        internal static object GetFormulaAddress(object a)
        {
            return ((FenviDor.HMI.Formula.FormulaDataInfo) a).Address;
        }

        /// <summary>
        /// CollectFormulaData uses this to generate every AddressName, except for plain items with
        /// a non-zero disContinNumber, which copy the item's name.
        /// </summary>
        internal static object GetRegAbbreviation3(object a, uint b)
        {
            return ((FenviDor.Models.HMI.AddressInfo) a).GetRegAbbreviation(b);
        }

        internal static void SetAddressName(object a, object b)
        {
            ((FenviDor.HMI.Formula.FormulaDataInfo) a).AddressName = (string) b;
        }

        internal static void SetDataType(object a, FenviDor.Hmi.DataType b)
        {
            ((FenviDor.HMI.Formula.FormulaDataInfo) a).DataType = b;
        }

        /// <summary>
        /// Read through the interface, unlike GetGroupLength, which reads the FormulaDataInfo
        /// property; CollectFormulaData takes its group loop count from this one.
        /// </summary>
        internal static int GetModelGroupLength(object a)
        {
            return ((FenviDor.Hmi.Formula.IFormulaDataModel) a).GroupLength;
        }

        internal static object ConcatKey(object a, object b, object c)
        {
            return string.Concat((string) a, (string) b, (string) c);
        }

        internal static object FormatKey(object a, object b, object c)
        {
            return string.Format((string) a, b, c);
        }

        internal static object GetAddressName(object a)
        {
            return ((FenviDor.HMI.Formula.FormulaDataInfo) a).AddressName;
        }
    }
}
