/*
 * Represents one graph state as a root graphics container with a Name and Version. Its Width,
 * Height and ActualChildrenBounds members are marked obsolete but still take part in
 * serialization. UpdateToVersion2 shifts the children so their border-excluded bounds start at the
 * origin, then stores that size in Width and Height.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using FenviDor.GraphicAdapters;
using FenviDor.GraphicsDesign;

namespace FenviDor.HMI
{
    [DataContract(Name = "GraphStatusInfo", Namespace = DataContractConstants.Namespace)]
    public class GraphStatusInfoDto : RootGraphicsContainerBaseDto
    {
        /// <summary>
        ///     映象的名称，此名称即为编辑界面时的tab标签名，最大支持10个字符，不得与其它映象名称重复，不区分大小写。
        /// </summary>
        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        /// <summary>
        /// 【obsolete】
        /// 映象的原始宽度
        /// </summary>
        [DataMember(Name = "Width", EmitDefaultValue = false)]
        [Obsolete]
        public double Width { get; set; }

        /// <summary>
        /// 【obsolete】
        /// 映象的原始高度
        /// </summary>
        [DataMember(Name = "Height", EmitDefaultValue = false)]
        [Obsolete]
        public double Height { get; set; }

        /// <summary>
        /// [Removed]
        /// </summary>
        [DataMember(Name = "ActualChildrenBounds", EmitDefaultValue = false)]
        [Obsolete]
        public Rect ActualChildrenBounds { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        public void UpdateToVersion2()
        {
            UpdateBounds();
        }

        /// <summary>
        /// Moves every child by the bounds' top-left corner. With bounds at (15, 5) of size 100x40,
        /// a child at (20, 8) moves to (5, 3), and Width and Height become 100 and 40. The bounds
        /// are measured once, before any child moves. The foreach casts each object GraphicFactory
        /// returns to IGraphicGeometry, so a child that does not implement it throws
        /// InvalidCastException.
        /// </summary>
        private void UpdateBounds()
        {
            var container = GraphicFactory.GetGraphic(this);
            var rect = GraphicUtils.GetChildrenBoundsExcludeBorder(container);
            var children = Graphicses.Select(GraphicFactory.GetGraphic);
            foreach (IGraphicGeometry graphicse in children)
            {
                graphicse.X -= rect.X;
                graphicse.Y -= rect.Y;
            }
            
            Width = rect.Width;
            Height = rect.Height;
        }
    }
}
