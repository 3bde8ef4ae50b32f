namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// The side a disk curve starts at (the angles DiskCurve.SetArc gives; the start-position converter maps the normal tab's sides to them).
    /// </summary>
    public enum DiskCurveDirection
    {
        North,
        East,
        South,
        West
    }
}
