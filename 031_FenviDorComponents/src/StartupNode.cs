/*
 * Tree node for the startup window settings. A double click, after the base handling, asks the
 * application service to open the view registered as OpenConfigSplashScreen.
 */
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;
using Torvoto.Core;
using FenviDor.Hmi.Window;
using FenviDor.Model;

namespace FenviDor.Components
{
    /// <summary>
    /// 开机启动窗体节点。
    /// </summary>
    public class StartupNode : TreeNode
    {
        /// <summary>
        /// <see cref="StartupNode"/> 的构造方法。
        /// </summary>
        public StartupNode()
        {
            ShowIcon = true;
            IconHeight = 16d;
            IconWidth = 16d;
            IconKey = "Icon.FenviDor.Startup";
            Name = StringParser.Parse("${res:FenviDor.Components.StartupNode.Name}");
        }

        /// <summary>
        /// 响应了<seealso cref="TreeNode.DoubleClick"/>。
        /// </summary>
        public override void DoubleClick()
        {
            base.DoubleClick();

            ShowView();
        }

        /// <summary>
        /// 显示视图。
        /// </summary>
        private void ShowView()
        {
            // The view is looked up by name and typed as IViewContent. This node holds no state of
            // its own.
            AppService.Invoke<IViewContent>(@"OpenConfigSplashScreen");
        }
    }
}
