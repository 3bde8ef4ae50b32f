/*
 * Holds a watch address table as a list of item infos and converts it to and from
 * WatchAddressTableInfoDto, optionally through a file handled by DataContractSerializerHelper.
 * Loading goes from file to DTO to LoadCore. LoadCore first rescales each item DTO's word count by
 * its address width, and only then builds the items with WatchAddressItemInfo.FetchAsChild. Saving
 * converts each item into a WatchAddressItemInfoDto without any rescaling. The list is also
 * exposed as IWatchAddressTableModel.WatchAddressItems, which the watch table providers, checker
 * and location managers read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Torvoto.Annotations;
using Torvoto;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.WatchAddressTable.WatchAddressItem;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Utility;
using FenviDor.Models.HMI;
using Reversible;

namespace FenviDor.Hmi.Models.WatchAddressTable
{
    [Serializable]
    public class WatchAddressTableModel : ModelBaseModel, IWatchAddressTableModel
    {
        public List<WatchAddressItemInfo> WatchAddressItems { get; set; }

        [NotNull]
        public static WatchAddressTableModel Load([NotNull] FileName fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }

            if (!File.Exists(fileName))
            {
                // A missing file is not an error: it yields an empty table whose item list is
                // non-null.
                return new WatchAddressTableModel() { WatchAddressItems = new List<WatchAddressItemInfo>() };
            }
            return Load(DataContractSerializerHelper.LoadDto<WatchAddressTableInfoDto>(fileName));
        }

        [NotNull]
        public static WatchAddressTableModel Load(WatchAddressTableInfoDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            var model = new WatchAddressTableModel();
            model.LoadCore(dto);

            return model;
        }

        private void LoadCore(WatchAddressTableInfoDto dto)
        {
            // A DTO without an item list leaves WatchAddressItems null, and Save then writes no
            // item list either.
            if (dto.WatchAddressItems != null)
            {
                // The rescaling has to run before FetchAsChild because it edits the item DTOs in
                // place.
                CalDtoSearchRegWordCount(dto.WatchAddressItems);
                WatchAddressItems = dto.WatchAddressItems.Select(WatchAddressItemInfo.FetchAsChild).ToList();
            }
        }

        [NotNull]
        public WatchAddressTableInfoDto Save()
        {
            var dto = new WatchAddressTableInfoDto();

            if (WatchAddressItems != null)
            {
                dto.WatchAddressItems = WatchAddressItems.Select(t => { var item = new WatchAddressItemInfoDto(); t.Save(item); return item; }).ToList();
            }

            return dto;
        }

        public void Save(string fileName)
        {
            DataContractSerializerHelper.SaveDto(Save(), fileName);
        }

        /// <summary>
        /// Returns the same list instance, not a copy, so changes made to the list show through the
        /// interface.
        /// </summary>
        IEnumerable<IWatchAddressItemModel> IWatchAddressTableModel.WatchAddressItems
        {
            get { return WatchAddressItems; }
        }

        private void CalDtoSearchRegWordCount(List<WatchAddressItemInfoDto> watchAddressItemInfoDtos)
        {
            foreach (var dto in watchAddressItemInfoDtos)
            {
                var model = dto.AddressInfo.ToNewAddress();

                //wordcount calc
                var addressWidth = 1;
                switch (model.Raw.AddressWidth.Value)
                {
                    case AddressWidthTypeDto.Bit:
                        addressWidth = 1;
                        break;
                    case AddressWidthTypeDto.Byte:
                        addressWidth = 1;
                        break;
                    case AddressWidthTypeDto.Word:
                        addressWidth = 2;
                        break;
                    case AddressWidthTypeDto.DWord:
                        addressWidth = 4;
                        break;
                    default: break;
                }
                // Rounds the word count up to whole units of the width. With WordCount 5, Word
                // (width 2) gives 5/2+1 = 3 and DWord (width 4) gives 2. Bit, Byte and any
                // unlisted width use 1, so the count stays 5.
                var endAddressWidth = dto.AddressInfo.WordCount % addressWidth;
                if (endAddressWidth == 0)
                {
                    endAddressWidth = dto.AddressInfo.WordCount / addressWidth;
                }
                else
                {
                    endAddressWidth = dto.AddressInfo.WordCount / addressWidth + 1;
                }
                dto.AddressInfo.WordCount = endAddressWidth;
            }
        }
    }
}
