/*
 * Holds the ordered list of SwitchChangeStateInfo states for a switch-change part and converts it
 * to and from sequences of SwitchChangeStateInfoDto. FetchAsChild builds one state for each DTO in
 * the order given. Save appends one new DTO for each state to a collection the caller supplies.
 * The lookup methods pass the id to StatusIdConstraint.CheckStatusIdArgument and then search by
 * Id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using Torvoto.Checks.Attributes;
using Torvoto.Core;
using FenviDor.Hmi.Window;
using FenviDor.Model;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    [Serializable]
    public class SwitchChangeStateInfoCollection : XmlModelList<SwitchChangeStateInfoCollection,SwitchChangeStateInfo>
    {
        #region Refresh
        /// <summary>
        /// The constructor is private, so instances come only through the DataPortal factories
        /// below.
        /// </summary>
        private SwitchChangeStateInfoCollection()
        {

        }
        //创建子对象
        public static SwitchChangeStateInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<SwitchChangeStateInfoCollection>();
        }
        //读取实体类
        public static SwitchChangeStateInfoCollection FetchAsChild(IEnumerable<SwitchChangeStateInfoDto> switchChangeStateInfoDtoList)
        {
            return DataPortal.FetchChild<SwitchChangeStateInfoCollection>(switchChangeStateInfoDtoList);
        }

        [Obfuscation()]
        private void Child_Fetch(IEnumerable<SwitchChangeStateInfoDto> switchChangeStateInfoDtoList)
        {
            if (switchChangeStateInfoDtoList == null) throw new ArgumentNullException("switchChangeStateInfoDtoList");
            // An empty sequence gives an empty collection; a null element reaches the state's
            // fetch, whose null check throws.
            foreach (SwitchChangeStateInfoDto switchChangeStateInfoDto in switchChangeStateInfoDtoList)
            {
                Add(SwitchChangeStateInfo.FetchAsChild(switchChangeStateInfoDto));
            }
        }

        //保存对象
        public void Save(ICollection<SwitchChangeStateInfoDto> switchChangeStateInfoDtoList)
        {
            if (switchChangeStateInfoDtoList == null) throw new ArgumentNullException("switchChangeStateInfoDtoList");
            // Items are appended after anything already in the target, which is not cleared first,
            // so saving three states into a list of two leaves five entries.
            foreach (SwitchChangeStateInfo switchChangeStateInfoInfo in this)
            {
                SwitchChangeStateInfoDto switchChangeStateInfoDto = new SwitchChangeStateInfoDto();
                switchChangeStateInfoInfo.Save(switchChangeStateInfoDto);
                switchChangeStateInfoDtoList.Add(switchChangeStateInfoDto);
            }
        }

        #endregion

        #region Methods

        [CanBeNull]
        public SwitchChangeStateInfo TryGetItemById([AssertStatusId] int statusId)
        {
            StatusIdConstraint.CheckStatusIdArgument(statusId, "statusId");

            // SingleOrDefault returns null when no state has this Id and throws
            // InvalidOperationException when two or more share it, so Ids are expected to be
            // unique.
            return this.SingleOrDefault(t => t.Id == statusId);
        }

        [NotNull]
        public SwitchChangeStateInfo GetItemById([AssertStatusId] int statusId)
        {
            StatusIdConstraint.CheckStatusIdArgument(statusId, "statusId");

            // Single throws InvalidOperationException both when no state matches and when several
            // do.
            return this.Single(t => t.Id == statusId);
        }

        public bool Contains([AssertStatusId] int statusId)
        {
            StatusIdConstraint.CheckStatusIdArgument(statusId, "statusId");

            // Any stops at the first match, so duplicate Ids do not throw here, unlike in the two
            // lookups above.
            return this.Any(t => t.Id == statusId);
        }

        #endregion
    }
}
