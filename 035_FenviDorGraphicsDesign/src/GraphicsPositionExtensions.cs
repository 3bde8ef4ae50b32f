/*
 * Converts a read-only graphic position (X, Y, Width, Height) into WPF geometry values: a bounding
 * Rect, a Size, or a top-left Point. GetBounds and GetSize reject a null position with
 * ArgumentNullException. GetTopLeft instead runs Validate, which rejects any NaN coordinate or
 * dimension before the Point is built.
 */
namespace FenviDor.GraphicsDesign
{
    public static class GraphicsPositionExtensions
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Windows.Rect GetBounds([Torvoto.Annotations.NotNullAttribute] this FenviDor.Hmi.Components.IReadonlyGraphicPosition graphicsPosition)
        {
            // The null check runs before any property read, so a null receiver raises
            // ArgumentNullException naming the parameter.
            if (graphicsPosition == null)
            {
                throw new System.ArgumentNullException("graphicsPosition");
            }
            // For example, X=10, Y=20, Width=30, Height=40 gives a Rect spanning 10 to 40
            // horizontally and 20 to 60 vertically; WPF's Rect constructor throws
            // ArgumentException for a negative width or height.
            return new System.Windows.Rect(graphicsPosition.X, graphicsPosition.Y, graphicsPosition.Width, graphicsPosition.Height);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Windows.Size GetSize([Torvoto.Annotations.NotNullAttribute] this FenviDor.Hmi.Components.IReadonlyGraphicPosition graphicsPosition)
        {
            if (graphicsPosition == null)
            {
                throw new System.ArgumentNullException("graphicsPosition");
            }
            // WPF's Size constructor also throws ArgumentException for a negative width or height.
            return new System.Windows.Size(graphicsPosition.Width, graphicsPosition.Height);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Windows.Point GetTopLeft(this FenviDor.Hmi.Components.IReadonlyGraphicPosition obj)
        {
            // Validate checks all four values, so a NaN Width or Height makes this throw even
            // though only X and Y are returned.
            Validate(obj);
            return new System.Windows.Point(obj.X, obj.Y);
        }

        private static void Validate(FenviDor.Hmi.Components.IReadonlyGraphicPosition position)
        {
            // The checks run in the order X, Y, Width, Height, so the first NaN found picks the
            // message; infinities pass.
            if (double.IsNaN(position.X))
            {
                throw new System.InvalidOperationException("The x of the position is not a number.");
            }
            if (double.IsNaN(position.Y))
            {
                throw new System.InvalidOperationException("The y of the position is not a number.");
            }
            if (double.IsNaN(position.Width))
            {
                throw new System.InvalidOperationException("The width of the position is not a number.");
            }
            if (double.IsNaN(position.Height))
            {
                throw new System.InvalidOperationException("The height of the position is not a number.");
            }
        }
    }
}
