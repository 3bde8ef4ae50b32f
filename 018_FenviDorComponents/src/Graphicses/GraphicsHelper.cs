using Torvoto.Controls;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// Colours of the designer's palette by their place in it.
    /// </summary>
    public static class GraphicsHelper
    {
        /// <summary>
        /// The name of the palette's colour at <paramref name="index"/>: the palette the colour picker offers
        /// (<see cref="ColorPicker.GetAvailableColors"/>), so the name is one the colour settings store and parse.
        /// </summary>
        public static string GetColorName(int index)
        {
            return ColorPicker.GetAvailableColors()[index].Name;
        }
    }
}
