/*
 * Turns a read address that points into a formula into a Var. It walks the formula's data entries
 * and rebuilds each entry's union key until one equals the key of the read address. First, if a
 * device passes IsDeviceTypeSix7, the address's raw data gets that device's id, a Data register
 * key, a main address and the identity of the matching formula register. Group entries are
 * expanded into one item per group index. Items handled before a match are appended to the list
 * set by SetFormulaDataList. The result of InvokeSixArgumentCall for the first match with a
 * non-empty device id is returned, otherwise null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Csla;
using FenviDor.Build.Common.Structs;
using FenviDor.HMI.Formula;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;

namespace AddressResolution
{
    internal static partial class PropertyAccessors
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Var BuildFormulaVariable(object a, object b, NumericCharPart.OperationAttrib c)
        {
            // The context carries the read address, and its IsReadAddressMatch method later serves
            // as the lookup predicate for formula registers.
            AddressContext2 context = new AddressContext2();
            context.ReadAddress = (AddressData)b;

            // Only the first device that passes the predicate is used. When there is none, the raw
            // address data is left as it is and resolution still goes on.
            IDevice device = ((IEnumerable<IDevice>)((IReadonlyDeviceService)GetModelLabel(GetServices(a))).Devices).FirstOrDefault(DelegateCache.Instance.IsDeviceTypeSix7);
            if (device != null)
            {
                FormulaRegisterKey registerKey = new FormulaRegisterKey(GetRecipeId(context.ReadAddress), FormulaRegisterType.Data);
                ((AddressRawData)GetRawAddressData(context.ReadAddress)).DeviceId = GetDeviceId(device);
                ((AddressRawData)GetRawAddressData(context.ReadAddress)).FormulaRegisterId = registerKey;
                // The main address is the number after the last underscore of the recipe address.
                // For example, "A_B_12" gives the main address 12.
                SetMainAddress(GetRawAddressData(context.ReadAddress), ParseUInt32(((IEnumerable<string>)SplitString(GetRecipeAddress(context.ReadAddress), new char[] { '_' })).LastOrDefault()));

                // This runs after DeviceId, FormulaRegisterId and the main address are set, so the
                // predicate on context sees the updated read address.
                IFormulaRegister formulaRegister = ((IReadonlyFormulaService)GetWrappedValue(GetServices(a))).FormulaRegisters.FirstOrDefault(context.IsReadAddressMatch);
                ((AddressRawData)GetRawAddressData(context.ReadAddress)).RegisterId = new RegisterIdentity(GetRegisterId(formulaRegister), GetAddressWidth(formulaRegister));
            }

            // This is set whether or not a device was found.
            SetIsDataTypeVisibility(context.ReadAddress, true);

            object formulaService = GetFormulaService(GetProjectServices(GetCurrentProject(GetProjectService())));
            Guid recipeId = GetRecipeId(context.ReadAddress);
            // The recipe id is turned into a string and parsed back into a Guid before the formula
            // lookup.
            IFormulaInfo formulaInfo = (IFormulaInfo)GetFormula4(formulaService, ParseGuid(recipeId.ToString()));
            // Resolution stops here unless a formula exists and its data property is a
            // FormulaDataPropertyInfo.
            if (formulaInfo == null || !(GetDataProperty(formulaInfo) is FormulaDataPropertyInfo))
            {
                return null;
            }

            // A fresh list is set before the walk, so it only holds items from this call.
            SetFormulaDataList(new List<FormulaDataInfo>());
            int disContinNumber = 0;
            AddressInfo addressInfo = (AddressInfo)CreateAddressInfo();

            FormulaDataPropertyInfo propertyInfo = GetDataProperty(formulaInfo) as FormulaDataPropertyInfo;
            // A value of 1 takes a clone of the command operation address as the base. Other
            // values keep the address created by CreateAddressInfo. Any non-zero value resolves
            // offsets against addressInfo, while 0 uses each entry's own formula address.
            disContinNumber = GetPropertyDisContinNumber(propertyInfo);
            if (disContinNumber == 1)
            {
                addressInfo = ((BusinessBase<AddressInfo>)GetCommandOperationAddress(propertyInfo)).Clone();
            }

            // The serial number runs across all entries and all group items, so every generated
            // union key is distinct. For example, a single entry followed by a two-item group
            // gives serials 1, 2 and 3.
            int serialNumber = 0;
            foreach (IFormulaDataModel dataModel in ((IFormulaDataPropertyModel)GetDataProperty(formulaInfo)).FormulaDataInfos)
            {
                FormulaDataInfo dataInfo = dataModel as FormulaDataInfo;
                if (dataInfo == null)
                {
                    continue;
                }

                // The CSLA Clone gives a deep copy, so the writes through
                // GetFormulaAddress(sourceInfo) below change the copy rather than the formula's
                // entry.
                FormulaDataInfo sourceInfo = ((BusinessBase<FormulaDataInfo>)dataInfo).Clone();
                if (IsDataGroup(sourceInfo))
                {
                    for (int groupIndex = 0; groupIndex < GetFormulaGroupLength(dataModel); groupIndex++)
                    {
                        serialNumber++;
                        FormulaDataInfo groupItemInfo = (FormulaDataInfo)CreateFormulaDataInfo();
                        // The key is formula id, group index and serial joined by underscores. For
                        // example, index 1 at serial 3 gives "<id>_1_3".
                        SetUnionKey(groupItemInfo, ConcatParts(new string[] { GetFormulaId(sourceInfo).ToString(), "_", groupIndex.ToString(), "_", serialNumber.ToString() }).ToString());
                        SetAdressNum(groupItemInfo, GetAdressNum(sourceInfo));
                        SetSerialNumber(groupItemInfo, serialNumber);
                        SetName(groupItemInfo, ConcatStrings(GetName(sourceInfo), FormatString("[{0}]", groupIndex)));
                        SetDisContinNumber(groupItemInfo, GetDisContinNumber(sourceInfo));
                        SetIndexAddress(groupItemInfo, GetIndexAddress(sourceInfo));
                        SetIsDataGroup(groupItemInfo, true);

                        if (disContinNumber != 0)
                        {
                            // The word offset is AdressNum plus the data type's word count times
                            // the group index. For example, AdressNum 10, a 2-word type and index
                            // 3 give 16.
                            SetAddressName(groupItemInfo, GetRegAbbreviation4(addressInfo, ConvertToUInt32(GetAdressNum(sourceInfo) + GetWordCount(GetDataType2(dataInfo)) * groupIndex)));
                            if (AreStringsEqual(GetFormulaUnionKey(groupItemInfo), GetUnionKey(context.ReadAddress)))
                            {
                                // The shared base address is shifted by the same offset as the
                                // name. For example, main address 100 plus 16 gives 116.
                                SetInfoMainAddress(addressInfo, GetMainAddress(addressInfo) + ConvertToUInt32(GetAdressNum(sourceInfo) + GetWordCount(GetDataType2(dataInfo)) * groupIndex));
                                SetInfoDataType(addressInfo, GetDataType2(dataInfo));
                                SetWordCount5(addressInfo, GetWordCount(GetDataType2(dataInfo)));
                                // A match with an empty device id does not return. The item is
                                // still added and the loop goes on.
                                if (AreGuidsDifferent(GetInfoDeviceId(addressInfo), Guid.Empty))
                                {
                                    return (Var)InvokeSixArgumentCall(addressInfo, GetModelSnapshot(GetServices(a)), GetModelLabel(GetServices(a)), GetModelTimestamp(GetServices(a)), GetModelOwner(GetServices(a)), GetModelEntries(GetServices(a)));
                                }
                            }
                        }
                        else
                        {
                            // Without a shared base, the offset counts from the entry's own
                            // address. For example, a 2-word type at index 3 gives 6.
                            uint offset = ConvertToUInt32(GetWordCount(GetDataType2(dataInfo)) * groupIndex);
                            SetAddressName(groupItemInfo, GetRegAbbreviation4(GetFormulaAddress(sourceInfo), offset));
                            if (AreStringsEqual(GetFormulaUnionKey(groupItemInfo), GetUnionKey(context.ReadAddress)))
                            {
                                SetInfoMainAddress(GetFormulaAddress(sourceInfo), GetMainAddress(GetFormulaAddress(sourceInfo)) + ToUInt32(offset));
                                SetInfoDataType(GetFormulaAddress(sourceInfo), GetDataType2(dataInfo));
                                SetWordCount5(GetFormulaAddress(sourceInfo), GetWordCount(GetDataType2(dataInfo)));
                                if (AreGuidsDifferent(GetInfoDeviceId(GetFormulaAddress(sourceInfo)), Guid.Empty))
                                {
                                    return (Var)InvokeSixArgumentCall(GetFormulaAddress(sourceInfo), GetModelSnapshot(GetServices(a)), GetModelLabel(GetServices(a)), GetModelTimestamp(GetServices(a)), GetModelOwner(GetServices(a)), GetModelEntries(GetServices(a)));
                                }
                            }
                        }

                        // A matched item that returns above never reaches this point, so it is not
                        // added to the list.
                        SetFormulaDataType(groupItemInfo, GetDataType2(sourceInfo));
                        GetFormulaDataList().Add(groupItemInfo);
                    }
                }
                else
                {
                    serialNumber++;
                    FormulaDataInfo itemInfo = (FormulaDataInfo)CreateFormulaDataInfo();
                    SetSerialNumber(itemInfo, serialNumber);
                    SetUnionKey(itemInfo, ConcatThreeStrings(GetFormulaId(sourceInfo).ToString(), "_", serialNumber.ToString()).ToString());
                    SetAdressNum(itemInfo, GetAdressNum(sourceInfo));
                    SetName(itemInfo, GetName(sourceInfo));
                    SetDisContinNumber(itemInfo, GetDisContinNumber(sourceInfo));
                    SetIndexAddress(itemInfo, GetIndexAddress(sourceInfo));
                    SetFormulaDataType(itemInfo, GetDataType2(sourceInfo));
                    SetIsDataGroup(itemInfo, false);

                    if (disContinNumber != 0)
                    {
                        SetAddressName(itemInfo, GetFormulaAddressName(sourceInfo));
                        if (AreStringsEqual(GetFormulaUnionKey(itemInfo), GetUnionKey(context.ReadAddress)))
                        {
                            // A single item moves the shared base by its AdressNum alone, with no
                            // group term.
                            SetInfoMainAddress(addressInfo, GetMainAddress(addressInfo) + ConvertToUInt32(GetAdressNum(itemInfo)));
                            SetInfoDataType(addressInfo, GetDataType2(sourceInfo));
                            SetWordCount5(addressInfo, GetWordCount(GetDataType2(sourceInfo)));
                            if (AreGuidsDifferent(GetInfoDeviceId(addressInfo), Guid.Empty))
                            {
                                return (Var)InvokeSixArgumentCall(addressInfo, GetModelSnapshot(GetServices(a)), GetModelLabel(GetServices(a)), GetModelTimestamp(GetServices(a)), GetModelOwner(GetServices(a)), GetModelEntries(GetServices(a)));
                            }
                        }
                    }
                    else
                    {
                        // A single item with no shared base is named at offset 0 of its own
                        // address.
                        SetAddressName(itemInfo, GetRegAbbreviation4(GetFormulaAddress(sourceInfo), 0u));
                        if (AreStringsEqual(GetFormulaUnionKey(itemInfo), GetUnionKey(context.ReadAddress)))
                        {
                            // The main address is not changed in this branch, because a single
                            // item sits at its own address.
                            SetInfoDataType(GetFormulaAddress(sourceInfo), GetDataType2(sourceInfo));
                            SetWordCount5(GetFormulaAddress(sourceInfo), GetWordCount(GetDataType2(sourceInfo)));
                            if (AreGuidsDifferent(GetInfoDeviceId(GetFormulaAddress(sourceInfo)), Guid.Empty))
                            {
                                return (Var)InvokeSixArgumentCall(GetFormulaAddress(sourceInfo), GetModelSnapshot(GetServices(a)), GetModelLabel(GetServices(a)), GetModelTimestamp(GetServices(a)), GetModelOwner(GetServices(a)), GetModelEntries(GetServices(a)));
                            }
                        }
                    }

                    GetFormulaDataList().Add(itemInfo);
                }
            }

            // This is reached when no key matched, or when every match had an empty device id.
            return null;
        }
    }
}
