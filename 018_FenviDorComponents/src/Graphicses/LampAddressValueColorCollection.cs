namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// The lamp value colours' shared state while a static text's settings are edited.
    /// </summary>
    public static class LampAddressValueColorCollection
    {
        /// <summary>
        /// The static text whose lamp values are being edited; a value colour added to its lamp makes it visible.
        /// </summary>
        public static StaticTextInfo CurrentSelectStaticTextInfoProperty { get; set; }
    }
}
