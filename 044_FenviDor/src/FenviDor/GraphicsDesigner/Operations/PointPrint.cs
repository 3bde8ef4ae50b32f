/*
 * Holds a two-dimensional point as a pair of public double coordinates.
 */
namespace FenviDor.GraphicsDesigner.Operations
{
    public struct PointPrint
    {
        public PointPrint(double x, double y)
            : this()
        {
            X = x;
            Y = y;
        }

        public double X;

        public double Y;
    }
}
