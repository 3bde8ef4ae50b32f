namespace FenviDor.Hmi.Models.Window
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Window;
    using FenviDor.HMI.Window;

    /// <summary>
    /// HMIWindowEffectItem 的Model
    /// </summary>
    [Serializable]
    public class HMIWindowEffectItemModel : ModelBaseModel
    {
        /// <summary>
        /// 　HMIWindowの効果の種類
        /// </summary>
        public HMIWindowEffectType EffectType { get; set; }
        
        /// <summary>
        /// Load HMIWindowEffectItem from DTO.
        /// </summary>
        /// <param name="effectItemDto">
        /// HMIWindowEffectItem DTO. 
        /// </param>
        /// <returns>
        /// HMIWindowEffectItem Model
        /// </returns>
        [NotNull]
        public static HMIWindowEffectItemModel Load(HMIWindowEffectTypeDto effectItemDto)
        {
            var rst = new HMIWindowEffectItemModel();
            rst.LoadCore(effectItemDto);
            return rst;
        }

        private void LoadCore(HMIWindowEffectTypeDto effectItemDto)
        {
            // Any effect value is mapped through FromDto with no check here.
            this.EffectType = effectItemDto.FromDto();
        }
    } // class HMIWindowEffectItemModel
} // namespace FenviDor.Hmi.Models.Window
