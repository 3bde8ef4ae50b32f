/*
 * Holds the HMI watch-address table stored under the relative path in RelativeFileName, as a CSLA
 * model that owns a WatchAddressItemCollection. Child_Fetch passes the file name to the base,
 * reads the DTO with DataContractSerializerHelper and copies its item list into the collection.
 * Save builds a new DTO from the collection and writes it to the given file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

using Csla;

using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Hmi.Address;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Services.Fs;
using FenviDor.Utility;
namespace FenviDor.Models.HMI
{
    /// <summary>
    /// HMI项目监控地址表信息
    /// </summary>
    [Serializable]
    public partial class WatchAddressTableInfo : XmlFileModelBase<WatchAddressTableInfo>, ILocationDescriptor, INotifyPropertyChanged, IWatchAddressTableModel
    {
        #region 信息

        public const string RelativeFileName = @"HMI\System\WatchAddressTable.cfg";

        #region 文本集合

        /// <summary>
        /// Owned item collection, assigned only by Child_Create and LoadFromDto.
        /// </summary>
        public static readonly PropertyInfo<WatchAddressItemCollection> WatchAddressItemsProperty = RegisterProperty<WatchAddressItemCollection>(c => c.WatchAddressItems, RelationshipTypes.Child);
        /// <summary>
        /// 监控元素集合数据
        /// </summary>
        public WatchAddressItemCollection WatchAddressItems
        {
            get { return GetProperty(WatchAddressItemsProperty); }
            private set { SetProperty(WatchAddressItemsProperty, value); }
        }

        #endregion

        #endregion
        private WatchAddressTableInfo()
        {
        }

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // New tables start with an empty collection.
                WatchAddressItems = WatchAddressItemCollection.CreateAsChild();
            }

            base.Child_Create();
        }

        private void LoadFromDto(WatchAddressTableInfoDto watchAddressTableInfoDto)
        {
            if (watchAddressTableInfoDto == null)
            {
                throw new ArgumentNullException("watchAddressTableInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // A DTO without an item list leaves the collection property as it already is.
                if (watchAddressTableInfoDto.WatchAddressItems != null)
                {
                    WatchAddressItems = WatchAddressItemCollection.FetchAsChild(watchAddressTableInfoDto.WatchAddressItems);
                }
            }
        }


        [Obfuscation]
        protected override void Child_Fetch(string fileName)
        {
            base.Child_Fetch(fileName);
            // The base runs first with the same file name; then the DTO is read and loaded.
            var watchAddressTableInfoDto = DataContractSerializerHelper.LoadDto<WatchAddressTableInfoDto>(fileName);
            LoadFromDto(watchAddressTableInfoDto);
        }


        protected override void Save(string fileName)
        {
            DataContractSerializerHelper.SaveDto(SaveTo(), fileName);
        }

        private WatchAddressTableInfoDto SaveTo()
        {
            WatchAddressTableInfoDto watchAddressTableInfoDto = new WatchAddressTableInfoDto();
            if (WatchAddressItems != null)
            {
                if (watchAddressTableInfoDto.WatchAddressItems == null)
                {
                    // The list is sized to the current item count before the collection writes
                    // each item's DTO into it.
                    watchAddressTableInfoDto.WatchAddressItems = new List<WatchAddressItemInfoDto>(WatchAddressItems.Count);
                }
                WatchAddressItems.Save(watchAddressTableInfoDto.WatchAddressItems);
            }
            return watchAddressTableInfoDto;
        }
        #region ILocationDescriptor 成员

        public string Location
        {
            // Localized table title from resources.
            get { return StringParser.Parse("${res:HMI_WatchTable_Title}"); }
        }
        #endregion

        #region IWatchAddressTableModel
        IEnumerable<IWatchAddressItemModel> IWatchAddressTableModel.WatchAddressItems
        {
            // Explicit implementation exposing the items as IWatchAddressItemModel values.
            get { return WatchAddressItems; }
        }
        #endregion
    }
}
