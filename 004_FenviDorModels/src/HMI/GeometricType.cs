/*
 * Shape kinds from Line through Pie, with fixed values 0 to 5.
 */
namespace FenviDor.Models.HMI
{
    public enum GeometricType
    {
        Line = 0,
        Ellipse = 1,
        Rect = 2,
        Image = 3,
        Polygon = 4,
        Pie = 5,
    }
}
