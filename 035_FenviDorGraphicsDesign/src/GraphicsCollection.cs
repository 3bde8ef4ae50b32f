/*
 * Holds a canvas's graphic elements as a CSLA child list. It loads them from DTOs through a
 * graphics mapper and writes them back as DTOs. DataPortal.FetchChild routes into Child_Fetch,
 * which maps each DTO to a model. Save stamps every top-level item with the window id and appends
 * its DTO to the caller's collection. When a window id is given, Save first finds recorded
 * component ids that no current item carries (groups flattened) and passes each one to the
 * operation-record and recipe data-access calls; the collection must therefore already hold the
 * final items.
 */
using Csla;
using Torvoto.Infrastructure;
using FenviDor.DAL;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models;
using FenviDor.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 图形元素集合
    /// </summary>
    [Serializable]
    public class GraphicsCollection : XmlModelList<GraphicsCollection, IGraphic>
    {
        #region construction methods

        /// <summary>
        /// 创建一个 <see cref="GraphicsCollection"/> 实例.
        /// </summary>
        private GraphicsCollection()
        {
            // do nothing.
        }

        /// <summary>
        /// 创建一个作为子对象的 <see cref="GraphicsCollection"/> 实例.
        /// </summary>
        public static GraphicsCollection CreateAsChild()
        {
            // The constructor is private, so instances come from this method or FetchChild; a
            // created list starts empty.
            return DataPortal.CreateChild<GraphicsCollection>();
        }

        #endregion

        /// <summary>
        /// 根据索引Z序进行图元集合升序排序
        /// </summary>
        /// <returns>排序后的集合</returns>
        public IEnumerable<IGraphic> OrderByZIndex()
        {
            // Sorting is lazy and stable: items with equal ZIndex keep their list order. Only
            // top-level items are sorted, not group members.
            return Items.OrderBy(t => t.ZIndex);
        }

        #region db operating

        #region fetch

        /// <summary>
        /// 获取图元集合作为子对象.
        /// </summary>
        /// <param name="graphicsBaseDtoList">图元集合DTO</param>
        /// <returns>图元集合</returns>
        public static GraphicsCollection FetchAsChild(IEnumerable<GraphicsBaseDto> graphicsBaseDtoList)
        {
            // A mapper is resolved from the container on every call.
            var graphicsMapper = IoC.Resolve<IGraphicsMapper>();
            return FetchAsChild(graphicsBaseDtoList, graphicsMapper);
        }

        /// <summary>
        /// 获取图元集合作为子对象.
        /// </summary>
        /// <param name="graphicsBaseDtoList">图元集合DTO</param>
        /// <param name="graphicsMapper">model->dto mapper</param>
        /// <returns>图元集合</returns>
        public static GraphicsCollection FetchAsChild(IEnumerable<GraphicsBaseDto> graphicsBaseDtoList, IGraphicsMapper graphicsMapper)
        {
            // The two array elements become the two arguments of Child_Fetch.
            return DataPortal.FetchChild<GraphicsCollection>(new object[] { graphicsBaseDtoList, graphicsMapper });
        }

        /// <summary>
        /// An empty DTO sequence yields an empty collection; duplicates are kept as separate items.
        /// </summary>
        private void Child_Fetch(IEnumerable<GraphicsBaseDto> graphicsBaseDtoList, IGraphicsMapper graphicsMapper)
        {
            if (graphicsBaseDtoList == null)
            {
                throw new ArgumentNullException("graphicsBaseDtoList");
            }


            if (graphicsMapper == null)
            {
                throw new ArgumentNullException("graphicsMapper");
            }

            foreach (GraphicsBaseDto graphicsBaseDto in graphicsBaseDtoList)
            {
                // Items are appended in DTO order, so list order follows the source sequence.
                Add(graphicsMapper.MapToModel(graphicsBaseDto));
            }
        }

        #endregion

        #region save

        /// <summary>
        /// 保存集合
        /// </summary>
        /// <param name="graphicsBaseDtoList">图元DTO集合</param>
        /// <param name="windowUniqueId">要保存到的画布窗口Id，为空则表示存储到SelfDb</param>
        public void Save(ICollection<GraphicsBaseDto> graphicsBaseDtoList, string windowUniqueId)
        {
            // A null or empty window id skips the stale-record cleanup and sets every item's
            // WindowId to that value.
            Save(graphicsBaseDtoList, IoC.Resolve<IGraphicsMapper>(), windowUniqueId);
        }

        /// <summary>
        /// 保存集合
        /// </summary>
        /// <param name="graphicsBaseDtoList">图元DTO集合</param>
        /// <param name="graphicsMapper">model->dto mapper</param>
        /// <param name="windowUniqueId">要保存到的画布窗口Id，为空则表示存储到SelfDb</param>
        public void Save(ICollection<GraphicsBaseDto> graphicsBaseDtoList, IGraphicsMapper graphicsMapper, string windowUniqueId = null)
        {
            if (graphicsBaseDtoList == null)
            {
                throw new ArgumentNullException("graphicsBaseDtoList");
            }

            if (graphicsMapper == null)
            {
                throw new ArgumentNullException("graphicsMapper");
            }

            //添加记操作记录的功能
            if (!string.IsNullOrEmpty(windowUniqueId))
            {
                AdddelOperationRecordclass(windowUniqueId);
            }

            foreach (IGraphic graphic in Items)
            {
                // WindowId is overwritten even when null; members inside groups are not touched
                // here.
                graphic.WindowId = windowUniqueId;
                // DTOs are appended, so the caller's collection is not cleared first.
                graphicsBaseDtoList.Add(graphicsMapper.MapToDto(graphic));
            }
        }

        /// <summary>
        /// 添加真正意义上删除数据库中数据的逻辑
        /// </summary>
        /// <param name="windowUniqueId"></param>
        private void AdddelOperationRecordclass(string windowUniqueId)
        {
            List<string> oldList = null;
            DataTable dt = null;

            oldList = new List<string>();
            dt = OperationRecordDAL.GetOperationRecordComponent(windowUniqueId);
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    // A database null reads as DBNull, whose ToString is empty, so that row is
                    // skipped below.
                    var obj = row["ComponentId"];
                    string id = null;
                    if (obj != null)
                    {
                        id = obj.ToString();
                    }

                    if (string.IsNullOrEmpty(id))
                    {
                        continue;
                    }

                    oldList.Add(id);
                }
            }

            // With no recorded ids, nothing can be stale, so the item walk and lookups are
            // skipped.
            if (oldList.Count <= 0)
            {
                return;
            }

            var newListId = new List<string>();
            GetMaxUniqueIdList(Items, newListId);

            // Set difference with duplicates removed. For example, recorded {a, b, c} minus
            // current {a, c} gives {b}.
            var newList = oldList.Except(newListId).ToList();

            // This is loaded once and shared by every call in the loop.
            var dictComponentInfos = OperationRecordDAL.GetAllOperationRecordComponentData();

            //添加试操作删除数据库中操作记录部件数据的逻辑
            foreach (string such in newList)
            {
                OperationRecordDAL.InsertAndUpdataDeleteInfo(such, dictComponentInfos);

                OperationRecordDAL.DeleteOperationRecordComponentByComponentId(such);

                RecipeFunctionDAL.DelRecipeLogInfoBycomId(such);
            }
        }

        /// <summary>
        /// Recursively flattens groups: a group contributes its members' ids, not its own. An item
        /// typed Group that is not a GroupGraphicInfo adds its own id. A null list adds nothing.
        /// </summary>
        private void GetMaxUniqueIdList(IList<IGraphic> graphics, List<string> listIds)
        {
            if (graphics == null)
            {
                return;
            }
            foreach (IGraphic graph in graphics)
            {
                if (GraphicTypes.Group.Equals(graph.GraphicType) && graph is GroupGraphicInfo)
                {
                    var items = (graph as GroupGraphicInfo).Graphicses;
                    GetMaxUniqueIdList(items, listIds);
                }
                else
                {
                    listIds.Add(graph.UniqueId.ToString());
                }
            }
        }
        #endregion

        #endregion
    }
}
