/*
 * Menu command whose Run forwards to the drawing entry registered under a string name.
 */
using Torvoto.Core;
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent {
    /// <summary>
    /// 等分表格
    /// </summary>
    public class AequilateTableCommand : AbstractMenuCommand {

        /// <summary>
        /// 执行
        /// </summary>
        public override void Run() {
            // Arguments travel as an object array; here it holds one boolean.
            AppService.Invoke("Drawing.DrawTable", new object[] { true });
        }
    }
}
