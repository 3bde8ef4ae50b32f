/*
 * Holds the settings of a bit switch-change part and converts them to and from a
 * SwitchChangeBitInfoDto. Load creates a model, copies the scalars, converts enums with FromDto
 * and builds nested models only for the nested DTOs that are present. Save does the reverse with
 * ToDto and nested Save calls. The part is also exposed through ISwitchChangeTextModel, whose
 * members return the concrete state list, animation and tag positions typed as read-only
 * interfaces.
 */
namespace FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Bit
{
    using Torvoto.Annotations;
    using FenviDor.Components.Graphicses;
    using FenviDor.Components;
    using FenviDor.Components.Parts.SwitchChangePart;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Components.Parts.SwitchChangePart;
    using FenviDor.Hmi.Components.Parts.SwitchChangePart.Bit;
    using FenviDor.Hmi.Components.Parts.SwitchPart;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using FontInfoDto = FenviDor.Models.HMI.FontInfoDto;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
    using FenviDor.Hmi.Window;

    [Serializable]
    public class SwitchChangeBitModel : ModelBaseModel, ISwitchChangeBitModel, ISwitchChangeTextModel
    {
        #region ISwitchChangeBitModel 成员

        /// <summary>
        /// 是否跨语言
        /// </summary>
        public bool IsLanguageIndependent
        {
            get;
            set;
        }

        public ActionType ActionType
        {
            get;
            set;
        }

        public SwitchType SwitchType
        {
            get;
            set;
        }

        /// <summary>
        /// Language is an int copied as is in both directions; its value is not checked here.
        /// </summary>
        public int Language
        {
            get;
            set;
        }

        /// <summary>
        /// 文本来源
        /// </summary>
        public SwitchChangeTextSourceUsingType SwitchChangeTextSourceUsingType
        {
            get; 
            set;
        }

        /// <summary>
        /// Read only when the text source is the text library, but Load and Save copy it whatever
        /// the source.
        /// </summary>
        public Guid TextLibId
        {
            get; 
            set;
        }

        #endregion


        #region ISwitchChangeTextModel 成员

        /// <summary>
        /// These explicit implementations return the concrete properties typed as interfaces; a
        /// null property comes back as null.
        /// </summary>
        ITagVerticalPositionModel ISwitchChangeTextModel.TagVerticalPosition
        {
            get { return TagVerticalPosition; }
        }
        /// <summary>
        /// Returns the same List object through covariant IEnumerable, not a copy.
        /// </summary>
        IEnumerable<ISwitchChangeStateModel> ISwitchChangeTextModel.SwitchChangeStateInfos
        {
            get { return SwitchChangeStateInfos; }
        }

        IReadonlyGraphicsAnimation ISwitchChangeTextModel.GraphicsAnimation
        {
            get { return GraphicsAnimation; }
        }


        /// <summary>
        /// Validates statusId first, then requires exactly one state with that Id. Single throws
        /// when no state or several states match, and also when SwitchChangeStateInfos is still
        /// null. For example, with states of Id 1 and Id 2, a valid statusId of 2 returns the
        /// second state.
        /// </summary>
        public ISwitchChangeStateModel GetItemById(int statusId)
        {
            StatusIdConstraint.CheckStatusIdArgument(statusId, "statusId");

            return SwitchChangeStateInfos.Single(t => t.Id == statusId);
        }

        #endregion

        /// <summary>
        /// Stays null after Load when the DTO has no state list, and GetItemById then throws.
        /// </summary>
        public List<SwitchChangeStateModel> SwitchChangeStateInfos
        {
            set; 
            get;
        }

        public GraphicsAnimationModel GraphicsAnimation
        {
            get; 
            set;
        }

        public bool IsLableOverRun
        {
            get; 
            set;
        }

        public FontModel FontInfo
        {
            get; 
            set; 
        }

        public bool IsAllowSettingDifferentPosition
        {
            set; 
            get;
        }

        public TagHorizontalPositionModel TagHorizontalPosition
        {
            set; 
            get;
        }

        ITagHorizontalPositionModel ISwitchChangeTextModel.TagHorizontalPosition
        {
            get { return TagHorizontalPosition; }
        }

        public TagVerticalPositionModel TagVerticalPosition
        {
            set; 
            get;
        }

        [NotNull]
        public static SwitchChangeBitModel Load([NotNull]SwitchChangeBitInfoDto switchChangeBitInfoDto)
        {
            if (switchChangeBitInfoDto == null)
            {
                throw new ArgumentNullException("switchChangeBitInfoDto");
            }
            var result = new SwitchChangeBitModel();
            result.LoadCore(switchChangeBitInfoDto);
            return result;
        }

        private void LoadCore(SwitchChangeBitInfoDto switchChangeBitInfoDto)
        {


            this.ActionType = switchChangeBitInfoDto.ActionType.FromDto();
            this.SwitchType = switchChangeBitInfoDto.SwitchType.FromDto();
            this.Language = switchChangeBitInfoDto.Language;

            this.SwitchChangeTextSourceUsingType = switchChangeBitInfoDto.SwitchChangeTextSourceUsingType.FromDto();
            this.TextLibId = switchChangeBitInfoDto.TextLibId;
            this.IsLableOverRun = switchChangeBitInfoDto.IsLableOverRun;

            // Each state DTO becomes a model through SwitchChangeStateModel.Load, keeping the DTO
            // order; lookups go by Id, not by position.
            if (switchChangeBitInfoDto.SwitchChangeStateInfos != null)
            {
                SwitchChangeStateInfos = switchChangeBitInfoDto.SwitchChangeStateInfos.Select(SwitchChangeStateModel.Load).ToList();
            }

            // Nested parts are loaded only when they are present in the DTO. A missing one leaves
            // the property null, and Save then skips it.
            if (switchChangeBitInfoDto.GraphicsAnimation != null)
            {
                GraphicsAnimation = GraphicsAnimationModel.Load(switchChangeBitInfoDto.GraphicsAnimation);
            }

            if (switchChangeBitInfoDto.FontInfo != null)
            {
                FontInfo = FontModel.Load(switchChangeBitInfoDto.FontInfo);
            }

            IsAllowSettingDifferentPosition = switchChangeBitInfoDto.IsAllowSettingDifferentPosition;

            if (switchChangeBitInfoDto.TagHorizontalPosition != null)
            {
                TagHorizontalPosition = TagHorizontalPositionModel.Load(switchChangeBitInfoDto.TagHorizontalPosition);
            }

            if (switchChangeBitInfoDto.TagVerticalPosition != null)
            {
                TagVerticalPosition = TagVerticalPositionModel.Load(switchChangeBitInfoDto.TagVerticalPosition);
            }

            IsLanguageIndependent = switchChangeBitInfoDto.IsLanguageIndependent;

        }

        /// <summary>
        /// Writes into the caller's DTO. Scalars and enums are always overwritten, and the state
        /// list is replaced by freshly built DTOs. Nested objects are updated in place, with a new
        /// DTO object made only when the target is null.
        /// </summary>
        public void Save([NotNull]SwitchChangeBitInfoDto switchChangeBitInfoDto)
        {
            if (switchChangeBitInfoDto == null)
            {
                throw new ArgumentNullException("switchChangeBitInfoDto");
            }
            switchChangeBitInfoDto.ActionType = ActionType.ToDto();
            switchChangeBitInfoDto.SwitchType = SwitchType.ToDto();
            switchChangeBitInfoDto.Language = Language;

            switchChangeBitInfoDto.SwitchChangeTextSourceUsingType = SwitchChangeTextSourceUsingType.ToDto();
            switchChangeBitInfoDto.TextLibId = TextLibId;
            switchChangeBitInfoDto.IsLableOverRun = IsLableOverRun;

            // When the model has no state list, the DTO's existing list is left as it was, not
            // cleared.
            if (SwitchChangeStateInfos != null)
            {
                switchChangeBitInfoDto.SwitchChangeStateInfos = SwitchChangeStateInfos.Select(t =>
                {
                    var dto = new SwitchChangeStateInfoDto();
                    t.Save(dto);
                    return dto;
                }).ToList();
            }

            // Reusing an existing nested DTO keeps any of its fields that GraphicsAnimation.Save
            // does not set.
            if (GraphicsAnimation != null)
            {
                if (switchChangeBitInfoDto.GraphicsAnimation == null)
                {
                    switchChangeBitInfoDto.GraphicsAnimation = new GraphicsAnimationDto();
                }
                GraphicsAnimation.Save(switchChangeBitInfoDto.GraphicsAnimation);
            }

            if (FontInfo != null)
            {
                if (switchChangeBitInfoDto.FontInfo == null)
                {
                    switchChangeBitInfoDto.FontInfo = new FontInfoDto();
                }
                FontInfo.Save(switchChangeBitInfoDto.FontInfo);
            }

            switchChangeBitInfoDto.IsAllowSettingDifferentPosition = IsAllowSettingDifferentPosition;

            if (TagHorizontalPosition != null)
            {
                if (switchChangeBitInfoDto.TagHorizontalPosition == null)
                {
                    // The fully qualified type names pick the SwitchPart DTO classes for both tag
                    // positions.
                    switchChangeBitInfoDto.TagHorizontalPosition = new FenviDor.Components.Parts.SwitchPart.TagHorizontalPositionInfoDto();
                }
                TagHorizontalPosition.Save(switchChangeBitInfoDto.TagHorizontalPosition);
            }

            if (TagVerticalPosition != null)
            {
                if (switchChangeBitInfoDto.TagVerticalPosition == null)
                {
                    switchChangeBitInfoDto.TagVerticalPosition = new FenviDor.Components.Parts.SwitchPart.TagVerticalPositionInfoDto();
                }
                TagVerticalPosition.Save(switchChangeBitInfoDto.TagVerticalPosition);
            }

            switchChangeBitInfoDto.IsLanguageIndependent = IsLanguageIndependent;

        }
    }
}
