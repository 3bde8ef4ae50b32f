/*
 * Converts between a sequence of SimpleHistoryDataChannelInfoDto and an ordered list of
 * SimpleHistoryDataChannelInfo children. FetchAsChild hands the DTOs to the data portal, which
 * calls Child_Fetch to build one child per DTO. Save walks the list and appends a fresh DTO for
 * each child, so DTO order and list order match in both directions.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.Model;

namespace FenviDor.Components.Parts.HistoryDataPart
{
    [Serializable]
    public class SimpleHistoryDataChannelCollection : XmlModelList<SimpleHistoryDataChannelCollection, SimpleHistoryDataChannelInfo>
    {
        #region Constructors

        private SimpleHistoryDataChannelCollection()
        {
        }

        #endregion

        #region Factory Methods

        public static SimpleHistoryDataChannelCollection CreateAsChild()
        {
            return DataPortal.CreateChild<SimpleHistoryDataChannelCollection>();
        }

        public static SimpleHistoryDataChannelCollection FetchAsChild(IEnumerable<SimpleHistoryDataChannelInfoDto> simpleHistoryDataChannelInfoDtos)
        {
            return DataPortal.FetchChild<SimpleHistoryDataChannelCollection>(simpleHistoryDataChannelInfoDtos);
        }

        [UsedImplicitly]
        [Obfuscation]
        void Child_Fetch(IEnumerable<SimpleHistoryDataChannelInfoDto> simpleHistoryDataChannelInfoDtos)
        {
            // A null sequence throws, while an empty one gives an empty list.
            if (simpleHistoryDataChannelInfoDtos == null)
            {
                throw new ArgumentNullException("simpleHistoryDataChannelInfoDtos");
            }
            // Each DTO becomes one child in input order, so duplicate DTOs in the input become
            // separate entries.
            foreach (SimpleHistoryDataChannelInfoDto simpleHistoryDataChannelInfoDto in simpleHistoryDataChannelInfoDtos)
            {
                Add(SimpleHistoryDataChannelInfo.FetchAsChild(simpleHistoryDataChannelInfoDto));
            }
        }

        #endregion

        #region Methods

        public void Save(ICollection<SimpleHistoryDataChannelInfoDto> simpleHistoryDataChannelInfoDtos)
        {
            if (simpleHistoryDataChannelInfoDtos == null)
            {
                throw new ArgumentNullException("dataTransmissionItemInfoDtoList");
            }

            // Each child fills a new DTO, which is then appended. Existing entries in the target
            // are kept, so saving twice into the same collection lists every channel twice.
            foreach (SimpleHistoryDataChannelInfo simpleHistoryDataChannelInfo in this)
            {
                var simpleHistoryDataChannelInfoDto = new SimpleHistoryDataChannelInfoDto();
                simpleHistoryDataChannelInfo.Save(simpleHistoryDataChannelInfoDto);
                simpleHistoryDataChannelInfoDtos.Add(simpleHistoryDataChannelInfoDto);
            }
        }

        #endregion
    }
}
