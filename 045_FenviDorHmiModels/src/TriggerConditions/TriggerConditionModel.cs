/*
 * A serializable trigger condition model that holds a condition mode plus optional bit and word
 * condition sub-models. Load builds it from a TriggerConditionInfoDto, and Save writes it back
 * into an existing DTO. The word condition is exposed through the interface, which the address
 * provider and location manager use. Sub-models are only created or written when present, so null
 * parts on either side are left alone.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Hmi.TriggerConditions;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.TriggerConditions
{
    /// <summary>
    /// 触发条件的 ViewModel
    /// </summary>
    [Serializable]
    public class TriggerConditionModel : ModelBaseModel, ITriggerConditionModel
    {
        #region Public Properties
        
        /// <summary>
        /// 条件模式。
        /// </summary>
        public AddressType Condition { get; set; }

        /// <summary>
        /// 位条件
        /// </summary>
        public BitConditionModel BitCondition { get; set; }

        /// <summary>
        /// 字条件
        /// </summary>
        public WordConditionModel WordCondition { get; set; }

        /// <summary>
        /// 字条件。
        /// </summary>
        IWordConditionModel ITriggerConditionModel.WordCondition
        {
            // Explicit implementation, so callers typed as the interface get the word condition as
            // IWordConditionModel while the class keeps the concrete type.
            get { return WordCondition; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// 从指定的<see cref="TriggerConditionInfoDto"/>生成<see cref="TriggerConditionModel"/>。
        /// </summary>
        /// <param name="triggerConditionInfoDto">指定的<see cref="TriggerConditionInfoDto"/>。</param>
        /// <returns>当前对象。</returns>
        [NotNull]
        public static TriggerConditionModel Load(TriggerConditionInfoDto triggerConditionInfoDto)
        {
            if (triggerConditionInfoDto == null)
            {
                throw new ArgumentNullException("triggerConditionInfoDto");
            }

            // Loading goes through a fresh instance, so Load never changes an existing model.
            TriggerConditionModel model = new TriggerConditionModel();
            model.LoadCore(triggerConditionInfoDto);
            return model;
        }

        private void LoadCore(TriggerConditionInfoDto triggerConditionInfoDto)
        {
            Condition = triggerConditionInfoDto.Condition.FromDto();

            // A missing sub-DTO leaves the matching sub-model null. Both can be set at once,
            // whatever Condition says.
            if (triggerConditionInfoDto.BitCondition != null)
            {
                BitCondition = BitConditionModel.Load(triggerConditionInfoDto.BitCondition);
            }

            if (triggerConditionInfoDto.WordCondition != null)
            {
                WordCondition = WordConditionModel.Load(triggerConditionInfoDto.WordCondition);
            }
        }

        /// <summary>
        /// 将当前对象保存到指定的DTO中。
        /// </summary>
        /// <param name="triggerConditionInfoDto">指定的DTO对象。</param>
        public void Save(TriggerConditionInfoDto triggerConditionInfoDto)
        {
            if (triggerConditionInfoDto == null)
            {
                throw new ArgumentNullException("triggerConditionInfoDto");
            }

            triggerConditionInfoDto.Condition = Condition.ToDto();

            // A null sub-model leaves the DTO's existing sub-DTO untouched rather than clearing
            // it.
            if (BitCondition != null)
            {
                // The sub-DTO is created only when absent, so an existing one is updated in place
                // and keeps any fields that Save does not write.
                if (triggerConditionInfoDto.BitCondition == null)
                {
                    triggerConditionInfoDto.BitCondition = new BitConditionInfoDto();
                }

                BitCondition.Save(triggerConditionInfoDto.BitCondition);
            }

            if (WordCondition != null)
            {
                if (triggerConditionInfoDto.WordCondition == null)
                {
                    triggerConditionInfoDto.WordCondition = new WordConditionInfoDto();
                }

                WordCondition.Save(triggerConditionInfoDto.WordCondition);
            }
        }

        #endregion
    }
}
