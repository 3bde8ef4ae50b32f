/*
 * Describes one graph: its Id, Name, ReferenceCount and a list of GraphStatusInfoDto states,
 * together with a Width and Height that bound all states. Width, Height and Version sit at Order
 * 1, after the unordered members in the XML. UpdateToVersion1 derives the two sizes from the
 * states and leaves Version unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using FenviDor.GraphicAdapters;
using FenviDor.GraphicsDesign;
using FenviDor.Model;

namespace FenviDor.HMI
{
    [DataContract(Name = "GraphInfo", Namespace = DataContractConstants.Namespace)]
    public class GraphInfoDto : XmlFileModelBaseDto
    {
        /// <summary>
        ///     映象的FID
        /// </summary>
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public Guid Id { get; set; }

        /// <summary>
        ///     映象的名称，此名称即为编辑界面时的tab标签名，最大支持10个字符，不得与其它映象名称重复，不区分大小写。
        /// </summary>
        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        /// <summary>
        /// 映象ReferenceCount
        /// </summary>
        [DataMember(Name = "ReferenceCount", EmitDefaultValue = false)]
        public int ReferenceCount { get; set; }

        /// <summary>
        /// 状态集
        /// </summary>
        [DataMember(Name = "GraphStatuses", EmitDefaultValue = false)]
        public List<GraphStatusInfoDto> GraphStatuses { get; set; }

        /// <summary>
        /// 状态的最大Width
        /// </summary>
        [DataMember(Name = "Width", EmitDefaultValue = false, Order = 1)]
        public double Width { get; set; }
        /// <summary>
        /// 状态的最大Height
        /// </summary>
        [DataMember(Name = "Height", EmitDefaultValue = false, Order = 1)]
        public double Height { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        /// <summary>
        /// Takes the largest width and the largest height independently, so the result can come
        /// from different states: states of 40x10 and 20x30 give 40x30. GraphStatuses must be
        /// non-null and non-empty, since Max throws on an empty sequence. It reads the states'
        /// Width and Height members that are marked obsolete.
        /// </summary>
        public void UpdateToVersion1()
        {
            Width = GraphStatuses.Max(t => t.Width);
            Height = GraphStatuses.Max(t => t.Height);
        }

    }
}
