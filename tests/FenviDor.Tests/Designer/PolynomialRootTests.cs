using System;
using System.Linq;
using FenviDor.GraphicsDesigner.Algorithm;
using Xunit;

namespace FenviDor.Tests.Designer
{
    /// <summary>
    /// The quartic solver behind the ellipse and arc drag-resize (the new radii are roots of a
    /// fourth-degree polynomial).
    /// </summary>
    public class PolynomialRootTests
    {
        [Fact]
        public void RealRootsOfAQuarticAreFound()
        {
            // (x-1)(x-2)(x-3)(x-4)
            var roots = new NPoly(new[] { 1d, -10d, 35d, -50d, 24d }).GetRealRoot();

            Assert.Equal(new[] { 1d, 2d, 3d, 4d }, roots.OrderBy(r => r).Select(r => Math.Round(r, 5)));
        }

        [Fact]
        public void ComplexPairIsLeftOutOfTheRealRootsAndKeptInAllRoots()
        {
            // 2(x^2+1)(x-2)(x-3): the leading 2 is divided out first
            var poly = new NPoly(new[] { 2d, -10d, 14d, -10d, 12d });

            Assert.Equal(new[] { 2d, 3d }, poly.GetRealRoot().OrderBy(r => r).Select(r => Math.Round(r, 5)));

            var all = poly.GetAllRoot();
            var imaginary = Enumerable.Range(0, 4).Select(i => Math.Round(all[1, i], 5)).OrderBy(v => v).ToArray();
            Assert.Equal(new[] { -1d, 0d, 0d, 1d }, imaginary);
        }

        [Fact]
        public void NoPolynomialWithoutALeadingCoefficient()
        {
            Assert.Null(new NPoly(new[] { 0d, 1d, 2d }).GetRealRoot());
            Assert.Null(new NPoly(new[] { 5d }).GetAllRoot());
        }
    }
}
