/*
 * Represents one window animation effect, holding only its effect type, as a CSLA child object.
 * Items are created from an effect type or fetched from an effect-type DTO. The owning collection
 * builds the DTO from EffectType and then calls Save.
 */
#region

using System;
using System.Reflection;
using Torvoto.Annotations;
using FenviDor.Hmi.Window;
using FenviDor.Model;
using Csla;

#endregion

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// 窗体动态效果设置。
    /// </summary>
    [Serializable]
    public class HMIWindowEffectItem : XmlModelBase<HMIWindowEffectItem>
    {
        /// <summary>
        /// 窗体动态效果。
        /// </summary>
        public static readonly PropertyInfo<HMIWindowEffectType> EffectTypeProperty =
            RegisterProperty<HMIWindowEffectType>(c => c.EffectType);

        /// <summary>
        /// 窗体动态效果。
        /// </summary>
        public HMIWindowEffectType EffectType
        {
            get
            {
                return GetProperty<HMIWindowEffectType>(EffectTypeProperty);
            }
            set
            {
                SetProperty(EffectTypeProperty, value);
            }
        }

        /// <summary>
        /// 创建窗体动态效果设置子模型。
        /// </summary>
        [NotNull]
        public static HMIWindowEffectItem CreateAsChild(HMIWindowEffectType effectType)
        {
            // The data portal routes this to Child_Create with the effect type.
            return DataPortal.CreateChild<HMIWindowEffectItem>(effectType);
        }

        /// <summary>
        /// 创建窗体动态效果设置子模型。
        /// </summary>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Create(HMIWindowEffectType effectType)
        {
            // Set through the normal setter, not inside BypassPropertyChecks, so the usual
            // property handling applies.
            EffectType = effectType;
        }

        /// <summary>
        /// 从数据访问传输层对象为指定的对象加载数据。
        /// </summary>
        /// <param name="effectItemDto">数据访问传输层对象。</param>
        [NotNull]
        public static HMIWindowEffectItem FetchAsChild(HMIWindowEffectTypeDto effectItemDto)
        {
            // The data portal routes this to Child_Fetch with the same DTO.
            return DataPortal.FetchChild<HMIWindowEffectItem>(effectItemDto);
        }

        /// <summary>
        /// 从数据访问传输层对象为指定的对象加载数据。
        /// </summary>
        /// <param name="effectItemDto">数据访问传输层对象。</param>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(HMIWindowEffectTypeDto effectItemDto)
        {
            // The DTO itself is the effect type and is turned back into the enum with FromDto.
            EffectType = effectItemDto.FromDto();
        }

        /// <summary>
        /// 并将对象数据保存在指定数据传输对象中。
        /// </summary>
        /// <param name="effectTypeDto">数据摄取传输层对象。</param>
        public void Save(HMIWindowEffectTypeDto effectTypeDto)
        {
        }
    }
}
