/*
 * Resolves a recipe (formula) address into a runtime variable. It first stamps the address's raw
 * data with a matching device, a word-index register key and the numeric suffix of the recipe
 * address. It then loads the recipe's formula and walks its data entries, rebuilding the shared
 * FormulaDataList with one entry per plain item and one per element of each data group. Each entry
 * gets a union key from its data id and a running serial number. The first entry whose key equals
 * the address's union key and whose target address has a non-empty device id goes to DispatchCall,
 * and that result is returned; otherwise the method yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Address;
using FenviDor.HMI.Formula;
using FenviDor.Models.HMI;
using NumericCharPart = FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace ComponentAccessors
{
    internal static partial class ComponentConverter
    {
        /// <summary>
        /// Register type paired with the recipe id when the register key is built for the read
        /// address.
        /// </summary>
        private const FormulaRegisterType RecipeFormulaRegisterType = FormulaRegisterType.WordIndex;

        /// <summary>
        /// Stops the JIT from inlining this method, so it always runs as its own call frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Var ResolveRegisterVariable(object a, object b, NumericCharPart.OperationAttrib c)
        {
            var context = new AddressContext();
            context.ReadAddress = (AddressData)b;

            // Only the first device accepted by the cached filter delegate is used; with no such
            // device, the raw address is left unchanged and resolution goes straight to the
            // formula lookup.
            IDevice device = Enumerable.FirstOrDefault<IDevice>(
                ((IReadonlyDeviceService)GetCachedItems(GetServices(a))).Devices,
                DelegateCache.DeviceFilter7 ?? (DelegateCache.DeviceFilter7 = new Func<IDevice, bool>(DelegateCache.Instance.IsDeviceTypeSix7)));

            if (device != null)
            {
                // The main address is the last '_'-separated part of the recipe address, parsed as
                // unsigned; a recipe address ending in "_12" gives a main address of 12.
                var registerKey = new FormulaRegisterKey(GetRecipeId(context.ReadAddress), RecipeFormulaRegisterType);
                ((AddressRawData)GetRawAddress(context.ReadAddress)).DeviceId = new Guid?(GetDeviceId(device));
                ((AddressRawData)GetRawAddress(context.ReadAddress)).FormulaRegisterId = new FormulaRegisterKey?(registerKey);
                SetMainAddress(GetRawAddress(context.ReadAddress),
                    ParseUnsigned(Enumerable.LastOrDefault<string>((IEnumerable<string>)SplitText(GetRecipeAddress(context.ReadAddress), new char[] { '_' }))));

                // The register is chosen by the context's predicate, and its id and address width
                // are then written back into the raw address.
                IFormulaRegister register = Enumerable.FirstOrDefault<IFormulaRegister>(
                    ((IReadonlyFormulaService)InvokeLookup(GetServices(a))).FormulaRegisters,
                    new Func<IFormulaRegister, bool>(context.MatchesReadAddressRegister));
                ((AddressRawData)GetRawAddress(context.ReadAddress)).RegisterId =
                    new RegisterIdentity?(new RegisterIdentity(GetRegisterId(register), GetAddressWidth(register)));
            }

            AddressData readAddress = context.ReadAddress;
            SetDataTypeVisible(readAddress, true);
            GetRawAddress(readAddress);

            object formulaService = GetFormulaService(GetProjectServices(GetCurrentProject(GetProjectService())));
            Guid recipeId = GetRecipeId(context.ReadAddress);
            // The formula is looked up by the recipe id of the read address.
            var formula = (IFormulaInfo)FindFormula(formulaService, ParseGuid(recipeId.ToString()));
            if (formula == null)
            {
                return null;
            }

            // Only formulas whose data property is a FormulaDataPropertyInfo can be expanded into
            // entries; any other kind ends resolution with null.
            if (!(GetFormulaDataProperty(formula) is FormulaDataPropertyInfo))
            {
                return null;
            }

            // The list is replaced on every call that gets this far. An early return from a match
            // leaves it holding only the entries built before the matched one.
            FormulaDataList = new List<FormulaDataInfo>();

            // A non-zero disContinNumber places matched entries relative to the shared
            // addressInfo; zero makes each entry use its own formula address.
            int disContinNumber = 0;
            var addressInfo = (AddressInfo)CreateAddressInfoChild();
            if (GetFormulaDataProperty(formula) is FormulaDataPropertyInfo)
            {
                var propertyInfo = GetFormulaDataProperty(formula) as FormulaDataPropertyInfo;
                disContinNumber = GetPropertyDisContinNumber(propertyInfo);
                if (disContinNumber == 1)
                {
                    // Only the value 1 seeds addressInfo with a clone of the command's operation
                    // address; other non-zero values keep the freshly created child.
                    addressInfo = ((Csla.BusinessBase<AddressInfo>)GetCommandOperationAddress(propertyInfo)).Clone();
                }
            }

            // Counts across plain items and group elements alike, so each union key built in one
            // call carries a distinct serial.
            int serialNumber = 0;
            IEnumerator<IFormulaDataModel> enumerator = ((IFormulaDataPropertyModel)GetFormulaDataProperty(formula)).FormulaDataInfos.GetEnumerator();
            try
            {
                while (AdvanceEnumerator(enumerator))
                {
                    IFormulaDataModel model = enumerator.Current;
                    var sourceInfo = (object)model as FormulaDataInfo;
                    // Entries that are not FormulaDataInfo are skipped and do not consume a serial
                    // number.
                    if (sourceInfo == null)
                    {
                        continue;
                    }

                    var dataInfo = (FormulaDataInfo)CreateFormulaDataChild();
                    dataInfo = sourceInfo.Clone();

                    if (!IsDataGroupInfo(dataInfo))
                    {
                        serialNumber++;
                        var itemInfo = (FormulaDataInfo)CreateFormulaDataChild();
                        SetSerialNumber(itemInfo, serialNumber);
                        // With data id X and serial 3 the union key is "X_3"; it must match the
                        // read address's union key exactly for the entry to be dispatched.
                        SetUnionKey(itemInfo, ConcatStrings(GetFormulaDataId(dataInfo).ToString(), "_", serialNumber.ToString()).ToString());
                        SetAddressNumber(itemInfo, GetAddressNumber(dataInfo));
                        SetFormulaName(itemInfo, GetFormulaName(dataInfo));
                        SetDisContinNumber(itemInfo, GetDisContinNumber(dataInfo));
                        SetIndexAddress(itemInfo, GetIndexAddress(dataInfo));
                        SetFormulaDataType(itemInfo, GetFormulaDataType(dataInfo));
                        SetDataGroup(itemInfo, false);

                        if (disContinNumber != 0)
                        {
                            SetAddressName(itemInfo, GetAddressName3(dataInfo));
                            if (AreTextEqual(GetUnionKey(itemInfo), GetAddressUnionKey(context.ReadAddress)))
                            {
                                // In shared-address mode the main address is advanced by the
                                // item's address number: a base of 100 and address number 4 give
                                // 104.
                                SetInfoMainAddress(addressInfo, GetMainAddressInfo(addressInfo) + ConvertToUInt32(GetAddressNumber(itemInfo)));
                                SetInfoDataType(addressInfo, GetFormulaDataType(dataInfo));
                                SetInfoWordCount(addressInfo, GetWordCountOf(GetFormulaDataType(dataInfo)));
                                // Dispatch needs a non-empty device id; without one, the loop
                                // falls through, the item is still listed and the walk continues.
                                if (AreGuidsDifferent(GetInfoDeviceId(addressInfo), Guid.Empty))
                                {
                                    GetInfoDeviceId(addressInfo);
                                    return (Var)DispatchCall(addressInfo,
                                        GetRecordSource(GetServices(a)),
                                        GetCachedItems(GetServices(a)),
                                        GetPendingItems(GetServices(a)),
                                        GetLookupTable(GetServices(a)),
                                        GetDefaultItems(GetServices(a)));
                                }
                            }
                        }
                        else
                        {
                            // In per-item mode the address name uses offset 0, and a match only
                            // sets the data type and word count, leaving the main address
                            // untouched.
                            SetAddressName(itemInfo, GetRegisterAbbreviation(GetFormulaAddress(dataInfo), 0u));
                            if (AreTextEqual(GetUnionKey(itemInfo), GetAddressUnionKey(context.ReadAddress)))
                            {
                                SetInfoDataType(GetFormulaAddress(dataInfo), GetFormulaDataType(dataInfo));
                                SetInfoWordCount(GetFormulaAddress(dataInfo), GetWordCountOf(GetFormulaDataType(dataInfo)));
                                if (AreGuidsDifferent(GetInfoDeviceId(GetFormulaAddress(dataInfo)), Guid.Empty))
                                {
                                    GetInfoDeviceId(GetFormulaAddress(dataInfo));
                                    return (Var)DispatchCall(GetFormulaAddress(dataInfo),
                                        GetRecordSource(GetServices(a)),
                                        GetCachedItems(GetServices(a)),
                                        GetPendingItems(GetServices(a)),
                                        GetLookupTable(GetServices(a)),
                                        GetDefaultItems(GetServices(a)));
                                }
                            }
                        }

                        FormulaDataList.Add(itemInfo);
                        continue;
                    }

                    // A group expands into one entry per element. Each element takes its own
                    // serial, so for group index 2 and serial 7 the key is "X_2_7" and the name
                    // gets the suffix "[2]".
                    for (int groupIndex = 0; groupIndex < GetGroupLength(model); groupIndex++)
                    {
                        serialNumber++;
                        var groupItem = (FormulaDataInfo)CreateFormulaDataChild();
                        SetUnionKey(groupItem, ConcatTextArray(new string[]
                        {
                            GetFormulaDataId(dataInfo).ToString(),
                            "_",
                            groupIndex.ToString(),
                            "_",
                            serialNumber.ToString()
                        }).ToString());
                        SetAddressNumber(groupItem, GetAddressNumber(dataInfo));
                        SetSerialNumber(groupItem, serialNumber);
                        SetFormulaName(groupItem, ConcatText(GetFormulaName(dataInfo), FormatText("[{0}]", groupIndex)));
                        SetDisContinNumber(groupItem, GetDisContinNumber(dataInfo));
                        SetIndexAddress(groupItem, GetIndexAddress(dataInfo));
                        SetDataGroup(groupItem, true);

                        if (disContinNumber != 0)
                        {
                            // The element's word offset is its address number plus word count
                            // times group index; address number 10, word count 2 and index 3 give
                            // 16.
                            SetAddressName(groupItem, GetRegisterAbbreviation(addressInfo,
                                ConvertToUInt32(GetAddressNumber(dataInfo) + GetWordCountOf(GetFormulaDataType(sourceInfo)) * groupIndex)));
                            if (AreTextEqual(GetUnionKey(groupItem), GetAddressUnionKey(context.ReadAddress)))
                            {
                                SetInfoMainAddress(addressInfo, GetMainAddressInfo(addressInfo)
                                    + ConvertToUInt32(GetAddressNumber(dataInfo) + GetWordCountOf(GetFormulaDataType(sourceInfo)) * groupIndex));
                                SetInfoDataType(addressInfo, GetFormulaDataType(sourceInfo));
                                SetInfoWordCount(addressInfo, GetWordCountOf(GetFormulaDataType(sourceInfo)));
                                if (AreGuidsDifferent(GetInfoDeviceId(addressInfo), Guid.Empty))
                                {
                                    GetInfoDeviceId(addressInfo);
                                    return (Var)DispatchCall(addressInfo,
                                        GetRecordSource(GetServices(a)),
                                        GetCachedItems(GetServices(a)),
                                        GetPendingItems(GetServices(a)),
                                        GetLookupTable(GetServices(a)),
                                        GetDefaultItems(GetServices(a)));
                                }
                            }
                        }
                        else
                        {
                            // Here the offset leaves out the address number, because it is applied
                            // to the entry's own formula address: word count 2 and index 3 give 6.
                            uint offset = ConvertToUInt32(GetWordCountOf(GetFormulaDataType(sourceInfo)) * groupIndex);
                            SetAddressName(groupItem, GetRegisterAbbreviation(GetFormulaAddress(dataInfo), offset));
                            if (AreTextEqual(GetUnionKey(groupItem), GetAddressUnionKey(context.ReadAddress)))
                            {
                                SetInfoMainAddress(GetFormulaAddress(dataInfo), GetMainAddressInfo(GetFormulaAddress(dataInfo)) + NormalizeUnsigned(offset));
                                SetInfoDataType(GetFormulaAddress(dataInfo), GetFormulaDataType(sourceInfo));
                                SetInfoWordCount(GetFormulaAddress(dataInfo), GetWordCountOf(GetFormulaDataType(sourceInfo)));
                                if (AreGuidsDifferent(GetInfoDeviceId(GetFormulaAddress(dataInfo)), Guid.Empty))
                                {
                                    GetInfoDeviceId(GetFormulaAddress(dataInfo));
                                    return (Var)DispatchCall(GetFormulaAddress(dataInfo),
                                        GetRecordSource(GetServices(a)),
                                        GetCachedItems(GetServices(a)),
                                        GetPendingItems(GetServices(a)),
                                        GetLookupTable(GetServices(a)),
                                        GetDefaultItems(GetServices(a)));
                                }
                            }
                        }

                        // The data type is set after the match check, so an element that is
                        // dispatched returns before reaching this line.
                        SetFormulaDataType(groupItem, GetFormulaDataType(dataInfo));
                        FormulaDataList.Add(groupItem);
                    }
                }
            }
            finally
            {
                // Runs on every exit, including the early returns from a dispatched match.
                if (enumerator != null)
                {
                    DisposeObject(enumerator);
                }
            }

            // Reached when no entry both matched the union key and carried a device id.
            return null;
        }
    }
}
