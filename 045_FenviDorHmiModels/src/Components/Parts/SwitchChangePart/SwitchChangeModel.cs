/*
 * Models a switch-change component that holds sub-models for normal, bit and word settings, graph,
 * control, display, dynamic graph and communication settings, and converts them to and from
 * SwitchChangeInfoDto. Load upgrades an older DTO in place according to its Version before loading
 * any sub-model. Save writes the sub-models back and stamps the DTO with version 3, so a saved DTO
 * goes through none of the upgrade steps on the next load. The change type held in the normal info
 * decides which of the bit or word sub-models feeds the writable-text, language-independence,
 * display-name and address-name members.
 */
namespace FenviDor.Hmi.Models.Components.Parts.SwitchChangePart
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Components.Graphicses.DynamicGraph;
    using Components.Parts.CommunicationSetting;
    using Components.Parts.ControlSetting;
    using Components.Parts.DisplaySettingsWithCondition;
    using Components.Parts.SwitchChangePart.Bit;
    using Components.Parts.SwitchChangePart.Normal;
    using Components.Parts.SwitchChangePart.Word;
    using Components.Parts.SwitchPart.GraphProperty;
    using Torvoto.Annotations;
    using Torvoto.Obdetor.Commons.Windows.Converters;
    using FenviDor.Components;
    using FenviDor.Components.Graphicses;
    using FenviDor.Components.Parts;
    using FenviDor.Components.Parts.SwitchChangePart;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Components.Graphicses.CommunicationSetting;
    using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
    using FenviDor.Hmi.Components.Parts.ControlSetting;
    using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Components.Parts.SwitchChangePart;
    using FenviDor.Hmi.Components.Parts.SwitchChangePart.Bit;
    using FenviDor.Hmi.Components.Parts.SwitchChangePart.Normal;
    using FenviDor.Hmi.Components.Parts.SwitchChangePart.Word;
    using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
    using FenviDor.Hmi.Components.Text;
    using FenviDor.Models.HMI;
    using FenviDor.GraphicsDesign;

    [Serializable]
    public class SwitchChangeModel : ComponentBaseModel, ISwitchChangeModel, IHasWritableTextModel
    {
        #region GraphicType

        /// <summary>
        /// Fixed type tag: every instance reports SwitchChange.
        /// </summary>
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.SwitchChange; }
        }

        #endregion

        #region Position

        public override IGraphicPosition Position
        {
            // Position has no storage of its own and reads through DisplaySettings.
            // DisplaySettings must therefore be set before Position is read, and a change to the
            // display position shows here at once.
            get { return DisplaySettings.Position; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets SwitchChangeNormalInfo.
        /// </summary>
        public SwitchChangeNormalModel SwitchChangeNormalInfo { get; set; }

        /// <summary>
        /// Gets or sets SwitchChangeBitInfo.
        /// </summary>
        public SwitchChangeBitModel SwitchChangeBitInfo { get; set; }

        /// <summary>
        /// Gets or sets SwitchChangeWordInfo.
        /// </summary>
        public SwitchChangeWordModel SwitchChangeWordInfo { get; set; }

        /// <summary>
        /// Gets or sets GraphProperty.
        /// </summary>
        public GraphPropertyModel GraphProperty { get; set; }

        /// <summary>
        /// Gets or sets ControlSettingsProperty.
        /// </summary>
        public ControlSettingsPropertyModel ControlSettingsProperty { get; set; }

        /// <summary>
        /// Gets or sets DisplaySettings.
        /// </summary>
        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        /// <summary>
        /// Gets or sets the communication settings.
        /// </summary>
        /// <value>
        /// The communication settings.
        /// </value>
        public CommunicationSettingModel CommunicationSettings { get; set; }

        /// <summary>
        /// Gets or sets the dynamic graph info.
        /// </summary>
        /// <value>
        /// The dynamic graph info.
        /// </value>
        [NotNull]
        public DynamicGraphModel DynamicGraphInfo { get; set; }

        #endregion

        /// <summary>
        /// Gets SwitchChangeNormalInfo.
        /// </summary>
        ISwitchChangeNormalModel ISwitchChangeModel.SwitchChangeNormalInfo
        {
            // The explicit interface members expose the same objects as the concrete properties,
            // typed as read-only interfaces; the getters return the stored references.
            get { return SwitchChangeNormalInfo; }
        }

        /// <summary>
        /// Gets DynamicGraphInfo.
        /// </summary>
        IDynamicGraphModel ISwitchChangeModel.DynamicGraphInfo
        {
            get { return DynamicGraphInfo; }
        }

        /// <summary>
        /// Gets ControlSettingsProperty.
        /// </summary>
        IControlSettingsPropertyModel ISwitchChangeModel.ControlSettingsProperty
        {
            get { return ControlSettingsProperty; }
        }

        /// <summary>
        /// Gets DisplaySettings.
        /// </summary>
        IDisplaySettingsWithConditionModel ISwitchChangeModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        /// <summary>
        /// Gets SwitchChangeBitInfo.
        /// </summary>
        ISwitchChangeBitModel ISwitchChangeModel.SwitchChangeBitInfo { get { return SwitchChangeBitInfo; } }

        /// <summary>
        /// Gets SwitchChangeWordInfo.
        /// </summary>
        ISwitchChangeWordModel ISwitchChangeModel.SwitchChangeWordInfo { get { return SwitchChangeWordInfo; } }

        /// <summary>
        /// Gets GraphProperty.
        /// </summary>
        IGraphPropertyModel ISwitchChangeModel.GraphProperty { get { return GraphProperty; } }

        /// <summary>
        /// Gets the communication setting.
        /// </summary>
        /// <value>
        /// The communication setting.
        /// </value>
        public ICommunicationSettingModel CommunicationSetting
        {
            get
            {
                // The stored property is CommunicationSettings, of the concrete type. This
                // singular member returns the same object as an interface, and it is the name the
                // checker and location manager read it under.
                return CommunicationSettings;
            }
        }

        #region Public Methods

        /// <summary>
        /// loads the specified SwitchChangeInfo dto.
        /// </summary>
        /// <param name="switchChangeInfoDto">The SwitchChangeInfo dto.</param>
        /// <returns><see cref="SwitchChangeModel"/></returns>
        [NotNull]
        public static SwitchChangeModel Load(SwitchChangeInfoDto switchChangeInfoDto)
        {
            if (switchChangeInfoDto == null)
            {
                throw new ArgumentNullException("switchChangeInfoDto");
            }

            var model = new SwitchChangeModel();
            model.LoadCore(switchChangeInfoDto);

            return model;
        }



        /// <summary>
        /// LoadCore.
        /// </summary>
        /// <param name="switchChangeInfoDto">The switchChangeInfoDto.</param>
        private void LoadCore(SwitchChangeInfoDto switchChangeInfoDto)
        {
            // Upgrade steps run on the caller's DTO itself, before any sub-model is loaded, so the
            // loads below see upgraded values. They are cumulative: a version 0 DTO goes through
            // all three steps, while a version 2 DTO goes only through the last. Before version 1,
            // the size bounds are reset to a minimum of 1 and no maximum.
            if (switchChangeInfoDto.Version < 1 && switchChangeInfoDto.DisplaySettings.Position != null)
            {
                switchChangeInfoDto.DisplaySettings.Position.MinWidth = 1;
                switchChangeInfoDto.DisplaySettings.Position.MaxWidth = Double.PositiveInfinity;
                switchChangeInfoDto.DisplaySettings.Position.MinHeight = 1;
                switchChangeInfoDto.DisplaySettings.Position.MaxHeight = Double.PositiveInfinity;
            }

            if (switchChangeInfoDto.Version < 2)
            {
                // Before version 2, any stored dynamic graph info is replaced by a default one
                // bound to a word address from AddressInfoDto.GetWordAddress and tagged as a
                // switch-change component.
                switchChangeInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto
                {
                    ControlAddress = AddressInfoDto.GetWordAddress(),
                    ComponentType = ComponentTypeDto.SwitchChange
                };
            }

            if (switchChangeInfoDto.Version < 3)
            {
                // Before version 3, the communication settings are replaced by the defaults from
                // CommunicationSettingInfoDto.Default.
                switchChangeInfoDto.CommunicationSettings = CommunicationSettingInfoDto.Default();
            }


            // Each sub-model is loaded only when its DTO is present. Otherwise the property stays
            // null, and Save then skips it.
            if (switchChangeInfoDto.SwitchChangeNormalInfo != null)
            {
                SwitchChangeNormalInfo = SwitchChangeNormalModel.Load(switchChangeInfoDto.SwitchChangeNormalInfo);
            }

            if (switchChangeInfoDto.SwitchChangeBitInfo != null)
            {
                SwitchChangeBitInfo = SwitchChangeBitModel.Load(switchChangeInfoDto.SwitchChangeBitInfo);
            }

            if (switchChangeInfoDto.SwitchChangeWordInfo != null)
            {
                SwitchChangeWordInfo = SwitchChangeWordModel.Load(switchChangeInfoDto.SwitchChangeWordInfo);
            }

            if (switchChangeInfoDto.GraphProperty != null)
            {
                GraphProperty = GraphPropertyModel.Load(switchChangeInfoDto.GraphProperty);
            }

            if (switchChangeInfoDto.ControlSettingsProperty != null)
            {
                ControlSettingsProperty = ControlSettingsPropertyModel.Load(switchChangeInfoDto.ControlSettingsProperty);
            }

            if (switchChangeInfoDto.DisplaySettings != null)
            {
                DisplaySettings = DisplaySettingsWithConditionModel.Load(switchChangeInfoDto.DisplaySettings, false);
            }

            if (switchChangeInfoDto.DynamicGraphInfo != null)
            {
                DynamicGraphInfo = DynamicGraphModel.Load(switchChangeInfoDto.DynamicGraphInfo);
            }

            if (switchChangeInfoDto.CommunicationSettings != null)
            {
                CommunicationSettings = CommunicationSettingModel.Load(switchChangeInfoDto.CommunicationSettings);
            }
            // Base data is loaded last, after all upgrade steps and sub-models.
            base.LoadCore(switchChangeInfoDto);
        }

        /// <summary>
        /// Saves the specified SwitchChangeInfo dto.
        /// </summary>
        /// <param name="switchChangeInfoDto">The SwitchChangeInfo dto.</param>
        public SwitchChangeInfoDto Save(SwitchChangeInfoDto switchChangeInfoDto)
        {
            if (switchChangeInfoDto == null)
            {
                throw new ArgumentNullException("switchChangeInfoDto");
            }

            // For each optional sub-model, an existing DTO child is written into in place, and a
            // missing one is created first. A null sub-model leaves the DTO child untouched, so
            // values already in a reused DTO survive.
            if (SwitchChangeNormalInfo != null)
            {
                if (switchChangeInfoDto.SwitchChangeNormalInfo == null)
                {
                    switchChangeInfoDto.SwitchChangeNormalInfo = new SwitchChangeNormalInfoDto();
                }

                SwitchChangeNormalInfo.Save(switchChangeInfoDto.SwitchChangeNormalInfo);
            }

            if (SwitchChangeBitInfo != null)
            {
                if (switchChangeInfoDto.SwitchChangeBitInfo == null)
                {
                    switchChangeInfoDto.SwitchChangeBitInfo = new SwitchChangeBitInfoDto();
                }

                SwitchChangeBitInfo.Save(switchChangeInfoDto.SwitchChangeBitInfo);
            }

            if (SwitchChangeWordInfo != null)
            {
                if (switchChangeInfoDto.SwitchChangeWordInfo == null)
                {
                    switchChangeInfoDto.SwitchChangeWordInfo = new SwitchChangeWordInfoDto();
                }

                SwitchChangeWordInfo.Save(switchChangeInfoDto.SwitchChangeWordInfo);
            }

            if (GraphProperty != null)
            {
                if (switchChangeInfoDto.GraphProperty == null)
                {
                    switchChangeInfoDto.GraphProperty = new FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto();
                }

                GraphProperty.Save(switchChangeInfoDto.GraphProperty);
            }

            if (ControlSettingsProperty != null)
            {
                if (switchChangeInfoDto.ControlSettingsProperty == null)
                {
                    switchChangeInfoDto.ControlSettingsProperty = new ControlSettingsPropertyInfoDto();
                }

                ControlSettingsProperty.Save(switchChangeInfoDto.ControlSettingsProperty);
            }

            if (DisplaySettings != null)
            {
                if (switchChangeInfoDto.DisplaySettings == null)
                {
                    switchChangeInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }

                DisplaySettings.Save(switchChangeInfoDto.DisplaySettings);
            }

            if (CommunicationSettings != null)
            {
                if (switchChangeInfoDto.CommunicationSettings == null)
                {
                    switchChangeInfoDto.CommunicationSettings = new CommunicationSettingInfoDto();
                }

                CommunicationSettings.Save(switchChangeInfoDto.CommunicationSettings);
            }

            // Unlike the other sub-models, the dynamic graph is saved unconditionally, relying on
            // DynamicGraphInfo being non-null as its NotNull annotation states. Loading a DTO
            // below version 2 always supplies one through the upgrade step.
            if (switchChangeInfoDto.DynamicGraphInfo == null)
            {
                switchChangeInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
            }

            DynamicGraphInfo.Save(switchChangeInfoDto.DynamicGraphInfo);

            // Stamping version 3 marks the DTO as current, so LoadCore skips all three upgrade
            // steps for it. A new upgrade step would need a higher number here and a matching
            // check in LoadCore.
            switchChangeInfoDto.Version = 3;
            // The base class saves after the version stamp, and the same DTO instance passed in is
            // returned.
            base.Save(switchChangeInfoDto);

            return switchChangeInfoDto;
        }

        #endregion


        /// <summary>
        /// Builds one text adapter per state info of the active sub-model, keyed by that state's
        /// Id. For example, a bit switch with three state infos yields three adapters over
        /// SwitchChangeBitInfo. ToList makes the result a fixed list rather than a lazy query over
        /// the state collection. Any type other than Bit or Word throws InvalidOperationException.
        /// </summary>
        public IEnumerable<IWritableTextModel> GetWritableTextModels()
        {
            switch (SwitchChangeNormalInfo.SwitchChangeType)
            {
                case SwitchChangeType.Bit:
                    return SwitchChangeBitInfo.SwitchChangeStateInfos.Select(t => new SwitchChangeWritableTextModelAdapter(SwitchChangeBitInfo, t.Id)).ToList();
                case SwitchChangeType.Word:
                    return SwitchChangeWordInfo.SwitchChangeStateInfos.Select(t => new SwitchChangeWritableTextModelAdapter(SwitchChangeWordInfo, t.Id)).ToList();
            }

            throw new InvalidOperationException("Not supportedType.");
        }

        /// <summary>
        /// Forwards to the active sub-model's flag using the same type switch, and throws for any
        /// other type.
        /// </summary>
        public bool IsLanguageIndependent
        {
            get
            {
                switch (SwitchChangeNormalInfo.SwitchChangeType)
                {
                    case SwitchChangeType.Bit:
                        return SwitchChangeBitInfo.IsLanguageIndependent;
                    case SwitchChangeType.Word:
                        return SwitchChangeWordInfo.IsLanguageIndependent;
                    default:
                        throw new InvalidOperationException("Not supportedType.");
                }
            }
        }

        public string GetDisplayName()
        {
            var sb = new StringBuilder();

            // A missing normal info yields an empty string rather than an exception.
            if (SwitchChangeNormalInfo == null)
            {
                return sb.ToString();
            }

            // These abbreviations read SwitchChangeNormalInfo, which is non-null from here on.
            var readAddressAbbreviation = SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Bit ?
                SwitchChangeNormalInfo.ReadBitAddress.Abbreviation : SwitchChangeNormalInfo.ReadWordAddress.Abbreviation;
            // The write slot shows the write address only when read and write addresses differ;
            // otherwise it repeats the read abbreviation. In these ternaries, every type other
            // than Bit takes the word branch.
            string writeAddressAbbreviation = SwitchChangeNormalInfo.IsReadAndWriteAddressDifferent ?
                SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Bit ?
                SwitchChangeNormalInfo.WriteBitAddress.Abbreviation : SwitchChangeNormalInfo.WriteWordAddress.Abbreviation :
                readAddressAbbreviation;
            // The switch's own type text comes from the bit or word sub-model through the resource
            // converter. The null-conditional makes it null if the converter returns null, and
            // AppendFormat then leaves that slot empty.
            var displayName =
                (SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Bit
                     ? ResourceEnumTextConverter.Instance.Convert(SwitchChangeBitInfo.SwitchType)
                     : ResourceEnumTextConverter.Instance.Convert(SwitchChangeWordInfo.SwitchWordType))?.ToString();

            // The format puts the three bracketed values first and the change-type text after
            // them. With read abbreviation R, write abbreviation W, switch text S and change-type
            // text T, the result is [R,W,S]T.
            sb.AppendFormat("[{1},{2},{3}]{0}", ResourceEnumTextConverter.Instance.Convert(SwitchChangeNormalInfo.SwitchChangeType),
                            readAddressAbbreviation, writeAddressAbbreviation, displayName);

            return sb.ToString();
        }

        public string GetAddressName()
        {
            // Returns null when there is no normal info, unlike GetDisplayName, which returns an
            // empty string.
            string addressName = null;
            if ((SwitchChangeNormalInfo) != null)
            {
                // Picks the write address when read and write addresses differ, otherwise the read
                // address, each taken from the bit or word pair by type. This is the same value as
                // the write slot of GetDisplayName.
                addressName = SwitchChangeNormalInfo.IsReadAndWriteAddressDifferent ?
                    SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Bit ?
                    SwitchChangeNormalInfo.WriteBitAddress.Abbreviation : SwitchChangeNormalInfo.WriteWordAddress.Abbreviation :
                    SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Bit ?
                    SwitchChangeNormalInfo.ReadBitAddress.Abbreviation : SwitchChangeNormalInfo.ReadWordAddress.Abbreviation;
            }
            return addressName;
        }
    }
}
