/*
 * Holds a mode box's data-collection settings: data mode, sample cycle and unit, bit and word
 * addresses, and trigger condition. Load builds a new model from a ModeBoxInfoDto, and Save writes
 * the model back into an existing one, creating nested DTOs only where needed. The explicit
 * interface members expose the addresses and trigger condition through IModeBoxModel, which is
 * what ModeBoxAddressProvider and ModeBoxLocationManager read.
 */
using System;

using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.TriggerConditions;
using FenviDor.Hmi.ModeBox;
using FenviDor.Hmi.TriggerConditions;
using FenviDor.Models.HMI;

using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.ModeBox
{
    /// <summary>
    ///     方式数据性质设定4：数据采集。
    /// </summary>
    [Serializable]
    public class ModeBoxModel : ModelBaseModel, IModeBoxModel
    {
        /// <summary>
        /// 配置数据模式。
        /// </summary>
        /// <value>
        /// 模式。
        /// </value>
        public DataMode DataMode { get; set; }

        /// <summary>
        /// 采样周期。
        /// </summary>
        /// <value>
        /// 采样周期。
        /// </value>
        public double DataSampleCycle { get; set; }

        /// <summary>
        /// 采样时间单位。
        /// </summary>
        /// <value>
        /// 采样时间单位。
        /// </value>
        public DataSampleUnit DataSampleUnit { get; set; }

        /// <summary>
        /// 开关量地址输入，当触发条件为开关量时采集该开关量地址数据。
        /// </summary>
        /// <value>
        /// 开关量地址输入。
        /// </value>
        public AddressModel BitSmartAddress { get; set; }

        /// <summary>
        /// 寄存器地址输入，当触发条件为寄存器时采集该寄存器地址数据。
        /// </summary>
        /// <value>
        /// 寄存器地址输入。
        /// </value>
        public AddressModel WordSmartAddress { get; set; }

        /// <summary>
        /// 触发条件。
        /// </summary>
        /// <value>
        /// 触发条件。
        /// </value>
        public TriggerConditionModel TriggerConditionInfo { get; set; }

        /// <summary>
        /// Returns the concrete property as is, so it is null when the loaded DTO had no such
        /// address.
        /// </summary>
        IWritableAddress IModeBoxModel.BitSmartAddress { get { return BitSmartAddress; } }

        IWritableAddress IModeBoxModel.WordSmartAddress { get { return WordSmartAddress; } }

        ITriggerConditionModel IModeBoxModel.TriggerConditionInfo { get { return TriggerConditionInfo; } }

        /// <summary>
        /// Throws on a null DTO; otherwise returns a newly built model.
        /// </summary>
        [NotNull]
        public static ModeBoxModel Load(ModeBoxInfoDto modeBoxInfoDto)
        {
            if (modeBoxInfoDto == null)
            {
                throw new ArgumentNullException("modeBoxInfoDto");
            }
            var modeBox = new ModeBoxModel();
            modeBox.LoadCore(modeBoxInfoDto);
            return modeBox;
        }

        /// <summary>
        /// Scalars are always copied, but nested parts are loaded only when present in the DTO, so
        /// missing ones stay null on the new model.
        /// </summary>
        private void LoadCore(ModeBoxInfoDto modeBoxInfoDto)
        {
            DataMode = modeBoxInfoDto.DataMode.FromDto();
            DataSampleCycle = modeBoxInfoDto.DataSampleCycle;
            DataSampleUnit = modeBoxInfoDto.DataSampleUnit.FromDto();
            if (modeBoxInfoDto.BitSmartAddress != null)
            {
                BitSmartAddress = AddressModel.Load(modeBoxInfoDto.BitSmartAddress);
            }
            if (modeBoxInfoDto.WordSmartAddress != null)
            {
                WordSmartAddress = AddressModel.Load(modeBoxInfoDto.WordSmartAddress);
            }
            if (modeBoxInfoDto.TriggerConditionInfo != null)
            {
                TriggerConditionInfo = TriggerConditionModel.Load(modeBoxInfoDto.TriggerConditionInfo);
            }
        }

        /// <summary>
        /// Writes into the caller's DTO in place instead of building a new one. A nested part that
        /// is null on the model is skipped, so the DTO keeps whatever it already held there; for
        /// example, a null WordSmartAddress leaves an existing WordSmartAddress DTO unchanged.
        /// </summary>
        public void Save(ModeBoxInfoDto modeBoxInfoDto)
        {
            if (modeBoxInfoDto == null)
            {
                throw new ArgumentNullException("modeBoxInfoDto");
            }
            // DataMode and DataSampleUnit go through ToDto, the counterparts of the FromDto calls
            // in LoadCore.
            modeBoxInfoDto.DataMode = DataMode.ToDto();
            modeBoxInfoDto.DataSampleCycle = DataSampleCycle;
            modeBoxInfoDto.DataSampleUnit = DataSampleUnit.ToDto();
            if (BitSmartAddress != null)
            {
                // A nested DTO is created only when missing, so an existing one is updated in
                // place.
                if (modeBoxInfoDto.BitSmartAddress == null)
                {
                    modeBoxInfoDto.BitSmartAddress = new AddressInfoDto();
                }
                BitSmartAddress.Save(modeBoxInfoDto.BitSmartAddress);
            }
            if (WordSmartAddress != null)
            {
                if (modeBoxInfoDto.WordSmartAddress == null)
                {
                    modeBoxInfoDto.WordSmartAddress = new AddressInfoDto();
                }
                WordSmartAddress.Save(modeBoxInfoDto.WordSmartAddress);
            }
            if (TriggerConditionInfo != null)
            {
                if (modeBoxInfoDto.TriggerConditionInfo == null)
                {
                    modeBoxInfoDto.TriggerConditionInfo = new TriggerConditionInfoDto();
                }
                TriggerConditionInfo.Save(modeBoxInfoDto.TriggerConditionInfo);
            }
        }
    }
}
