using System.Windows;
using System.Windows.Media;
using MatrixBounds;
using Xunit;

namespace FenviDor.Tests.Designer
{
    /// <summary>
    /// The room a rotated item takes on the canvas, as the designer's placement works it out (044's
    /// MatrixRectExtensions.TransformBounds): the upright box around all four turned corners.
    /// Also the bounds that 044's rotated-bounds helpers give a turned box after a scale.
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

        // The 100x50 box at (10,20), turned by angle about its centre, scaled by one through one of 044's
        // rotated-bounds helpers.
        static Rect ScaleBox(string helper, double angle)
        {
            var box = new Rect(10, 20, 100, 50);
            var centre = new Point(0.5, 0.5);
            switch (helper)
            {
                case "RotationGeometry":
                    return global::MatrixFactory.RotationGeometry.ScaleRotatedRect(global::MatrixFactory.RotationGeometry.GetRotateMatrix(centre, angle, 100, 50), box, centre, angle, 1, 1);
                case "RotationHelper":
                    return global::MatrixHelpers.RotationHelper.CalculateRotatedBounds(global::MatrixHelpers.RotationHelper.CreateRotationMatrix(centre, angle, 100, 50), box, centre, angle, 1, 1);
                case "RotateLayoutHelper":
                    return global::RotateLayoutHelper.ComputeRotatedBounds(global::RotateLayoutHelper.CreateRotateAroundMatrix(centre, angle, 100, 50), box, centre, angle, 1, 1);
                default:
                    return global::RotationLayout.LayoutHelpers.ComputeRotatedBounds(global::RotationLayout.LayoutHelpers.CreateScaledRotationMatrix(centre, angle, 100, 50), box, centre, angle, 1, 1);
            }
        }

        [Theory]
        [InlineData("RotationHelper", 0)]
        [InlineData("RotationGeometry", 0)]
        [InlineData("RotateLayoutHelper", 0)]
        [InlineData("LayoutHelpers", 0)]
        [InlineData("RotationHelper", 160)]
        [InlineData("RotationGeometry", 160)]
        [InlineData("RotateLayoutHelper", 160)]
        [InlineData("LayoutHelpers", 160)]
        [InlineData("RotationHelper", 30)]
        [InlineData("RotationGeometry", 30)]
        [InlineData("RotateLayoutHelper", 30)]
        [InlineData("LayoutHelpers", 30)]
        public void ABoxScaledByOneKeepsItsBounds(string helper, double angle)
        {
            var bounds = ScaleBox(helper, angle);

            Assert.Equal(10, bounds.X, 6);
            Assert.Equal(20, bounds.Y, 6);
            Assert.Equal(100, bounds.Width, 6);
            Assert.Equal(50, bounds.Height, 6);
        }
    }
}
