/*
 * Carries a relay condition's trigger mode and auto-reset flag between the model and
 * BitConditionInfoDto; Load builds a new instance from a DTO, and Save writes this instance into
 * an existing DTO.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models
{
    /// <summary>
    /// 继电器条件模型。
    /// </summary>
    [Serializable]
    public class BitConditionModel : ModelBaseModel
    {
        /// <summary>
        /// 获取或设置继电器的触发模式。
        /// </summary>
        public TriggerModeType TriggerMode { get; set; }

        /// <summary>
        /// 获取或设置一个值，该值表示继电器是否自动复位。。
        /// </summary>
        public bool IsAutoReverse { get; set; }


        /// <summary>
        /// 从 <paramref name="bitConditionInfoDto" /> 加载到一个新的实例中。
        /// </summary>
        /// <param name="bitConditionInfoDto">继电器条件数据传输对象。</param>
        /// <returns>加载得到的实例。</returns>
        /// <exception cref="ArgumentNullException">未找到 <paramref name="bitConditionInfoDto" />。</exception>
        [NotNull]
        public static BitConditionModel Load(
            [NotNull] BitConditionInfoDto bitConditionInfoDto)
        {
            if (bitConditionInfoDto == null)
            {
                throw new ArgumentNullException("bitConditionInfoDto");
            }
            var instance = new BitConditionModel();
            // LoadCore has no null check of its own and relies on this guard, so it must only be
            // reached through Load.
            instance.LoadCore(bitConditionInfoDto);
            return instance;
        }

        private void LoadCore(BitConditionInfoDto bitConditionInfoDto)
        {
            // The trigger mode is converted between its DTO form and TriggerModeType by FromDto
            // here and by ToDto in Save, so both conversions must cover the same set of values.
            TriggerMode = bitConditionInfoDto.TriggerMode.FromDto();
            IsAutoReverse = bitConditionInfoDto.IsAutoReverse;
        }


        /// <summary>
        /// 将此实例保存到 <paramref name="bitConditionInfoDto" /> 中。
        /// </summary>
        /// <param name="bitConditionInfoDto">继电器条件数据传输对象。</param>
        /// <exception cref="ArgumentNullException">未找到 <paramref name="bitConditionInfoDto" />。</exception>
        public void Save(BitConditionInfoDto bitConditionInfoDto)
        {
            if (bitConditionInfoDto == null)
            {
                throw new ArgumentNullException("bitConditionInfoDto");
            }
            // Save overwrites only these two fields of the given DTO; anything else in it is left
            // as it was.
            bitConditionInfoDto.TriggerMode = TriggerMode.ToDto();
            bitConditionInfoDto.IsAutoReverse = IsAutoReverse;
        }
    }
}
