/*
 * Represents a static text graphic as four optional parts (normal settings, display settings, lamp
 * and text appearance) on top of the shared component base. It maps the graphic to and from
 * StaticTextInfoDto. Its Position comes from the normal settings. Read-only interface properties
 * expose each part to code such as StaticTextChecker and StaticTextLocationManager. It also
 * reports the text library entries it references and offers its normal settings as writable text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Models.TextLibrary;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.StaticText
{
    [Serializable]
    public class StaticTextModel : ComponentBaseModel, IHasTextLibraryItemRefs,
        IStaticTextModel
    {
        public override GraphicType GraphicType => GraphicTypes.StaticText;

        public override IGraphicPosition Position => NormalInfo.Position;

        public StaticTextNormalModel NormalInfo { get; set; }

        public LampForClosedGraphModel LampInfo { get; set; }

        public StaticTextAppearanceModel StaticTextAppearanceInfo { get; set; }

        /// <summary>
        /// DisplaySetting, Lamp and StaticTextAppearance are read-only views of the settable Info
        /// properties, so assigning an Info property changes what the interface exposes.
        /// </summary>
        public IDisplaySettingModel DisplaySetting => DisplaySettingInfo;

        IStaticTextNormalModel IStaticTextModel.NormalInfo => NormalInfo;

        public ILampForClosedGraphModel Lamp => LampInfo;

        public IStaticTextAppearanceModel StaticTextAppearance => StaticTextAppearanceInfo;

        public DisplaySettingModel DisplaySettingInfo { get; set; }

        [NotNull]
        public static StaticTextModel Load([NotNull]StaticTextInfoDto staticTextInfoDto)
        {
            if (staticTextInfoDto == null)
            {
                throw new ArgumentNullException("staticTextInfoDto");
            }
            var model = new StaticTextModel();
            model.LoadCore(staticTextInfoDto);
            return model;
        }

        /// <summary>
        /// Each part is loaded only when present, so missing parts stay null. The Normal part is
        /// required later by Position.
        /// </summary>
        private void LoadCore([NotNull]StaticTextInfoDto staticTextInfoDto)
        {
            if (staticTextInfoDto.NormalInfo != null)
            {
                NormalInfo = StaticTextNormalModel.Load(staticTextInfoDto.NormalInfo);
            }
            
            if ((staticTextInfoDto.DisplaySettingInfo) != null)
            {
                DisplaySettingInfo = DisplaySettingModel.Load(staticTextInfoDto.DisplaySettingInfo);
            }

            if ((staticTextInfoDto.LampInfo) != null)
            {
                LampInfo = LampForClosedGraphModel.Load(staticTextInfoDto.LampInfo);
            }
            
            if ((staticTextInfoDto.TextAppearanceInfo) != null)
            {
                StaticTextAppearanceInfo = StaticTextAppearanceModel.Load(staticTextInfoDto.TextAppearanceInfo);
            }


            // The base component data is loaded after the parts.
            base.LoadCore(staticTextInfoDto);
        }

        public StaticTextInfoDto Save([NotNull]StaticTextInfoDto staticTextInfoDto)
        {
            if (staticTextInfoDto == null)
            {
                throw new ArgumentNullException("staticTextInfoDto");
            }

            // NormalInfo may be null when the DTO had no normal info; it is then skipped.
            if (NormalInfo != null)
            {
                // Each part writes into the existing DTO part when there is one and creates a new
                // DTO part only when it is missing. A DTO part whose model part is null is left as
                // it was.
                if (staticTextInfoDto.NormalInfo == null)
                {
                    staticTextInfoDto.NormalInfo = new StaticTextNormalInfoDto();
                }
                NormalInfo.Save(staticTextInfoDto.NormalInfo);
            }
            if (DisplaySettingInfo != null)
            {
                if (staticTextInfoDto.DisplaySettingInfo == null)
                {
                    staticTextInfoDto.DisplaySettingInfo = new DisplaySettingInfoDto();
                }
                DisplaySettingInfo.Save(staticTextInfoDto.DisplaySettingInfo);
            }
            if (LampInfo != null)
            {
                if (staticTextInfoDto.LampInfo == null)
                {
                    staticTextInfoDto.LampInfo = new LampForClosedGraphInfoDto();
                }
                LampInfo.Save(staticTextInfoDto.LampInfo);
            }
            if (StaticTextAppearanceInfo != null)
            {
                if (staticTextInfoDto.TextAppearanceInfo == null)
                {
                    staticTextInfoDto.TextAppearanceInfo = new StaticTextAppearanceInfoDto();
                }
                StaticTextAppearanceInfo.Save(staticTextInfoDto.TextAppearanceInfo);
            }

            // Base data is written last and the same DTO instance is returned, so a caller can
            // pass in a fresh DTO and use the result directly.
            base.Save(staticTextInfoDto);

            return staticTextInfoDto;
        }

        public IEnumerable<TextLibraryItemRef> GetTextLibraryItemRefs(Location location)
        {
            // Without normal settings there are no references. Otherwise the component's own
            // location frame is appended, so each reference points into this component.
            if (NormalInfo == null)
            {
                return Enumerable.Empty<TextLibraryItemRef>();
            }
            return NormalInfo.GetTextLibraryItemRefs(location.AppendNew(GetLocationFrame()));
        }

        public IEnumerable<IWritableTextModel> GetWritableTextModels()
        {
            // Always a single-item list, whose adapter wraps NormalInfo as it is at call time.
            return new List<IWritableTextModel> {new StaticTextWritableTextModelAdapter(NormalInfo)};
        }

        /// <summary>
        /// Delegates to NormalInfo, so it also needs the normal settings to be present.
        /// </summary>
        public bool IsLanguageIndependent => NormalInfo.IsLanguageIndependent;
    }
}
