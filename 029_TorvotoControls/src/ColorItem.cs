using System.Windows.Media;

namespace Torvoto.Controls
{
    /// <summary>
    /// A colour of the palette of <see cref="ColorPicker"/>, with its name.
    /// </summary>
    public class ColorItem
    {
        public ColorItem(Color color, string name)
        {
            Color = color;
            Name = name;
        }

        public Color Color { get; private set; }

        public string Name { get; private set; }
    }
}
