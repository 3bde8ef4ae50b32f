/*
 * Menu command that forwards to the string-named drawing entry for the file browser, passing no
 * arguments.
 */
using Torvoto.Core;
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent {

    /// <summary>
    /// 文件浏览
    /// </summary>
    public class FileBrowserCommand : AbstractMenuCommand {

        /// <summary>
        /// 执行
        /// </summary>
        public override void Run() {
            AppService.Invoke("Drawing.DrawFileBrowser", new object[0]);
        }
    }
}
