/*
 * Holds the receiver entries and converts them to and from sequences of ReceiverItemDto objects. A
 * new collection starts empty. FetchAsChild goes through the data portal to Child_Fetch, which
 * adds one ReceiverItem per DTO in sequence order. Save turns each entry back into a new DTO and
 * adds it to a collection the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using FenviDor.Hmi;
using FenviDor.Model;
using FenviDor.Models;
using Torvoto.Annotations;


namespace FenviDor.HMI
{
    /// <summary>
    /// 收件人邮件地址集合类
    /// </summary>
    [Serializable]
    public class ReceiverItemCollection : XmlModelList<ReceiverItemCollection, ReceiverItem>
    {
        #region 构造方法

        /// <summary>
        /// 初始化 ReceiverItemCollection 类新实例。
        /// </summary>
        private ReceiverItemCollection()
            : base()
        {
        }

        #endregion

        #region Create methods

        /// <summary>
        /// 以子对象方式创建ReceiverItemCollection对象
        /// </summary>
        public static ReceiverItemCollection CreateAsChild()
        {
            return DataPortal.CreateChild<ReceiverItemCollection>();
        }

        #endregion

        #region Fetch methods

        /// <summary>
        /// 以子对象方式加载ReceiverItemCollection对象
        /// </summary>
        public static ReceiverItemCollection FetchAsChild(IEnumerable<ReceiverItemDto> receiverItemDtos)
        {
            return DataPortal.FetchChild<ReceiverItemCollection>(receiverItemDtos);
        }

        [UsedImplicitly, Obfuscation]
        private void Child_Fetch(IEnumerable<ReceiverItemDto> receiverItemDtos)
        {
            if (receiverItemDtos == null)
            {
                throw new ArgumentNullException("receiverItemDtos");
            }

            // Entries keep the order of the DTOs. An empty sequence yields an empty collection,
            // while a null one throws before anything is added.
            foreach (var receiverItemDto in receiverItemDtos)
            {
                Add(ReceiverItem.FetchAsChild(receiverItemDto));
            }
        }

        #endregion

        #region Save methods

        public void Save(ICollection<ReceiverItemDto> receiverItemDtos)
        {
            if (receiverItemDtos == null)
            {
                throw new ArgumentNullException("receiverItemDtos");
            }

            // Appends to the given collection without clearing it, one new DTO per entry in list
            // order. Calling Save twice on the same target therefore adds every entry twice.
            foreach (ReceiverItem receiverItem in this)
            {
                var receiverItemDto = new ReceiverItemDto();
                receiverItem.Save(receiverItemDto);

                receiverItemDtos.Add(receiverItemDto);
            }
        }
        #endregion
    }
}
