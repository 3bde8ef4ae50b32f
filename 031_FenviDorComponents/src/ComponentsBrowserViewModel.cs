/*
 * Exposes the current ComponentsBrowserModel to the view and turns mouse and key events from tree
 * nodes into node actions. Only one model is held at a time, and assigning a new one disposes the
 * old. The event handlers take the node as the sender and ignore any sender of another type.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using Torvoto.Core;
using Screen = Caliburn.Micro.Screen;

namespace FenviDor.Components
{
	/// <summary>
	/// 组件浏览器的视图模型。
	/// </summary>
	public class ComponentsBrowserViewModel : Screen, IDisposable
	{
        #region Public Properties
        

        private ComponentsBrowserModel _model;
        /// <summary>
        /// 模型。
        /// </summary>
        public ComponentsBrowserModel Model
        {
            get { return _model; }
            set
            {
                // Reassigning the same instance must not dispose it, because it would stay in use
                // with its handlers removed.
                if (ReferenceEquals(value, _model))
                    return;
                _model?.Dispose();
                _model = value;
                NotifyOfPropertyChange(() => Model);
            }
        }

        #endregion

        #region Public Methods


		/// <summary>
		/// The get view.
		/// </summary>
		/// <param name="context">
		/// The context.
		/// </param>
		/// <returns>
		/// The dependency object.
		/// </returns>
		public override object GetView(object context = null)
		{
			// When no view is attached for this context, a new view is made, so the pad always
			// gets one.
			return base.GetView(context) ?? new ComponentsBrowserView();
		}


        /// <summary>
        /// 鼠标左键按下。
        /// </summary>
        public virtual void MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var node = sender as TreeNode;
            if (node == null)
                return;

            // A ClickCount of 1 is a click. A count of 2 or more, such as a triple click, goes to
            // DoubleClick and marks the event handled.
            if (e.ClickCount == 1)
                node.Click();
            else
            {
                node.DoubleClick();
                e.Handled = true;
            }
        }


        /// <summary>
        /// 在 KeyUp 中删除窗体
        /// </summary>
        public  void KeyUp(object sender, KeyEventArgs e)
        {
            var hmi = sender as HmiWindowNode;
            if (hmi == null)
                return;

            if (e.Key == Key.Delete)
            {
                // Delete returns false for nodes that cannot be edited, such as the public or
                // drop-down window, and the key is then left unhandled.
                if (hmi.Delete())
                    e.Handled = true;
            }
        }


		/// <summary>
		/// 鼠标右键按下。
		/// </summary>
		public virtual void MouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			var node = sender as TreeNode;
			if (node == null)
				return;

			// Only single right clicks reach the node. HmiWindowNode rebuilds its menu here, so
			// the items reflect the current selection.
			if (e.ClickCount == 1)
				node.RightClick();
		}

        #endregion


	    /// <summary>
	    /// 析构。
	    /// </summary>
	    public void Dispose()
	    {
	        _model?.Dispose();
	    }
	}
}
