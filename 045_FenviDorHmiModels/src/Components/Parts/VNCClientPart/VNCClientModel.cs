/*
 * Holds a VNC client part as two sections, normal settings and display settings, and converts it
 * to and from a VNCClientDto. Load creates an empty model and fills it through LoadCore, which
 * converts each section present in the DTO before the base model loads its shared data. Save
 * writes the sections back into the DTO the caller passes and returns that same DTO. The part's
 * on-screen position comes from its display settings.
 */
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.VNCClientPart;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.VNCClientPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using Newtonsoft.Json;
using System.ComponentModel.Composition;
using System;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;

namespace FenviDor.Hmi.Models.Components.Parts.VNCClientPart
{
    [Serializable]
    public class VNCClientModel : ComponentBaseModel, IVNCClientModel
    {
        public VNCClientNormalData NormalSettings { get; set; }
        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        /// <exception cref="ArgumentNullException"><paramref name="vncClientDto"/> is null.</exception>
        public static VNCClientModel Load(VNCClientDto vncClientDto)
        {
            if (vncClientDto == null)
            {
                throw new ArgumentNullException("vncClientDto");
            }

            var result = new VNCClientModel();
            result.LoadCore(vncClientDto);
            return result;
        }

        private void LoadCore(VNCClientDto vncClientDto)
        {
            // A section missing from the DTO leaves the matching property null rather than holding
            // a default object.
            if (vncClientDto.NormalSettings != null)
            {
                NormalSettings = new VNCClientNormalData(vncClientDto.NormalSettings); 
            }
            if (vncClientDto.DisplaySettings != null)
            {
                DisplaySettings = DisplaySettingsWithConditionModel.Load(vncClientDto.DisplaySettings, false);
            }
             
            base.LoadCore(vncClientDto);
        }

        public VNCClientDto Save(VNCClientDto vncClientDto)
        {
            if (DisplaySettings != null)
            {
                // An existing display-settings DTO is filled in place; a new one is created only
                // when the slot is empty.
                if (vncClientDto.DisplaySettings == null)
                {
                    vncClientDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(vncClientDto.DisplaySettings);
            }
            
            // Unlike the display settings, the normal-settings slot is replaced by the new object
            // that SaveTo returns.
            vncClientDto.NormalSettings = NormalSettings.SaveTo();
            base.Save(vncClientDto);
            return vncClientDto;
        }

        public override GraphicType GraphicType
        {
            get { return GraphicTypes.VNCClient; }
        }

        public override IGraphicPosition Position
        {
            // The model has no position of its own; the value is read from the display settings.
            get { return DisplaySettings.Position; }
        }

        #region IVNCClientModel Members
        IVNCClientNormalModel IVNCClientModel.NormalSettings
        {
            get { return NormalSettings; }
        }

        IDisplaySettingsWithConditionModel IVNCClientModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }
        #endregion
    }
}
