/*
 * Maps macro models into records. ToMacroInfoRecord copies only the unique id. BuildMacroRecord
 * takes the id and the registry's binary file name without extension. It then renumbers the
 * model's addresses and adds each one as an indexed register entry.
 */
using System;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.LocusPart;
using FenviDor.Hmi.Models.Macro;
using FenviDor.Hmi.Components;
using FenviDor.Macro;
using Addressing;
using IndexedEntryModels;
using MacroInfoModels;
using MacroRecordModels;
using PartLayoutModels;

namespace MacroModelBuilding
{
    internal static class MacroModelMapper
    {
        public static MacroInfoRecord ToMacroInfoRecord(this object macroInfo)
        {
            MacroInfoRecord record = new MacroInfoRecord();
            record.Id = ((MacroInfo)macroInfo).UniqueId;
            return record;
        }

        public static MacroRecord BuildMacroRecord(this object macro, object registry, object leadingValue, object midValue, object trailingValue, object lastValue)
        {
            MacroModel model = (MacroModel)macro;
            MacroRecord record = new MacroRecord();
            record.Id = model.UniqueId;
            // The file name comes from the registry's Win32 binary name with the extension
            // removed.
            record.FileName = ((MacroRegistry)registry).GetWin32BinaryFileName(model).GetFileNameWithoutExtension();
            int index = 0;
            foreach (MacroAddressModel address in model.AddressCollection)
            {
                // Writes 1-based indices back onto the model's own address objects, so three
                // addresses become 1, 2 and 3 in collection order.
                address.AddressIndex = ++index;
                AddressType addressType = address.AddressType;
                // Bit and word addresses both go into the same entry list as BitfieldRegister,
                // keyed by that index.
                if (addressType == AddressType.Bit)
                {
                    ((EntityBase<BitfieldRegister>)record.GetEntries()).GetItems().Add(new IndexedEntry<BitfieldRegister>((uint)address.AddressIndex, (BitfieldRegister)AddressBindingFactory.Create(address.BitAddress, leadingValue, midValue, trailingValue, lastValue)));
                }
                else if (addressType == AddressType.Word)
                {
                    ((EntityBase<BitfieldRegister>)record.GetEntries()).GetItems().Add(new IndexedEntry<BitfieldRegister>((uint)address.AddressIndex, (BitfieldRegister)AddressBindingFactory.Create(address.WordAddress, leadingValue, midValue, trailingValue, lastValue)));
                }
                else
                {
                    // Any other address type stops the build. Addresses before it keep their new
                    // indices.
                    throw new NotSupportedException();
                }
            }
            return record;
        }
    }
}
