/*
 * Turns switch bit actions into operation objects, and resolves a recipe address to concrete
 * address data. Both Compute methods read an action's function type and pass its address, and the
 * pulse width for the two pulse types, to a matching factory call. GetFormulaAddressData rebuilds
 * a flat list of formula entries in the static formulaDataList, expanding data groups into one
 * entry per element. While building the list, it compares each entry's generated union key with
 * the requested one and returns address data for the first match whose device id is set. The small
 * helpers cast their object arguments to concrete types and forward one property or call.
 */
using System;
using System.Collections.Generic;
using FenviDor.HMI.Formula;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;

namespace Hmi.Interop {
	internal static class PropertyAccessors {
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static FenviDor.Build.Common.Structs.Oper ComputeSwitchBitOper(this object action, object context) {
			FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType funcType = GetSwitchFuncType(action);
			switch (funcType) {
				case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType.Off:
				return (FenviDor.Build.Common.Structs.Oper) InvokeSwitchOpA(GetSwitchAddress(action), context);
				case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType.OffPulse:
				return (FenviDor.Build.Common.Structs.Oper) InvokeSwitchOpB(GetSwitchAddress(action), GetSwitchPulseWidth(action), context);
				case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType.On:
				return (FenviDor.Build.Common.Structs.Oper) InvokeSwitchOpC(GetSwitchAddress(action), context);
				case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType.OnPulse:
				return (FenviDor.Build.Common.Structs.Oper) InvokeSwitchOpD(GetSwitchAddress(action), GetSwitchPulseWidth(action), context);
				case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType.Reset:
				return (FenviDor.Build.Common.Structs.Oper) InvokeSwitchOpE(GetSwitchAddress(action), context);
				case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType.Switch:
				return (FenviDor.Build.Common.Structs.Oper) InvokeSwitchOpF(GetSwitchAddress(action), context);
				// Any FuncType not listed above, such as an integer cast to the enum, ends up
				// here. The message is the fixed prefix followed by the enum value's name, read
				// again from the model.
				default: throw new System.InvalidOperationException((string) ConcatStrings("SwitchBitFuncType数据异常", GetSwitchFuncType(action).ToString()));
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static FenviDor.Build.Common.Structs.Oper ComputeBitSwitchActionOper(this object action, object context) {
			FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType funcType = GetBitActionFuncType(action);
			switch (funcType) {
				case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType.Off:
				return (FenviDor.Build.Common.Structs.Oper) InvokeBitActionOpA(GetBitActionAddress(action), context);
				case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType.OffPulse:
				return (FenviDor.Build.Common.Structs.Oper) InvokeBitActionOpB(GetBitActionAddress(action), GetBitActionPulseWidth(action), context);
				case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType.On:
				return (FenviDor.Build.Common.Structs.Oper) InvokeBitActionOpC(GetBitActionAddress(action), context);
				case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType.OnPulse:
				return (FenviDor.Build.Common.Structs.Oper) InvokeBitActionOpD(GetBitActionAddress(action), GetBitActionPulseWidth(action), context);
				case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType.Reset:
				return (FenviDor.Build.Common.Structs.Oper) InvokeBitActionOpE(GetBitActionAddress(action), context);
				case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType.Switch:
				return (FenviDor.Build.Common.Structs.Oper) InvokeBitActionOpF(GetBitActionAddress(action), context);
				default: throw new System.InvalidOperationException((string) ConcatStrings("SwitchBitFuncType数据异常", GetBitActionFuncType(action).ToString()));
			}
		}

		/// <summary>
		/// Shared by every caller of this static class. GetFormulaAddressData replaces it with a
		/// new list once a formula and its data property are found, so it holds the entries built
		/// by the most recent such call.
		/// </summary>
		private static List<FormulaDataInfo> formulaDataList;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static List<FormulaDataInfo> GetFormulaDataList() {
			return formulaDataList;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void SetFormulaDataList(List<FormulaDataInfo> value) {
			formulaDataList = value;
		}

		/// <summary>
		/// Walks the recipe named by addressData.RecipeId and regenerates each entry's union key in
		/// the same order. It returns address data for the entry whose key equals
		/// addressData.UnionKey. On a match addressName gets that entry's register name; otherwise
		/// the result is null and addressName stays empty.
		/// </summary>
		private static AddressData GetFormulaAddressData(object owner, object addressData, out string addressName) {
			addressName = "";
			// Reaches the formula service through the current project of the global project
			// service.
			object formulaService = GetFormulaService(GetProjectServices(GetCurrentProject(GetProjectService())));
			Guid recipeId = GetRecipeId(addressData);
			// The Guid goes through its string form and back, which yields the same Guid value.
			FenviDor.Hmi.FormulaLibrary.IFormulaInfo formula = (FenviDor.Hmi.FormulaLibrary.IFormulaInfo) GetFormulaById(formulaService, ParseGuid(recipeId.ToString()));
			// An early null return happens before the list reset, so formulaDataList keeps its
			// previous contents.
			if (formula == null) {
				return null;
			}

			FormulaDataPropertyInfo property = GetDataProperty(formula) as FormulaDataPropertyInfo;
			if (property == null) {
				return null;
			}

			SetFormulaDataList(new List<FormulaDataInfo>());
			AddressInfo commandAddress = (AddressInfo) CreateAddressInfo();
			// A DisContinNumber of 1 makes every offset relative to a clone of the property's
			// command address, so shifting MainAddress below leaves the property's own address
			// unchanged. Any other value keeps a fresh child AddressInfo here.
			int disContinNumber = GetPropertyDisContinNumber(property);
			if (disContinNumber == 1) {
				commandAddress = ((Csla.BusinessBase<AddressInfo>) GetCommandOperationAddress(property)).Clone();
			}

			// Counts every generated entry, group elements and singles alike, starting at 1. It is
			// part of each union key, so keys depend on iteration order and on which entries the
			// filter skips.
			int serialNumber = 0;
			foreach (FenviDor.Hmi.Formula.IFormulaDataModel item in ((FenviDor.Hmi.Formula.IFormulaDataPropertyModel) GetDataProperty(formula)).FormulaDataInfos) {
				FormulaDataInfo data = (object) item as FormulaDataInfo;
				if (data == null) {
					continue;
				}
				// With DisContinNumber 0, entries whose IsEnterAddress is false are skipped and
				// get no serial number. Any other value keeps every entry.
				if (disContinNumber == 0 && !IsEnterAddress(data)) {
					continue;
				}

				FormulaDataInfo formulaData = data.Clone();
				if (IsDataGroup(formulaData)) {
					// A group produces GroupLength elements with index starting at 0. For example,
					// a group with length 3 reached when serialNumber is 4 yields keys "{Id}_0_5",
					// "{Id}_1_6", "{Id}_2_7" and names "Name[0]" to "Name[2]". A GroupLength of
					// zero or less yields none.
					for (int index = 0; index < GetGroupLength(item); index++) {
						serialNumber++;
						FormulaDataInfo element = (FormulaDataInfo) CreateFormulaDataInfo();
						SetUnionKey(element, ConcatStringArray(new string[] { GetFormulaDataId(formulaData).ToString(), "_", index.ToString(), "_", serialNumber.ToString() }).ToString());
						SetAddressNum(element, GetAddressNum(formulaData));
						SetSerialNumber(element, serialNumber);
						SetName(element, ConcatStrings(GetName(formulaData), FormatString("[{0}]", index)));
						SetDisContinNumber(element, GetFormulaDisContinNumber(formulaData));
						SetIndexAddress(element, GetIndexAddress(formulaData));
						SetIsDataGroup(element, true);
						// Words per element come from the data type. Element index i then starts
						// wordCount*i words after the group's start: with wordCount 2 and index 3
						// that is 6 words.
						int wordCount = GetWordCount(GetDataType(data));
						if (disContinNumber != 0) {
							// Offsets from the command address base are AddressNum +
							// wordCount*index. For example, AddressNum 10, wordCount 2 and index 3
							// give offset 16. A negative sum makes the uint conversion throw.
							SetAddressName(element, GetRegAbbreviation2(commandAddress, ToUInt(GetAddressNum(formulaData) + wordCount * index)));
							if (AreStringsEqual(GetUnionKey(element), GetAddressDataUnionKey(addressData))) {
								// This changes commandAddress in place before the device id check.
								// If the device id is empty, the shifted MainAddress stays on
								// commandAddress for the rest of the loop.
								SetMainAddress(commandAddress, GetMainAddress(commandAddress) + ToUInt(GetAddressNum(formulaData) + wordCount * index));
								SetAddressDataType(commandAddress, GetDataType(data));
								SetWordCount3(commandAddress, wordCount);
								// A match is returned only when the address names a device.
								// Otherwise the element is still added to the list and the walk
								// continues.
								if (IsGuidDifferent(GetDeviceId(commandAddress), Guid.Empty)) {
									AddressData result = CreateAddressData(commandAddress);
									addressName = (string) GetAddressName(element);
									return result;
								}
							}
						} else {
							// Without a command address, each element is offset from the group
							// entry's own address by wordCount*index only.
							uint offset = ToUInt(wordCount * index);
							SetAddressName(element, GetRegAbbreviation2(GetAddress(formulaData), offset));
							if (AreStringsEqual(GetUnionKey(element), GetAddressDataUnionKey(addressData))) {
								object address = GetAddress(formulaData);
								// This changes the address returned by the cloned entry's Address
								// property, then packages it into the result.
								SetMainAddress(address, GetMainAddress(address) + ToUInt32Copy(offset));
								SetAddressDataType(address, GetDataType(data));
								SetWordCount3(address, wordCount);
								if (IsGuidDifferent(GetDeviceId(address), Guid.Empty)) {
									AddressData result = CreateAddressData(address);
									addressName = (string) GetAddressName(element);
									return result;
								}
							}
						}

						// Only elements that did not return are added, so after a match the list
						// holds just the entries generated before it.
						SetFormulaDataType(element, GetDataType(formulaData));
						GetFormulaDataList().Add(element);
					}
					// Skips the single-entry path so the group entry itself is never added
					// alongside its elements.
					continue;
				}

				serialNumber++;
				FormulaDataInfo single = (FormulaDataInfo) CreateFormulaDataInfo();
				SetSerialNumber(single, serialNumber);
				// Single entries get the key "{Id}_{serial}", for example "{Id}_4", with no index
				// part.
				SetUnionKey(single, ConcatThreeStrings(GetFormulaDataId(formulaData).ToString(), "_", serialNumber.ToString()).ToString());
				SetAddressNum(single, GetAddressNum(formulaData));
				SetName(single, GetName(formulaData));
				SetDisContinNumber(single, GetFormulaDisContinNumber(formulaData));
				SetIndexAddress(single, GetIndexAddress(formulaData));
				SetFormulaDataType(single, GetDataType(formulaData));
				SetIsDataGroup(single, false);
				if (disContinNumber != 0) {
					// In command-address mode the single entry keeps the source's register name
					// unchanged.
					SetAddressName(single, GetAddressName(formulaData));
					if (AreStringsEqual(GetUnionKey(single), GetAddressDataUnionKey(addressData))) {
						// The offset is the entry's AddressNum from the command base. For example,
						// MainAddress 100 with AddressNum 8 gives 108.
						SetMainAddress(commandAddress, GetMainAddress(commandAddress) + ToUInt(GetAddressNum(single)));
						SetAddressDataType(commandAddress, GetDataType(formulaData));
						SetWordCount3(commandAddress, GetWordCount(GetDataType(formulaData)));
						if (IsGuidDifferent(GetDeviceId(commandAddress), Guid.Empty)) {
							AddressData result = CreateAddressData(commandAddress);
							addressName = (string) GetAddressName(single);
							return result;
						}
					}
				} else {
					// The register name is taken at offset 0 of the entry's own address, and on a
					// match MainAddress is left unshifted.
					SetAddressName(single, GetRegAbbreviation2(GetAddress(formulaData), 0u));
					if (AreStringsEqual(GetUnionKey(single), GetAddressDataUnionKey(addressData))) {
						object address = GetAddress(formulaData);
						SetAddressDataType(address, GetDataType(formulaData));
						SetWordCount3(address, GetWordCount(GetDataType(formulaData)));
						if (IsGuidDifferent(GetDeviceId(address), Guid.Empty)) {
							AddressData result = CreateAddressData(address);
							addressName = (string) GetAddressName(single);
							return result;
						}
					}
				}

				GetFormulaDataList().Add(single);
			}

			// Reached when no key matched, or when every match had an empty device id. The list
			// then holds every generated entry.
			return null;
		}

		/// <summary>
		/// Saves a clone of the address into a fresh DTO and converts it, so Save acts on the copy
		/// and not on the caller's AddressInfo.
		/// </summary>
		private static AddressData CreateAddressData(object address) {
			AddressInfoDto dto = new AddressInfoDto();
			SaveAddress(((Csla.BusinessBase<AddressInfo>) address).Clone(), dto);
			return new AddressData((FenviDor.Hmi.Address.AddressDto) ToNewAddress2(dto));
		}

		internal static FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType GetSwitchFuncType(object model) {
			return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun.SwitchBitFuncModel) model).FuncType;
		}

		internal static object GetSwitchAddress(object model) {
			return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun.SwitchBitFuncModel) model).Address;
		}

		/// <summary>
		/// Maps Off to BuildAddressOperationTwo. The following helpers map OffPulse, On, OnPulse,
		/// Reset and Switch to their factory calls in the same order as the dispatch above.
		/// </summary>
		internal static object InvokeSwitchOpA(object address, object context) {
			return Operations.OperationFactory.BuildAddressOperationTwo(address, context);
		}

		internal static double GetSwitchPulseWidth(object model) {
			return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun.SwitchBitFuncModel) model).PulseWidth;
		}

		internal static object InvokeSwitchOpB(object address, double pulseWidth, object context) {
			return Operations.OperationFactory.BuildAddressDoubleOperationSix(address, pulseWidth, context);
		}

		internal static object InvokeSwitchOpC(object address, object context) {
			return Operations.OperationFactory.BuildAddressReadOperation(address, context);
		}

		internal static object InvokeSwitchOpD(object address, double pulseWidth, object context) {
			return OperationBuilders.OperFactory.ConvertOperProperty(address, pulseWidth, context);
		}

		internal static object InvokeSwitchOpE(object address, object context) {
			return Operations.OperationFactory.BuildAddressOperationFour(address, context);
		}

		internal static object InvokeSwitchOpF(object address, object context) {
			return Operations.OperationFactory.BuildAddressOperationThree(address, context);
		}

		/// <summary>
		/// Both arguments must be strings or null; string.Concat treats null as empty.
		/// </summary>
		internal static object ConcatStrings(object first, object second) {
			return string.Concat((string) first, (string) second);
		}

		internal static FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType GetBitActionFuncType(object data) {
			return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions.BitSwitchActionData) data).FuncType;
		}

		internal static object GetBitActionAddress(object data) {
			return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions.BitSwitchActionData) data).Address;
		}

		/// <summary>
		/// These helpers back ComputeBitSwitchActionOper, one OperFactory conversion per function
		/// type, in the same order as the switch.
		/// </summary>
		internal static object InvokeBitActionOpA(object address, object context) {
			return OperationBuilders.OperFactory.ConvertOperCreate(address, context);
		}

		/// <summary>
		/// An int, unlike the double PulseWidth of SwitchBitFuncModel.
		/// </summary>
		internal static int GetBitActionPulseWidth(object data) {
			return ((FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions.BitSwitchActionData) data).PulseWidth;
		}

		internal static object InvokeBitActionOpB(object address, double pulseWidth, object context) {
			return OperationBuilders.OperFactory.ConvertOperExpression(address, pulseWidth, context);
		}

		internal static object InvokeBitActionOpC(object address, object context) {
			return OperationBuilders.OperFactory.ConvertOperMethod(address, context);
		}

		internal static object InvokeBitActionOpD(object address, double pulseWidth, object context) {
			return OperationBuilders.OperFactory.ConvertOperProperty(address, pulseWidth, context);
		}

		internal static object InvokeBitActionOpE(object address, object context) {
			return OperationBuilders.OperFactory.ConvertOpenMethod(address, context);
		}

		internal static object InvokeBitActionOpF(object address, object context) {
			return OperationBuilders.OperFactory.ConvertOperValueChangedFunction(address, context);
		}

		/// <summary>
		/// Returns the global project service, which starts the lookup chain that
		/// GetFormulaAddressData follows.
		/// </summary>
		internal static object GetProjectService() {
			return FenviDor.Hmi.Services.HmiServices.ProjectService;
		}

		internal static object GetCurrentProject(object projectService) {
			return ((FenviDor.Hmi.Project.IHmiProjectService) projectService).CurrentProject;
		}

		internal static object GetProjectServices(object project) {
			return ((FenviDor.Hmi.Project.IHmiProject) project).Services;
		}

		internal static object GetFormulaService(object services) {
			return ((FenviDor.Hmi.Services.FsServiceContainer) services).FormulaService;
		}

		internal static Guid GetRecipeId(object addressData) {
			return ((AddressData) addressData).RecipeId;
		}

		/// <summary>
		/// Guid.Parse throws FormatException on malformed text. Here it only receives Guid.ToString
		/// output.
		/// </summary>
		internal static Guid ParseGuid(object text) {
			return Guid.Parse((string) text);
		}

		internal static object GetFormulaById(object formulaService, Guid id) {
			return ((FenviDor.Hmi.FormulaLibrary.IFormulaService) formulaService).GetFormula(id);
		}

		internal static object GetDataProperty(object formula) {
			return ((FenviDor.Hmi.FormulaLibrary.IFormulaInfo) formula).DataProperty;
		}

		internal static object CreateAddressInfo() {
			return AddressInfo.CreateAsChild();
		}

		/// <summary>
		/// GetFormulaAddressData treats 0 as filtering by IsEnterAddress and any non-zero value as
		/// offsetting from a command address. A value of 1 also sets that base address.
		/// </summary>
		internal static int GetPropertyDisContinNumber(object property) {
			return ((FormulaDataPropertyInfo) property).DisContinNumber;
		}

		internal static object GetCommandOperationAddress(object property) {
			return ((FormulaDataPropertyInfo) property).CommandOperationAddress;
		}

		internal static bool IsEnterAddress(object data) {
			return ((FormulaDataInfo) data).IsEnterAddress;
		}

		internal static object CreateFormulaDataInfo() {
			return FormulaDataInfo.CreateAsChild();
		}

		internal static bool IsDataGroup(object data) {
			return ((FormulaDataInfo) data).IsDataGroup;
		}

		internal static Guid GetFormulaDataId(object data) {
			return ((FormulaDataInfo) data).Id;
		}

		/// <summary>
		/// Joins the array's pieces with no separator; null pieces count as empty.
		/// </summary>
		internal static object ConcatStringArray(object parts) {
			return string.Concat((string[]) parts);
		}

		internal static void SetUnionKey(object data, object value) {
			((FormulaDataInfo) data).UnionKey = (string) value;
		}

		internal static int GetAddressNum(object data) {
			return ((FormulaDataInfo) data).AdressNum;
		}

		internal static void SetAddressNum(object data, int value) {
			((FormulaDataInfo) data).AdressNum = value;
		}

		internal static void SetSerialNumber(object data, int value) {
			((FormulaDataInfo) data).SerialNumber = value;
		}

		internal static object GetName(object data) {
			return ((FormulaDataInfo) data).Name;
		}

		internal static object FormatString(object format, object argument) {
			return string.Format((string) format, argument);
		}

		internal static void SetName(object data, object value) {
			((FormulaDataInfo) data).Name = (string) value;
		}

		internal static int GetFormulaDisContinNumber(object data) {
			return ((FormulaDataInfo) data).DisContinNumber;
		}

		internal static void SetDisContinNumber(object data, int value) {
			((FormulaDataInfo) data).DisContinNumber = value;
		}

		internal static object GetIndexAddress(object data) {
			return ((FormulaDataInfo) data).IndexAddress;
		}

		internal static void SetIndexAddress(object data, object value) {
			((FormulaDataInfo) data).IndexAddress = (string) value;
		}

		internal static void SetIsDataGroup(object data, bool value) {
			((FormulaDataInfo) data).IsDataGroup = value;
		}

		internal static FenviDor.Hmi.DataType GetDataType(object data) {
			return ((FormulaDataInfo) data).DataType;
		}

		/// <summary>
		/// Words occupied by one value of the data type, used as the stride between group elements.
		/// </summary>
		internal static int GetWordCount(FenviDor.Hmi.DataType dataType) {
			return FenviDor.Hmi.DataTypeExtension.GetWordCount(dataType);
		}

		/// <summary>
		/// Convert.ToUInt32 throws OverflowException for negative input, so a negative AddressNum
		/// or offset fails here instead of wrapping.
		/// </summary>
		internal static uint ToUInt(int value) {
			return Convert.ToUInt32(value);
		}

		internal static object GetAddress(object data) {
			return ((FormulaDataInfo) data).Address;
		}

		/// <summary>
		/// Builds the register name that lies offset words past this address.
		/// </summary>
		internal static object GetRegAbbreviation2(object address, uint offset) {
			return ((AddressInfo) address).GetRegAbbreviation(offset);
		}

		internal static void SetAddressName(object data, object value) {
			((FormulaDataInfo) data).AddressName = (string) value;
		}

		internal static object GetUnionKey(object data) {
			return ((FormulaDataInfo) data).UnionKey;
		}

		internal static object GetAddressDataUnionKey(object addressData) {
			return ((AddressData) addressData).UnionKey;
		}

		/// <summary>
		/// Compares strings by ordinal value. Generated element keys are never null, so a null
		/// requested key never matches.
		/// </summary>
		internal static bool AreStringsEqual(object first, object second) {
			return (string) first == (string) second;
		}

		internal static uint GetMainAddress(object address) {
			return ((AddressInfo) address).MainAddress;
		}

		/// <summary>
		/// The value passes through unchanged.
		/// </summary>
		internal static uint ToUInt32Copy(uint value) {
			return Convert.ToUInt32(value);
		}

		internal static void SetMainAddress(object address, uint value) {
			((AddressInfo) address).MainAddress = value;
		}

		internal static void SetAddressDataType(object address, FenviDor.Hmi.DataType value) {
			((AddressInfo) address).DataType = value;
		}

		/// <summary>
		/// Sets the address's word count through the AddressInfo method, not a property setter.
		/// </summary>
		internal static void SetWordCount3(object address, int value) {
			((AddressInfo) address).SetWordCount(value);
		}

		internal static Guid GetDeviceId(object address) {
			return ((AddressInfo) address).DeviceId;
		}

		/// <summary>
		/// Used with Guid.Empty to require a real device id before returning a match.
		/// </summary>
		internal static bool IsGuidDifferent(Guid first, Guid second) {
			return first != second;
		}

		/// <summary>
		/// Writes the address into the DTO through AddressInfo.Save.
		/// </summary>
		internal static object SaveAddress(object address, object dto) {
			return ((AddressInfo) address).Save((AddressInfoDto) dto);
		}

		internal static object ToNewAddress2(object dto) {
			return ((AddressInfoDto) dto).ToNewAddress();
		}

		internal static object GetAddressName(object data) {
			return ((FormulaDataInfo) data).AddressName;
		}

		internal static void SetFormulaDataType(object data, FenviDor.Hmi.DataType value) {
			((FormulaDataInfo) data).DataType = value;
		}

		/// <summary>
		/// Reads GroupLength from the original model item, not from the clone.
		/// </summary>
		internal static int GetGroupLength(object model) {
			return ((FenviDor.Hmi.Formula.IFormulaDataModel) model).GroupLength;
		}

		internal static object ConcatThreeStrings(object first, object second, object third) {
			return string.Concat((string) first, (string) second, (string) third);
		}

		/// <summary>
		/// Advances a non-generic enumerator passed as object.
		/// </summary>
		internal static bool MoveNextEnumerator(object enumerator) {
			return ((System.Collections.IEnumerator) enumerator).MoveNext();
		}

		/// <summary>
		/// Requires the enumerator to implement IDisposable; otherwise the cast throws.
		/// </summary>
		internal static void DisposeEnumerator(object enumerator) {
			((IDisposable) enumerator).Dispose();
		}
	}
}
