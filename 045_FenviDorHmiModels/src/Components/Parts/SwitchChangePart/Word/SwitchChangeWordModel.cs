/*
 * Holds the settings of a word switch-change part, covering its text states, animation,
 * illegal-input and error handling, font and label placement, and converts them to and from
 * SwitchChangeWordInfoDto. Explicit members expose the concrete models through
 * ISwitchChangeTextModel and ISwitchChangeWordModel as get-only interface types. GetItemById finds
 * a state in SwitchChangeStateInfos by its id. Load creates a model from a DTO, copying the
 * scalars and loading each nested model only when the DTO has one. Save writes everything back
 * into a DTO the caller supplies.
 */
using System;
using FenviDor.Components.Graphicses;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart.Word;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Window;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Word
{
    /// <summary>
    /// Because the class is marked serializable, any value held in its properties, including the
    /// state list and nested models, must be serializable too.
    /// </summary>
    [Serializable]
    public class SwitchChangeWordModel : ModelBaseModel, ISwitchChangeTextModel, ISwitchChangeWordModel
    {
        public bool IsLanguageIndependent
        {
            get; set;
        }

        public ActionType ActionType
        {
            get; set;
        }

        public SwitchWordType SwitchWordType
        {
            get; set;
        }

        public SwitchChangeTextSourceUsingType SwitchChangeTextSourceUsingType
        {
            get; set;
        }

        public bool IsNoCircle
        {
            get; set;
        }

        public int States
        {
            get; set;
        }

        public int Language
        {
            get; set;
        }

        public Guid TextLibId
        {
            get; set;
        }

        public bool IsLableOverRun
        {
            get; set;
        }

        /// <summary>
        /// The interface members return the same instances as the public properties, so an object
        /// assigned through a setter is what interface callers see.
        /// </summary>
        ITagVerticalPositionModel ISwitchChangeTextModel.TagVerticalPosition
        {
            get { return TagVerticalPosition; }
        }

        /// <summary>
        /// The interface exposes the state list as IEnumerable, so callers using the interface
        /// cannot add or remove states through it.
        /// </summary>
        IEnumerable<ISwitchChangeStateModel> ISwitchChangeTextModel.SwitchChangeStateInfos
        {
            get { return SwitchChangeStateInfos; }
        }

        /// <summary>
        /// The id is checked by StatusIdConstraint first. Single then requires exactly one state
        /// with that id: none or several raise InvalidOperationException, and a null
        /// SwitchChangeStateInfos raises ArgumentNullException.
        /// </summary>
        public ISwitchChangeStateModel GetItemById(int statusId)
        {
            StatusIdConstraint.CheckStatusIdArgument(statusId, "statusId");
            return SwitchChangeStateInfos.Single(t => { return t.Id == statusId; });
        }

        /// <summary>
        /// This list stays null unless it is set or loaded from a DTO that has a state list;
        /// GetItemById and Save both read it.
        /// </summary>
        public List<SwitchChangeStateModel> SwitchChangeStateInfos
        {
            get; set;
        }

        IReadonlyGraphicsAnimation ISwitchChangeTextModel.GraphicsAnimation
        {
            get { return GraphicsAnimation; }
        }

        public GraphicsAnimationModel GraphicsAnimation
        {
            get; set;
        }

        public SwitchChangeIllegalInputType SwitchChangeIllegalInputType
        {
            get; set;
        }

        public bool IsErrorNotice
        {
            get; set;
        }

        public AddressModel ErrorAddress
        {
            get; set;
        }

        public FontModel FontInfo
        {
            get; set;
        }

        public bool IsAllowSettingDifferentPosition
        {
            get; set;
        }

        public TagHorizontalPositionModel TagHorizontalPosition
        {
            get; set;
        }

        ITagHorizontalPositionModel ISwitchChangeTextModel.TagHorizontalPosition
        {
            get { return TagHorizontalPosition; }
        }

        public TagVerticalPositionModel TagVerticalPosition
        {
            get; set;
        }

        /// <summary>
        /// This is exposed as IWritableAddress for SwitchChangeWordProvider, which reports it only
        /// when error notice is on and the text source is not the text library.
        /// </summary>
        IWritableAddress ISwitchChangeWordModel.ErrorAddress
        {
            get { return ErrorAddress; }
        }

        /// <summary>
        /// This never returns null; a null DTO raises ArgumentNullException before any model is
        /// created.
        /// </summary>
        [NotNull]
        public static SwitchChangeWordModel Load(SwitchChangeWordInfoDto switchChangeWordInfoDto)
        {
            if (switchChangeWordInfoDto == null) { throw new ArgumentNullException("switchChangeWordInfoDto"); }

            var result = new SwitchChangeWordModel();
            result.LoadCore(switchChangeWordInfoDto);
            return result;
        }

        private void LoadCore(SwitchChangeWordInfoDto switchChangeWordInfoDto)
        {
            // Enum fields pass through FromDto, and plain scalar fields are copied directly.
            ActionType = switchChangeWordInfoDto.ActionType.FromDto();
            SwitchWordType = switchChangeWordInfoDto.SwitchWordType.FromDto();
            SwitchChangeTextSourceUsingType = switchChangeWordInfoDto.SwitchChangeTextSourceUsingType.FromDto();
            IsNoCircle = switchChangeWordInfoDto.IsNoCircle;
            States = switchChangeWordInfoDto.States;
            Language = switchChangeWordInfoDto.Language;
            TextLibId = switchChangeWordInfoDto.TextLibId;
            IsLableOverRun = switchChangeWordInfoDto.IsLableOverRun;
            // Each state DTO becomes a new SwitchChangeStateModel, in the same order. A null DTO
            // list leaves SwitchChangeStateInfos null, and GetItemById would then throw.
            if (switchChangeWordInfoDto.SwitchChangeStateInfos != null)
            {
                SwitchChangeStateInfos = switchChangeWordInfoDto.SwitchChangeStateInfos.Select(SwitchChangeStateModel.Load).ToList();
            }
            if (switchChangeWordInfoDto.GraphicsAnimation != null)
            {
                GraphicsAnimation = GraphicsAnimationModel.Load(switchChangeWordInfoDto.GraphicsAnimation);
            }
            SwitchChangeIllegalInputType = switchChangeWordInfoDto.SwitchChangeIllegalInputType.FromDto();
            IsErrorNotice = switchChangeWordInfoDto.IsErrorNotice;
            // Nested models follow the same rule: they are loaded only when the DTO has one and
            // are otherwise left null.
            if (switchChangeWordInfoDto.ErrorAddress != null)
            {
                ErrorAddress = AddressModel.Load(switchChangeWordInfoDto.ErrorAddress);
            }
            if (switchChangeWordInfoDto.FontInfo != null)
            {
                FontInfo = FontModel.Load(switchChangeWordInfoDto.FontInfo);
            }
            IsAllowSettingDifferentPosition = switchChangeWordInfoDto.IsAllowSettingDifferentPosition;
            if (switchChangeWordInfoDto.TagHorizontalPosition != null)
            {
                TagHorizontalPosition = TagHorizontalPositionModel.Load(switchChangeWordInfoDto.TagHorizontalPosition);
            }
            if (switchChangeWordInfoDto.TagVerticalPosition != null)
            {
                TagVerticalPosition = TagVerticalPositionModel.Load(switchChangeWordInfoDto.TagVerticalPosition);
            }
            IsLanguageIndependent = switchChangeWordInfoDto.IsLanguageIndependent;
        }

        public void Save(SwitchChangeWordInfoDto switchChangeWordInfoDto)
        {
            if (switchChangeWordInfoDto == null) { throw new ArgumentNullException("switchChangeWordInfoDto"); }

            switchChangeWordInfoDto.ActionType = ActionType.ToDto();
            switchChangeWordInfoDto.SwitchWordType = SwitchWordType.ToDto();
            switchChangeWordInfoDto.SwitchChangeTextSourceUsingType = SwitchChangeTextSourceUsingType.ToDto();
            switchChangeWordInfoDto.IsNoCircle = IsNoCircle;
            switchChangeWordInfoDto.States = States;
            switchChangeWordInfoDto.Language = Language;
            switchChangeWordInfoDto.TextLibId = TextLibId;
            switchChangeWordInfoDto.IsLableOverRun = IsLableOverRun;
            // Unlike the other nested objects, the state list is replaced with newly built
            // SwitchChangeStateInfoDto items, one per state in order, so any state DTOs already in
            // the target are dropped. A null model list leaves the DTO's list as it was.
            if (SwitchChangeStateInfos != null)
            {
                switchChangeWordInfoDto.SwitchChangeStateInfos = SwitchChangeStateInfos.Select(t => { var result = new SwitchChangeStateInfoDto(); t.Save(result); return result; }).ToList();
            }
            // For the remaining nested objects, an existing DTO instance is reused and
            // overwritten, and a new one is created only when that slot is null. A null model
            // value leaves the DTO's value unchanged.
            if (GraphicsAnimation != null)
            {
                if (switchChangeWordInfoDto.GraphicsAnimation == null)
                {
                    switchChangeWordInfoDto.GraphicsAnimation = new GraphicsAnimationDto();
                }
                GraphicsAnimation.Save(switchChangeWordInfoDto.GraphicsAnimation);
            }
            switchChangeWordInfoDto.SwitchChangeIllegalInputType = SwitchChangeIllegalInputType.ToDto();
            switchChangeWordInfoDto.IsErrorNotice = IsErrorNotice;
            // ErrorAddress is written whether or not IsErrorNotice is set, so it survives a round
            // trip while the notice is turned off.
            if (ErrorAddress != null)
            {
                if (switchChangeWordInfoDto.ErrorAddress == null)
                {
                    switchChangeWordInfoDto.ErrorAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }
                ErrorAddress.Save(switchChangeWordInfoDto.ErrorAddress);
            }
            if (FontInfo != null)
            {
                if (switchChangeWordInfoDto.FontInfo == null)
                {
                    switchChangeWordInfoDto.FontInfo = new FenviDor.Models.HMI.FontInfoDto();
                }
                FontInfo.Save(switchChangeWordInfoDto.FontInfo);
            }
            switchChangeWordInfoDto.IsAllowSettingDifferentPosition = IsAllowSettingDifferentPosition;
            if (TagHorizontalPosition != null)
            {
                if (switchChangeWordInfoDto.TagHorizontalPosition == null)
                {
                    switchChangeWordInfoDto.TagHorizontalPosition = new FenviDor.Components.Parts.SwitchPart.TagHorizontalPositionInfoDto();
                }
                TagHorizontalPosition.Save(switchChangeWordInfoDto.TagHorizontalPosition);
            }
            if (TagVerticalPosition != null)
            {
                if (switchChangeWordInfoDto.TagVerticalPosition == null)
                {
                    switchChangeWordInfoDto.TagVerticalPosition = new FenviDor.Components.Parts.SwitchPart.TagVerticalPositionInfoDto();
                }
                TagVerticalPosition.Save(switchChangeWordInfoDto.TagVerticalPosition);
            }
            switchChangeWordInfoDto.IsLanguageIndependent = IsLanguageIndependent;
        }
    }
}
