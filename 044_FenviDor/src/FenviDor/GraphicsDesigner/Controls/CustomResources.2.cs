/*
 * Holds designer-wide resources. The rotate cursor is loaded once, in the static constructor, from
 * a .cur resource in the FenviDor.GraphicsDesigner assembly. There is also a ComponentResourceKey
 * for looking up the group-edit rectangle brush.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace FenviDor.GraphicsDesigner.Controls
{
    public static class CustomResources
    {
        private static readonly Cursor rotateCursor;

        static CustomResources()
        {
            var streamResourceInfo = Application.GetResourceStream(new Uri("FenviDor.GraphicsDesigner;component/Images/Rotate.cur", UriKind.Relative));
            // A missing stream makes type initialization fail, so the first access to any member
            // of this class throws.
            if (streamResourceInfo == null) throw new ArgumentNullException("加载RotateCursor失败。");
            rotateCursor = new Cursor(streamResourceInfo.Stream);
        }

        public static System.Windows.ComponentResourceKey GroupEditRectBrushKey
        {
            get { return new System.Windows.ComponentResourceKey(typeof(CustomResources), "GroupEditRectBrush"); }
        }

        public static Cursor RotateCursor
        {
            get { return rotateCursor; }
        }
    }
}
