/*
 * Converts one item between its DTO form and an in-memory object that holds its child label-text
 * and trigger-condition objects. The DTO constructor copies the scalar fields, converts the
 * urgency level with FromDto and rebuilds each child with FetchAsChild. SaveTo goes the other way
 * with ToDto and each child's Save. Both loops walk the lists in order, so a round trip keeps the
 * children in the same sequence.
 */
using System;
using System.Collections.Generic;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using FenviDor.Hmi;
using FenviDor.Models.HMI;
namespace FenviDor.HMI
{
    public class ExportAlertAndEventItemInfo
    {
        public ExportAlertAndEventItemInfo()
        {
            // Both lists start empty so the DTO constructor can add to them without creating them
            // first; SaveTo still checks them for null in case they are replaced through the
            // public setters.
            this.LableTextCollection = new List<LableTextInfo>();
            TriggerConditions = new List<GraphicsVisibilityConditionInfo>();
        }

        /// <summary>
        /// Chains to the parameterless constructor first so both lists exist before the loops fill
        /// them; the DTO's two collections must be non-null, because foreach over a null collection
        /// throws.
        /// </summary>
        public ExportAlertAndEventItemInfo(ExportAlertAndEventItemDto dto)
            : this()
        {
            Id = dto.Id;
            SN = dto.SN;
            GroupSerialId = dto.GroupSerialId;
            UrgencyLevelType = dto.UrgencyLevelType.FromDto();
            foreach (LableTextInfoDto item in dto.LableTextCollection)
            {
                LableTextCollection.Add(LableTextInfo.FetchAsChild(item));
            }
            this.UseBackground = dto.UseBackground;
            this.BackgroundColor = dto.BackgroundColor;
             foreach (GraphicsVisibilityConditionInfoDto item in dto.TriggerConditionCollection)
            {
                TriggerConditions.Add(GraphicsVisibilityConditionInfo.FetchAsChild(item));
            }
        }

        /// <summary>
        /// Builds a new DTO on every call and saves each child into its own new child DTO; a null
        /// list on this object leaves the matching DTO collection as the DTO's own initialisation
        /// set it.
        /// </summary>
        public ExportAlertAndEventItemDto SaveTo()
        {
            ExportAlertAndEventItemDto dto = new ExportAlertAndEventItemDto
            {
                Id = this.Id,
                SN = this.SN,
                GroupSerialId = this.GroupSerialId,
                UrgencyLevelType = this.UrgencyLevelType.ToDto(),
                UseBackground = this.UseBackground,
                BackgroundColor=this.BackgroundColor
            };
            if (TriggerConditions != null)
            {
                if (dto.TriggerConditionCollection == null)
                {
                    dto.TriggerConditionCollection = new List<GraphicsVisibilityConditionInfoDto>();
                }
                foreach (GraphicsVisibilityConditionInfo item in this.TriggerConditions)
                {
                    dto.TriggerConditionCollection.Add(item.Save(new GraphicsVisibilityConditionInfoDto()));
                }
            }           
            if (this.LableTextCollection != null)
            {
                if (dto.LableTextCollection == null)
                {
                    dto.LableTextCollection = new List<LableTextInfoDto>();
                }
                foreach (LableTextInfo item in this.LableTextCollection)
                {
                    dto.LableTextCollection.Add(item.Save(new LableTextInfoDto()));
                }
            }

            return dto;
        }
        /// <summary>
        /// 组编号
        /// </summary>
        public int GroupSerialId
        {
            get;
            set;
        }

        /// <summary>
        /// 分组内的文本集合
        /// </summary>
        public List<LableTextInfo> LableTextCollection { get; set; }

        /// <summary>
        /// 记录顺序
        /// </summary>
        public Int32 SN { get; set; }

        /// <summary>
        /// 唯一ID
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// 紧急等级
        /// </summary>
        public UrgencyLevelType UrgencyLevelType { get; set; }

        /// <summary>
        /// 是否启用背景色（事件的为True，报警的为False）
        /// </summary>
        public bool UseBackground
        {
            get;
            set;
        }
        public string BackgroundColor {get;set;}

        /// <summary>
        /// 触发条件
        /// </summary>
        public List<GraphicsVisibilityConditionInfo> TriggerConditions { get; set; }
    }



}
