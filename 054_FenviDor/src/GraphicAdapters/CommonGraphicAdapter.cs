/*
 * Exposes a shape's geometry as IGraphicGeometry by forwarding all six position, size and rotation
 * properties straight to the wrapped object's NormalInfo, so reads and writes act on that data and
 * nothing is copied into the adapter. GraphicFactory uses it for the plain shape DTOs. Children is
 * inherited and stays empty, so GraphicUtils treats these adapters as leaves.
 */
using System;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.GraphicAdapters
{
    /// <summary>
    ///   通常のグラフィック適合アダプターです。
    /// </summary>
    internal class CommonGraphicAdapter : GraphicAdapter
    {
        /// <summary>
        /// NormalInfo, Position and Rotate are dereferenced on each property access, so a null
        /// NormalInfo shows up as an exception when a property is used, not in the constructor.
        /// </summary>
        private readonly IHasNormalInfo _hasNormalInfo;

        public override double X
        {
            get { return _hasNormalInfo.NormalInfo.Position.X; }
            set { _hasNormalInfo.NormalInfo.Position.X = value; }
        }

        public override double Y
        {
            get { return _hasNormalInfo.NormalInfo.Position.Y; }
            set { _hasNormalInfo.NormalInfo.Position.Y = value; }
        }

        public override double Width
        {
            get { return _hasNormalInfo.NormalInfo.Position.Width; }
            set { _hasNormalInfo.NormalInfo.Position.Width = value; }
        }

        public override double Height
        {
            get { return _hasNormalInfo.NormalInfo.Position.Height; }
            set { _hasNormalInfo.NormalInfo.Position.Height = value; }
        }

        public override RotatePositionTypeDto RotatePosition
        {
            get { return _hasNormalInfo.NormalInfo.Rotate.RotatePosition; }
            set { _hasNormalInfo.NormalInfo.Rotate.RotatePosition = value; }
        }

        public override double Angle
        {
            get { return _hasNormalInfo.NormalInfo.Rotate.Angle; }
            set { _hasNormalInfo.NormalInfo.Rotate.Angle = value; }
        }

        public CommonGraphicAdapter([NotNull] IHasNormalInfo hasNormalInfo)
        {
            if (hasNormalInfo == null)
            {
                throw new ArgumentNullException("hasNormalInfo");
            }

            _hasNormalInfo = hasNormalInfo;
        }
    }
}
