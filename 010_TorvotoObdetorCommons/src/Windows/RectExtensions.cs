/*
 * Converts a Rect to an Int32Rect by casting each field to int, which truncates, so 2.9 becomes 2.
 */
using System.Windows;

namespace Torvoto.Obdetor.Commons.Windows
{
    public static class RectExtensions
    {
        public static Int32Rect ToInt32Rect(this Rect rect)
        {
            return new Int32Rect((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);
        }
    }
}
