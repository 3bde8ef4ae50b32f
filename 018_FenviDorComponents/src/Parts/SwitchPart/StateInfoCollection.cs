/*
 * Holds the ordered StateInfo children of an indicator-style part and converts them to and from
 * StateInfoDto lists. Items find their address through this collection's parent, so UpdateAddress
 * only has to ask each item to check it again. Fetching adds one StateInfo per DTO in input order,
 * and saving appends one new DTO per item to the caller's collection.
 */
using System;
using System.Collections.Generic;
using Csla;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Models;

namespace FenviDor.Components.Parts.SwitchPart
{
    [Serializable]
    public class StateInfoCollection : XmlModelList<StateInfoCollection, StateInfo>
    {
        #region Factory Method

        private StateInfoCollection()
        { }

        /// <summary>
        /// The factory method, we need a way to explicity create an object as a child
        /// of another object named StateInfoCollection.
        /// </summary>
        /// <returns>StateInfoCollection</returns>
        public static StateInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<StateInfoCollection>();
        }
        public void UpdateAddress(AddressInfo currentAddress)
        {
            // Each item resolves the address through its own parent chain and raises an Address
            // change only when it differs from what it last read.
            foreach (var item in Items)
            { 
                item.NotifyAddressChanged();
            }
        }
        #endregion

        #region Fetch Operation

        /// <summary>
        /// 从StateInfoDtoList来复制StateInfoCollection
        /// </summary>
        /// <param name="stateInfoDtoList"></param>
        public static StateInfoCollection FetchAsChild(IEnumerable<StateInfoDto> stateInfoDtoList)
        {
            return DataPortal.FetchChild<StateInfoCollection>(stateInfoDtoList);
        }
        /// <summary>
        /// 从StateInfoDtoList来复制StateInfoCollection
        /// </summary>
        /// <param name="stateInfoDtoList"></param>
        [System.Reflection.Obfuscation(Exclude = true)]
        private void Child_Fetch(IEnumerable<StateInfoDto> stateInfoDtoList)
        {
            // A null list throws; an empty one yields an empty collection.
            if (stateInfoDtoList == null)
                throw new ArgumentNullException("stateInfoDtoList");

            foreach (var stateDto in stateInfoDtoList)
            {
                Add(StateInfo.FetchAsChild(stateDto));
            }
        }

        #endregion

        #region Save Operation

        public void Save(ICollection<StateInfoDto> stateInfoDtoList)
        {
            if (stateInfoDtoList == null)
                throw new ArgumentNullException("stateInfoDtoList");

            // Existing entries in the target are kept, and new DTOs are appended after them in
            // item order.
            foreach (var stateInfo in this)
            {
                var stateInfoDto = new StateInfoDto();
                stateInfo.Save(stateInfoDto);
                stateInfoDtoList.Add(stateInfoDto);
            }
        }

        #endregion

    }
}
