/*
 * Holds the list of window animation effects (slow-in, slow-out) as a CSLA child list of
 * HMIWindowEffectItem. It is built either pre-filled through one of two CreateAsChild overloads or
 * loaded from a sequence of effect-type DTOs. Save turns each item back into a DTO by converting
 * its EffectType, so the DTO list follows the list order.
 */
#region

using System;
using System.Collections.Generic;
using System.Reflection;
using Torvoto.Annotations;
using FenviDor.Hmi.Window;
using FenviDor.Model;
using Csla;

#endregion

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// 窗体动态效果集合设置。
    /// </summary>
    [Serializable]
    public class HMIWindowEffectCollection : XmlModelList<HMIWindowEffectCollection, HMIWindowEffectItem>
    {
        /// <summary>
        /// 无参构造函数。
        /// </summary>
        private HMIWindowEffectCollection()
        {
        }

        /// <summary>
        /// 创建窗体动态效果集合设置子模型。
        /// </summary>
        [NotNull]
        public static HMIWindowEffectCollection CreateAsChild(bool isInit = true)
        {
            // With the default isInit of true, the list starts with a SlowIn item followed by a
            // SlowOut item; false gives an empty list.
            return DataPortal.CreateChild<HMIWindowEffectCollection>(isInit);
        }
        
        /// <summary>
        /// 创建窗体动态效果集合设置子模型。
        /// </summary>
        protected void Child_Create(bool isInit)
        {
            base.Child_Create();
            if (isInit)
            {
                // Items are built with their constructor and added to the underlying Items list
                // instead of going through the item factory and Add.
                Items.Add(new HMIWindowEffectItem() { EffectType = HMIWindowEffectType.SlowIn });
                Items.Add(new HMIWindowEffectItem() { EffectType = HMIWindowEffectType.SlowOut });
            }
        }

        /// <summary>
        /// 创建窗体动态效果集合设置子模型。
        /// </summary>
        public static HMIWindowEffectCollection CreateAsChild(bool isSlowIn, bool isSlowOut)
        {
            // Lets the caller pick each default effect on its own, e.g. (false, true) gives a list
            // holding only SlowOut.
            return DataPortal.CreateChild<HMIWindowEffectCollection>(isSlowIn, isSlowOut);
        }

        /// <summary>
        /// 创建窗体动态效果集合设置子模型。
        /// </summary>
        protected void Child_Create(bool isSlowIn, bool isSlowOut)
        {
            base.Child_Create();
            if (isSlowIn)
            {
                Items.Add(new HMIWindowEffectItem() { EffectType = HMIWindowEffectType.SlowIn });
            }
            if (isSlowOut)
            {
                Items.Add(new HMIWindowEffectItem() { EffectType = HMIWindowEffectType.SlowOut });
            }
        }

        /// <summary>
        /// 从数据访问传输层对象为指定的对象加载数据。
        /// </summary>
        /// <param name="effectItemDtoList">数据访问传输层对象。</param>
        [NotNull]
        public static HMIWindowEffectCollection FetchAsChild(IEnumerable<HMIWindowEffectTypeDto> effectItemDtoList)
        {
            return DataPortal.FetchChild<HMIWindowEffectCollection>(effectItemDtoList);
        }

        /// <summary>
        /// 从数据访问传输层对象为指定的对象加载数据。
        /// </summary>
        /// <param name="effectItemDtoList">数据访问传输层对象。</param>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch([NotNull] IEnumerable<HMIWindowEffectTypeDto> effectItemDtoList)
        {
            if(effectItemDtoList == null)
            {
                throw new ArgumentNullException("effectItemDtoList");
            }

            // Each DTO becomes a fetched child, keeping the input order; an empty sequence gives
            // an empty list.
            foreach (HMIWindowEffectTypeDto item in effectItemDtoList)
            {
                Add(HMIWindowEffectItem.FetchAsChild(item));
            }
        }

        /// <summary>
        /// 并将对象数据保存在指定数据传输对象中。
        /// </summary>
        /// <param name="effectItemDtoList">数据摄取传输层对象。</param>
        public void Save([NotNull] ICollection<HMIWindowEffectTypeDto> effectItemDtoList)
        {
            if(effectItemDtoList == null)
            {
                throw new ArgumentNullException("effectItemDtoList");
            }

            foreach(HMIWindowEffectItem item in this)
            {
                // The DTO is produced from EffectType before item.Save is called, so the effect
                // type reaches the DTO through this conversion.
                var effectTypeDto = item.EffectType.ToDto();
                item.Save(effectTypeDto);
                effectItemDtoList.Add(effectTypeDto);
            }
        }

        /// <summary>
        /// 添加新动态效果设置子对象。
        /// </summary>
        public void AddItem([NotNull] HMIWindowEffectItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Adds a fresh child created from the given item's EffectType, not the passed instance
            // itself.
            Add(HMIWindowEffectItem.CreateAsChild(item.EffectType));
        }

        /// <summary>
        /// 清空集合中的所有元素
        /// </summary>
        public void ClearAll()
        {
            // Clears the underlying list directly, so the overridable remove and clear path of the
            // collection base class is not used.
            Items.Clear();
        }
    }
}
