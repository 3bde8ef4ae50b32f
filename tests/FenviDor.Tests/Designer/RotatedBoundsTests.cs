using System.Windows;
using System.Windows.Media;
using MatrixBounds;
using Xunit;

namespace FenviDor.Tests.Designer
{
    /// <summary>
    /// The room a rotated item takes on the canvas, as the designer's placement works it out (044's
    /// MatrixRectExtensions.TransformBounds): the upright box around all four turned corners.
    /// </summary>
    public class RotatedBoundsTests
    {
        [Fact]
        public void AnItemTurnedAnEighthIsBoundedByItsFarCornersNotByTwoOppositeOnes()
        {
            var turn = Matrix.Identity;
            turn.Rotate(45);

            var bounds = turn.TransformBounds(new Rect(0, 0, 10, 10));

            var half = 10 / System.Math.Sqrt(2);
            Assert.Equal(-half, bounds.X, 6);
            Assert.Equal(0, bounds.Y, 6);
            Assert.Equal(2 * half, bounds.Width, 6);
            Assert.Equal(2 * half, bounds.Height, 6);
        }
    }
}
