namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// Values the designer shares between its services.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The space, in device-independent pixels, kept between a selected element brought into view and the
        /// edge of the visible area (MarginOperation's example margin).
        /// </summary>
        public const double BringIntoViewMargin = 10d;
    }
}
