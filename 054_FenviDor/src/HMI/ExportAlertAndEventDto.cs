using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;

namespace FenviDor.HMI
{
    /// <summary>
    /// 报警和事件历史数据导出信息
    /// 该类存储每组数据项，组号的记录，自定义控件表的地址两个记录
    /// </summary>
     [DataContract(Name="ExportAlertAndEvent", Namespace="http://schemas.torvoto.example/fs/model/1")]
    public class ExportAlertAndEventDto
    {
         /// <summary>
         /// 每组形成字符串的列表
         /// </summary>
         [DataMember(Name = "AlertAndEventItems", EmitDefaultValue = false)]
         public List<ExportAlertAndEventItemDto> AlertAndEventItems { get; set; }

         /// <summary>
         /// 列表控件相关信息
         /// </summary>
         [DataMember(Name = "DeviceCoreInfos", EmitDefaultValue = false)]
         public List<DeviceCoreInfoDto> DeviceCoreInfos { get; set; }
    }


    /// <summary>
    /// 报警和事件的每项报警或事件的导出信息
    /// 按照组序号关联，形成字符串
    /// </summary>
     [DataContract(Name="ExportAlertAndEventItem", Namespace="http://schemas.torvoto.example/fs/model/1")]
    public class ExportAlertAndEventItemDto
    {
         /// <summary>
         /// 项的ID
         /// </summary>
         [DataMember(Name = "Id", EmitDefaultValue = false)]
         public Guid Id { get; set; }

         /// <summary>
         /// 项的序号
         /// </summary>
         [DataMember(Name = "SN", EmitDefaultValue = false)]
         public int SN { get; set; }

         /// <summary>
         /// 项的组序号
         /// </summary>
         [DataMember(Name = "GroupSerialId", EmitDefaultValue = false)]
         public int GroupSerialId { get; set; }

         /// <summary>
         /// 项的紧急程度
         /// </summary>
         [DataMember(Name = "UrgencyLevelType", EmitDefaultValue = false)]
         public UrgencyLevelTypeDto UrgencyLevelType { get; set; }

         /// <summary>
         /// 报警与事件内容
         /// </summary>
         [DataMember(Name = "LableTextCollection", EmitDefaultValue = false)]
         public List<LableTextInfoDto> LableTextCollection { get; set; }

         /// <summary>
         /// 是否启用了背景颜色
         /// </summary>
         [DataMember(Name = "UseBackground", EmitDefaultValue = false)]
         public bool UseBackground { get; set; }

         /// <summary>
         /// 报警与事件的背景颜色(使用自定义控件的背景颜色)
         /// </summary>
         [DataMember(Name = "BackgroundColor", EmitDefaultValue = false)]
         public string BackgroundColor { get; set; }

         /// <summary>
         /// 触发的条件列表
         /// </summary>
         [DataMember(Name = "TriggerConditionCollection", EmitDefaultValue = false)]
         public List<GraphicsVisibilityConditionInfoDto> TriggerConditionCollection { get; set; }
         
    }

}
