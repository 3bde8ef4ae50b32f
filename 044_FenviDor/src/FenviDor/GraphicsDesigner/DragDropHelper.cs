using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using Torvoto;
using Torvoto.Annotations;
using Color = System.Windows.Media.Color;
using Point = System.Windows.Point;

namespace FenviDor.GraphicsDesigner {
	public static class DragDropHelper {

		/// <summary>
		/// The data format a dragged design item's move data is put under; the drop side asks for
		/// typeof(DragDropMoveData), whose format is its full name.
		/// </summary>
		public static readonly string DragDropMoveType = typeof(FenviDor.GraphicsDesign.DragDropMoveData).FullName;

		/// <summary>
		/// 暂停右键菜单，用在一条线拖到了一半抬起。就会导致右键菜单弹现，然后再按下就没了。
		/// </summary>
		public static void SuspendRightMenuContext([NotNull] System.Windows.UIElement element) {
			if (element == null) { throw new ArgumentNullException("element"); }
			// Handles only the next MouseUp, because the handler removes itself.
			element.MouseUp += CancelMouseUp;
		}

		/// <summary>
		/// 取消操作
		/// </summary>
		private static void CancelMouseUp(object sender, MouseButtonEventArgs e) {
			(sender as UIElement).MouseUp -= CancelMouseUp;
			// Marking the release handled stops it from opening the context menu after a drag ends
			// midway.
			e.Handled = true;
		}

	}
}
