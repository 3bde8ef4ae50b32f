/*
 * Represents one channel of a pie chart: a channel number plus its text in several languages, held
 * as a LocalizedTitleDescriptionCollection. An item is either created with a given channel id and
 * an empty text collection, or fetched from a PieChartChannelItemDto. Save writes both values back
 * to a DTO. Through the IPieChartChannelItem interface, the texts are exposed as a dictionary
 * keyed by the collection's pair keys.
 */
using System;
using System.Collections.Generic;
using Csla;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Model;

namespace FenviDor.Components.Parts.PieChartPart
{
    /// <summary>
    /// 扇形区域通道项实体，实体继承BusinessBase，表示扇形区域通道项类型。
    /// </summary>
    [Serializable]
    public class PieChartChannelItem : ModelBase<PieChartChannelItem>, IPieChartChannelItem
    {
        #region property

        /// <summary>
        /// The PropertyInfo fields are private, so outside code reaches these values only through
        /// the properties.
        /// </summary>
        private static readonly PropertyInfo<int> ChannelIdProperty = RegisterProperty<int>(c => c.ChannelId);
        /// <summary>
        /// 通道号。
        /// </summary>
        public int ChannelId
        {
            get { return GetProperty(ChannelIdProperty); }
            set { SetProperty(ChannelIdProperty, value); }
        }

        private static readonly PropertyInfo<LocalizedTitleDescriptionCollection> ChannelTextProperty = RegisterProperty<LocalizedTitleDescriptionCollection>(c => c.ChannelText);
        /// <summary>
        /// 区域内容(语言枚举值，文本)。
        /// </summary>
        public LocalizedTitleDescriptionCollection ChannelText
        {
            get { return GetProperty(ChannelTextProperty); }
            set { SetProperty(ChannelTextProperty, value); }
        }

        /// <summary>
        /// Explicit interface implementation: every read builds a new Dictionary, so editing the
        /// returned dictionary does not change ChannelText. Dictionary.Add throws if two pairs
        /// share a key.
        /// </summary>
        Dictionary<int, string> IPieChartChannelItem.ChannelText
        {
            get
            {
                var channelTextDictionary = new Dictionary<int, string>();
                foreach (var channelTextPair in ChannelText)
                {
                    channelTextDictionary.Add(channelTextPair.Key, channelTextPair.Value);
                }
                return channelTextDictionary;
            }
        }

        #endregion property
        #region entity

        /// <summary>
        /// 创建扇形区域通道项实仓库子对象。
        /// </summary>
        /// <param name="channelId">索引</param>
        /// <returns>扇形区域通道项实仓库子对象。</returns>
        public static PieChartChannelItem CreateAsChild(int channelId)
        {
            // The channel id goes to the data portal, which hands it to the Child_Create overload
            // that takes an int.
            var pieChartChannelItem = DataPortal.CreateChild<PieChartChannelItem>(channelId);

            return pieChartChannelItem;
        }

        /// <summary>
        /// 根据扇形区域通道项DTO获得扇形区域通道项实仓库对象。
        /// </summary>
        /// <param name="pieChartChannelItemDto">扇形区域通道项Dto对象实例。</param>
        /// <returns>扇形区域通道项实仓库对象。</returns>
        public static PieChartChannelItem FetchAsChild(PieChartChannelItemDto pieChartChannelItemDto)
        {
            var pieChartChannelItem = DataPortal.FetchChild<PieChartChannelItem>(pieChartChannelItemDto);

            return pieChartChannelItem;
        }

        private void Child_Create(int channelId)
        {
            // BypassPropertyChecks stores the id and the new empty text collection without the
            // setters' rule checks and notifications.
            using (BypassPropertyChecks)
            {
                ChannelId = channelId;
                ChannelText = LocalizedTitleDescriptionCollection.CreateAsChild();
            }
        }

        private void Child_Fetch(PieChartChannelItemDto pieChartChannelItemDto)
        {
            using (BypassPropertyChecks)
            {
                // Unlike Save, this method does not check the DTO for null, so a null DTO fails at
                // the first member access.
                ChannelId = pieChartChannelItemDto.ChannelId;
                ChannelText = LocalizedTitleDescriptionCollection.FetchAsChild(pieChartChannelItemDto.ChannelText);
            }
        }
        #endregion
        #region function
        /// <summary>
        /// 保存扇形区域通道项对象
        /// </summary>
        /// <param name="dto">扇形区域对象。</param>
        public void Save(PieChartChannelItemDto dto)
        {
            // A null DTO is replaced with a new local instance, so the writes below always have a
            // target.
            if (dto == null)
            {
                dto = new PieChartChannelItemDto();
            }
            dto.ChannelId = ChannelId;

            // When ChannelText is null, only ChannelId is written and dto.ChannelText keeps
            // whatever it held. Otherwise a missing dictionary is created first, so
            // ChannelText.Save has somewhere to write.
            if (ChannelText != null)
            {
                if (dto.ChannelText == null)
                {
                    dto.ChannelText = new Dictionary<int, string>();
                }
                ChannelText.Save(dto.ChannelText);
            }
        }
        #endregion function
    }
}
