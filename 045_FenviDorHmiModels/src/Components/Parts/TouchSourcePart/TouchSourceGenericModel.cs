/*
 * Models the generic settings of a touch source: simulation mode, two word parameter addresses,
 * trigger condition and mode, an auto-reset flag, a bit and a word trigger address, and a list of
 * trigger conditions. Load converts the enums through FromDto, loads every address from the DTO
 * and loads the condition list only when the DTO has one. Save mirrors this into an existing DTO,
 * creating missing address DTOs before writing into them. ITouchSourceGenericModel exposes the
 * addresses as IWritableAddress and the conditions as IGraphicsConditionModel items for read-only
 * use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Parts.TouchSourcePart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Components.Parts.TouchSourcePart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Models.Window;

namespace FenviDor.Hmi.Models.Components.Parts.TouchSourcePart
{
    [Serializable]
    public class TouchSourceGenericModel : ModelBaseModel,ITouchSourceGenericModel
    {
        public TouchSimulationModes TouchSimulationMode { get; set; }

        public AddressModel WordParam1 { get; set; }

        public AddressModel WordParam2 { get; set; }

        public TriggerCondition TriggerCondition { get; set; }

        public TriggerMode TriggerMode { get; set; }

        public bool AutoReset { get; set; }

        public AddressModel TriggerBitAddress { get; set; }

        public AddressModel TriggerWordAddress { get; set; }

        /// <summary>
        /// Null when the source DTO had no list; otherwise one GraphicsConditionSettingModel per
        /// DTO condition.
        /// </summary>
        public List<GraphicsConditionSettingModel> TriggerConditions { get; set; }
        IWritableAddress ITouchSourceGenericModel.WordParam1
        {
            get { return WordParam1; }
        }

        IWritableAddress ITouchSourceGenericModel.WordParam2
        {
            get { return WordParam2; }
        }

        IWritableAddress ITouchSourceGenericModel.TriggerBitAddress
        {
            get { return TriggerBitAddress; }
        }

        IWritableAddress ITouchSourceGenericModel.TriggerWordAddress
        {
            get { return TriggerWordAddress; }
        }

        /// <summary>
        /// Returns the same list object, not a copy, and null when TriggerConditions is null.
        /// </summary>
        IEnumerable<IGraphicsConditionModel> ITouchSourceGenericModel.TriggerConditions
        {
            get { return TriggerConditions; }
        }



        [NotNull]
        public static TouchSourceGenericModel Load([NotNull] TouchSourceGenericInfoDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }
            var model = new TouchSourceGenericModel();
            model.LoadCore(dto);
            return model;
        }

        private void LoadCore([NotNull] TouchSourceGenericInfoDto dto)
        {
            // The enum fields are converted on every load, with no presence check.
            TouchSimulationMode = dto.TouchSimulationMode.FromDto();
            TriggerCondition = dto.TriggerCondition.FromDto();
            TriggerMode = dto.TriggerMode.FromDto();

            // Each DTO condition becomes one model through GraphicsConditionSettingModel.Load, and
            // the order is kept.
            if (dto.TriggerConditions != null)
            {
                this.TriggerConditions =
                    dto.TriggerConditions.Select(GraphicsConditionSettingModel.Load).ToList();
            }
            // Unlike the conditions list, the four addresses are loaded with no null check on the
            // DTO side.
            TriggerBitAddress = AddressModel.Load(dto.TriggerBitAddress);
            TriggerWordAddress = AddressModel.Load(dto.TriggerWordAddress);
            WordParam1 = AddressModel.Load(dto.WordParam1);
            WordParam2 = AddressModel.Load(dto.WordParam2);

            AutoReset = dto.AutoReset;
        }

        public void Save([NotNull] TouchSourceGenericInfoDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            dto.TouchSimulationMode = TouchSimulationMode.ToDto();

            dto.TriggerCondition = TriggerCondition.ToDto();

            // TriggerMode is converted by calling the TimerPart TriggerModeExtension class
            // directly rather than with extension syntax. This fixes which ToDto conversion is
            // used.
            dto.TriggerMode = FenviDor.Hmi.Components.Parts.TimerPart.TriggerModeExtension.ToDto(TriggerMode);

            // The DTO list is replaced, not merged: each condition saves into a fresh
            // GraphicsVisibilityConditionInfoDto, and the returned DTOs form the new list. A null
            // model list leaves the DTO's list as it was.
            if (this.TriggerConditions != null)
            {
                dto.TriggerConditions = this.TriggerConditions.Select(
                    t => t.Save(new GraphicsVisibilityConditionInfoDto())).ToList();
            }

            // Each address DTO is created only if missing and then written into. The model's four
            // address properties must be non-null here, since Save is called on them directly.
            if (dto.TriggerBitAddress == null)
            {
                dto.TriggerBitAddress = new AddressInfoDto();
            }
            TriggerBitAddress.Save(dto.TriggerBitAddress);

            if (dto.TriggerWordAddress == null)
            {
                dto.TriggerWordAddress = new AddressInfoDto();
            }

            TriggerWordAddress.Save(dto.TriggerWordAddress);

            if (dto.WordParam1 == null)
            {
                dto.WordParam1 = new AddressInfoDto();
            }

            WordParam1.Save(dto.WordParam1);

            if (dto.WordParam2 == null)
            {
                dto.WordParam2 = new AddressInfoDto();
            }

            WordParam2.Save(dto.WordParam2);

            dto.AutoReset = AutoReset;


        }

    }
}
