/*
 * Converts macro data into export records. A macro info becomes an IdentifiedRecord carrying its
 * unique id. A macro model becomes a MacroDocument holding its id, a file name without extension
 * and one entry per address. The public extension methods do their work through small internal
 * accessors that take and return object and cast inside, so an argument of the wrong type fails at
 * that cast. Bit and word addresses are turned into AddressValue objects by AddressModelFactory,
 * with the four factory arguments passed through unchanged.
 */
using Torvoto;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Macro;
using FenviDor.Macro;
using Net.Serialization;
using System;
using System.Runtime.CompilerServices;

#nullable disable
namespace MacroExport
{
  internal static class MacroExportHelpers
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Guid GetMacroInfoId(object macroInfo)
    {
      return ((MacroInfo) macroInfo).UniqueId;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetRecordId(object record, Guid id)
    {
      ((IdentifiedRecord) record).Id = id;
    }

    /// <summary>
    /// Only the UniqueId is copied into the new record, and no other macro data is carried over.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static IdentifiedRecord ToMacroInfoRecord(this object macroInfo)
    {
      IdentifiedRecord macroInfoModel = new IdentifiedRecord();
      MacroExportHelpers.SetRecordId((object) macroInfoModel, MacroExportHelpers.GetMacroInfoId(macroInfo));
      return macroInfoModel;
    }

    /// <summary>
    /// nameProvider must be a Win32BinaryNameProvider. The same four factory arguments are
    /// forwarded to CreateAddressValue for every address in the macro.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static MacroDocument ToMacroDocument(
      this object macro,
      object nameProvider,
      object factoryArg1,
      object factoryArg2,
      object factoryArg3,
      object factoryArg4)
    {
      MacroDocument macroDocument = new MacroDocument();
      MacroExportHelpers.SetDocumentId((object) macroDocument, MacroExportHelpers.GetMacroModelId(macro));
      // The document's file name is the provider's binary file name for this macro with its
      // extension removed.
      MacroExportHelpers.SetDocumentFileName((object) macroDocument, MacroExportHelpers.GetBaseFileName(((Win32BinaryNameProvider) nameProvider).GetWin32BinaryFileName((MacroModel) macro)));
      // Entries are appended in collection order. The int index is cast to uint, so in the default
      // unchecked context an AddressIndex of -1 becomes 4294967295 rather than throwing.
      foreach (MacroAddressModel current in ((MacroModel) macro).AddressCollection)
      {
        switch (MacroExportHelpers.GetAddressType((object) current))
        {
          case AddressType.Bit:
            ((ItemList<AddressValue>) MacroExportHelpers.GetEntryCollection((object) macroDocument)).yHMdvqPy5b().Add(new AddressEntry<AddressValue>((uint) MacroExportHelpers.GetAddressIndex((object) current), (AddressValue) MacroExportHelpers.CreateAddressValue(MacroExportHelpers.GetBitAddress((object) current), factoryArg1, factoryArg2, factoryArg3, factoryArg4)));
            break;
          case AddressType.Word:
            ((ItemList<AddressValue>) MacroExportHelpers.GetEntryCollection((object) macroDocument)).yHMdvqPy5b().Add(new AddressEntry<AddressValue>((uint) MacroExportHelpers.GetAddressIndex((object) current), (AddressValue) MacroExportHelpers.CreateAddressValue(MacroExportHelpers.GetWordAddress((object) current), factoryArg1, factoryArg2, factoryArg3, factoryArg4)));
            break;
          // Any address type other than Bit or Word aborts the whole conversion, and the partly
          // filled document is never returned.
          default:
            throw new NotSupportedException();
        }
      }
      return macroDocument;
    }

    /// <summary>
    /// The result is returned as object, and callers cast it to ItemList&lt;AddressValue&gt; before
    /// adding entries.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetEntryCollection(object document)
    {
      return (object) ((MacroDocument) document).zv6656MKTV();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetWordAddress(object address)
    {
      return (object) ((MacroAddressModel) address).WordAddress;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetAddressIndex(object address)
    {
      return ((MacroAddressModel) address).AddressIndex;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Guid GetMacroModelId(object macro)
    {
      return ((MacroModel) macro).UniqueId;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetDocumentId(object document, Guid id)
    {
      ((MacroDocument) document).Id = id;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetBitAddress(object address)
    {
      return (object) ((MacroAddressModel) address).BitAddress;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetBaseFileName(object fileName)
    {
      return (object) ((FileName) fileName).GetFileNameWithoutExtension();
    }

    /// <summary>
    /// The caller casts the factory's result to AddressValue, so the factory must return that type
    /// for these inputs.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreateAddressValue(object address, object factoryArg1, object factoryArg2, object factoryArg3, object factoryArg4)
    {
      return (object) AddressModelFactory.iicSekZhMZ(address, factoryArg1, factoryArg2, factoryArg3, factoryArg4);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetDocumentFileName(object document, object fileName)
    {
      ((MacroDocument) document).FileName = (string) fileName;
    }

    /// <summary>
    /// This value picks between the bit and word branches in ToMacroDocument.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static AddressType GetAddressType(object address)
    {
      return ((MacroAddressModel) address).AddressType;
    }
  }
}
