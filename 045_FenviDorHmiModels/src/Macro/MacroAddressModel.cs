/*
 * Holds one macro address definition and converts it to and from MacroAddressInfoDto. The
 * definition is an address type, optional bit and word addresses, a name, an index and a reference
 * count. Load builds a fresh model through LoadCore, and Save builds a fresh DTO from the current
 * values. The explicit IMacroAddressDefinition properties expose the two AddressModel properties
 * as IWritableAddress.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Macro;
using FenviDor.Models.HMI;
using FenviDor.Utility;

namespace FenviDor.Hmi.Models.Macro
{
    [Serializable]
    public class MacroAddressModel : ModelBaseModel, IMacroAddressDefinition
    {
        public AddressType AddressType { get; set; }

        public AddressModel BitAddress
        {
            get; set;
        }

        public AddressModel WordAddress
        {
            get; set;
        }

        /// <summary>
        /// 宏地址名
        /// </summary>
        public string Name { get; set; }

        [NotNull]
        public static MacroAddressModel Load(MacroAddressInfoDto macroAddressInfoDto)
        {
            if (macroAddressInfoDto == null)
            {
                throw new ArgumentNullException("macroAddressInfoDto");
            }

            var result = new MacroAddressModel();
            result.LoadCore(macroAddressInfoDto);
            return result;
        }

        #region Load

        private void LoadCore(MacroAddressInfoDto macroAddressInfoDto)
        {
            AddressType = macroAddressInfoDto.AddressType.FromDto();
            // A null bit or word address in the DTO leaves the matching property at its default
            // null, and Save then leaves that address absent as well.
            if (macroAddressInfoDto.BitAddress != null)
            {
                BitAddress = AddressModel.Load(macroAddressInfoDto.BitAddress);
            }
            if (macroAddressInfoDto.WordAddress != null)
            {
                WordAddress = AddressModel.Load(macroAddressInfoDto.WordAddress);
            }
            Name = macroAddressInfoDto.Name;
            // AddressIndex and ReferenceCount are copied exactly as stored; neither is validated
            // or recomputed here.
            AddressIndex = macroAddressInfoDto.AddressIndex;
            ReferenceCount = macroAddressInfoDto.ReferenceCount;
        }

        #endregion

        #region Save

        [NotNull]
        public MacroAddressInfoDto Save()
        {
            var result = new MacroAddressInfoDto();
            result.AddressType = AddressType.ToDto();
            if (BitAddress != null)
            {
                // AddressModel.Save writes into an existing AddressInfoDto, so one is created
                // first when the new DTO has none.
                if (result.BitAddress == null)
                {
                    result.BitAddress = new AddressInfoDto();
                }
                BitAddress.Save(result.BitAddress);
            }
            if (WordAddress != null)
            {
                if (result.WordAddress == null)
                {
                    result.WordAddress = new AddressInfoDto();
                }
                WordAddress.Save(result.WordAddress);
            }
            result.Name = Name;
            result.AddressIndex = AddressIndex;
            result.ReferenceCount = ReferenceCount;
            return result;
        }

        #endregion

        #region IMacroAddressDefinition Members

        public int AddressIndex
        {
            get;
            set;
        }

        /// <summary>
        /// The explicit implementation returns the same AddressModel instance the public property
        /// holds, not a copy.
        /// </summary>
        IWritableAddress IMacroAddressDefinition.BitAddress
        {
            get
            {
                return BitAddress;
            }
        }

        IWritableAddress IMacroAddressDefinition.WordAddress
        {
            get
            {
                return WordAddress;
            }
        }

        /// <summary>
        /// This count is settable from outside; MacroModel.ResetReferenceCount sets it to zero for
        /// every address in a macro.
        /// </summary>
        public int ReferenceCount
        {
            get;
            set;
        }

        #endregion
    }
}
