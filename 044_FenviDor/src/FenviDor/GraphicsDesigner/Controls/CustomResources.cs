/*
 * Supplies shared designer resources: a key for the group edit rectangle brush, and a rotate
 * cursor loaded once from a cursor file packed into the assembly.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Resources;

namespace FenviDor.GraphicsDesigner.Controls
{
    public static class CustomResources
    {
        public static ComponentResourceKey GroupEditRectBrushKey
        {
            get
            {
                // Each call builds a new key, but keys with the same type and id compare equal, so
                // resource lookups still match.
                return new ComponentResourceKey(typeof(CustomResources), "GroupEditRectBrush");
            }
        }

        static readonly Cursor rotateCursor;

        public static Cursor RotateCursor
        {
            get { return rotateCursor; }
        }

        static CustomResources()
        {
            var streamResourceInfo = Application.GetResourceStream(new Uri("FenviDor;component/Images/Rotate.cur", UriKind.Relative));
            // A missing cursor fails the static constructor, so the first use of the class throws
            // a TypeInitializationException.
            if (streamResourceInfo == null)
                throw new ArgumentNullException("加载RotateCursor失败。");
            rotateCursor = new Cursor(streamResourceInfo.Stream);
        }
    }

}
