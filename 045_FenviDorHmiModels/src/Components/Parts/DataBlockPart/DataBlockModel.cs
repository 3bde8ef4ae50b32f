/*
 * Models a data block component made of four sections (normal, channel, scale and display
 * settings) and converts it to and from DataBlockInfoDto. Load builds a new model from a DTO,
 * filling each section only when the DTO carries it, and then lets ComponentBaseModel load the
 * shared fields. Save writes the sections back into a caller's DTO and then writes the base
 * fields. The IDataBlockModel members expose the same section objects through their interfaces,
 * and these are what the address provider, checker and location manager consume.
 */
using System;
using System.Resources;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Scale;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Number;
using ContinuousLinq;
using Torvoto.Annotations;
using FenviDor.Hmi.Rule;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.DataBlockPart;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart
{
    [Serializable]
    public class DataBlockModel : ComponentBaseModel , IDataBlockModel
    {
        /// <summary>
        /// Every instance reports GraphicTypes.DataBlock, whatever was loaded.
        /// </summary>
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.DataBlock; }
        }

        /// <exception cref="ArgumentNullException">
        /// dataBlockInfoDto 为 null。
        /// </exception>
        [NotNull]
        public static DataBlockModel Load(DataBlockInfoDto dataBlockInfoDto)
        {
            if (dataBlockInfoDto == null)
            {
                throw new ArgumentNullException("dataBlockInfoDto");
            }
            // LoadCore is private and runs only on this fresh instance, so sections missing from
            // the DTO stay null.
            var dataBlockModel = new DataBlockModel();
            dataBlockModel.LoadCore(dataBlockInfoDto);
            return dataBlockModel;
        }

        private void LoadCore(DataBlockInfoDto dataBlockInfoDto)
        {
            // A null section in the DTO leaves the property null. Helpers such as
            // DataBlockScaleChecker and DataBlockScaleAddressProvider then throw
            // ArgumentNullException when handed that section.
            if (dataBlockInfoDto.DataBlockNormalInfo != null)
            {
                DataBlockNormalInfo = DataBlockNormalModel.Load(dataBlockInfoDto.DataBlockNormalInfo);
            }
            if (dataBlockInfoDto.DataBlockChannelInfo != null)
            {
                DataBlockChannelInfo = DataBlockChannelModel.Load(dataBlockInfoDto.DataBlockChannelInfo);
            }
            if (dataBlockInfoDto.DataBlockScaleInfo != null)
            {
                DataBlockScaleInfo = DataBlockScaleModel.Load(dataBlockInfoDto.DataBlockScaleInfo);
            }
            if (dataBlockInfoDto.DisplaySettings != null)
            {
                DisplaySettings = DisplaySettingsWithConditionModel.Load(dataBlockInfoDto.DisplaySettings);
            }
            // Sections are loaded before the base fields, and Save keeps the same order.
            base.LoadCore(dataBlockInfoDto);
        }

        /// <exception cref="ArgumentNullException">
        /// dataBlockInfoDto 为 null。
        /// </exception>
        public DataBlockInfoDto Save(DataBlockInfoDto dataBlockInfoDto)
        {
            if (dataBlockInfoDto == null)
            {
                throw new ArgumentNullException("dataBlockInfoDto");
            }
            // A section is written only when the model has one, and an existing DTO object is
            // reused so Save fills it in place. When the model section is null, whatever the DTO
            // already holds for it is left untouched.
            if (DataBlockNormalInfo != null)
            {
                if (dataBlockInfoDto.DataBlockNormalInfo == null)
                {
                    dataBlockInfoDto.DataBlockNormalInfo = new DataBlockNormalInfoDto();
                }
                DataBlockNormalInfo.Save(dataBlockInfoDto.DataBlockNormalInfo);
            }
            if (DataBlockChannelInfo != null)
            {
                if (dataBlockInfoDto.DataBlockChannelInfo == null)
                {
                    dataBlockInfoDto.DataBlockChannelInfo = new DataBlockChannelInfoDto();
                }
                DataBlockChannelInfo.Save(dataBlockInfoDto.DataBlockChannelInfo);
            }
            if (DataBlockScaleInfo != null)
            {
                if (dataBlockInfoDto.DataBlockScaleInfo == null)
                {
                    dataBlockInfoDto.DataBlockScaleInfo = new DataBlockScaleInfoDto();
                }
                DataBlockScaleInfo.Save(dataBlockInfoDto.DataBlockScaleInfo);
            }
            if (DisplaySettings != null)
            {
                if (dataBlockInfoDto.DisplaySettings == null)
                {
                    dataBlockInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(dataBlockInfoDto.DisplaySettings);
            }
            base.Save(dataBlockInfoDto);
            // The instance passed in is returned, so a new DataBlockInfoDto can be created, filled
            // and used in one expression.
            return dataBlockInfoDto;
        }
        /// <summary>
        /// Public setters let these sections be replaced or cleared after Load; nothing here checks
        /// the new values.
        /// </summary>
        public DataBlockNormalModel DataBlockNormalInfo { get; set; }
        public DataBlockChannelModel DataBlockChannelInfo { get; set; }
        public DataBlockScaleModel DataBlockScaleInfo { get; set; }
        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        #region IDataBlockModel 成员

        /// <summary>
        /// The explicit implementations return the same objects as the public properties, typed as
        /// the interfaces the helpers take.
        /// </summary>
        IDataBlockNormalModel IDataBlockModel.DataBlockNormalInfo
        {
            get { return DataBlockNormalInfo; }
        }

        IDataBlockChannelModel IDataBlockModel.DataBlockChannelInfo
        {
            get
            {
                return DataBlockChannelInfo;
            }
        }

        IDataBlockScaleModel IDataBlockModel.DataBlockScaleInfo
        {
            get
            {
                return DataBlockScaleInfo;
            }
        }

        IDisplaySettingsWithConditionModel IDataBlockModel.DisplaySettings
        {
            get
            {
                return DisplaySettings;
            }
        }

        public override IGraphicPosition Position
        {
            get
            {
                // The component's position is the one stored in its display settings. With
                // DisplaySettings null, this getter throws NullReferenceException.
                return DisplaySettings.Position;
            }
        }

        #endregion
    }
}
