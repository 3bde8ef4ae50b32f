/*
 * A leaf that sits first in the keyboard-window group and creates a new keyboard window when
 * double-clicked. Its caption comes from a resource key.
 */
using ICSharpCode.Core;
using Torvoto.Core;
using FenviDor.HMI.Window;
using FenviDor.Hmi.Window;

namespace FenviDor.Components
{
    /// <summary>
    /// 那些用于创建键盘窗体的节点所在容器节点的子节点。
    /// </summary>
    public sealed class NewKeyboardHMIWindowNode : TreeNode
    {
        /// <summary>
        /// <see cref="NewKeyboardHMIWindowNode"/> 的构造方法。
        /// </summary>
        public NewKeyboardHMIWindowNode()
        {
            Name = StringParser.Parse("${res:FenviDor.Components.NewKeyboardHMIWindowNode.Name}");
            ShowIcon = true;
            IconHeight = 16d;
            IconWidth = 16d;
            IconKey = "Icon.FenviDor.NewKeyboardHMIWindow";
        }

		/// <summary>
		/// 响应了<seealso cref="TreeNode.DoubleClick"/>。
		/// </summary>
		public override void DoubleClick()
		{
            base.DoubleClick();

			// After the base handling, asks the window service for a new window of type Keyboard.
			// The node holds no state, so every double click creates another window.
			HMIWindowService.CreateWindow(WindowType.Keyboard);
		}
	}
}
