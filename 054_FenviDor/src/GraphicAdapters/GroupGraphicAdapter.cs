/*
 * Adapts a GroupGraphicsInfoDto: X, Y, Width and Height pass through to its GraphicsPosition,
 * which is read on every access. A group whose position is null, as GroupGraphicsInfoDto.Default
 * leaves it, therefore throws when these are used. Rotation keeps the base defaults (0 and
 * Center). GraphicUtils uses X and Y of a group that has children as the offset for those
 * children's bounds.
 */
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;

namespace FenviDor.GraphicAdapters
{
    /// <summary>
    ///   Dto 组图形的图形适配器
    /// </summary>
    internal class GroupGraphicAdapter : GraphicContainerAdapter
    {
        private readonly GroupGraphicsInfoDto _groupGraphicsInfoDto;

        public override double X
        {
            get { return _groupGraphicsInfoDto.GraphicsPosition.X; }
            set { _groupGraphicsInfoDto.GraphicsPosition.X = value; }
        }

        public override double Y
        {
            get { return _groupGraphicsInfoDto.GraphicsPosition.Y; }
            set { _groupGraphicsInfoDto.GraphicsPosition.Y = value; }
        }

        public override double Width
        {
            get { return _groupGraphicsInfoDto.GraphicsPosition.Width; }
            set { _groupGraphicsInfoDto.GraphicsPosition.Width = value; }
        }

        public override double Height
        {
            get { return _groupGraphicsInfoDto.GraphicsPosition.Height; }
            set { _groupGraphicsInfoDto.GraphicsPosition.Height = value; }
        }

        /// <summary>
        /// 初始化适配器
        /// </summary>
        /// <param name="groupGraphicsInfoDto"> 组图 Dto </param>
        public GroupGraphicAdapter([NotNull] GroupGraphicsInfoDto groupGraphicsInfoDto)
            : base(groupGraphicsInfoDto)
        {
            _groupGraphicsInfoDto = groupGraphicsInfoDto;
        }
    }
}
