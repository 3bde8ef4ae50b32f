/*
 * A CSLA child list of graphics visibility conditions that is built from DTOs and written back to
 * them. FetchAsChild hands the DTO sequence to DataPortal, which calls Child_Fetch to turn each
 * DTO, in order, into a GraphicsVisibilityConditionInfo. Save does the reverse, appending one new
 * DTO per item to a collection the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using FenviDor.Model;


namespace FenviDor.Models.HMI
{

    /// <summary>
    /// 图元显示条件集合
    /// </summary>
    [Serializable]
    public class GraphicsVisibilityConditionCollection : XmlModelList<GraphicsVisibilityConditionCollection, GraphicsVisibilityConditionInfo>
    {
        #region Initializing

        /// <summary>
        /// The constructor is private, so instances come only from CreateAsChild and FetchAsChild
        /// through DataPortal.
        /// </summary>
        private GraphicsVisibilityConditionCollection()
        {
        }

        #endregion

        #region Csla

        public static GraphicsVisibilityConditionCollection CreateAsChild()
        {
            return DataPortal.CreateChild<GraphicsVisibilityConditionCollection>();
        }

        public static GraphicsVisibilityConditionCollection FetchAsChild(IEnumerable<GraphicsVisibilityConditionInfoDto> graphicsVisibilityConditionInfoDtoList)
        {
            return DataPortal.FetchChild<GraphicsVisibilityConditionCollection>(graphicsVisibilityConditionInfoDtoList);
        }

        [System.Reflection.Obfuscation()]
        private void Child_Fetch(IEnumerable<GraphicsVisibilityConditionInfoDto> graphicsVisibilityConditionInfoDtoList)
        {
            if (graphicsVisibilityConditionInfoDtoList == null)
            {
                throw new ArgumentNullException("graphicsVisibilityConditionInfoDtoList");
            }

            // The sequence is reused when it is already an array; otherwise it is copied into one.
            // This allows the first element to be indexed and means the sequence is enumerated
            // only once.
            var graphicsVisibilityConditionInfoDtos = graphicsVisibilityConditionInfoDtoList as GraphicsVisibilityConditionInfoDto[] ??
                                               graphicsVisibilityConditionInfoDtoList.ToArray();
            // The first condition in old project data (Version below 1) has no preceding condition
            // to combine with, so its logic type is cleared.
            if(graphicsVisibilityConditionInfoDtos.Length >0 && graphicsVisibilityConditionInfoDtos[0].Version<1)
            {//兼容1.0.0.0版本的工程数据
                graphicsVisibilityConditionInfoDtos[0].LogicType = null;
            }
            foreach (var graphicsVisibilityConditionInfoDto in graphicsVisibilityConditionInfoDtos)
            {
                Add(GraphicsVisibilityConditionInfo.FetchAsChild(graphicsVisibilityConditionInfoDto));
            }
        }

        #endregion

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="graphicsVisibilityConditionInfoDtoList"></param>
        public void Save(ICollection<GraphicsVisibilityConditionInfoDto> graphicsVisibilityConditionInfoDtoList)
        {
            if (graphicsVisibilityConditionInfoDtoList == null)
            {
                throw new ArgumentNullException("graphicsVisibilityConditionInfoDtoList");
            }

            // Items are appended in list order, and the target is not cleared first, so any
            // entries already in it remain. An empty list adds nothing.
            foreach (var graphicsVisibilityConditionInfo in this)
            {
                var graphicsVisibilityConditionInfoDto = new GraphicsVisibilityConditionInfoDto();
                graphicsVisibilityConditionInfo.Save(graphicsVisibilityConditionInfoDto);
                graphicsVisibilityConditionInfoDtoList.Add(graphicsVisibilityConditionInfoDto);
            }
        }
    }
}
