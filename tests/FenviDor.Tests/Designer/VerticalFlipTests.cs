using GraphicsFlipping;
using Xunit;

namespace FenviDor.Tests.Designer
{
    /// <summary>
    /// The designer's "mirror up and down" menu command on a polyline (044's FlipVerticalAction, which
    /// UpAndDownCommand runs): its points are reflected across the middle of its box and its turn reversed.
    /// </summary>
    public class VerticalFlipTests
    {
        [Fact]
        public void APolylineFlippedUpAndDownKeepsItsBoxAndTurnsTheOtherWay()
        {
            var flipped = FlipVerticalAction.FlipPolylinePoints("0,0 10,15 30,40 ", 30, 0, 0, 30, 40);

            Assert.Equal("0,40 10,25 30,0 ", flipped.Item1);
            Assert.Equal(330, flipped.Item2);
        }
    }
}
