/*
 * Keeps the ordered list of channel items of a pie chart and maps it to and from a list of
 * PieChartChannelItemDto. A newly created collection gets four items numbered 0 to 3. A fetched
 * collection holds one item per DTO, in DTO order. Save appends one new DTO per item to the list
 * it is given.
 */
using System.Collections.Generic;
using Csla;
using FenviDor.Model;
using Torvoto.Obdetor.Commons.Collections;

namespace FenviDor.Components.Parts.PieChartPart
{
    /// <summary>
    /// 扇形区域通道项集合，实体继承BusinessListBase，表示扇形区域通道项集合类型。
    /// </summary>
    [System.Serializable]
    public class PieChartChannelCollection : ModelListBase<PieChartChannelCollection, PieChartChannelItem>
    {
        #region enetity

        /// <summary>
        /// 创建扇形区域通道项集合实仓库对象。
        /// </summary>
        /// <returns>扇形区域通道项集合实仓库对象。</returns>
        public static PieChartChannelCollection CreateAsChild()
        {
            var pieChartChannelCollection = DataPortal.CreateChild<PieChartChannelCollection>();

            return pieChartChannelCollection;
        }

        /// <summary>
        /// 根据扇形区域通道项Dto集合获得扇形区域通道项集合实仓库对象。
        /// </summary>
        /// <param name="pieChartChannelItemDtos">扇形区域通道项Dto集合。</param>
        /// <returns>扇形区域通道项集合实仓库对象。</returns>
        public static PieChartChannelCollection FetchAsChild(
            IEnumerable<PieChartChannelItemDto> pieChartChannelItemDtos)
        {
            var pieChartChannelCollection = DataPortal.FetchChild<PieChartChannelCollection>(pieChartChannelItemDtos);

            return pieChartChannelCollection;
        }

        protected override void Child_Create()
        {
            base.Child_Create();

            // Creates exactly four channels. Item i gets ChannelId i, so the ids are 0, 1, 2 and
            // 3.
            for (int i = 0; i < 4; i++)
            {
                this.Add(PieChartChannelItem.CreateAsChild(i));
            }
        }

        private void Child_Fetch(IEnumerable<PieChartChannelItemDto> pieChartChannelItemDtos)
        {
            // A null DTO sequence leaves the collection empty instead of failing.
            if (pieChartChannelItemDtos != null)
            {
                pieChartChannelItemDtos.ForEach(dto => this.Add(PieChartChannelItem.FetchAsChild(dto)));
            }
        }
        #endregion
        #region function
        /// <summary>
        /// 保存扇形区域对象集合
        /// </summary>
        /// <param name="itemDtos">扇形区域对象集合。</param>
        public void Save(List<PieChartChannelItemDto> itemDtos)
        {
            if (itemDtos == null)
            {
                itemDtos = new List<PieChartChannelItemDto>();
            }
            // Each item writes into a fresh DTO that is then appended. Entries already in the list
            // are kept, so calling Save twice on the same list adds the items twice.
            this.ForEach(item =>
            {
                var channelitemDto = new PieChartChannelItemDto();
                item.Save(channelitemDto);
                itemDtos.Add(channelitemDto);
            });
        }
        #endregion
    }
}
