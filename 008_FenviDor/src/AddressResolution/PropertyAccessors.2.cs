/*
 * Builds a runtime Var for a numeric character part from its normal data and the project services,
 * choosing a path by the part's operation attribute. Display and Input parts get password
 * data-type and two-word length adjustments, optional recipe address resolution, and then a
 * variable from InvokeTagOperation. RecipeDisplay and RecipeInput parts resolve recipe addresses
 * the same way, then look up the variable tag by name and device to set address length and data
 * type. They return either a tag variable or a register variable. Any other attribute yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Torvoto;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Address;
using VariableFactories;
using NumericCharModel = FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel;
using OperationAttrib = FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib;

namespace AddressResolution
{
  internal static partial class PropertyAccessors
  {
    /// <summary>
    /// The matcher instance carries the model so that its recipe-register predicates can compare
    /// registers against this part's address.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static Var BuildVariable(this object model, object context)
    {
      RegisterMatcher matcher = new RegisterMatcher();
      matcher.obj = (NumericCharModel) model;
      object normalData = GetNormalData(matcher.obj);
      object services = GetServices(context);
      object readAddress = GetReadAddress(normalData);
      OperationAttrib attrib = GetNormalOperationAttrib(normalData);

      // Display and Input share the tag-operation path; recipe attributes are handled after this
      // block.
      if (attrib == OperationAttrib.Display || attrib == OperationAttrib.Input)
      {
        if (IsPassWord(normalData))
        {
          // A password field always takes its password data type, replacing whatever data type was
          // set before.
          if (GetDataType(normalData) != GetPasswordDataType(normalData))
            SetDataType(normalData, GetPasswordDataType(normalData));
          if (GetPasswordDataType(normalData) == DataType.Int32)
          {
            // An Int32 password needs two words, so the address length and occupied word count are
            // both forced to 2 when they differ.
            if (GetOccupiedWord(readAddress) != 2)
            {
              WriteAddressLength(readAddress, 2);
              AssignOccupiedWord(readAddress, 2);
            }
            // The write address is adjusted only when it is a separate address; otherwise the read
            // address change already covers it.
            if (IsReadAndWriteAddressDifferent(normalData))
            {
              object writeAddress = GetWriteAddress(normalData);
              if (GetOccupiedWord(writeAddress) != 2)
              {
                WriteAddressLength(writeAddress, 2);
                AssignOccupiedWord(writeAddress, 2);
              }
            }
          }
        }

        // Recipe addresses are bound to the first device the cached filter accepts, and
        // FirstOrDefault gives null when none matches.
        if (IsFormulaAddress(readAddress))
        {
          IDevice device = ((IEnumerable<IDevice>) ((IReadonlyDeviceService) GetModelLabel(services)).Devices)
            .FirstOrDefault(DelegateCache.DeviceTypeSixFilter1 ?? (DelegateCache.DeviceTypeSixFilter1 = new Func<IDevice, bool>(DelegateCache.Instance.IsDeviceTypeSix1)));
          AddressRawData rawData = (AddressRawData) GetRawAddressData(readAddress);
          rawData.DeviceId = GetDeviceId(device);
          rawData.FormulaRegisterId = new FormulaRegisterKey(GetRecipeId(readAddress), FormulaRegisterType.Recipe);
          // The main address is the number after the last underscore, so "R_12" gives 12; text
          // with no underscore is parsed whole.
          SetMainAddress(rawData, ParseUInt32(((IEnumerable<string>) SplitString(GetRecipeAddress(readAddress), new char[] { '_' })).LastOrDefault()));
          IFormulaRegister register = ((IReadonlyFormulaService) GetWrappedValue(services)).FormulaRegisters
            .FirstOrDefault<IFormulaRegister>(matcher.MatchesRecipeRegister);
          rawData.RegisterId = new RegisterIdentity(GetRegisterId(register), GetAddressWidth(register));
        }

        return (Var) InvokeTagOperation(readAddress, GetModelSnapshot(services), GetDataType(normalData), GetModelLabel(services), GetModelTimestamp(services), GetModelOwner(services), GetModelEntries(services));
      }

      // Only RecipeDisplay and RecipeInput continue past this point; every other attribute returns
      // null.
      if (attrib != OperationAttrib.RecipeDisplay && attrib != OperationAttrib.RecipeInput)
        return null;

      // Same recipe resolution as the display path, but registers are matched with
      // MatchesRecipeRegisterAlt instead.
      if (IsFormulaAddress(readAddress))
      {
        IDevice device = ((IEnumerable<IDevice>) ((IReadonlyDeviceService) GetModelLabel(services)).Devices)
          .FirstOrDefault(DelegateCache.DeviceTypeSixFilter2 ?? (DelegateCache.DeviceTypeSixFilter2 = new Func<IDevice, bool>(DelegateCache.Instance.IsDeviceTypeSix2)));
        AddressRawData rawData = (AddressRawData) GetRawAddressData(readAddress);
        rawData.DeviceId = GetDeviceId(device);
        rawData.FormulaRegisterId = new FormulaRegisterKey(GetRecipeId(readAddress), FormulaRegisterType.Recipe);
        SetMainAddress(rawData, ParseUInt32(((IEnumerable<string>) SplitString(GetRecipeAddress(readAddress), new char[] { '_' })).LastOrDefault()));
        IFormulaRegister register = ((IReadonlyFormulaService) GetWrappedValue(services)).FormulaRegisters
          .FirstOrDefault<IFormulaRegister>(matcher.MatchesRecipeRegisterAlt);
        rawData.RegisterId = new RegisterIdentity(GetRegisterId(register), GetAddressWidth(register));
      }

      string tagName;
      Guid deviceId;
      // A label-based address takes its tag name and device from the label's writable address;
      // otherwise both come from the raw address data.
      if (IsLabelAddressOf(readAddress))
      {
        var labels = ((IReadonlyAddressLabelService) GetModelTimestamp(services)).Labels;
        object labelAddress = GetLabelAddress(labels.GetValue(((AddressData) readAddress).AddressLabelId.Value));
        tagName = (string) GetWritableTagName(labelAddress);
        deviceId = GetWritableDeviceId(labelAddress);
      }
      else
      {
        object rawData = GetRawAddressData(readAddress);
        tagName = (string) GetRawTagName(rawData);
        deviceId = ((AddressRawData) rawData).DeviceId.Value;
      }

      // The tag library service is fetched lazily; if there is no current project it stays null
      // and the lookup is retried on the next call.
      if (SharedState == null)
      {
        object project = GetCurrentProject(GetProjectService());
        SharedState = project != null ? GetVariableTagLibraryService(GetProjectServices(project)) : null;
      }

      VariableTagItemData tag = (VariableTagItemData) FindVariableTagByName(SharedState, tagName, deviceId);
      // A scalar tag forces an address length of 1; an array tag or a missing tag leaves the
      // length unchanged.
      if (tag != null && !IsArrayVariableTag(tag))
        AssignAddressLength(readAddress, 1);

      AddressData address = (AddressData) readAddress;
      // BCD data types are remapped to Int16 before the variable is built.
      if (address.DataType == DataType.Bcd16 || address.DataType == DataType.Bcd32)
        address.DataType = DataType.Int16;

      object rawAddress = GetRawAddressData(readAddress);
      if (rawAddress != null)
      {
        int? plcId = ((IReadonlyDeviceService) GetModelLabel(services)).GetPLCIdByDeviceId(((AddressRawData) rawAddress).DeviceId.Value);
        // A named tag on a device whose PLC has variable tags switches the address and raw data to
        // DataType.Tag and builds a tag variable.
        if (plcId.HasValue && IsVariableTagOnDevice(GetModelEntries(services), plcId.Value) && !IsBlankText(GetRawTagName(rawAddress)))
        {
          address.DataType = DataType.Tag;
          AssignRawDataType(rawAddress, DataType.Tag);
          Var variable = (Var) InvokeTagOperation(readAddress, GetModelSnapshot(services), GetDataType(normalData), GetModelLabel(services), GetModelTimestamp(services), GetModelOwner(services), GetModelEntries(services));
          // Both recipe return paths pass 12, 4 and 0 to BitHelper.SetBits on the flag; the
          // display path does not.
          BitHelper.SetBits(ref variable._flag, 12, 4, 0);
          return variable;
        }
      }

      // Fallback for recipe parts with no raw address or no usable tag: a register variable built
      // by RegisterAddressBuilder.
      Var registerVariable = RegisterAddressBuilder.CreateVariable(readAddress, GetModelSnapshot(services), GetModelLabel(services), GetModelTimestamp(services), GetModelOwner(services), GetModelEntries(services), false);
      BitHelper.SetBits(ref registerVariable._flag, 12, 4, 0);
      return registerVariable;
    }
  }
}
