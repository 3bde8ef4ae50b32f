/*
 * Builds operations for bit-switch actions and turns a recipe address binding into a concrete
 * device address. The two extension methods each cast an action model passed as object, choose a
 * builder by its function type and return the result as Oper. GetFormulaAddressData finds the
 * binding's recipe through the current project's formula service. It expands the recipe's data
 * items, giving each group element its own entry, into numbered entries with union keys, and
 * returns the device address of the entry whose key matches the binding. Along the way it refills
 * the static list read through FormulaDataList with the entries it walked before that match.
 */
using Csla;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.HMI.Formula;
using FenviDor.Models.HMI;
using Ctsv4hSJmipaQ5L5dp;
using InstructionBuilders;
using System;
using System.Collections.Generic;

namespace FormulaSwitchBinding
{
    /// <summary>
    /// Holds only static members, so the replacement list below is one instance shared by every
    /// caller in the process.
    /// </summary>
    internal static class FormulaSwitchHelper
    {
        /// <summary>
        /// 按位操作地址替换项
        /// </summary>
        static List<FenviDor.HMI.Formula.FormulaDataInfo> formulaDataList;

        /// <summary>
        /// 开关量---位操作
        /// </summary>
        /// <param name="switchBitFunc"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public static Oper ApplySwitchBitFunc(this object switchBitFunc, object context)
        {
            // The cast throws InvalidCastException if the argument is not a SwitchBitFuncModel, so
            // the object-typed extension only works on that model.
            var model = (SwitchBitFuncModel)switchBitFunc;
            // Each of the six function types goes to its own InstructionFactory method; only the
            // two pulse kinds also pass PulseWidth.
            switch (model.FuncType)
            {
                case SwitchBitFuncType.Set:
                    return (Oper)InstructionFactory.CreateAddressWriteInstruction(model.Address, context);
                case SwitchBitFuncType.PulseSet:
                    return (Oper)InstructionFactory.CreateAddressConstantInstruction(model.Address, model.PulseWidth, context);
                case SwitchBitFuncType.Reset:
                    return (Oper)InstructionFactory.CreateAddressReadInstruction(model.Address, context);
                case SwitchBitFuncType.PulseReset:
                    return (Oper)InstructionFactory.CreateAddressValueInstruction(model.Address, model.PulseWidth, context);
                case SwitchBitFuncType.Trigger:
                    return (Oper)InstructionFactory.CreateAddressResetInstruction(model.Address, context);
                case SwitchBitFuncType.Reversal:
                    return (Oper)InstructionFactory.CreateAddressSetInstruction(model.Address, context);
                default:
                    // Any FuncType value outside the six handled ones ends here, with the bad
                    // value appended to the message.
                    throw new InvalidOperationException("SwitchBitFuncType数据异常" + model.FuncType.ToString());
            }

        }

        /// <summary>
        /// 开关量---位操作新
        /// </summary>
        /// <param name="actionData"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public static Oper ApplyBitSwitchActionFunc(this object actionData, object context)
        {
            // Follows the same dispatch as ApplySwitchBitFunc but for BitSwitchActionData, and
            // builds through BitActionCalculator; a wrong argument type fails at this cast.
            var data = (BitSwitchActionData)actionData;
            // Set, Reset, Trigger and Reversal need only the address; PulseSet and PulseReset also
            // take PulseWidth.
            switch (data.FuncType)
            {
                case SwitchBitFuncType.Set:
                    return (Oper)BitActionCalculator.CalculateSet(data.Address, context);
                case SwitchBitFuncType.PulseSet:
                    return (Oper)BitActionCalculator.CalculatePulseSet(data.Address, data.PulseWidth, context);
                case SwitchBitFuncType.Reset:
                    return (Oper)BitActionCalculator.CalculateReset(data.Address, context);
                case SwitchBitFuncType.PulseReset:
                    return (Oper)BitActionCalculator.CalculatePulseReset(data.Address, data.PulseWidth, context);
                case SwitchBitFuncType.Trigger:
                    return (Oper)BitActionCalculator.CalculateTrigger(data.Address, context);
                case SwitchBitFuncType.Reversal:
                    return (Oper)BitActionCalculator.CalculateReversal(data.Address, context);
                default:
                    // Unknown function types throw rather than return a null operation.
                    throw new InvalidOperationException("SwitchBitFuncType数据异常" + data.FuncType.ToString());
            }
        }

        /// <summary>
        /// 按位操作地址替换项
        /// </summary>
        public static List<FenviDor.HMI.Formula.FormulaDataInfo> FormulaDataList() => formulaDataList;
        /// <summary>
        /// 按位操作地址替换项
        /// </summary>
        public static void SetFormulaDataList(List<FenviDor.HMI.Formula.FormulaDataInfo> value) => formulaDataList = value;

        /// <summary>
        /// 地址绑定数据接口解析
        /// </summary>
        /// <param name="source"></param>
        /// <param name="address"></param>
        /// <param name="addressName"></param>
        /// <returns></returns>
        private static FenviDor.Hmi.Models.Address.AddressData GetFormulaAddressData(object source, object address, out string addressName)
        {
            // Assigned first so the out value is defined on every return, including the early null
            // returns.
            addressName = "";
            var addressData = (FenviDor.Hmi.Models.Address.AddressData)address;
            var projectService = (IHmiProjectService)HmiServices.ProjectService;
            var project = (IHmiProject)projectService.CurrentProject;
            var formulaService = (IFormulaService)((FsServiceContainer)project.Services).FormulaService;
            // RecipeId is turned into text and parsed as a Guid, so a value that is not in Guid
            // form throws FormatException here.
            var formulaInfo = (IFormulaInfo)formulaService.GetFormula(Guid.Parse(addressData.RecipeId.ToString()));
            // A missing recipe, or one whose data property is not the formula kind, yields null
            // and leaves the shared list unchanged.
            if (formulaInfo == null || !(formulaInfo.DataProperty is FormulaDataPropertyInfo))
            {
                return null;
            }

            // The shared list is replaced on every call that gets this far, so it only reflects
            // the most recent lookup.
            SetFormulaDataList(new List<FenviDor.HMI.Formula.FormulaDataInfo>());
            // Starts as a fresh child address; only when DisContinNumber is 1 is it replaced by a
            // clone of the recipe's command operation address, so other nonzero values keep the
            // empty one.
            var commandOperationAddresses = (AddressInfo)AddressInfo.CreateAsChild();
            var formulaDataPropertyInfo = (FormulaDataPropertyInfo)formulaInfo.DataProperty;
            int disContinNumber = formulaDataPropertyInfo.DisContinNumber;
            if (disContinNumber == 1)
            {
                commandOperationAddresses = ((Csla.BusinessBase<AddressInfo>)formulaDataPropertyInfo.CommandOperationAddress).Clone();
            }

            // Counts every entry across the recipe, including each group element, so later keys
            // and serial numbers depend on item order.
            int serialNumber = 0;
            foreach (FenviDor.Hmi.Formula.IFormulaDataModel item in ((FenviDor.Hmi.Formula.IFormulaDataPropertyModel)formulaInfo.DataProperty).FormulaDataInfos)
            {
                var formulaDataInfo = item as FenviDor.HMI.Formula.FormulaDataInfo;
                if (formulaDataInfo == null)
                {
                    continue;
                }
                // In mode 0 only items marked IsEnterAddress take part; in other modes every item
                // is expanded.
                if (disContinNumber == 0 && !formulaDataInfo.IsEnterAddress)
                {
                    continue;
                }

                // The address edits below are made on this clone's address rather than on the
                // recipe's own item.
                var formulaDataInfo_copy = ((Csla.BusinessBase<FenviDor.HMI.Formula.FormulaDataInfo>)formulaDataInfo).Clone();
                if (formulaDataInfo_copy.IsDataGroup)
                {
                    // A group expands into GroupLength entries. For example, with Id X, j = 1 and
                    // a running serial of 3, the key is "X_1_3" and the name gets "[1]".
                    for (int j = 0; j < item.GroupLength; j++)
                    {
                        serialNumber++;
                        var groupItem = (FenviDor.HMI.Formula.FormulaDataInfo)FenviDor.HMI.Formula.FormulaDataInfo.CreateAsChild();
                        groupItem.UnionKey = formulaDataInfo_copy.Id.ToString() + "_" + j.ToString() + "_" + serialNumber.ToString();
                        groupItem.AdressNum = formulaDataInfo_copy.AdressNum;
                        groupItem.SerialNumber = serialNumber;
                        groupItem.Name = formulaDataInfo_copy.Name + string.Format("[{0}]", j);
                        groupItem.DisContinNumber = formulaDataInfo_copy.DisContinNumber;
                        groupItem.IndexAddress = formulaDataInfo_copy.IndexAddress;
                        groupItem.IsDataGroup = true;

                        var copyAddress = (AddressInfo)formulaDataInfo_copy.Address;
                        // Word count of the element's data type sets the stride between
                        // consecutive group elements.
                        int wordCount = DataTypeExtension.GetWordCount(formulaDataInfo.DataType);
                        if (disContinNumber == 0)
                        {
                            // Mode 0 offsets from the item's own address. For example, wordCount 2
                            // and j = 3 give offset 6.
                            uint offset = Convert.ToUInt32(wordCount * j);
                            groupItem.AddressName = copyAddress.GetRegAbbreviation(offset);
                            if (groupItem.UnionKey == addressData.UnionKey)
                            {
                                // The matching element's address is moved by the offset and typed
                                // to the element's data type before it is converted.
                                copyAddress.MainAddress = copyAddress.MainAddress + offset;
                                copyAddress.DataType = formulaDataInfo.DataType;
                                copyAddress.SetWordCount(wordCount);
                                // The address is returned only if it names a device. With an empty
                                // DeviceId the loop goes on, the entry is still added to the list,
                                // and later elements see the shifted address.
                                if (copyAddress.DeviceId != Guid.Empty)
                                {
                                    var addressInfoDto = new AddressInfoDto();
                                    ((Csla.BusinessBase<AddressInfo>)copyAddress).Clone().Save(addressInfoDto);
                                    var result = new FenviDor.Hmi.Models.Address.AddressData((FenviDor.Hmi.Address.AddressDto)addressInfoDto.ToNewAddress());
                                    addressName = groupItem.AddressName;
                                    return result;
                                }
                            }
                        }
                        else
                        {
                            // Other modes offset from the shared command operation address. For
                            // example, AdressNum 10, wordCount 2 and j = 1 give offset 12.
                            uint offset = Convert.ToUInt32(formulaDataInfo_copy.AdressNum + wordCount * j);
                            groupItem.AddressName = commandOperationAddresses.GetRegAbbreviation(offset);
                            if (groupItem.UnionKey == addressData.UnionKey)
                            {
                                // This moves the shared command address itself, so an unreturned
                                // match changes the base for every later entry.
                                commandOperationAddresses.MainAddress = commandOperationAddresses.MainAddress + offset;
                                commandOperationAddresses.DataType = formulaDataInfo.DataType;
                                commandOperationAddresses.SetWordCount(wordCount);
                                if (commandOperationAddresses.DeviceId != Guid.Empty)
                                {
                                    var addressInfoDto = new AddressInfoDto();
                                    ((Csla.BusinessBase<AddressInfo>)commandOperationAddresses).Clone().Save(addressInfoDto);
                                    var result = new FenviDor.Hmi.Models.Address.AddressData((FenviDor.Hmi.Address.AddressDto)addressInfoDto.ToNewAddress());
                                    addressName = groupItem.AddressName;
                                    return result;
                                }
                            }
                        }

                        // Entries that are not returned are recorded, so after a match the list
                        // holds only the entries walked before it.
                        groupItem.DataType = formulaDataInfo_copy.DataType;
                        //将每一个值保存起来；
                        FormulaDataList().Add(groupItem);
                    }
                }
                else
                {
                    // A single item uses one serial number, and its key is "Id_serial" with no
                    // element index.
                    serialNumber++;
                    var singleItem = (FenviDor.HMI.Formula.FormulaDataInfo)FenviDor.HMI.Formula.FormulaDataInfo.CreateAsChild();
                    singleItem.SerialNumber = serialNumber;
                    singleItem.UnionKey = formulaDataInfo_copy.Id.ToString() + "_" + serialNumber.ToString();
                    singleItem.AdressNum = formulaDataInfo_copy.AdressNum;
                    singleItem.Name = formulaDataInfo_copy.Name;
                    singleItem.DisContinNumber = formulaDataInfo_copy.DisContinNumber;
                    singleItem.IndexAddress = formulaDataInfo_copy.IndexAddress;
                    singleItem.DataType = formulaDataInfo_copy.DataType;
                    singleItem.IsDataGroup = false;

                    int wordCount = DataTypeExtension.GetWordCount(formulaDataInfo_copy.DataType);
                    if (disContinNumber == 0)
                    {
                        var copyAddress = (AddressInfo)formulaDataInfo_copy.Address;
                        // In mode 0 a single item's name is its own address at offset 0, and the
                        // address is not shifted on a match.
                        singleItem.AddressName = copyAddress.GetRegAbbreviation(0u);
                        if (singleItem.UnionKey == addressData.UnionKey)
                        {
                            copyAddress.DataType = formulaDataInfo_copy.DataType;
                            copyAddress.SetWordCount(wordCount);
                            if (copyAddress.DeviceId != Guid.Empty)
                            {
                                var addressInfoDto = new AddressInfoDto();
                                ((Csla.BusinessBase<AddressInfo>)copyAddress).Clone().Save(addressInfoDto);
                                var result = new FenviDor.Hmi.Models.Address.AddressData((FenviDor.Hmi.Address.AddressDto)addressInfoDto.ToNewAddress());
                                addressName = singleItem.AddressName;
                                return result;
                            }
                        }
                    }
                    else
                    {
                        // In other modes the stored AddressName is reused as is, while the device
                        // address is the command address plus AdressNum.
                        singleItem.AddressName = formulaDataInfo_copy.AddressName;
                        if (singleItem.UnionKey == addressData.UnionKey)
                        {
                            // For example, a command address at 100 with AdressNum 4 resolves to
                            // 104.
                            commandOperationAddresses.MainAddress = commandOperationAddresses.MainAddress + Convert.ToUInt32(singleItem.AdressNum);
                            commandOperationAddresses.DataType = formulaDataInfo_copy.DataType;
                            commandOperationAddresses.SetWordCount(wordCount);
                            if (commandOperationAddresses.DeviceId != Guid.Empty)
                            {
                                var addressInfoDto = new AddressInfoDto();
                                ((Csla.BusinessBase<AddressInfo>)commandOperationAddresses).Clone().Save(addressInfoDto);
                                var result = new FenviDor.Hmi.Models.Address.AddressData((FenviDor.Hmi.Address.AddressDto)addressInfoDto.ToNewAddress());
                                addressName = singleItem.AddressName;
                                return result;
                            }
                        }
                    }

                    //将每一个值保存起来；
                    FormulaDataList().Add(singleItem);
                }
            }
            // Reached when no entry's key matched, or every match lacked a device; the list then
            // holds every expanded entry.
            return null;
        }

    }
}
