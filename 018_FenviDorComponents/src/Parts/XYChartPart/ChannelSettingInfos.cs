/*
 * Holds a list of per-channel chart settings that starts with one default entry when created, can
 * be filled from a sequence of DTOs, and copies its entries back out to a DTO collection.
 */
using System;
using System.Collections.Generic;

using Csla;

using FenviDor.Model;

namespace FenviDor.Components.Parts.XYChartPart {
    [Serializable]
    public class ChannelSettingInfos : XmlModelList<ChannelSettingInfos, ChannelSettingInfo> {
        #region 构造函数

        private ChannelSettingInfos() {
        }

        #endregion
        #region Csla

        public static new ChannelSettingInfos CreateAsChild() {
            return DataPortal.CreateChild<ChannelSettingInfos>();
        }

        /// <summary>
        /// The new item's ChannelNumber is the list's Count as read after the base call returns.
        /// </summary>
        protected override ChannelSettingInfo AddNewCore() {
            var item = base.AddNewCore();
            item.ChannelNumber = Count;
            return item;
        }

        /// <summary>
        /// AddNew runs before the base create step, so a freshly created list already holds one
        /// channel entry.
        /// </summary>
        protected override void Child_Create() {
            AddNew();
            base.Child_Create();
        }

        public static new ChannelSettingInfos FetchAsChild(IEnumerable<ChannelSettingInfoDto> channelSettingInfoDtoList) {
            return DataPortal.FetchChild<ChannelSettingInfos>(channelSettingInfoDtoList);
        }

        [System.Reflection.Obfuscation]
        private void Child_Fetch(IEnumerable<ChannelSettingInfoDto> channelSettingInfoDtoList) {
            if (channelSettingInfoDtoList == null) { throw new ArgumentNullException("channelSettingInfoDtoList"); }
            // Items are appended in the order the DTO sequence yields them.
            foreach (var channelSettingInfoDto in channelSettingInfoDtoList) {
                Add(ChannelSettingInfo.FetchAsChild(channelSettingInfoDto));
            }
        }

        /// <summary>
        /// Appends one new DTO per item, in list order, to the given collection without clearing
        /// what it already holds.
        /// </summary>
        public void Save(ICollection<ChannelSettingInfoDto> channelSettingInfoDtoList) {
            if (channelSettingInfoDtoList == null) { throw new ArgumentNullException("channelSettingInfoDtoList"); }
            using (var iterator = GetEnumerator()) {
                while (iterator.MoveNext()) {
                    var channelSettingInfo = iterator.Current;
                    var channelSettingInfoDto = new ChannelSettingInfoDto();
                    channelSettingInfo.Save(channelSettingInfoDto);
                    channelSettingInfoDtoList.Add(channelSettingInfoDto);
                }
            }
        }

        #endregion
    }
}
