/*
 * Holds a list of group alert-and-event counter sets and converts it to and from DTO lists.
 * FetchAsChild goes through CSLA's DataPortal to Child_Fetch, which builds one child per DTO in
 * the order the DTOs are enumerated. Save walks the items in list order and appends one new DTO
 * per item to a collection the caller supplies. AddNewItem creates a fresh child tagged with a
 * group id.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using FenviDor.Model;

namespace FenviDor.HMI
{
    [Serializable]
    public class GroupAlertAndEventCounterSetCollection : XmlModelList<GroupAlertAndEventCounterSetCollection, GroupAlertAndEventCounterSet>
    {
        public static GroupAlertAndEventCounterSetCollection CreateAsChild()
        {
            return DataPortal.CreateChild<GroupAlertAndEventCounterSetCollection>();
        }

        /// <summary>
        /// The new item gets only its GroupId here, and existing group ids are not checked, so
        /// calling this twice with the same id adds two separate sets.
        /// </summary>
        public void AddNewItem(int groupId)
        {
            var item = GroupAlertAndEventCounterSet.CreateAsChild();
            item.GroupId = groupId;
            this.Add(item);
        }

        public static GroupAlertAndEventCounterSetCollection FetchAsChild(IEnumerable<GroupAlertAndEventCounterSetDto> groupAlertAndEventCounterSetDtoList)
        {
            return DataPortal.FetchChild<GroupAlertAndEventCounterSetCollection>(groupAlertAndEventCounterSetDtoList);
        }

        [Obfuscation]
        private void Child_Fetch(IEnumerable<GroupAlertAndEventCounterSetDto> groupAlertAndEventCounterSetDtoList)
        {
            if (groupAlertAndEventCounterSetDtoList == null)
            {
                throw new ArgumentNullException("groupAlertAndEventCounterSetDtoList");
            }

            foreach (var groupAlertAndEventCounterSetDto in groupAlertAndEventCounterSetDtoList)
            {
                Add(GroupAlertAndEventCounterSet.FetchAsChild(groupAlertAndEventCounterSetDto));
            }
        }

        /// <summary>
        /// Items are appended without clearing the target, so any DTOs already in the collection
        /// stay in front of the ones written here.
        /// </summary>
        public void Save(ICollection<GroupAlertAndEventCounterSetDto> groupAlertAndEventCounterSetDtoList)
        {
            if (groupAlertAndEventCounterSetDtoList == null)
            {
                throw new ArgumentNullException("groupAlertAndEventCounterSetDtoList");
            }

            foreach (var item in this)
            {
                var dto = new GroupAlertAndEventCounterSetDto();
                item.Save(dto);
                groupAlertAndEventCounterSetDtoList.Add(dto);
            }
        }
    }
}
