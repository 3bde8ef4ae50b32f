/*
 * Holds the editable configuration of one sampling channel as a CSLA business object and converts
 * it to and from SamplingChannelConfigureDto. The DTO constructor loads Id and IsUse, builds the
 * nested channel setting only for a channel in use, and wraps the curve name and unit texts in
 * localized-language child lists. SaveTo walks the same shape back into a new DTO. The IsUse flag
 * is the rule shared by both directions: it decides whether ChannelSetting exists and whether it
 * is written out.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common.LocalizedLanguage;
using FenviDor.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.SamplingChannel
{
    /// <summary>
    /// The public properties expose the concrete data types, while the explicit ChannelSetting
    /// member gives callers of ISamplingChannelConfigure the same object typed as
    /// ISamplingChannelSetting.
    /// </summary>
    [Serializable]
    public class SamplingChannelConfigureData : ReversableBusinessBase<SamplingChannelConfigureData>
        , ISamplingChannelConfigure
    {
        #region Properties

        /// <summary>
        /// ID
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }
        public static readonly PropertyInfo<int> IdProperty = RegisterProperty<int>(c => c.Id);

        /// <summary>
        /// 是否使用
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is use; otherwise, <c>false</c>.
        /// </value>
        public bool IsUse
        {
            get { return GetProperty(IsUseProperty); }
            set { SetProperty(IsUseProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsUseProperty = RegisterProperty<bool>(c => c.IsUse);

        /// <summary>
        /// 通道设置
        /// </summary>
        /// <value>
        /// The channel setting.
        /// </value>
        public SamplingChannelSettingData ChannelSetting
        {
            get { return GetProperty(ChannelSettingProperty); }
            set { SetProperty(ChannelSettingProperty, value); }
        }
        /// <summary>
        /// Registered as a CSLA child, so the channel setting is part of this object's graph; it
        /// stays null when the DTO marks the channel as unused.
        /// </summary>
        public static readonly PropertyInfo<SamplingChannelSettingData> ChannelSettingProperty = RegisterProperty<SamplingChannelSettingData>(c => c.ChannelSetting, RelationshipTypes.Child);
        ISamplingChannelSetting ISamplingChannelConfigure.ChannelSetting
        {
            get { return ChannelSetting; }
        }

        public LocalizedLanguageDataList CurveName
        {
            get { return GetProperty(CurveNameProperty); }
            set { SetProperty(CurveNameProperty, value); }
        }
        public static readonly PropertyInfo<LocalizedLanguageDataList> CurveNameProperty = RegisterProperty<LocalizedLanguageDataList>(c => c.CurveName, RelationshipTypes.Child);

        public LocalizedLanguageDataList Unit
        {
            get { return GetProperty(UnitProperty); }
            set { SetProperty(UnitProperty, value); }
        }
        public static readonly PropertyInfo<LocalizedLanguageDataList> UnitProperty = RegisterProperty<LocalizedLanguageDataList>(c => c.Unit, RelationshipTypes.Child);
        #endregion

        #region Constructor

        public SamplingChannelConfigureData()
        {
        }
        /// <summary>
        /// Builds the object from a stored DTO; a null dto throws ArgumentNullException before any
        /// property is set.
        /// </summary>
        public SamplingChannelConfigureData([NotNull] SamplingChannelConfigureDto dto)
        {
            if (dto == null) throw new ArgumentNullException("dto");

            // Inside BypassPropertyChecks the setters load the DTO values without the
            // authorization and business rule checks that SetProperty otherwise runs.
            using (BypassPropertyChecks)
            {
                Id = dto.Id;
                IsUse = dto.IsUse;
                // ChannelSetting is only created for a used channel, and SaveTo reads it under the
                // same IsUse test, so any code that sets IsUse to true must also assign
                // ChannelSetting.
                if (dto.IsUse)
                {
                    ChannelSetting = new SamplingChannelSettingData(dto.ChannelSetting);
                }
                // A missing name list is replaced by a one-entry list (LanguageId 1, empty text)
                // that is written back into the caller's dto, so CurveName is never null after
                // construction and the dto itself is changed.
                if (dto.CurveName == null)
                {
                    dto.CurveName = new System.Collections.Generic.List<LocalizedLanguageDto>()
                                        {
                                            new LocalizedLanguageDto()
                                                {
                                                    LanguageId = 1,
                                                    Text = ""
                                                }
                                        };
                }
                // Same default as for CurveName, so Unit.SaveTo in SaveTo always has a list to
                // work on.
                if (dto.Unit == null)
                {
                    dto.Unit = new System.Collections.Generic.List<LocalizedLanguageDto>()
                    {
                        new LocalizedLanguageDto()
                        {
                            LanguageId = 1,
                            Text = ""
                        }
                    };
                }
                CurveName = new LocalizedLanguageDataList(dto.CurveName);
                Unit = new LocalizedLanguageDataList(dto.Unit);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Saves to.
        /// </summary>
        /// <returns></returns>
        [NotNull]
        public SamplingChannelConfigureDto SaveTo()
        {
            // Creates a new DTO on each call; for example, Id 3 with IsUse false yields a DTO with
            // Id 3, IsUse false and no channel setting, but still with curve name and unit lists.
            var res = new SamplingChannelConfigureDto
                      {
                          Id = Id,
                          IsUse = IsUse,
                      };
            if (IsUse)
            {
                res.ChannelSetting = ChannelSetting.SaveTo();
            }
            // CurveName and Unit are saved unconditionally; the DTO constructor always sets them,
            // but an object made with the parameterless constructor must have them assigned before
            // SaveTo.
            res.CurveName = CurveName.SaveTo();
            res.Unit = Unit.SaveTo();
            return res;
        }
        #endregion
    }
}
