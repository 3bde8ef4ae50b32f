using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Components.Parts.SwitchPart.State;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.State
{
    /// <summary>
    /// Display state of a switch indicator, chosen by a bit or word-range condition and loaded from
    /// and saved to stored project data.
    /// </summary>
    [Serializable]
	public class StateModel:ModelBaseModel,IStateModel
    {

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the type of the condition.
        /// </summary>
        /// <value>The type of the condition.</value>
        public StateConditionType ConditionType { get; set; }

        /// <summary>
        /// Gets or sets the bit condition information.
        /// </summary>
        /// <value>The bit condition information.</value>
        public IndicatorBitConditionModel BitConditionInfo { get; set; }

        /// <summary>
        /// Gets or sets the range condition information.
        /// </summary>
        /// <value>The range condition information.</value>
        public WordConditionModel RangeConditionInfo { get; set; }

        /// <summary>
        /// Gets or sets the content.
        /// </summary>
        /// <value>The content.</value>
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets the type of the blink.
        /// </summary>
        /// <value>The type of the blink.</value>
        public BlinkType BlinkType { get; set; }

        /// <summary>
        /// Gets or sets the rate of the blink.
        /// </summary>
        /// <value>The rate of the blink.</value>
        public int BlinkRate { get; set; }

        /// <summary>
        /// Gets or sets the condition string.
        /// </summary>
        /// <value>The condition string.</value>
        public string ConditionStr { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is error state.
        /// </summary>
        /// <value><c>true</c> if this instance is error state; otherwise, <c>false</c>.</value>
        public bool IsErrorState { get; set; }

        /// <summary>
        /// Gets or sets the type of the register.
        /// </summary>
        /// <value>The type of the register.</value>
        public RegisterControlType RegisterType { get; set; }
        /// <summary>
        /// The interface sees only the word-range condition, which is all that address search and
        /// location use.
        /// </summary>
        IWordConditionModel IStateModel.RangeConditionInfo
        {
            get
            {
                return RangeConditionInfo;
            }
        }

        /// <summary>
        /// Always returns a new model; a null DTO throws.
        /// </summary>
        [NotNull]
        public static StateModel Load(StateInfoDto stateInfoDto)
        {
            if(stateInfoDto==null)throw new ArgumentNullException(nameof(stateInfoDto));
            var model = new StateModel();
            model.LoadCore(stateInfoDto);
            return model;
        }

        private void LoadCore(StateInfoDto stateInfoDto)
        {
            Id = stateInfoDto.Id;
            ConditionType = StateConditionTypeExtension.FromDto(stateInfoDto.ConditionType);
            // Condition parts missing from the DTO stay null, so either condition may be absent
            // whatever ConditionType says.
            if(stateInfoDto.BitConditionInfo!=null)
            {
                BitConditionInfo = IndicatorBitConditionModel.Load(stateInfoDto.BitConditionInfo);
            }
            if(stateInfoDto.RangeConditionInfo!=null)
            {
                RangeConditionInfo = WordConditionModel.Load(stateInfoDto.RangeConditionInfo);
            }
            Content = stateInfoDto.Content;
            BlinkType = BlinkTypeExtension.FromDto(stateInfoDto.BlinkType);
            BlinkRate = stateInfoDto.BlinkRate;
            ConditionStr = stateInfoDto.ConditionStr;
            IsErrorState = stateInfoDto.IsErrorState;
            RegisterType = RegisterControlTypeExtension.FromDto(stateInfoDto.RegisterType);
        }

        public void Save(StateInfoDto stateInfoDto)
        {
            if(stateInfoDto==null)throw new ArgumentNullException(nameof(stateInfoDto));
            stateInfoDto.Id = Id;
            stateInfoDto.ConditionType = StateConditionTypeExtension.ToDto(ConditionType);
            // A null condition leaves the DTO's old value in place instead of clearing it.
            if(BitConditionInfo!=null)
            {
                // A DTO part is created only when missing, and an existing one is filled in place.
                if(stateInfoDto.BitConditionInfo==null)stateInfoDto.BitConditionInfo = new IndicatorBitConditionInfoDto();
                BitConditionInfo.Save(stateInfoDto.BitConditionInfo);
            }
            if(RangeConditionInfo!=null)
            {
                if(stateInfoDto.RangeConditionInfo==null)stateInfoDto.RangeConditionInfo = new WordConditionInfoDto();
                RangeConditionInfo.Save(stateInfoDto.RangeConditionInfo);
            }
            stateInfoDto.Content = Content;
            stateInfoDto.BlinkType = BlinkTypeExtension.ToDto(BlinkType);
            stateInfoDto.BlinkRate = BlinkRate;
            stateInfoDto.ConditionStr = ConditionStr;
            stateInfoDto.IsErrorState = IsErrorState;
            stateInfoDto.RegisterType = RegisterControlTypeExtension.ToDto(RegisterType);
        }
    }

}
