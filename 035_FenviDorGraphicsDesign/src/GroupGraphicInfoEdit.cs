/*
 * Moves a group graphic's data between its transfer object and the business object. FetchAsChild
 * goes through the CSLA data portal to Child_Fetch, which loads the component id and the position
 * before the base fetch runs. Save writes these values back into a DTO supplied by the caller,
 * then may re-tag an operation record with the window id.
 */
#region

using System;
using System.Diagnostics.Contracts;
using Csla;
using FenviDor.DAL;
using FenviDor.GraphicsDesignerDAL.Dtos;
using FenviDor.Hmi;
using FenviDor.Hmi.Entities;

#endregion

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 提供组态数据的编辑支持。
    /// </summary>
    public partial class GroupGraphicInfo
    {
        /// <summary>
        /// 以数据传输对象提取图形对象的工厂方法。
        /// </summary>
        public static GroupGraphicInfo FetchAsChild(GroupGraphicsInfoDto groupGraphicsInfoDto)
        {
            return DataPortal.FetchChild<GroupGraphicInfo>(groupGraphicsInfoDto);
        }

        /// <summary>
        /// 从数据传输对象中抓取数据的服务端数据抓取方法。
        /// </summary>
        private void Child_Fetch(GroupGraphicsInfoDto groupGraphicsInfoDto)
        {
            if (groupGraphicsInfoDto == null) throw new ArgumentNullException("groupGraphicsInfoDto");
            // The loads run under BypassPropertyChecks, so no change handling fires, and the
            // position is replaced only when the DTO carries one.
            using (BypassPropertyChecks)
            {
                ComponentId = groupGraphicsInfoDto.ComponentId;
                if (groupGraphicsInfoDto.GraphicsPosition != null)
                    GraphicsPosition =
                        GraphicsPosition.FetchAsChild(groupGraphicsInfoDto.GraphicsPosition);
            }
            base.Child_Fetch(groupGraphicsInfoDto);
        }

        /// <summary>
        /// 设置数据传输对象并调用服务端数据保存方法。
        /// </summary>
        public GroupGraphicsInfoDto Save(GroupGraphicsInfoDto groupGraphicsInfoDto)
        {
            if (groupGraphicsInfoDto == null) throw new ArgumentNullException("groupGraphicsInfoDto");
            // Fills the caller's DTO in place and returns that same instance; a missing position
            // DTO is created so the position child always has a target.
            groupGraphicsInfoDto.ComponentId = ComponentId;
            if (GraphicsPosition != null)
            {
                if (groupGraphicsInfoDto.GraphicsPosition == null)
                {
                    groupGraphicsInfoDto.GraphicsPosition = new GraphicsPositionDto();
                }
                GraphicsPosition.Save(groupGraphicsInfoDto.GraphicsPosition);
            }
            base.Save(groupGraphicsInfoDto);

            // The operation record is updated only when a window id is set and the type is the
            // group type. The record is located by this object's UniqueId in string form.
            if (string.IsNullOrEmpty(WindowId) || !GraphicTypes.Group.Equals(GraphicType)) return groupGraphicsInfoDto;
            //更新操作记录的窗口Id
            Guid winid = UniqueId; 
            OperationRecordDAL.UpdateOperationRecordWindowId(winid.ToString(), WindowId);
            return groupGraphicsInfoDto;
        }
    }
}
