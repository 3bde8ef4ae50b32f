/*
 * Internal geometry contracts for adapted graphics: IGraphicGeometry joins settable position, size
 * and rotation with parent-relative bounds and a non-null child list, so a graphic tree can be
 * walked recursively.
 */
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.GraphicAdapters
{
    internal interface IGraphicGeometry : IRotate, IPosition
    {
        Rect GetBoundsRelativeToParentExcludeBorder();
        [NotNull]
        IEnumerable<IGraphicGeometry> Children { get; }
    }

    internal interface IHasNormalInfo
    {
        INormalInfo NormalInfo { get; }
    }

    /// <summary>
    /// Pairs a position and a rotation, reached through IHasNormalInfo, apart from a geometry's own
    /// X, Y, Width, Height and Angle.
    /// </summary>
    internal interface INormalInfo
    {
        IPosition Position { get; }
        IRotate Rotate { get; }
    }

    internal interface IPosition
    {
        double X { get; set; }
        double Y { get; set; }
        double Width { get; set; }
        double Height { get; set; }
    }

    internal interface IRotate
    {
        RotatePositionTypeDto RotatePosition { get; set; }
        double Angle { get; set; }
    }
}
