/*
 * Builds a FormulaInfo from a FormulaModel in four steps: flags, length, name and optional
 * registers from NormalInfo; then one data item per FormulaDataInfos entry; then five consecutive
 * operation registers when enabled; and last the group count. Every register comes from
 * RegisterMapper.CreateRegisterFromAddress, which receives the caller's getAddressIndex, context,
 * services and options unchanged. The model is only read.
 */
using System;

using Torvoto.    FenviDor.Hmi.Models ;using FenviDor.Hmi.Models.Formula ;using FenviDor.Hmi ;   using System.Runtime.CompilerServices  ;using FenviDor.Hmi.Models.Address ;using FenviDor.Models.HMI;
namespace FormulaSerialization
{
    static class FormulaInfoBuilder
    {
        /// <summary>
        /// Each optional address becomes a register only when its flag is set, and stays null
        /// otherwise. The same flags set bits in lMa3q32kT2, so those bits match which of these
        /// fields are non-null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FormulaInfo CreateFormulaInfo(this object model, Func<AddressItem, int> getAddressIndex, object context, object services, object options)
        {
            FormulaInfo info = new FormulaInfo()
            {
                lMa3q32kT2 = GetAddressFlags(((FormulaModel)model).NormalInfo),
                CCx3UHl9Iq = (uint)((FormulaModel)model).NormalInfo.FormulaLength,
                Name = ((FormulaModel)model).NormalInfo.Name,
                e183wKEWQh = ((FormulaModel)model).NormalInfo.IsUseExternalAddress ? RegisterAddressing.RegisterMapper.CreateRegisterFromAddress(((FormulaModel)model).NormalInfo.ExternalAddress, getAddressIndex, context, services, options) : null,
                Xkx3F2SgrT = ((FormulaModel)model).NormalInfo.IsClearCurrentFormulaAddress ? RegisterAddressing.RegisterMapper.CreateRegisterFromAddress(((FormulaModel)model).NormalInfo.CurrentFormulaAddress, getAddressIndex, context, services, options) : null,
                B0o3EEha1Z = ((FormulaModel)model).NormalInfo.IsClearAllFormulaAddress ? RegisterAddressing.RegisterMapper.CreateRegisterFromAddress(((FormulaModel)model).NormalInfo.AllFormulaAddress, getAddressIndex, context, services, options) : null
            };
            // Bit 16 is handed to BitHelper.SetBitOn by reference after GetAddressFlags has built
            // the flags, whatever the model holds.
            Torvoto.BitHelper.SetBitOn(ref info.lMa3q32kT2, 16);
            // The count stored here matches the number of items added below, because the loop adds
            // exactly one item per entry.
            info.sjG3Wvd1UK(new FormulaDataCount() { aBHgyAbHRR = ((FormulaModel)model).FormulaDataInfo.FormulaDataInfos.Count });
            foreach (var item in ((FormulaModel)model).FormulaDataInfo.FormulaDataInfos)
            {
                // The element count is the group length for data groups and 1 otherwise.
                // tO15BJC1d1 doubles the address count, so an AdressNum of 3 gives 6.
                var dataItem = new FormulaDataItem() { eWY5xniQRt = item.IsDataGroup ? item.GroupLength : 1, nGs5M2GyWc = 0, tO15BJC1d1 = item.AdressNum * 2 };
                // nGs5M2GyWc starts at 0, so each case just sets a type code from 0 to 7, and an
                // unlisted type keeps 0, the same as Word. String also replaces the element count
                // with twice its length, so StringLength 10 gives 20 even inside a data group.
                switch (item.DataType)
                {
                    case DataType.Word: dataItem.nGs5M2GyWc |= 0; break;
                    case DataType.Bit: dataItem.nGs5M2GyWc |= 1; break;
                    case DataType.Long: dataItem.nGs5M2GyWc |= 2; break;
                    case DataType.Float: dataItem.nGs5M2GyWc |= 3; break;
                    case DataType.ASCII: dataItem.nGs5M2GyWc |= 4; break;
                    case DataType.Integer: dataItem.nGs5M2GyWc |= 5; break;
                    case DataType.Double: dataItem.nGs5M2GyWc |= 6; break;
                    case DataType.String: dataItem.nGs5M2GyWc |= 7; dataItem.eWY5xniQRt = (item.StringLength * 2); break;
                }
                info.Hd53XE0L4r().WmDgeRI3sH.Add(dataItem);
            }
            if (((FormulaModel)model).NormalInfo.IsUseOperationAddress)
            {
                // The saved MainAddress is the base, and registers are made for base through
                // base+4, so a base of 100 yields 100 to 104.
                var operationAddress = ((FormulaModel)model).NormalInfo.OperationAddress.Save(AddressInfoDto.GetBitAddress());
                uint address = operationAddress.MainAddress;
                // loH3gPOBOa is cast to object[] and written at indexes 0 to 4, so it must already
                // hold at least five slots. When the operation address is off, those slots are
                // left untouched.
                for (int index = 0; index < 5; index++)
                {
                    // Each pass loads from the same saved record, then overwrites MainAddress and
                    // Id, so every register gets its own address and a new Guid.
                    var addr = AddressModel.Load(operationAddress);
                    addr.MainAddress = address + (uint)index;
                    addr.Id = Guid.NewGuid();
                    ((object[])info.loH3gPOBOa)[index] = RegisterAddressing.RegisterMapper.CreateRegisterFromAddress(addr, getAddressIndex, context, services, options);
                }
            }
            info.lGF3HoNb6Z = (uint)((FormulaModel)model).NormalInfo.GroupCount;
            return info;
        }

        /// <summary>
        /// For example, with external address and clear-all on and the others off, the result is
        /// 256 | 1024 | 262144 = 263424. 262144 is added for every model.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static uint GetAddressFlags(object normalInfo)
        {
            uint flags = 0;
            if (ReadIsUseExternalAddress(normalInfo))
            {
                flags |= 256;
            }
            if (ReadIsClearCurrentFormulaAddress(normalInfo))
            {
                flags |= 512;
            }
            if (ReadIsClearAllFormulaAddress(normalInfo))
            {
                flags |= 1024;
            }
            if (ReadIsUseOperationAddress(normalInfo))
            {
                flags |= 131072;
            }
            flags |= 262144;
            return flags;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadIsUseExternalAddress(object normalInfo)
        {
            return ((FormulaNormalModel)normalInfo).IsUseExternalAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadIsClearCurrentFormulaAddress(object normalInfo)
        {
            return ((FormulaNormalModel)normalInfo).IsClearCurrentFormulaAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadIsClearAllFormulaAddress(object normalInfo)
        {
            return ((FormulaNormalModel)normalInfo).IsClearAllFormulaAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadIsUseOperationAddress(object normalInfo)
        {
            return ((FormulaNormalModel)normalInfo).IsUseOperationAddress;
        }
    }
}
