/*
 * Holds a move element's five sub-models and converts them to and from MoveInfoDto. Load creates
 * an empty model and runs LoadCore, which first upgrades legacy data in the passed DTO in place
 * according to its Version. It then builds each sub-model that has data and finishes with the base
 * class load. Save works the other way: it stamps the DTO, writes each non-null sub-model into it,
 * then calls the base save. The tag also feeds the writable-text interface, one text model per tag
 * status.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.Indicator;
using FenviDor.Components.Parts.MovePart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.Tag;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.MovePart;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Components.Parts.Tag;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Components.Parts.MovePart.Normal;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.MovePart
{
    /// <summary>
    /// Model of the move graphic element. It upgrades older saved data while loading and always
    /// writes version 3 when saving.
    /// </summary>
    [Serializable]
    public class MoveModel : ComponentBaseModel, IMoveModel, IHasWritableTextModel
    {
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.Move; }
        }

        /// <summary>
        /// Relies on DisplaySettings being set, which LoadCore does only when the DTO carries
        /// display settings.
        /// </summary>
        public override IGraphicPosition Position
        {
            get { return DisplaySettings.Position; }
        }

        public MovePartNormalModel MovePartNormalInfo { get; set; }

        public IndicatorPropertyModel IndicatorProperty { get; set; }

        public TagPropertyModel TagProperty { get; set; }

        public GraphPropertyModel GraphProperty { get; set; }

        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        /// <summary>
        /// NewIndicator and NewTag can only be set from within the class. LoadCore fills them from
        /// the DTO, and they stay null when the DTO has no indicator or tag.
        /// </summary>
        public IndicatorData NewIndicator { get; private set; }

        public TagData NewTag { get; private set; }

        /// <summary>
        /// The explicit IMoveModel members expose the concrete sub-models through their interfaces,
        /// so checkers and location managers see read-only views.
        /// </summary>
        IMovePartNormalModel IMoveModel.MovePartNormalInfo
        {
            get { return MovePartNormalInfo; }
        }

        IIndicatorPropertyModel IMoveModel.IndicatorProperty
        {
            get { return IndicatorProperty; }
        }

        ITagPropertyModel IMoveModel.TagProperty
        {
            get { return TagProperty; }
        }

        IGraphPropertyModel IMoveModel.GraphProperty
        {
            get { return GraphProperty; }
        }

        IDisplaySettingsWithConditionModel IMoveModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        IIndicator IMoveModel.NewIndicator
        {
            get { return NewIndicator; }
        }

        ITagData IMoveModel.NewTag
        {
            get { return NewTag; }
        }

        [NotNull]
        public static MoveModel Load([NotNull] MoveInfoDto moveInfoDto)
        {
            if (moveInfoDto == null)
            {
                throw new ArgumentNullException("moveInfoDto");
            }

            var moveModel = new MoveModel();
            moveModel.LoadCore(moveInfoDto);

            return moveModel;
        }

        /// <summary>
        /// The version blocks run in order, so older data goes through every step that applies to
        /// it. A version 1 DTO is first converted and renumbered by the version-below-2 block, then
        /// padded or trimmed by the version-below-3 block. The DTO argument is modified, not
        /// copied.
        /// </summary>
        private void LoadCore(MoveInfoDto moveInfoDto)
        {
            // Version-below-2 data keeps the indicator and tag in the older IndicatorProperty and
            // TagProperty shapes. They are converted here into the Indicator and Tag fields that
            // the rest of LoadCore reads.
            if (moveInfoDto.Version < 2)
            {
                if (moveInfoDto.IndicatorProperty != null)
                {
                    moveInfoDto.Indicator = moveInfoDto.IndicatorProperty.ToIndicator(false, null);
                }

                if (moveInfoDto.TagProperty != null)
                {
                    moveInfoDto.Tag = moveInfoDto.TagProperty.ToTag();

                    // Statuses are copied and cleared so they can be re-added in Id order with
                    // consecutive ids from 0. For example, ids 3, 7 and 5 become 0, 1 and 2 in
                    // that order.
                    var tempStatues = new List<TagStatusDto>(moveInfoDto.Tag.Statuses);
                    moveInfoDto.Tag.Statuses.Clear();

                    var counter = 0;
                    foreach (var tempStatus in tempStatues.OrderBy(t => t.Id))
                    {
                        if (tempStatus.Id != counter)
                        {
                            tempStatus.Id = counter;
                        }

                        // Only when the text comes from the tag are language ids rewritten to 1,
                        // 2, 3 and so on in their existing order. Ids 2 and 5 become 1 and 2,
                        // which leaves no duplicates in that case.
                        if (moveInfoDto.Tag.UsingType == TextUsingTypeDto.Tag)
                        {
                            var langId = 1;
                            foreach (var langStatus in tempStatus.Items.OrderBy(t => t.LanguageId))
                            {
                                langStatus.LanguageId = langId;
                                langId++;
                            }
                        }

                        // remove same language id entry
                        tempStatus.Items = tempStatus.Items.Where(
                            tagStatusLanguageDto =>
                            tempStatus.Items.FindAll(t => t.LanguageId == tagStatusLanguageDto.LanguageId).Count <= 1).
                            ToList();

                        moveInfoDto.Tag.Statuses.Add(tempStatus);

                        counter++;
                    }
                }
            }

            if (moveInfoDto.MovePartNormalInfo != null)
            {
                MovePartNormalInfo = MovePartNormalModel.Load(moveInfoDto.MovePartNormalInfo);
            }
            if (moveInfoDto.GraphProperty != null)
            {
                GraphProperty = GraphPropertyModel.Load(moveInfoDto.GraphProperty);
            }
            if (moveInfoDto.DisplaySettings != null)
            {
                // Display settings from before version 1 get fixed size bounds: at least 1 in each
                // direction and no upper limit.
                if (moveInfoDto.Version < 1)
                {
                    var pos = moveInfoDto.DisplaySettings.Position;
                    if (pos != null)
                    {
                        pos.MinWidth = 1;
                        pos.MaxWidth = double.PositiveInfinity;
                        pos.MinHeight = 1;
                        pos.MaxHeight = double.PositiveInfinity;
                    }
                }

                DisplaySettings = DisplaySettingsWithConditionModel.Load(moveInfoDto.DisplaySettings, false);
            }
            // The indicator is built before the tag upgrade below. That upgrade reads the
            // indicator settings from the DTO, not from NewIndicator.
            if (moveInfoDto.Indicator != null)
            {
                NewIndicator = new IndicatorData(moveInfoDto.Indicator);
            }

            if (moveInfoDto.Tag != null)
            {
                if (moveInfoDto.Version < 3)
                {
                    // The tag must hold one status per indicator state plus one more, because the
                    // loop below runs from 0 to tagStatusMaxCount inclusive. With no active
                    // indicator, the maximum stays 1, which gives two statuses. Register control
                    // types other than word and multi-bit combine also leave it at 1.
                    var tagStatusMaxCount = 1;
                    if (moveInfoDto.Indicator != null && moveInfoDto.Indicator.UseIndicator)
                    {
                        if (moveInfoDto.Indicator.Usage.DisplayType == IndicatorDisplayTypeDto.AutoLoopMode)
                        {
                            tagStatusMaxCount = moveInfoDto.Indicator.Usage.AutoLoop.StatusCount;
                        }
                        else
                        {
                            switch (moveInfoDto.Indicator.Usage.RegisterControl.ControlType)
                            {
                                case RegisterControlTypeDto.WordRegister:
                                    tagStatusMaxCount = moveInfoDto.Indicator.Usage.RegisterControl.Word.Statuses.Count;
                                    break;

                                case RegisterControlTypeDto.MultiBitCombine:
                                    tagStatusMaxCount = moveInfoDto.Indicator.Usage.RegisterControl.Combined.Statuses.Count;
                                    break;
                            }
                        }
                    }

                    // Existing statuses are sorted by Id and re-added at positions 0 to
                    // tagStatusMaxCount with matching ids. Any beyond that range are dropped. For
                    // example, with a maximum of 3 and two stored statuses, ids 0 and 1 are kept
                    // and statuses 2 and 3 are created here.
                    var exisitoneoderData = new List<TagStatusDto>(moveInfoDto.Tag.Statuses).OrderBy(t => t.Id).ToList();
                    moveInfoDto.Tag.Statuses.Clear();

                    for (var i = 0; i <= tagStatusMaxCount; i++)
                    {
                        if (exisitoneoderData.Count - 1 >= i)
                        {
                            exisitoneoderData[i].Id = i;
                            moveInfoDto.Tag.Statuses.Add(exisitoneoderData[i]);
                            continue;
                        }

                        // A created status gets one empty, centred entry per configured language.
                        // If no project is open, the language service is null and the status gets
                        // no entries.
                        var tempTagStatus = new TagStatusDto { Id = i, Items = new List<TagStatusLanguageDto>() };

                        var languageService = HmiServices.ProjectService.CurrentProject?.Services.LanguageConfigurationService;
                        if (languageService != null)
                        {
                            foreach (var languageConfig in languageService.Languages)
                            {
                                tempTagStatus.Items.Add(new TagStatusLanguageDto
                                {
                                    Font = global::FenviDor.Font.NewFontDto.Default(),
                                    HorizontalAlignment = FenviDor.Components.Text.HorizontalAlignmentDto.Center,
                                    LanguageId = languageConfig.Id,
                                    Text = string.Empty,
                                    VerticalAlignment = FenviDor.Components.Text.VerticalAlignmentDto.Center,
                                    Margin = new FenviDor.Components.Text.ThicknessDto()
                                });
                            }
                        }

                        moveInfoDto.Tag.Statuses.Add(tempTagStatus);
                    }
                }
                NewTag = new TagData(moveInfoDto.Tag);
            }

            // The base class load runs last, after all of this type's fields are set.
            base.LoadCore(moveInfoDto);
        }

        /// <summary>
        /// Each DTO field is written only when its sub-model is not null. A field whose sub-model
        /// is null keeps whatever value the passed DTO already had. The same DTO is returned after
        /// the base class save.
        /// </summary>
        public MoveInfoDto Save(MoveInfoDto moveInfoDto)
        {
            if (moveInfoDto == null)
            {
                throw new ArgumentNullException("moveInfoDto");
            }

            moveInfoDto.Version = 3;

            if (MovePartNormalInfo != null)
            {
                if (moveInfoDto.MovePartNormalInfo == null)
                {
                    moveInfoDto.MovePartNormalInfo = new MovePartNormalInfoDto();
                }

                MovePartNormalInfo.Save(moveInfoDto.MovePartNormalInfo);
            }
            if (GraphProperty != null)
            {
                if (moveInfoDto.GraphProperty == null)
                {
                    moveInfoDto.GraphProperty = new GraphPropertyInfoDto();
                }

                GraphProperty.Save(moveInfoDto.GraphProperty);
            }
            if (DisplaySettings != null)
            {
                if (moveInfoDto.DisplaySettings == null)
                {
                    moveInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }

                DisplaySettings.Save(moveInfoDto.DisplaySettings);
            }
            if (NewIndicator != null)
            {
                if (moveInfoDto.Indicator == null)
                {
                    moveInfoDto.Indicator = new IndicatorDto();
                }

                // The indicator field ends up holding the object returned by SaveTo, not the one
                // created just above. The tag below is handled the same way.
                moveInfoDto.Indicator = NewIndicator.SaveTo();
            }

            if (NewTag != null)
            {
                if (moveInfoDto.Tag == null)
                {
                    moveInfoDto.Tag = new TagDto();
                }

                moveInfoDto.Tag = NewTag.SaveTo();
            }

            base.Save(moveInfoDto);

            return moveInfoDto;
        }

        #region Implementation of IHasWritableTextModel

        /// <summary>
        /// Yields one text model per tag status, keyed by the status Id. It needs NewTag to be set.
        /// The Select is deferred, so the statuses are read when the result is enumerated, not when
        /// this method is called.
        /// </summary>
        public IEnumerable<IWritableTextModel> GetWritableTextModels()
        {
            return NewTag.Statuses.Select(
                tagStateInfo =>
                new TagWritableTextModelAdapter(new SwitchPart.TagProperty.TagPropertyInfoAdapter(NewTag),
                                                tagStateInfo.Id));
        }

        /// <summary>
        /// Answers directly from the tag. Like GetWritableTextModels, it needs NewTag to be set.
        /// </summary>
        public bool IsLanguageIndependent
        {
            get { return NewTag.IsLanguageIndependent; }
        }

        #endregion
    }
}
