namespace Torvoto
{
    /// <summary>
    ///     Boxed values made once, so default values and property values need no new box each time.
    /// </summary>
    public static class Boxes
    {
        public static readonly object True = true;

        public static readonly object False = false;
    }
}
