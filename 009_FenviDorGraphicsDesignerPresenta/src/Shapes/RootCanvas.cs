/*
 * Base canvas that turns on layout rounding and device-pixel snapping both as type-wide metadata
 * defaults and as local values on each instance.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using JetBrains.Annotations;
using Torvoto;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public abstract class RootCanvas : Canvas
    {
        static RootCanvas()
        {
            UseLayoutRoundingProperty.OverrideMetadata(typeof(RootCanvas),
                new FrameworkPropertyMetadata(Boxes.True));

            SnapsToDevicePixelsProperty.OverrideMetadata(typeof(RootCanvas),
                new FrameworkPropertyMetadata(Boxes.True));
        }

        /// <summary>
        /// Local values outrank style setters and inherited values in dependency property
        /// precedence, so these stay true where the metadata defaults alone could be overridden.
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        protected RootCanvas()
        {
            UseLayoutRounding = true;
            SnapsToDevicePixels = true;
        }
    }
}
