/*
 * Builds the data type category tree for one device tag beneath this node. The tree has an
 * optional collapsed "PreDefined" group holding the device's predefined data types, followed by
 * one expanded group per category in the tag info, each holding its data types as child nodes. The
 * project's library service decides whether the predefined group appears and supplies its entries.
 */
namespace FenviDor.Hmi.DeviceTag
{
    using System;
    using System.Linq;
    using Torvoto.Annotations;
    using Torvoto.Core;
    using FenviDor.Hmi.Project;
    using FenviDor.Model;
    using FenviDor.Services.Fs;

    /// <summary>
    /// The device node.
    /// </summary>
    public class DataTypeCategoryNode : TreeNode
    {
        /// <summary>
        /// 预定义的类型的名称
        /// </summary>
        public const string PREDINEDNAME = "PreDefined";

        /// <summary>
        /// Gets or sets 节点类型
        /// </summary>
        public NodeType NodeType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether 是预定义的
        /// </summary>
        public bool IsPreDefined { get; set; }

        /// <summary>
        /// Gets or sets 父有效
        /// </summary>
        public DataTypeCategoryNode Parent { get; set; }

        /// <summary>
        /// 构建节点
        /// </summary>
        /// <param name="tagInfo">标签的信息</param>
        /// <param name="project">组态工程</param>
        public void BuildNode([NotNull] DeviceTagInfo tagInfo, [NotNull] IHmiProject project)
        {
            // Both arguments are required; a null throws ArgumentNullException before any node is
            // added.
            if (tagInfo == null)
            {
                throw new ArgumentNullException(nameof(tagInfo));
            }

            if (project == null)
            {
                throw new ArgumentNullException(nameof(project));
            }

            // Only devices the library service reports as tag devices get the predefined group,
            // and it is added before the user categories, so it becomes the first child.
            if (project.Services.DeviceTagLibraryService.IsTagDevice(tagInfo.DeviceId))
            {
                DataTypeCategoryNode predefinedNode = new DataTypeCategoryNode
                {
                    Name = PREDINEDNAME,
                    NodeType = NodeType.Root,
                    IsPreDefined = true,
                    IsExpanded = false
                };

                // The projection is lazy and runs once, when the loop below enumerates it.
                // Predefined entries use NodeType.Root with IsPreDefined set, while user data
                // types become Child nodes.
                var dataTypeDatas = project.Services.DeviceTagLibraryService.GetPreDefinedDataTypesByDeviceId(tagInfo.DeviceId).Select(dataTypeData => new DataTypeCategoryNode
                {
                    Name = dataTypeData.Name,
                    NodeType = NodeType.Root,
                    IsPreDefined = true,
                    IsExpanded = true
                });

                foreach (var dataTypeData in dataTypeDatas)
                {
                    predefinedNode.AddChild(dataTypeData);
                }

                this.AddChild(predefinedNode);
            }

            foreach (var node in tagInfo.Children)
            {
                var categoryNode = new DataTypeCategoryNode { Name = node.Name, NodeType = NodeType.Root, IsExpanded = true };

                foreach (var child in node.DataTypes)
                {
                    // Only the data type nodes get Parent set, to their category node; category
                    // nodes and predefined nodes leave it null.
                    var childNode = new DataTypeCategoryNode { Name = child.Name, NodeType = NodeType.Child, Parent = categoryNode };

                    categoryNode.AddChild(childNode);
                }

                this.AddChild(categoryNode);
            }
        }
    }
}
