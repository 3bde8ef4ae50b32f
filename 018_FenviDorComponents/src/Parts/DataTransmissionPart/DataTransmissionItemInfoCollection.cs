/*
 * Keeps an ordered list of data transmission items as a CSLA child collection and renumbers each
 * item's Index to its 1-based position after every change. FetchAsChild builds the list from DTOs
 * by adding them one at a time. Save appends one new DTO per item to a collection the caller
 * supplies.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using Csla;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Model;

namespace FenviDor.Components.Parts.DataTransmissionPart
{
    [Serializable]
    public class DataTransmissionItemInfoCollection : XmlModelList<DataTransmissionItemInfoCollection, DataTransmissionItemInfo>
    {
        #region Constructors

        private DataTransmissionItemInfoCollection()
        {
        }

        public static DataTransmissionItemInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<DataTransmissionItemInfoCollection>();
        }

        #endregion
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);

            // Recomputes every Index after any add, remove, move or reset. For example, removing
            // the first of three items turns the old Indexes 2 and 3 into 1 and 2.
            Items.NullSafelyForEach(x => x.Index = IndexOf(x) + 1);
        }

        /// <summary>Notifies the items has changed.</summary>
        public void NotifyItemsChanged()
        {
            // A Reset event makes OnCollectionChanged renumber all items and tells bound listeners
            // to reload the whole list.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        #region DataPortal methods

        public static DataTransmissionItemInfoCollection FetchAsChild(IEnumerable<DataTransmissionItemInfoDto> dataTransmissionItemInfoDtoList)
        {
            return DataPortal.FetchChild<DataTransmissionItemInfoCollection>(dataTransmissionItemInfoDtoList);
        }

        [Obfuscation]
        void Child_Fetch(IEnumerable<DataTransmissionItemInfoDto> dataTransmissionItemInfoDtoList)
        {
            if (dataTransmissionItemInfoDtoList == null)
            {
                throw new ArgumentNullException("dataTransmissionItemInfoDtoList");
            }

            foreach (var item in dataTransmissionItemInfoDtoList)
            {
                // Each Add raises a collection change, so indexes are assigned as the items are
                // loaded.
                Add(DataTransmissionItemInfo.FetchAsChild(item));
            }
        }

        public void Save(ICollection<DataTransmissionItemInfoDto> dataTransmissionItemInfoDtoList)
        {
            if (dataTransmissionItemInfoDtoList == null)
            {
                throw new ArgumentNullException("dataTransmissionItemInfoDtoList");
            }

            // Existing entries in the target are kept and new DTOs are appended in list order, so
            // only an empty target ends up matching this collection exactly.
            foreach (var item in this)
            {
                var itemDto = new DataTransmissionItemInfoDto();
                item.Save(itemDto);
                dataTransmissionItemInfoDtoList.Add(itemDto);
            }
        }

        #endregion
    }
}
