/*
 * Holds a list of trend chart channel items and converts it to and from sequences of their data
 * objects. FetchAsChild hands a sequence to the CSLA data portal, which builds the list and calls
 * Child_Fetch to add one item per data object, in order. Save goes the other way and appends one
 * new data object per item to a collection the caller supplies.
 */
namespace FenviDor.Components.Parts.TrendChartPart
{
    using System;

    using System.Collections.Generic;
    using System.Reflection;


    /// <summary>
    /// 趋势曲线通道列表类型。
    /// </summary>
    [Serializable]
    public class TrendChartChannelItemInfoCollection
       : FenviDor.Model.XmlModelList<TrendChartChannelItemInfoCollection, TrendChartChannelItemInfo>
    {
        #region Constructors and Destructors

        /// <summary>
        /// 初始化 <see cref="TrendChartChannelItemInfoCollection"/> 类型。
        /// </summary>
        private TrendChartChannelItemInfoCollection()
        {
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// 创建一个子级模型实例。
        /// </summary>
        /// <returns>
        /// 表示子级模型的 List集合。
        /// </returns>
        public static TrendChartChannelItemInfoCollection CreateAsChild()
        {
#pragma warning disable CTH001 // 检测在“await”调用后是否使用“ConfigureAwait(false)”。
            // The constructor is private, so instances come only through the data portal; this
            // returns an empty child list.
            return Csla.DataPortal.CreateChild<TrendChartChannelItemInfoCollection>();
#pragma warning restore CTH001 // 检测在“await”调用后是否使用“ConfigureAwait(false)”。
        }

        #endregion

        #region Methods

        /// <summary>
        /// 获取子级模型。
        /// </summary>
        /// <param name="trendChartChannelItemInfoDtoList">
        /// 表示模型对应数据实体的数据表。
        /// </param>
        /// <returns>
        /// 表示模型的 List集合。
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// 当参数为 null 时引发。
        /// </exception>
        public static TrendChartChannelItemInfoCollection FetchAsChild(
            IEnumerable<TrendChartChannelItemInfoDto> trendChartChannelItemInfoDtoList)
        {
            // The data portal passes the argument on to Child_Fetch, so a null sequence is
            // rejected by that method's check.
            return Csla.DataPortal.FetchChild<TrendChartChannelItemInfoCollection>(trendChartChannelItemInfoDtoList);
        }

        #endregion

        /// <summary>
        /// 获取子级模型。
        /// </summary>
        /// <param name="trendChartChannelItemInfoDtoList">
        /// 表示模型对应数据实体的数据表。
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// 当参数为 null 时引发。
        /// </exception>
        [Obfuscation]
        private void Child_Fetch(IEnumerable<TrendChartChannelItemInfoDto> trendChartChannelItemInfoDtoList)
        {
            // A null sequence is refused, while an empty one simply yields an empty list.
            if (trendChartChannelItemInfoDtoList == null)
            {
                throw new ArgumentNullException("trendChartChannelItemInfoDtoList");
            }

            // Each data object becomes one item through TrendChartChannelItemInfo.FetchAsChild,
            // keeping the source order; for example, three data objects give items at indexes 0, 1
            // and 2.
            foreach (var d in trendChartChannelItemInfoDtoList)
            {
                this.Add(TrendChartChannelItemInfo.FetchAsChild(d));
            }
        }

        /// <summary>
        /// 保存模型。
        /// </summary>
        /// <param name="trendChartChannelItemInfoDtoList">
        /// 表示模型对应数据实体的数据表。
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// 当参数为 null 时引发。
        /// </exception>
        public void Save(ICollection<TrendChartChannelItemInfoDto> trendChartChannelItemInfoDtoList)
        {
            if (trendChartChannelItemInfoDtoList == null)
            {
                throw new ArgumentNullException("trendChartChannelItemInfoDtoList");
            }

            // Entries are appended after whatever the collection already holds, because it is not
            // cleared first, so saving twice into the same collection doubles its contents.
            foreach (var i in this)
            {
                // Each item fills its own fresh data object through its Save before that object is
                // added.
                var d = new TrendChartChannelItemInfoDto();
                i.Save(d);
                trendChartChannelItemInfoDtoList.Add(d);
            }
        }
    }
}
