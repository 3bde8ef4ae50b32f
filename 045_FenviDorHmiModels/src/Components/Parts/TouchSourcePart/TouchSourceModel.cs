/*
 * Top-level model of a touch source component, holding generic settings, display settings that
 * also serve as its position, and a dynamic graph. Load upgrades old DTOs, loads each part that is
 * present, and then lets the base component model load its own fields. Save writes each part into
 * the DTO, marks it as version 1, calls the base save last and returns the same DTO.
 */
using System;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.TouchSourcePart;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.TouchSourcePart;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Models.HMI;
using Newtonsoft.Json;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TouchSourcePart
{
    [Serializable]
    public class TouchSourceModel : ComponentBaseModel, ITouchSourceModel
    {

        /// <summary>
        /// Always TouchSource, whatever data was loaded.
        /// </summary>
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.TouchSource; }
        }

        /// <summary>
        /// The display settings object is the position, so this is null until DisplaySettings is
        /// loaded or set.
        /// </summary>
        public override IGraphicPosition Position
        {
            get { return DisplaySettings; }
        }

        public TouchSourceGenericModel GenericSettings { get; set; }


        public GraphicsPositionModel DisplaySettings { get; set; }

        public DynamicGraphModel DynamicGraphInfo { get; set; }
        ITouchSourceGenericModel ITouchSourceModel.GenericSettings
        {
            get { return GenericSettings; }
        }

        IDynamicGraphModel ITouchSourceModel.DynamicGraphInfo
        {
            get { return DynamicGraphInfo; }
        }

        [NotNull]
        public static TouchSourceModel Load([NotNull] TouchSourceInfoDto touchSourceInfoDto)
        {
            if (touchSourceInfoDto == null)
            {
                throw new ArgumentNullException("touchSourceInfoDto");
            }

            var model=new TouchSourceModel();
            model.LoadCore(touchSourceInfoDto);
            return model;
        }

        private void LoadCore([NotNull] TouchSourceInfoDto touchSourceInfoDto)
        {
            // A DTO below version 1 gets a fresh DynamicGraphInfo, built from
            // AddressInfoDto.GetWordAddress and a rectangle component type, in place of any value
            // it had. A version 0 DTO therefore always loads this default graph, and the input DTO
            // itself is changed.
            if (touchSourceInfoDto.Version < 1)
            {
                touchSourceInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto()
                {
                    ControlAddress = AddressInfoDto.GetWordAddress(),
                    ComponentType = ComponentTypeDto.Rectangle
                };

            }

            if (touchSourceInfoDto.GenericSettings !=null)
            {
                GenericSettings = TouchSourceGenericModel.Load(touchSourceInfoDto.GenericSettings);
            }

            if (touchSourceInfoDto.DisplaySettings != null)
            {
                DisplaySettings = GraphicsPositionModel.Load(touchSourceInfoDto.DisplaySettings);
            }

            if (touchSourceInfoDto.DynamicGraphInfo!=null)
            {
                DynamicGraphInfo = DynamicGraphModel.Load(touchSourceInfoDto.DynamicGraphInfo);
            }

            // The base fields load after the touch source parts, from the possibly upgraded DTO.
            base.LoadCore(touchSourceInfoDto);

        }

        [NotNull]
        public TouchSourceInfoDto Save([NotNull] TouchSourceInfoDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            // Missing sub-DTOs are created before writing. All three model parts must be non-null,
            // since Save is called on each one directly.
            if (dto.GenericSettings == null)
            {
                dto.GenericSettings = new TouchSourceGenericInfoDto();
            }
            GenericSettings.Save(dto.GenericSettings);

            if (dto.DisplaySettings == null)
            {
                dto.DisplaySettings = new GraphicsPositionDto();
            }
            DisplaySettings.Save(dto.DisplaySettings);

            if (dto.DynamicGraphInfo == null)
            {
                dto.DynamicGraphInfo = new DynamicGraphInfoDto();
            }

            DynamicGraphInfo.Save(dto.DynamicGraphInfo);

            // Marks the DTO so a later Load skips the version 0 upgrade and keeps the saved
            // dynamic graph.
            dto.Version = 1;

            // Base fields are written last into the same DTO, which is also the return value.
            base.Save(dto);

            return dto;

        }


    }
}
