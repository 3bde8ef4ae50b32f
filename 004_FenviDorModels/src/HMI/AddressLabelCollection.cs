/*
 * A list of address labels that is filled from DTOs, searched by label id, and written back to
 * DTOs. FetchAsChild sends the DTO sequence through the CSLA data portal to Child_Fetch, which
 * turns each DTO into a child AddressLabelInfo in input order. Save goes the other way: each child
 * writes into a fresh DTO, and that DTO is appended to the caller's collection. GetAddressLabel
 * does a linear scan over the current children.
 */
namespace FenviDor.Models.HMI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Csla;
    using Torvoto.Annotations;
    using FenviDor.Model;

    /// <summary>地址标签集合。</summary>
    [Serializable]
    public class AddressLabelCollection : XmlModelList<AddressLabelCollection, AddressLabelInfo>
    {
        #region Constructors

        /// <summary>初始化地址标签集合。</summary>
        public AddressLabelCollection()
        {
        }
        #endregion Constructors

        #region Factory Methods

        /// <summary>创建地址标签集合子对象。</summary>
        /// <returns>地址标签集合。</returns>
        public static AddressLabelCollection CreateAsChild()
        {
            return DataPortal.CreateChild<AddressLabelCollection>();
        }

        ///<summary>获取地址标签。</summary>
        ///<param name="labelId">地址标签id。</param>
        ///<returns>地址标签。</returns>
        public AddressLabelInfo GetAddressLabel(Guid labelId)
        {
            // Returns the first child whose Id equals labelId, or null when none matches.
            // Duplicate ids are not rejected here, so only the earliest one is reachable through
            // this lookup.
            return this.FirstOrDefault(t => t.Id == labelId);
        }

        #endregion Factory Methods

        #region Data Access

        #region Data Access - Fetch

        /// <summary>根据地址标签DTO列表来创建表子对象。</summary>
        /// <param name="addressLabelInfoDtoList">地址标签DTO列表。</param>
        /// <returns>表子对象。</returns>
        public static AddressLabelCollection FetchAsChild(IEnumerable<AddressLabelInfoDto> addressLabelInfoDtoList)
        {
            return DataPortal.FetchChild<AddressLabelCollection>(addressLabelInfoDtoList);
        }

        /// <summary>加载地址标签DTO列表。</summary>
        /// <param name="addressLabelInfoDtoList">地址标签DTO列表。</param>
        [Obfuscation]
        private void Child_Fetch(IEnumerable<AddressLabelInfoDto> addressLabelInfoDtoList)
        {
            // A null sequence fails at once and nothing is added. An empty sequence leaves the
            // list empty.
            if (addressLabelInfoDtoList == null)
            {
                throw new ArgumentNullException("addressLabelInfoDtoList");
            }

            // Each DTO is turned into its own child through AddressLabelInfo.FetchAsChild, so that
            // object's null checks and address rebuilding apply to every item.
            foreach (AddressLabelInfoDto dto in addressLabelInfoDtoList)
            {
                this.Add(AddressLabelInfo.FetchAsChild(dto));
            }
        }
        #endregion Data Access - Fetch

        #region Data Access - Save

        /// <summary>存储地址标签。</summary>
        /// <param name="addressLabelInfoDtoList">地址标签DTO列表。</param>
        public void Save([NotNull] ICollection<AddressLabelInfoDto> addressLabelInfoDtoList)
        {
            if (addressLabelInfoDtoList == null)
            {
                throw new ArgumentNullException("addressLabelInfoDtoList");
            }

            // The caller's collection is not cleared first, so the DTOs are added after whatever
            // it already holds. Their order follows the list order.
            foreach (AddressLabelInfo item in this)
            {
                AddressLabelInfoDto dto = new AddressLabelInfoDto();
                item.Save(dto);
                addressLabelInfoDtoList.Add(dto);
            }
        }
        #endregion Data Access - Save

        #endregion Data Access
    }
}
