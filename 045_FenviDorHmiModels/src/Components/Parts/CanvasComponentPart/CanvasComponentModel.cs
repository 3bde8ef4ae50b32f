/*
 * Holds a canvas component as a serializable model that is built from CanvasComponentInfoDto and
 * written back to it. Load creates the model and fills its three parts (display settings, normal
 * info and dynamic graph) from the DTO. It also upgrades DTOs below version 1 and derives the
 * normal info's address length from the canvas size. Save writes the parts back, creating any
 * missing sub-DTOs, and stamps version 1. The explicit interface properties hand the same part
 * objects to code that works through ICanvasComponentModel, such as the checker, address provider
 * and location manager.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.CanvasComponentPart;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart.NormalTabCheckers;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Components.Parts.CanvasComponentPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;

namespace FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart
{
    /// <summary>
    /// 画布
    /// </summary>
    [Serializable]
    public class CanvasComponentModel : ComponentBaseModel, ICanvasComponentModel
    {
        public override GraphicType GraphicType
        {
            get { return FenviDor.Hmi.GraphicTypes.CanvasComponent; }
        }

        public override IGraphicPosition Position
        {
            // The position is not stored on the canvas itself. It is read through DisplaySettings,
            // so DisplaySettings must already be loaded.
            get { return DisplaySettings.Position; }
        }

        [NotNull]
        public static CanvasComponentModel Load(CanvasComponentInfoDto canvasComponentInfoDto)
        {
            if (canvasComponentInfoDto == null)
            {
                throw new ArgumentNullException("canvasComponentInfoDto");
            }
            CanvasComponentModel canvasComponentModel = new CanvasComponentModel();
            canvasComponentModel.LoadCore(canvasComponentInfoDto);
            return canvasComponentModel;
        }

        private void LoadCore(CanvasComponentInfoDto canvasComponentInfoDto)
        {
            // A DTO with Version below 1 gets a fresh dynamic graph DTO, with a word control
            // address and the Canvas component type, replacing whatever it held. This changes the
            // caller's DTO. Save sets Version to 1, so a saved model is not reset again when it is
            // reloaded.
            if (canvasComponentInfoDto.Version < 1)
            {
                canvasComponentInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto()
                {
                    ControlAddress = AddressInfoDto.GetWordAddress(),
                    ComponentType = ComponentTypeDto.Canvas
                };
            }
            // Display settings load first because the address length below is computed from their
            // position.
            if (canvasComponentInfoDto.DisplaySettings != null)
            {
                DisplaySettings = DisplaySettingsWithConditionModel.Load(canvasComponentInfoDto.DisplaySettings, false);
            }
            if (canvasComponentInfoDto.NormalInfo != null)
            {
                NormalInfo = CanvasComponentNormalModel.Load(canvasComponentInfoDto.NormalInfo);
                // The address length is Width times Height, cast to int so any fraction is
                // dropped. For example, a 40 by 30 canvas gives 1200.
                int length = (int)(DisplaySettings.Position.Width * DisplaySettings.Position.Height);
                NormalInfo.AddressLength = length;
            }
            if (canvasComponentInfoDto.DynamicGraphInfo != null)
            {
               DynamicGraphInfo = DynamicGraphModel.Load(canvasComponentInfoDto.DynamicGraphInfo);
            }
            // The base class loads the shared component fields after the parts.
            base.LoadCore(canvasComponentInfoDto);
        }

        public CanvasComponentInfoDto Save(CanvasComponentInfoDto canvasComponentInfoDto)
        {
            if (canvasComponentInfoDto == null)
                throw new ArgumentNullException("canvasComponentInfoDto");
            if (canvasComponentInfoDto.DisplaySettings == null)
            {
                canvasComponentInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
            }
            DisplaySettings.Save(canvasComponentInfoDto.DisplaySettings);
            if (canvasComponentInfoDto.NormalInfo == null)
            {
                canvasComponentInfoDto.NormalInfo = new CanvasComponentNormalInfoDto();
            }
            NormalInfo.Save(canvasComponentInfoDto.NormalInfo);
            if (canvasComponentInfoDto.DynamicGraphInfo == null)
            {
                canvasComponentInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
            } 
            DynamicGraphInfo.Save(canvasComponentInfoDto.DynamicGraphInfo);
            // Version 1 stops LoadCore from replacing the dynamic graph DTO on the next load.
            canvasComponentInfoDto.Version = 1;
            base.Save(canvasComponentInfoDto);
            return canvasComponentInfoDto;
        }

        public CanvasComponentNormalModel NormalInfo { get; set; }

        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        public DynamicGraphModel DynamicGraphInfo { get; set; }

        ICanvasComponentNormalModel ICanvasComponentModel.NormalInfo
        {
            get { return NormalInfo; }
        }

        IDisplaySettingsWithConditionModel ICanvasComponentModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        IDynamicGraphModel ICanvasComponentModel.DynamicGraphInfo
        {
            get { return DynamicGraphInfo; }
        }
    }
}
