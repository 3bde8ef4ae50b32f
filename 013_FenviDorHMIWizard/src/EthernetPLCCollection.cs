/*
 * Holds a list of Ethernet PLC entries and converts it to and from DTO collections. FetchAsChild
 * passes a DTO sequence through the CSLA data portal to Child_Fetch, which builds one child entry
 * per DTO. Save goes the other way, writing each entry into a new DTO appended to a
 * caller-supplied collection. The private constructor means instances come only from the factory
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using FenviDor.Model;

namespace FenviDor.HMIWizard
{
    /// <summary>
    /// 以太网PLC列表。
    /// 本集合负责维护不同的以太网PLC信息。
    /// </summary>
    [Serializable]
    public class EthernetPLCCollection : XmlModelList<EthernetPLCCollection, EthernetPLCInfo>
    {
        #region Constructors

        /// <summary>
        /// Private so that outside code cannot call new and must go through CreateAsChild or
        /// FetchAsChild.
        /// </summary>
        private EthernetPLCCollection()
        {
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// 创建子级以太网PLC列表。
        /// </summary>
        /// <returns>
        /// 新创建的子级以太网PLC列表。
        /// <para>注意：每次创建的实例都不一样。</para>
        /// </returns>
        public static EthernetPLCCollection CreateAsChild()
        {
            return DataPortal.CreateChild<EthernetPLCCollection>();
        }

        /// <summary>
        /// 通过以太网PLC信息列表DTO获取以太网PLC列表对象。
        /// </summary>
        /// <param name="ethernetPLCInfoDtoList">以太网PLC信息列表DTO。</param>
        /// <returns>
        /// 指定以太网PLC信息列表DTO获取以太网PLC列表对象。
        /// <para>注意：每次创建的实例都不一样。</para>
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="ethernetPLCInfoDtoList"/> 为 null。</para>
        /// </exception>
        public static EthernetPLCCollection FetchAsChild(IEnumerable<EthernetPLCInfoDto> ethernetPLCInfoDtoList)
        {
            // The DTO sequence is handed to Child_Fetch, which rejects null and fills the new
            // list.
            return DataPortal.FetchChild<EthernetPLCCollection>(ethernetPLCInfoDtoList);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// [Csla原型]获取以太网PLC列表的子级数据。
        /// </summary>
        /// <param name="ethernetPLCInfoDtoList">以太网PLC信息列表DTO。</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="ethernetPLCInfoDtoList"/> 为 null。</para>
        /// </exception>
        [Obfuscation]
        private void Child_Fetch(IEnumerable<EthernetPLCInfoDto> ethernetPLCInfoDtoList)
        {
            if (ethernetPLCInfoDtoList == null)
            {
                throw new ArgumentNullException("ethernetPLCInfoDtoList");
            }

            // Entries are added in the sequence's order, and an empty sequence leaves the list
            // empty; duplicate DTOs become separate entries because nothing here compares them.
            foreach (EthernetPLCInfoDto ethernetPLCInfoDto in ethernetPLCInfoDtoList)
            {
                Add(EthernetPLCInfo.FetchAsChild(ethernetPLCInfoDto));
            }
        }

        /// <summary>
        /// 保存以太网PLC列表。
        /// </summary>
        /// <param name="ethernetPLCInfoDtoList">以太网PLC信息列表DTO。</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="ethernetPLCInfoDtoList"/> 为 null。</para>
        /// </exception>
        public void Save(ICollection<EthernetPLCInfoDto> ethernetPLCInfoDtoList)
        {
            if (ethernetPLCInfoDtoList == null)
            {
                throw new ArgumentNullException("ethernetPLCInfoDtoList");
            }

            // The target collection is never cleared, so entries are appended after whatever it
            // already holds. For example, two entries saved into a collection holding one DTO
            // leave it with three.
            foreach (EthernetPLCInfo ethernetPLCInfo in this)
            {
                // A fresh DTO per entry keeps each entry's values in its own object.
                var ethernetPLCInfoDto = new EthernetPLCInfoDto();
                ethernetPLCInfo.Save(ethernetPLCInfoDto);
                ethernetPLCInfoDtoList.Add(ethernetPLCInfoDto);
            }
        }

        #endregion
    }
}
