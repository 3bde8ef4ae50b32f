using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Algorithm;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace EllipseArcCreationAlgorithms
{
    /// <summary>
    /// 椭圆算法
    /// </summary>
    internal class EllipseArcCreationAlgorithm : EllipseGraphicAlgorithm
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public EllipseArcCreationAlgorithm(Rect originBound, Rect dragedBound,
                            double startAngle, double endAngle,
                            PlacementAlignment dragAlignment, GraphicParam param)
            : base(originBound, dragedBound,
                            startAngle, endAngle,
                            dragAlignment, param)
        { }
    }
}
