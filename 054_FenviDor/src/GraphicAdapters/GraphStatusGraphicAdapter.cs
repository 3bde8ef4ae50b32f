/*
 * Adapts a GraphStatusInfoDto: Width and Height pass through to the DTO, while X, Y, Angle and
 * RotatePosition keep the base defaults (0 and Center) and ignore writes. The container base
 * builds Children from the DTO's Graphicses and rejects a null DTO before the field is set.
 */
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.HMI;

namespace FenviDor.GraphicAdapters
{
    /// <summary>
    ///   Hmi 图形状态图形适配器
    /// </summary>
    internal class GraphStatusGraphicAdapter : GraphicContainerAdapter
    {
        private readonly GraphStatusInfoDto _graphStatusInfoDto;

        public override double Width
        {
            get { return _graphStatusInfoDto.Width; }
            set { _graphStatusInfoDto.Width = value; }
        }

        public override double Height
        {
            get { return _graphStatusInfoDto.Height; }
            set { _graphStatusInfoDto.Height = value; }
        }

        /// <summary>
        ///   初始化 GraphStatus 图形适配器
        /// </summary>
        /// <param name="graphStatusInfoDto"> GraphStatus 内容 Dto </param>
        public GraphStatusGraphicAdapter([NotNull] GraphStatusInfoDto graphStatusInfoDto) : base(graphStatusInfoDto)
        {
            _graphStatusInfoDto = graphStatusInfoDto;
        }
    }
}
