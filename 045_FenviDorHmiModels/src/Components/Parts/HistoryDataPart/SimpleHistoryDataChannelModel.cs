/*
 * Holds the settings of one history-data channel and moves them to and from
 * SimpleHistoryDataChannelInfoDto. These settings cover data type, channel address, range bounds,
 * over-limit flags and colours, statistics addresses, and scaling and display options. Load builds
 * a model from a DTO and fills in defaults for DTOs older than version 1. Save writes the fields
 * back into an existing DTO, creating address DTOs only where they are missing, and stamps version
 * 1. Explicit interface members expose the AddressModel properties as IWritableAddress.
 */
using System;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.HistoryDataPart
{
    /// <summary>
    /// Serializable model; its address properties are AddressModel instances loaded from and saved
    /// to AddressInfoDto.
    /// </summary>
    [Serializable]
    public class SimpleHistoryDataChannelModel :
        ModelBaseModel, ISimpleHistoryDataChannelModel
    {
        
        public int ChannelId { get; set; }

        public DataType DataType { get; set; }

        public string ChannelAddress { get; set; }

        public bool UseStatistics { get; set; }

        #region 量程

        /// <summary>
        /// Each range bound keeps a value type next to both a constant and an address. This class
        /// stores all three and does not decide which one applies.
        /// </summary>
        public NumericCharValueType MinValueType { get; set; }

        public NumericCharValueType MaxValueType { get; set; }

        public double MinValueConstant { get; set; }

        public double MaxValueConstant { get; set; }

        public AddressModel MinValueAddress { get; set; }

        public AddressModel MaxValueAddress { get; set; }

        #endregion 量程

        #region 超限

        public bool IsExceedUpperLimit { get; set; }

        public bool IsLowerLowerLimit { get; set; }

        public string UpperLimitColor { get; set; }

        public string LowerLimitColor { get; set; }

        #endregion 超限

        #region 统计方式

        public AddressModel MinAddress { get; set; }

        public AddressModel MaxAddress { get; set; }

        public AddressModel AvgAddress { get; set; }

        /// <summary>
        /// These explicit members return the AddressModel properties unchanged, so they are null
        /// whenever the DTO held no such address.
        /// </summary>
        IWritableAddress ISimpleHistoryDataChannelModel.MinAddress
        {
            get { return MinAddress; }
        }

        IWritableAddress ISimpleHistoryDataChannelModel.MaxAddress
        {
            get { return MaxAddress; }
        }

        IWritableAddress ISimpleHistoryDataChannelModel.AvgAddress
        {
            get { return AvgAddress; }
        }

        #endregion 统计方式

        #region 数字测量设置

        public bool UseCalculate { get; set; }

        public NumericCharDataType DisplayDataType { get; set; }

        public NumericCharValueType ZoomGainValueType { get; set; }

        public double ZoomGainConstant { get; set; }

        public AddressModel ZoomGainAddress { get; set; }

        public NumericCharValueType ZoomOffsetValueType { get; set; }

        public double ZoomOffsetConstant { get; set; }

        public AddressModel ZoomOffsetAddress { get; set; }

        /// <summary>
        /// Like the statistics addresses, the scaling and range addresses are exposed to interface
        /// callers through these pass-through getters.
        /// </summary>
        IWritableAddress ISimpleHistoryDataChannelModel.ZoomGainAddress
        {
            get
            {
                return ZoomGainAddress;
            }
        }

        IWritableAddress ISimpleHistoryDataChannelModel.ZoomOffsetAddress
        {
            get
            {
                return ZoomOffsetAddress;
            }
        }

        IWritableAddress ISimpleHistoryDataChannelModel.MinValueAddress
        {
            get
            {
                return MinValueAddress;
            }
        }

        IWritableAddress ISimpleHistoryDataChannelModel.MaxValueAddress
        {
            get
            {
                return MaxValueAddress;
            }
        }

        public bool IsDisplayDataType { get; set; }

        /// <summary>
        /// For DTOs older than version 1, LoadCore sets this value to 4.
        /// </summary>
        public int IntgerValue { get; set; }

        #endregion 数字测量设置

        #region 加载出来的DTO

        #region 序列化

        [NotNull]
        public static SimpleHistoryDataChannelModel Load(SimpleHistoryDataChannelInfoDto simpleHistoryDataChannelInfoDto)
        {
            if (simpleHistoryDataChannelInfoDto == null)
            {
                throw new ArgumentNullException("simpleHistoryDataChannelInfoDto");
            }
            var simpleHistoryDataChannelModel = new SimpleHistoryDataChannelModel();
            simpleHistoryDataChannelModel.LoadCore(simpleHistoryDataChannelInfoDto);
            return simpleHistoryDataChannelModel;
        }

        /// <summary>
        /// Copies every DTO field into this model, applying the version upgrade first so the copied
        /// values already carry the defaults.
        /// </summary>
        private void LoadCore(SimpleHistoryDataChannelInfoDto simpleHistoryDataChannelInfoDto)
        {
            // The upgrade writes into the caller's DTO, not only into this model. Example: a
            // version 0 DTO with IntgerValue 7 becomes Float display type, IsDisplayDataType false
            // and IntgerValue 4, and the model reads those values.
            if (simpleHistoryDataChannelInfoDto.Version < 1)
            {
                simpleHistoryDataChannelInfoDto.DisplayDataType = FenviDor.Components.Parts.NumericCharPart.NumericCharDataTypeDto.Float;
                simpleHistoryDataChannelInfoDto.IsDisplayDataType = false;

                simpleHistoryDataChannelInfoDto.IntgerValue = 4;
            }

            ChannelId = simpleHistoryDataChannelInfoDto.ChannelId;

            // Enum-like values pass through FromDto conversions, while strings, numbers and flags
            // are copied directly.
            DataType = simpleHistoryDataChannelInfoDto.DataType.FromDto();
            ChannelAddress = simpleHistoryDataChannelInfoDto.ChannelAddress;
            UseStatistics = simpleHistoryDataChannelInfoDto.UseStatistics;
            // A null DTO address leaves the model property unset, so on a fresh model it stays
            // null.
            if (simpleHistoryDataChannelInfoDto.MinAddress != null)
            {
                MinAddress = AddressModel.Load(simpleHistoryDataChannelInfoDto.MinAddress);
            }
            if (simpleHistoryDataChannelInfoDto.MaxAddress != null)
            {
                MaxAddress = AddressModel.Load(simpleHistoryDataChannelInfoDto.MaxAddress);
            }
            if (simpleHistoryDataChannelInfoDto.AvgAddress != null)
            {
                AvgAddress = AddressModel.Load(simpleHistoryDataChannelInfoDto.AvgAddress);
            }

            if (simpleHistoryDataChannelInfoDto.MinValueAddress != null)
            {
                MinValueAddress = AddressModel.Load(simpleHistoryDataChannelInfoDto.MinValueAddress);
            }

            if (simpleHistoryDataChannelInfoDto.MaxValueAddress != null)
            {
                MaxValueAddress = AddressModel.Load(simpleHistoryDataChannelInfoDto.MaxValueAddress);
            }

            UseCalculate = simpleHistoryDataChannelInfoDto.UseCalculate;
            DisplayDataType = simpleHistoryDataChannelInfoDto.DisplayDataType.FromDto();
            ZoomGainValueType = simpleHistoryDataChannelInfoDto.ZoomGainValueType.FromDto();
            ZoomGainConstant = simpleHistoryDataChannelInfoDto.ZoomGainConstant;

            // The range bounds are loaded the same way on every version, because the upgrade
            // branch above does not touch them.
            MinValueType = simpleHistoryDataChannelInfoDto.MinValueType.FromDto();
            MinValueConstant = simpleHistoryDataChannelInfoDto.MinValueConstant;
            MaxValueType = simpleHistoryDataChannelInfoDto.MaxValueType.FromDto();
            MaxValueConstant = simpleHistoryDataChannelInfoDto.MaxValueConstant;

            if (simpleHistoryDataChannelInfoDto.ZoomGainAddress != null)
            {
                ZoomGainAddress = AddressModel.Load(simpleHistoryDataChannelInfoDto.ZoomGainAddress);
            }

            ZoomOffsetValueType = simpleHistoryDataChannelInfoDto.ZoomOffsetValueType.FromDto();
            ZoomOffsetConstant = simpleHistoryDataChannelInfoDto.ZoomOffsetConstant;

            if (simpleHistoryDataChannelInfoDto.ZoomOffsetAddress != null)
            {
                ZoomOffsetAddress = AddressModel.Load(simpleHistoryDataChannelInfoDto.ZoomOffsetAddress);
            }

            IsDisplayDataType = simpleHistoryDataChannelInfoDto.IsDisplayDataType;
            IntgerValue = simpleHistoryDataChannelInfoDto.IntgerValue;

            // The limit flags and colour strings are copied as they are, with no defaults applied.
            IsLowerLowerLimit = simpleHistoryDataChannelInfoDto.IsLowerLowerLimit;
            IsExceedUpperLimit = simpleHistoryDataChannelInfoDto.IsExceedUpperLimit;
            LowerLimitColor = simpleHistoryDataChannelInfoDto.LowerLimitColor;
            UpperLimitColor = simpleHistoryDataChannelInfoDto.UpperLimitColor;
        }

        /// <summary>
        /// Writes into the caller's DTO and throws on null. Fields not set here keep their previous
        /// DTO values.
        /// </summary>
        public void Save(SimpleHistoryDataChannelInfoDto simpleHistoryDataChannelInfoDto)
        {
            if (simpleHistoryDataChannelInfoDto == null)
            {
                throw new ArgumentNullException("simpleHistoryDataChannelInfoDto");
            }

            simpleHistoryDataChannelInfoDto.ChannelId = ChannelId;

            // ToDto mirrors the FromDto conversions in LoadCore, so a Save followed by a Load
            // keeps these values.
            simpleHistoryDataChannelInfoDto.DataType = this.DataType.ToDto();
            simpleHistoryDataChannelInfoDto.ChannelAddress = ChannelAddress;
            simpleHistoryDataChannelInfoDto.UseStatistics = UseStatistics;

            // An existing AddressInfoDto is reused and filled in place, and a new one is made only
            // when the DTO lacks it. If MinAddress is null, the DTO's MinAddress is left as it
            // was.
            if (MinAddress != null)
            {
                if (simpleHistoryDataChannelInfoDto.MinAddress == null)
                {
                    simpleHistoryDataChannelInfoDto.MinAddress = new AddressInfoDto();
                }
                MinAddress.Save(simpleHistoryDataChannelInfoDto.MinAddress);
            }

            if (MaxAddress != null)
            {
                if (simpleHistoryDataChannelInfoDto.MaxAddress == null)
                {
                    simpleHistoryDataChannelInfoDto.MaxAddress = new AddressInfoDto();
                }
                MaxAddress.Save(simpleHistoryDataChannelInfoDto.MaxAddress);
            }

            if (AvgAddress != null)
            {
                if (simpleHistoryDataChannelInfoDto.AvgAddress == null)
                {
                    simpleHistoryDataChannelInfoDto.AvgAddress = new AddressInfoDto();
                }
                AvgAddress.Save(simpleHistoryDataChannelInfoDto.AvgAddress);
            }

            // The same reuse-or-create pattern repeats for every address property in the rest of
            // this method.
            if (MinValueAddress != null)
            {
                if (simpleHistoryDataChannelInfoDto.MinValueAddress == null)
                {
                    simpleHistoryDataChannelInfoDto.MinValueAddress = new AddressInfoDto();
                }
                MinValueAddress.Save(simpleHistoryDataChannelInfoDto.MinValueAddress);
            }

            if (MaxValueAddress != null)
            {
                if (simpleHistoryDataChannelInfoDto.MaxValueAddress == null)
                {
                    simpleHistoryDataChannelInfoDto.MaxValueAddress = new AddressInfoDto();
                }
                MaxValueAddress.Save(simpleHistoryDataChannelInfoDto.MaxValueAddress);
            }

            simpleHistoryDataChannelInfoDto.UseCalculate = UseCalculate;
            simpleHistoryDataChannelInfoDto.DisplayDataType = DisplayDataType.ToDto();
            simpleHistoryDataChannelInfoDto.ZoomGainValueType = ZoomGainValueType.ToDto();
            simpleHistoryDataChannelInfoDto.ZoomGainConstant = ZoomGainConstant;

            simpleHistoryDataChannelInfoDto.MinValueType = MinValueType.ToDto();
            simpleHistoryDataChannelInfoDto.MinValueConstant = MinValueConstant;
            simpleHistoryDataChannelInfoDto.MaxValueType = MaxValueType.ToDto();
            simpleHistoryDataChannelInfoDto.MaxValueConstant = MaxValueConstant;

            if (ZoomGainAddress != null)
            {
                if (simpleHistoryDataChannelInfoDto.ZoomGainAddress == null)
                {
                    simpleHistoryDataChannelInfoDto.ZoomGainAddress = new AddressInfoDto();
                }
                ZoomGainAddress.Save(simpleHistoryDataChannelInfoDto.ZoomGainAddress);
            }

            simpleHistoryDataChannelInfoDto.ZoomOffsetValueType = ZoomOffsetValueType.ToDto();
            simpleHistoryDataChannelInfoDto.ZoomOffsetConstant = ZoomOffsetConstant;

            if (ZoomOffsetAddress != null)
            {
                if (simpleHistoryDataChannelInfoDto.ZoomOffsetAddress == null)
                {
                    simpleHistoryDataChannelInfoDto.ZoomOffsetAddress = new AddressInfoDto();
                }
                ZoomOffsetAddress.Save(simpleHistoryDataChannelInfoDto.ZoomOffsetAddress);
            }

            simpleHistoryDataChannelInfoDto.IsDisplayDataType = IsDisplayDataType;
            simpleHistoryDataChannelInfoDto.IntgerValue = IntgerValue;

            // Stamping version 1 means a later LoadCore skips the upgrade branch, so IntgerValue
            // and the display settings written here survive a reload.
            simpleHistoryDataChannelInfoDto.Version = 1;

            // The over-limit settings are written last; the order has no effect because each field
            // is independent.
            simpleHistoryDataChannelInfoDto.IsLowerLowerLimit = IsLowerLowerLimit;
            simpleHistoryDataChannelInfoDto.IsExceedUpperLimit = IsExceedUpperLimit;
            simpleHistoryDataChannelInfoDto.LowerLimitColor = LowerLimitColor;
            simpleHistoryDataChannelInfoDto.UpperLimitColor = UpperLimitColor;
        }

        #endregion 序列化

        #endregion 加载出来的DTO
    }
}
