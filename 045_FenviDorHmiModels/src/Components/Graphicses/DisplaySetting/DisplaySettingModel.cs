/*
 * Models a graphic's display setting: a visibility type plus optional visibility details, copied
 * from and to a DisplaySettingInfoDto. Load always sets the visibility type but creates
 * VisibilityInfo only when the DTO carries it. Save always writes the type and writes the details
 * only when they are present. ArcModel builds one of these from its DisplayInfo entry and exposes
 * it as IArcModel.DisplaySetting.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;

namespace FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting
{
    [Serializable]
    public class DisplaySettingModel : ModelBaseModel, IDisplaySettingModel
    {
        #region IDisplaySettingModel Members

        public VisibilityType VisibilityType { get; set; }

        public GraphicsVisibilityModel VisibilityInfo { get; set; }

        #endregion

        #region IVisiblitySettingModel Members

        /// <summary>
        /// The explicit interface member returns the same VisibilityInfo as the public property,
        /// typed as the interface; it is null when no details were loaded.
        /// </summary>
        FenviDor.Hmi.Components.Graphicses.GraphicsVisibilityConditionSetting.IGraphicsVisibilityModel FenviDor.Hmi.Components.Graphicses.VisiblityCommonSetting.IVisiblitySettingModel.VisibilityInfo
        {
            get { return VisibilityInfo; }
        }

        #endregion

        [NotNull]
        public static DisplaySettingModel Load(DisplaySettingInfoDto displaySettingInfoDto)
        {
            if (displaySettingInfoDto == null)
            {
                throw new ArgumentNullException("displaySettingInfoDto");
            }

            var model = new DisplaySettingModel();

            model.LoadCore(displaySettingInfoDto);
            return model;
        }

        private void LoadCore(DisplaySettingInfoDto displaySettingInfoDto)
        {
            // The type is converted with FromDto and set even when the DTO has no VisibilityInfo.
            VisibilityType = displaySettingInfoDto.VisibilityType.FromDto();
            if (displaySettingInfoDto.VisibilityInfo != null)
            {
                VisibilityInfo = GraphicsVisibilityModel.Load(displaySettingInfoDto.VisibilityInfo);
            }
        }

        public void Save(DisplaySettingInfoDto displaySettingInfoDto)
        {
            if (displaySettingInfoDto == null)
            {
                throw new ArgumentNullException("displaySettingInfoDto");
            }

            // The type is always overwritten, while a null VisibilityInfo leaves any details
            // already in the DTO as they were.
            displaySettingInfoDto.VisibilityType = VisibilityType.ToDto();

            if (VisibilityInfo != null)
            {
                if (displaySettingInfoDto.VisibilityInfo == null)
                {
                    displaySettingInfoDto.VisibilityInfo = new GraphicsVisibilityInfoDto();
                }

                VisibilityInfo.Save(displaySettingInfoDto.VisibilityInfo);
            }
        }
    }
}
