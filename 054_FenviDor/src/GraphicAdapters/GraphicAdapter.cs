/*
 * Base for the adapters that present graphics DTOs as IGraphicGeometry. Each property returns a
 * fixed default (0 for position, size and angle, Center for rotation, no children) and discards
 * writes, so subclasses override only what their DTO stores. Bounds relative to the parent are
 * derived from these values through the drawing helpers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;

namespace FenviDor.GraphicAdapters
{
    /// <summary>
    ///   FenviDor.GraphicsDesign.IGraphic 接口 的适合器
    /// </summary>
    internal abstract class GraphicAdapter : IGraphicGeometry
    {
        public virtual double X
        {
            get { return 0; }
            set { }
        }

        public virtual double Y
        {
            get { return 0; }
            set { }
        }

        public virtual double Width
        {
            get { return 0; }
            set { }
        }

        public virtual double Height
        {
            get { return 0; }
            set { }
        }

        public virtual RotatePositionTypeDto RotatePosition
        {
            get { return RotatePositionTypeDto.Center; }
            set { }
        }

        public virtual double Angle
        {
            get { return 0; }
            set { }
        }

        public virtual IEnumerable<IGraphicGeometry> Children
        {
            get { return Enumerable.Empty<IGraphicGeometry>(); }
        }

        /// <summary>
        /// Builds draw parameters that carry this graphic's rotation and turns rotation on for
        /// them. It then passes them, with this graphic's bounds, to FGLGetDstRect and returns that
        /// rectangle unchanged.
        /// </summary>
        public virtual Rect GetBoundsRelativeToParentExcludeBorder()
        {
            var p = new DrawPrm
            {
                _rot = this.GetRotate()
            };
            p.UseRotate();
            return GetDstRect.FGLGetDstRect(this.GetBounds(), p);
        }
    }
}
