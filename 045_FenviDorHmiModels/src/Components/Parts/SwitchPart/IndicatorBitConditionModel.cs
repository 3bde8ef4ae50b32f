/*
 * Holds one bit condition: a bit number, the state that bit must have, an index into a register
 * list and a bit address. It copies these to and from an IndicatorBitConditionInfoDto. Load
 * upgrades DTOs older than version 1 and puts a default bit address in place when none is stored.
 * Save writes the values back and stamps version 1, so a later load of that DTO skips the upgrade.
 */
using System;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;
using FenviDor.Components.Parts.SwitchPart;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart
{
    [Serializable]
    public class IndicatorBitConditionModel : ModelBaseModel
    {
        /// <summary>
        /// 对应位
        /// </summary>
        public int Bit { get; set; }

        /// <summary>
        /// 设置的状态
        /// </summary>
        public bool BitState { get; set; }

        /// <summary>
        /// BSC列表的索引位置
        /// </summary>
        public int RegIndex { get; set; }

        /// <summary>
        /// 该寄存器的起始索引位置（包括该寄存点）
        /// </summary>
        public int MaxBit { get; set; }

        public AddressModel BitAddress { get; set; }

        [NotNull]
        public static IndicatorBitConditionModel Load(IndicatorBitConditionInfoDto indicatorBitConditionInfoDto)
        {
            if (indicatorBitConditionInfoDto == null)
                throw new ArgumentNullException("indicatorBitConditionInfoDto");

            var result = new IndicatorBitConditionModel();
            result.LoadCore(indicatorBitConditionInfoDto);
            return result;
        }

        private void LoadCore(IndicatorBitConditionInfoDto indicatorBitConditionInfoDto)
        {
            // DTOs older than version 1 had their bit address stored without a Bit type. This
            // marks it as Bit, and it changes the caller's DTO in place.
            if(indicatorBitConditionInfoDto.Version < 1 && indicatorBitConditionInfoDto.BitAddress != null)
            {
                indicatorBitConditionInfoDto.BitAddress.AddressType = AddressTypeDto.Bit;
            }

            Bit = indicatorBitConditionInfoDto.Bit;
            BitState = indicatorBitConditionInfoDto.BitState;
            RegIndex = indicatorBitConditionInfoDto.RegIndex;

            // After LoadCore, BitAddress is never null. A DTO without an address gets the default
            // from AddressInfoDto.GetBitAddress, and that address is flagged to use a byte
            // reference.
            if (indicatorBitConditionInfoDto.BitAddress != null)
                BitAddress = AddressModel.Load(indicatorBitConditionInfoDto.BitAddress);
            else
            {
                BitAddress = AddressModel.Load(AddressInfoDto.GetBitAddress());
                BitAddress.UseByteReference = true;
            }
        }

        public void Save(IndicatorBitConditionInfoDto indicatorBitConditionInfoDto)
        {
            if (indicatorBitConditionInfoDto == null)
                throw new ArgumentNullException("indicatorBitConditionInfoDto");

            indicatorBitConditionInfoDto.Bit = Bit;
            indicatorBitConditionInfoDto.BitState = BitState;
            indicatorBitConditionInfoDto.RegIndex = RegIndex;

            // A null BitAddress leaves the DTO's address untouched. Otherwise an existing DTO
            // address is overwritten in place, and a new AddressInfoDto is created only when the
            // DTO has none.
            if (BitAddress != null)
            {
                if (indicatorBitConditionInfoDto.BitAddress == null)
                    indicatorBitConditionInfoDto.BitAddress = new AddressInfoDto();

                BitAddress.Save(indicatorBitConditionInfoDto.BitAddress);
            }

            // Stamping the version after saving means that reloading this DTO skips the
            // AddressType rewrite in LoadCore, because Version is no longer below 1.
            indicatorBitConditionInfoDto.Version = 1;
        }
    }
}
