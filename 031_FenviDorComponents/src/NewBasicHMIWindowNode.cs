/*
 * A leaf that sits first in the basic-window group and creates a new basic window when
 * double-clicked. Its caption comes from a resource key.
 */
using ICSharpCode.Core;
using Torvoto.Core;
using FenviDor.HMI.Window;
using FenviDor.Hmi.Window;

namespace FenviDor.Components
{
    /// <summary>
    /// 那些用于创建普通窗体的节点所在容器节点的子节点。
    /// </summary>
    public sealed class NewBasicHMIWindowNode : TreeNode
    {
        /// <summary>
        /// <see cref="NewBasicHMIWindowNode"/> 的构造方法。
        /// </summary>
        public NewBasicHMIWindowNode()
        {
            Name = StringParser.Parse("${res:FenviDor.Components.NewBasicHMIWindowNode.Name}");
            ShowIcon = true;
            IconHeight = 16d;
            IconWidth = 16d;
            IconKey = "Icon.FenviDor.Window_New";
        }


		/// <summary>
		/// 响应了<seealso cref="TreeNode.DoubleClick"/>。
		/// </summary>
		public override void DoubleClick()
		{
			base.DoubleClick();

			// After the base handling, asks the window service for a new window of type Basic. No
			// window model is needed, since the type is fixed.
			HMIWindowService.CreateWindow(WindowType.Basic);
		}
    }
}
